/*
 * Builds the employment section: a decision question, then a mandatory text question and the
 * Unselbstaendige table, both starting disabled. The decision's answer is compared with resource
 * button texts rather than read as a boolean. An answer equal to JaButtonText enables the two
 * later children. On every PropertyChanged the handler also publishes a ModuleDependency through
 * EventAggregator, whose flag is true only for an answer equal to JaAndereButtonText.
 * CheckConsistency passes Model, which this class never sets, to ModelHelper.
 */
using System;
using System.ComponentModel;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.DataStructures.Models;
using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Gleichstellung.Properties;
using Lanvarex.Wfa.Modules.Gleichstellung.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models
{
    /// <summary>
    /// Model for the Erwerbstatigkeit
    /// </summary>
    public class Erwerbstaetigkeit : ParentElement
    {
        #region Properties

        /// <summary>
        /// Gets or sets the unselbstaendigerwerbstaetige of the model.
        /// </summary>
        public UnselbstaendigeTable Unselbstaendige
        {
            // The constructor assigns the instance it adds as Children[2]; reassigning the
            // property leaves that child in place.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        public GleichstellungModel Model
        {
            // Never assigned in this class; CheckConsistency passes its current value, possibly
            // null, to ModelHelper.
            get;
            set;
        }

        /// <summary>
        /// Gets the name of the erwerbstaetigkeit object.
        /// </summary>
        public override string Name
        {
            get{ return Resources.BildungErwerbstaetigkeit;}
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Checks the consistency of the data.
        /// </summary>
        public override string CheckConsistency()
        {
            // The key is shared with Bildung and Einkommen, and the base check is passed as a
            // delegate rather than called here.
            return ModelHelper.CheckConsistency(Model, "WES_BildungErwerbEinkommen", base.CheckConsistency);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Erwerbstaetigkeit"/> class.
        /// </summary>
        public Erwerbstaetigkeit()
        {
            ID = "ER";
            IsEnabled = false;
            HierarchyLevel = 1;
            UserFriendlyName = Name;

            var entscheidung = new YesYesOtherNoUnknownQuestion
                                   {
                                       ID = "ER_Entscheidung",
                                       Query = Resources.ErwerbstaetigkeitEntscheidung,
                                       HelpText = Resources.ErwerbstaetigkeitEntscheidungInfo,
                                       ReadyToRaiseModelPropertyChangedEvent = true
                                   };

            // The handler starts at index 1, so this decision must be added first to stay editable
            // itself.
            entscheidung.PropertyChanged += ErwerbstaetigkeitAenderung_PropertyChanged;
            Children.Add(entscheidung);

            var unselbstaendiges = new TextQuestionTextTopWithXamlRemark
            {
                ID = "ER_Unselbstaendige",
                IsEnabled = false,
                MaxLength = 50000,
                Rows = 8,
                Query = Resources.ErwerbstaetigkeitUnselbstaendigeText,
                Remark = Resources.ErwerbstaetigkeitUnselbstaendigeRemark,
                HelpText = Resources.ErwerbstaetigkeitUnselbstaendigeInfo,
                ReadyToRaiseModelPropertyChangedEvent = true,
                IsMandatory = true
            };
            Children.Add(unselbstaendiges);

            Unselbstaendige = new UnselbstaendigeTable
                                  {
                                      ID = "ER_UnselbstaendigeTabelle",
                                      IsEnabled = false
                                  };
            Children.Add(Unselbstaendige);
        }
        
        /// <summary>
        /// Handles the PropertyChanged event of the ErwerbstaetigkeitAenderung control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e"><see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        public void ErwerbstaetigkeitAenderung_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The answer is compared with resource strings, so changing a button text in the
            // resources changes which answer counts as a match.
            if (sender is YesYesOtherNoUnknownQuestion && Children.Count > 1)
            {
                for (var i = 1; i < Children.Count; i++)
                {
                    // object.Equals gives false for a null answer against a non-null resource
                    // text, so the children stay disabled until the answer equals JaButtonText.
                    // The JaAndere answer enables them only if both resource texts are equal.
                    Children[i].IsEnabled =
                        Equals(((YesYesOtherNoUnknownQuestion)sender).Answer, Resources.JaButtonText);
                }
            }

            // This sits outside the if, so every PropertyChanged publishes, even for another
            // sender type; in that case the flag is false. For example, answer JaButtonText
            // publishes false, and answer JaAndereButtonText publishes true, while the enable test
            // above is made against JaButtonText.
            EventAggregator.GetEvent<ModuleDependencyChangedEvent>().Publish(
                new ModuleDependency("4000", "6000", "Gesamtwirtschaft", sender is YesYesOtherNoUnknownQuestion
                && ((YesYesOtherNoUnknownQuestion)sender).Answer != null 
                && ((YesYesOtherNoUnknownQuestion)sender).Answer.Equals(Resources.JaAndereButtonText)));
        }
        
        #endregion Methods
    }
}
