/*
 * Builds the section on legal persons as a parent element with six children in a fixed order: a
 * mandatory yes/no/unknown decision, then an income text, the DurchschnittsEinkommen table, an
 * equality-effect text, a user text and the Nutzer table. All five children after the decision are
 * mandatory and start disabled. Each PropertyChanged from the decision enables them only for a
 * true answer. CheckConsistency uses its own key, unlike the Bildung, Einkommen and
 * Erwerbstaetigkeit sections, and passes the never-assigned Model to ModelHelper.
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
    /// Model for JuristischePersonen
    /// </summary>
    public class JuristischePersonen : ParentElement
    {
        #region Properties

        /// <summary>
        /// Gets or sets the DurchschnittsEinkommen of the model.
        /// </summary>
        public DurchschnittsEinkommenTable DurchschnittsEinkommen
        {
            // The constructor assigns the instance it adds as Children[2]; reassigning this
            // property does not replace that child.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Nutzer of the model.
        /// </summary>
        public NutzerTable Nutzer
        {
            // The constructor assigns the instance it adds as the last child, Children[5]; the
            // same caveat about reassigning applies.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        public GleichstellungModel Model
        {
            // Never assigned in this class; CheckConsistency hands its current value, possibly
            // null, to ModelHelper.
            get;
            set;
        }

        /// <summary>
        /// Gets the name of the JuristischePersonen object.
        /// </summary>
        public override string Name
        {
            get { return Resources.JuristischePersonen; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Checks the consistency of the data.
        /// </summary>
        public override string CheckConsistency()
        {
            // Differs from the key the Bildung, Einkommen and Erwerbstaetigkeit sections pass. The
            // base check is passed as a delegate, so ModelHelper decides whether it runs.
            return ModelHelper.CheckConsistency(Model, "WES_DirekteLeistungen", base.CheckConsistency);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="JuristischePersonen"/> class.
        /// </summary>
        public JuristischePersonen()
        {
            // "JP" is the prefix of every child ID below.
            ID = "JP";
            IsEnabled = false;
            HierarchyLevel = 1;
            UserFriendlyName = Name;

            // Unlike the Bildung decision, this one is mandatory, so the section's own question
            // takes part in whatever mandatory-field handling the children get.
            var entscheidung = new YesNoUnknownQuestionMaximumWidth
            {
                ID = "JP_Entscheidung",
                Query = Resources.JuristischePersonenEntscheidung,
                HelpText = Resources.JuristischePersonenEntscheidungInfo,
                ReadyToRaiseModelPropertyChangedEvent = true,
                IsMandatory = true
            };

            // The handler skips index 0, so this question must be added first or the decision
            // would disable itself.
            entscheidung.PropertyChanged += JuristischePersonenAenderung_PropertyChanged;
            Children.Add(entscheidung);

            var einkommen = new TextQuestionTextTopWithXamlRemark
            {
                ID = "JP_Einkommen",
                IsEnabled = false,
                MaxLength = 50000,
                Rows = 8,
                Query = Resources.JuristischePersonenEinkommenText,
                Remark = Resources.JuristischePersonenEinkommenRemark,
                HelpText = Resources.JuristischePersonenEinkommenInfo,
                ReadyToRaiseModelPropertyChangedEvent = true,
                IsMandatory = true
            };
            Children.Add(einkommen);

            // This is the third child, placed between the income text it belongs to and the
            // equality-effect text.
            DurchschnittsEinkommen = new DurchschnittsEinkommenTable
                                         {
                                             ID = "JP_EinkommenTabelle",
                                             IsEnabled = false,
                                             IsMandatory = true
                                         };
            Children.Add(DurchschnittsEinkommen);

            var gleichstellungswirkung = new TextQuestionTextTop
            {
                ID = "JP_Gleichstellungswirkung",
                IsEnabled = false,
                MaxLength = 50000,
                Rows = 8,
                Query = Resources.JuristischePersonenGleichstellungswirkungText,
                HelpText = Resources.JuristischePersonenGleichstellungswirkungInfo,
                ReadyToRaiseModelPropertyChangedEvent = true,
                IsMandatory = true
            };
            Children.Add(gleichstellungswirkung);

            var nutzer = new TextQuestionTextTopWithXamlRemark
            {
                ID = "JP_Nutzer",
                IsEnabled = false,
                MaxLength = 50000,
                Rows = 8,
                Query = Resources.JuristischePersonenInstitutionenNutzerText,
                Remark = Resources.JuristischePersonenInstitutionenNutzerRemark,
                HelpText = Resources.JuristischePersonenInstitutionenNutzerInfo,
                ReadyToRaiseModelPropertyChangedEvent = true,
                IsMandatory = true
            };
            Children.Add(nutzer);

            // This is the only child given its own display name from the resources, instead of one
            // set by its class.
            Nutzer = new NutzerTable
                         {
                             ID = "JP_NutzerTabelle",
                             IsEnabled = false,
                             IsMandatory = true,
                             UserFriendlyName = Resources.JuristischePersonenNutzerTabelleName
                         };
            Children.Add(Nutzer);
        }

        /// <summary>
        /// Handles the PropertyChanged event of the JuristischePersonenAenderung control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e"><see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        public void JuristischePersonenAenderung_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Fires on every property change of the sender and does nothing unless the sender is a
            // YesNoUnknownQuestion and children follow it.
            if(sender is YesNoUnknownQuestion && Children.Count > 1)
            {
                for(var i = 1; i < Children.Count; i++)
                {
                    // A null answer or false disables every later child; only true enables them.
                    // For example, answering yes enables Children[1] through Children[5], which
                    // covers both texts and both tables, and a later null answer disables all five
                    // again.
                    Children[i].IsEnabled = 
                        ((YesNoUnknownQuestion)sender).Answer != null && 
                        ((YesNoUnknownQuestion)sender).Answer.Value;
                }
            }
        }

        #endregion Methods
    }
}
