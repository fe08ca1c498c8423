/*
 * Builds the education section of the questionnaire as a parent element with four children in a
 * fixed order: a yes/no/unknown decision, a mandatory text question, the mandatory Schultypen
 * table and a mandatory equality text. Every child after the decision starts disabled, and so does
 * the section itself. Each PropertyChanged from the decision runs the handler, which switches all
 * later children on only for a true answer. CheckConsistency hands the Model property, which this
 * class never sets, to ModelHelper.
 */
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
    /// Model for the bildung
    /// </summary>
    public class Bildung : ParentElement
    {
        #region Properties

        /// <summary>
        /// Gets or sets the schultypen of the model.
        /// </summary>
        public SchultypenTable Schultypen
        {
            // The constructor assigns the same instance it adds as Children[2], so reassigning
            // this property later does not replace that child.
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
        /// Gets the name of the bildung object.
        /// </summary>
        public override string Name
        {
            get{ return Resources.Bildung; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Checks the consistency of the data.
        /// </summary>
        public override string CheckConsistency()
        {
            // The key is the same one Einkommen and Erwerbstaetigkeit pass. base.CheckConsistency
            // is handed over as a delegate and is not called here, so ModelHelper decides whether
            // the base check runs.
            return ModelHelper.CheckConsistency(Model, "WES_BildungErwerbEinkommen", base.CheckConsistency);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Bildung"/> class.
        /// </summary>
        public Bildung()
        {
            // "BI" is the prefix of every child ID below.
            ID = "BI";
            IsEnabled = false;
            HierarchyLevel = 1;
            UserFriendlyName = Name;

            var entscheidung = new YesNoUnknownQuestionMaximumWidth
                                   {
                                       ID = "BI_Entscheidung",
                                       Query = Resources.BildungEntscheidung,
                                       HelpText = Resources.BildungEntscheidungInfo,
                                       ReadyToRaiseModelPropertyChangedEvent = true
                                   };
                                    
            // The handler skips index 0, so this question must stay the first child added, or the
            // decision would disable itself.
            entscheidung.PropertyChanged += BildungEntscheidung_PropertyChanged;
            Children.Add(entscheidung);

            var schultyp = new TextQuestionTextTopWithXamlRemark
            {
                ID = "BI_Schultyp",
                IsEnabled = false,
                MaxLength = 50000,
                Rows = 8,
                Query = Resources.BildungSchultypEntscheidung,
                Remark = Resources.BildungSchultypEntscheidungRemark,
                HelpText = Resources.BildungSchultypEntscheidungInfo,
                ReadyToRaiseModelPropertyChangedEvent = true,
                IsMandatory = true
            };
            Children.Add(schultyp);

            Schultypen = new SchultypenTable
            {
                ID = "BI_SchultypTabelle",
                IsEnabled = false,
                IsMandatory = true
            };
            Children.Add(Schultypen);

            var gleichstellung = new TextQuestionTextTop
            {
                ID = "BI_Gleichstellung",
                IsEnabled = false,
                MaxLength = 50000,
                Rows = 8,
                Query = Resources.BildungGleichstellungText,
                HelpText = Resources.BildungGleichstellungInfo,
                ReadyToRaiseModelPropertyChangedEvent = true,
                IsMandatory = true
            };
            Children.Add(gleichstellung);
        }

        /// <summary>
        /// Handles the PropertyChanged event of the BildungEntscheidung control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e"><see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        public void BildungEntscheidung_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Fires on any property change of the sender, not only its answer, and does nothing
            // unless the sender is a YesNoUnknownQuestion and children follow it.
            if(sender is YesNoUnknownQuestion && Children.Count > 1)
            {
                for(var i = 1; i < Children.Count; i++)
                {
                    // A null answer or false disables all later children; only true enables them.
                    // For example, answering yes enables Children[1] to Children[3], and a later
                    // null answer disables all three again.
                    Children[i].IsEnabled = 
                        ((YesNoUnknownQuestion)sender).Answer != null && 
                        ((YesNoUnknownQuestion)sender).Answer.Value;
                }
            }
        }
        
        #endregion Methods
    }
}
