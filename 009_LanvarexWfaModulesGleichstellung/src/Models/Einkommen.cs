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
    /// Model for the Einkommen
    /// </summary>
    public class Einkommen : ParentElement
    {
        #region Properties

        /// <summary>
        /// Gets or sets the einkommenVerteilung of the model.
        /// </summary>
        public EinkommenVerteilungTable EinkommenVerteilung
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        public GleichstellungModel Model
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the name of the einkommen object.
        /// </summary>
        public override string Name
        {
            get{ return Resources.Einkommen; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Checks the consistency of the data.
        /// </summary>
        public override string CheckConsistency()
        {
            // Shares the "WES_BildungErwerbEinkommen" consistency entry with Bildung and
            // Erwerbstaetigkeit.
            return ModelHelper.CheckConsistency(Model, "WES_BildungErwerbEinkommen", base.CheckConsistency);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Einkommen"/> class.
        /// </summary>
        public Einkommen()
        {
            ID = "EIN";
            IsEnabled = false;
            HierarchyLevel = 1;
            UserFriendlyName = Name;

            // Here the decision question comes first and the table comes before the free text; the
            // handler depends only on the decision staying at index 0.
            var entscheidung = new YesNoUnknownQuestionWithXamlRemark
                                   {
                                       ID = "EIN_Entscheidung",
                                       Query = Resources.EinkommenEntscheidung,
                                       Remark = Resources.EinkommenEntscheidungRemark,
                                       HelpText = Resources.EinkommenEntscheidungInfo,
                                       ReadyToRaiseModelPropertyChangedEvent = true
                                   };

            entscheidung.PropertyChanged += EinkommenEntscheidungAenderung_PropertyChanged;
            Children.Add(entscheidung);

            // Neither this table nor the text below is mandatory, so leaving them empty after a
            // yes answer is not flagged by mandatory checks.
            EinkommenVerteilung = new EinkommenVerteilungTable
            {
                ID = "EIN_VerteilungTabelle",
                IsEnabled = false,
            };
            Children.Add(EinkommenVerteilung);

            var text = new TextQuestionTextTop
            {
                ID = "EIN_Text",
                IsEnabled = false,
                MaxLength = 50000,
                Rows = 8,
                Query = Resources.EinkommenText,
                ReadyToRaiseModelPropertyChangedEvent = true
            };
            Children.Add(text);
        }

        /// <summary>
        /// Handles the PropertyChanged event of the EinkommenEntscheidungAenderung control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e"><see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        public void EinkommenEntscheidungAenderung_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The handler ignores senders that are not yes/no questions, and it does nothing when
            // the decision is the only child.
            if(sender is YesNoUnknownQuestion && Children.Count > 1)
            {
                for(var i = 1; i < Children.Count; i++)
                {
                    // The section stays disabled until the answer is explicitly true; null,
                    // meaning unknown or unanswered, disables the follow-ups.
                    Children[i].IsEnabled = 
                        ((YesNoUnknownQuestion)sender).Answer != null && 
                        ((YesNoUnknownQuestion)sender).Answer.Value;
                }
            }
        }
        
        #endregion Methods
    }
}
