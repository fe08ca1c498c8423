/*
 * Builds three questionnaire pages for the water and emissions part of the environmental module.
 * On the water page, selection-change handlers switch questions on and off: the top
 * multiple-selection question opens a surface-water branch and a groundwater branch. Within each
 * open branch, that branch's own selection question then enables its follow-up table and text
 * fields. The two gate pages each hold one essential-criterion question whose answer index decides
 * whether the page's text question or its sub-pages are enabled, and they then tell the model that
 * availability changed.
 */
using System.Resources;
using System.ComponentModel;
using System.Collections.Specialized;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Umwelt.Rendering;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Umwelt.Models.Pages;

namespace Lanvarex.Wfa.Modules.Umwelt.Models
{
    public class Wasser : Page
    {
        public Wasser()
        {
            ID = "Wasser";
            // The page starts disabled. UmweltModel makes it the only sub-page of WasserWes, whose
            // handler enables it when the gate answer index is 2.
            IsEnabled = false;

            #region Questionnaire

            #region Water

            var Wasser_Mfa = new TextMultipleSelectionQuestionTextTop
            {
                ID = "Wasser_Mfa"
            };
            Wasser_Mfa.Remark = "";
            Children.Add(Wasser_Mfa);

            #endregion

            #region Surface waters

            var Fliessgewaesser_Mfa = new TextMultipleSelectionQuestionTextTop
            {
                ID = "Fliessgewaesser_Mfa"
            };
            Fliessgewaesser_Mfa.Remark = "";
            // Disabled until the first answer of Wasser_Mfa is selected.
            Fliessgewaesser_Mfa.IsEnabled = false;
            Fliessgewaesser_Mfa.IsMandatory = true;

            Children.Add(Fliessgewaesser_Mfa);

            // The table is enabled only while answer 0 or 1 of Fliessgewaesser_Mfa is selected.
            var Sab_Gewaesser = new FlexibleTable_DdlTextDdlText
            {
                ID = "Sab_Gewaesser"
            };
            Sab_Gewaesser.IsEnabled = false;
            Sab_Gewaesser.IsMandatory = true;
            Children.Add(Sab_Gewaesser);

            #endregion

            #region Änderung Oberflächengewässer

            var Gewaesseraenderung_Mfa = new TextMultipleSelectionQuestionTextTop
            {
                ID = "Gewaesseraenderung_Mfa"
            };
            Gewaesseraenderung_Mfa.IsEnabled = false;
            Gewaesseraenderung_Mfa.Remark = "";
            Children.Add(Gewaesseraenderung_Mfa);

            var Gewaesseraenderung_Txt = new TextQuestionTextTop
            {
                ID = "Gewaesseraenderung_Txt"
            };
            Gewaesseraenderung_Txt.IsEnabled = false;
            Gewaesseraenderung_Txt.Rows = 8;
            Gewaesseraenderung_Txt.MaxLength = 50000.00;
            Children.Add(Gewaesseraenderung_Txt);

            #endregion

            #region Änderung Grundwasser

            var Grundwasseraenderung_Mfa = new TextMultipleSelectionQuestionTextTop
            {
                ID = "Grundwasseraenderung_Mfa"
            };
            Grundwasseraenderung_Mfa.IsEnabled = false;
            Grundwasseraenderung_Mfa.Remark = "";
            Grundwasseraenderung_Mfa.IsMandatory = true;
            Children.Add(Grundwasseraenderung_Mfa);

            var Sab_Grundwasser = new FlexibleTable_DdlTextDdlText
            {
                ID = "Sab_Grundwasser"
            };
            Sab_Grundwasser.IsEnabled = false;
            Sab_Grundwasser.IsMandatory = true;
            Children.Add(Sab_Grundwasser);

            var Grundwasser_Mfa = new TextMultipleSelectionQuestionTextTop
            {
                ID = "Grundwasser_Mfa"
            };
            Grundwasser_Mfa.IsEnabled = false;
            Grundwasser_Mfa.Remark = "";
            Children.Add(Grundwasser_Mfa);

            var Grundwasser_Txt = new TextQuestionTextTopWithXamlRemark
            {
                ID = "Grundwasser_Txt"
            };
            Grundwasser_Txt.IsEnabled = false;
            Grundwasser_Txt.Rows = 8;
            Grundwasser_Txt.MaxLength = 50000.00;
            Children.Add(Grundwasser_Txt);

            #endregion


            // Kept in a local so the Wasser_Mfa handler can also call it directly when the branch
            // reopens. It reads neither sender nor args, so passing nulls is harmless.
            NotifyCollectionChangedEventHandler Fliessgewaesser_Mfa_Changed_Handler = (s, e) =>
            {
                // Answers are read by position, so Fliessgewaesser_Mfa must have at least eight
                // possible answers or this throws. For example, selecting only answer 3 leaves the
                // table disabled but enables both change fields.
                Sab_Gewaesser.IsEnabled = Fliessgewaesser_Mfa.PossibleAnswers[0].IsSelected || Fliessgewaesser_Mfa.PossibleAnswers[1].IsSelected;

                bool gewaesseraenderungSelected = Fliessgewaesser_Mfa.PossibleAnswers[2].IsSelected
                                       || Fliessgewaesser_Mfa.PossibleAnswers[3].IsSelected
                                       || Fliessgewaesser_Mfa.PossibleAnswers[4].IsSelected
                                       || Fliessgewaesser_Mfa.PossibleAnswers[5].IsSelected
                                       || Fliessgewaesser_Mfa.PossibleAnswers[6].IsSelected
                                       || Fliessgewaesser_Mfa.PossibleAnswers[7].IsSelected;
                Gewaesseraenderung_Mfa.IsEnabled = gewaesseraenderungSelected;
                Gewaesseraenderung_Txt.IsEnabled = gewaesseraenderungSelected;

            };
            Fliessgewaesser_Mfa.SelectedAnswers.CollectionChanged += Fliessgewaesser_Mfa_Changed_Handler;

            // Grundwasseraenderung_Mfa needs at least four possible answers. Answers 0 or 1 enable
            // the groundwater table, and answers 2 or 3 enable both the groundwater selection and
            // its text.
            NotifyCollectionChangedEventHandler Grundwasseraenderung_Mfa_Changed_Handler = (s, e) =>
            {
                Sab_Grundwasser.IsEnabled = Grundwasseraenderung_Mfa.PossibleAnswers[0].IsSelected || Grundwasseraenderung_Mfa.PossibleAnswers[1].IsSelected;
                Grundwasser_Mfa.IsEnabled = Grundwasseraenderung_Mfa.PossibleAnswers[2].IsSelected || Grundwasseraenderung_Mfa.PossibleAnswers[3].IsSelected;
                Grundwasser_Txt.IsEnabled = Grundwasseraenderung_Mfa.PossibleAnswers[2].IsSelected || Grundwasseraenderung_Mfa.PossibleAnswers[3].IsSelected;
            };
            Grundwasseraenderung_Mfa.SelectedAnswers.CollectionChanged += Grundwasseraenderung_Mfa_Changed_Handler;

            // The two branch checks are independent, so both branches can be open at once.
            Wasser_Mfa.SelectedAnswers.CollectionChanged += (s, e) =>
            {
                if (Wasser_Mfa.PossibleAnswers[0].IsSelected)
                {
                    Fliessgewaesser_Mfa.IsEnabled = true;
                    // Re-evaluates the dependents from answers already selected in the branch,
                    // since its own handler fires only when that selection changes.
                    Fliessgewaesser_Mfa_Changed_Handler(null, null);
                }
                else
                {
                    // Closing a branch disables every dependent explicitly. Otherwise fields
                    // enabled earlier by the branch handler would stay enabled.
                    Fliessgewaesser_Mfa.IsEnabled = false;
                    Sab_Gewaesser.IsEnabled = false;
                    Gewaesseraenderung_Mfa.IsEnabled = false;
                    Gewaesseraenderung_Txt.IsEnabled = false;
                }
                if (Wasser_Mfa.PossibleAnswers[1].IsSelected)
                {
                    Grundwasseraenderung_Mfa.IsEnabled = true;
                    Grundwasseraenderung_Mfa_Changed_Handler(null, null);
                }
                else
                {
                    Grundwasseraenderung_Mfa.IsEnabled = false;
                    Sab_Grundwasser.IsEnabled = false;
                    Grundwasser_Mfa.IsEnabled = false;
                    Grundwasser_Txt.IsEnabled = false;
                }
            };

            #endregion
        }
    }

    /// <summary>
    /// Gate page whose only sub-page, LuftKlima, is attached in UmweltModel.
    /// </summary>
    public class Emissionen : Page
    {
        public Emissionen()
        {
            ID = "Emissionen";

            #region Questionnaire

            var Emissionen_Wes = new EssentialCriterionSelectionQuestionXamlOption
            {
                ID = "Emissionen_Wes"
            };
            Emissionen_Wes.Calculation = false;
            // The handler reads Children[1], so the text question added next must stay the second
            // child.
            Emissionen_Wes.AnswerChanged += Auswirkungen_AnswerChanged;
            Children.Add(Emissionen_Wes);

            Children.Add(new TextQuestionTextTop
            {
                ID = "Emissionen_Txt",
                IsEnabled = false,
                Rows = 8,
                MaxLength = 50000.00
            });

            #endregion
        }

        /// <summary>
        /// Maps the answer index to availability. Index 1 enables the text question and disables
        /// the sub-pages. Index 2 disables the text and enables all sub-pages. Any other index,
        /// such as 0, disables both.
        /// </summary>
        public void Auswirkungen_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            // Senders of other types are ignored.
            var s = sender as EssentialCriterionSelectionQuestion;
            if (s != null)
            {
                SingularSelectionQuestion<string> q = (SingularSelectionQuestion<string>)s;
                IQuestion Question = (IQuestion)Children[1];
                Question.IsEnabled = q.AnswerIndex == 1;

                bool enabled = q.AnswerIndex == 2;
                foreach (Page page in SubPages)
                    page.IsEnabled = enabled;
                // Raised after the sub-pages change, so the model can react to the new
                // availability.
                Model.OnModelComponentsAvailabilityChanged(null);
            }
        }
    }

    /// <summary>
    /// Same gate logic as Emissionen, applied to the Wasser page that UmweltModel attaches as the
    /// only sub-page.
    /// </summary>
    public class WasserWes : Page
    {
        public WasserWes()
        {
            ID = "WasserWes";

            #region Questionnaire

            var Wasser_Wes = new EssentialCriterionSelectionQuestionXamlOption
            {
                ID = "Wasser_Wes"
            };
            Wasser_Wes.Calculation = false;
            // As in Emissionen, the text question added next must remain Children[1] for the
            // handler.
            Wasser_Wes.AnswerChanged += Auswirkungen_AnswerChanged;
            Children.Add(Wasser_Wes);

            Children.Add(new TextQuestionTextTop
            {
                ID = "Wasser_Txt",
                IsEnabled = false,
                Rows = 8,
                MaxLength = 50000.00
            });

            #endregion
        }

        /// <summary>
        /// Index 1 enables Wasser_Txt, and index 2 enables the Wasser sub-page. This duplicates
        /// Emissionen, so changes to one usually apply to both.
        /// </summary>
        public void Auswirkungen_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            var s = sender as EssentialCriterionSelectionQuestion;
            if (s != null)
            {
                SingularSelectionQuestion<string> q = (SingularSelectionQuestion<string>)s;
                IQuestion Question = (IQuestion)Children[1];
                Question.IsEnabled = q.AnswerIndex == 1;

                bool enabled = q.AnswerIndex == 2;
                foreach (Page page in SubPages)
                    page.IsEnabled = enabled;
                Model.OnModelComponentsAvailabilityChanged(null);
            }
        }
    }
}
