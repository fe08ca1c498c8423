/*
 * Defines a level-1 questionnaire section with ID "ST" and adds eight children in a fixed order: a
 * yes/no/unknown decision, a distribution text, a distribution table, an exceptions question, an
 * exceptions table, an exceptions text, an incentives text and an income-approximation text. Each
 * child after the first is created disabled. Two PropertyChanged handlers switch children by their
 * position in Children: the decision handles positions 1 to 7, and the exceptions question handles
 * positions 4 and 5. Reordering the Add calls therefore changes which control each handler
 * affects. Consistency goes through ModelHelper with the Model property and the key
 * "WES_OeffentlicheEinnahmen".
 */
using System.Windows;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Gleichstellung.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models
{
    public class Steuer : ParentElement
    {
        #region Header

        public override string Name
        {
            get { return Properties.Resources.Steuer; }
        }
        /// <summary>
        /// Both tables use the same class and differ only in the two resource strings passed to its
        /// constructor.
        /// </summary>
        public SteuerAusnahmenTable Verteilung { get; set; }
        public SteuerAusnahmenTable Ausnahmen { get; set; }
        /// <summary>
        /// The constructor leaves this unset; it must be assigned before CheckConsistency, which
        /// hands it to ModelHelper.
        /// </summary>
        public GleichstellungModel Model { get; set; }
        public TextQuestionTextTopWithXamlRemark SteuerVerteilungText { get; set; }
        public YesNoUnknownQuestionMaximumWidth SteuerEntscheidung { get; set; }
        public AusnahmebestimmungQuestion AusnahmebestimmungenVorhanden { get; set; }
        public TextQuestionTextTop AusnahmenText { get; set; }
        public TextQuestionTextTop Anreize { get; set; }
        public TextQuestionTextTop Annaeherung { get; set; }

        public override string CheckConsistency()
        {
            return ModelHelper.CheckConsistency(Model, "WES_OeffentlicheEinnahmen", base.CheckConsistency);
        }



        #endregion

        public Steuer()
        {
            ID = "ST";
            HierarchyLevel = 1;
            IsEnabled = false;
            UserFriendlyName = Name;

            #region Query

            YesNoUnknownQuestionMaximumWidth steuerEntscheidung = new YesNoUnknownQuestionMaximumWidth();
            steuerEntscheidung.ID = "ST_Entscheidung";
            steuerEntscheidung.Query = Properties.Resources.SteuerEntscheidung;
            steuerEntscheidung.ReadyToRaiseModelPropertyChangedEvent = true;
            SteuerEntscheidung = steuerEntscheidung;
            // The handler does not look at the property name, so any property change on the
            // decision question reruns the enabling logic.
            SteuerEntscheidung.PropertyChanged += AuswirkungAenderung_PropertyChanged;
            Children.Add(SteuerEntscheidung);

            TextQuestionTextTopWithXamlRemark rtf1 = new TextQuestionTextTopWithXamlRemark();
            rtf1.ID = "ST_Verteilung";
            rtf1.IsEnabled = false;
            rtf1.MaxLength = 50000;
            rtf1.Rows = 8;
            rtf1.Query = Properties.Resources.SteuerVerteilungText;
            rtf1.Remark = Properties.Resources.SteuerVerteilungRemark;
            rtf1.HelpText = Properties.Resources.SteuerVerteilungInfo;
            rtf1.ReadyToRaiseModelPropertyChangedEvent = true;
            rtf1.IsMandatory = true;
            SteuerVerteilungText = rtf1;
            Children.Add(SteuerVerteilungText);

            // Position 2 in Children, counted from the first Add in this constructor.
            SteuerAusnahmenTable tabellVerteilung = new SteuerAusnahmenTable(Properties.Resources.SteuerVerteilungBetroffeneCaption, Properties.Resources.SteuerVerteilungBetragCaption);
            tabellVerteilung.ID = "ST_VerteilungsTabelle";
            tabellVerteilung.IsEnabled = false;
            Verteilung = tabellVerteilung;
            Children.Add(Verteilung);

            AusnahmebestimmungQuestion steuerAusnahmenEntscheidung = new AusnahmebestimmungQuestion();
            steuerAusnahmenEntscheidung.ID = "ST_AusnahmenEntscheidung";
            steuerAusnahmenEntscheidung.IsEnabled = false;
            steuerAusnahmenEntscheidung.Query = Properties.Resources.SteuerAusnahmenEntscheidung;
            steuerAusnahmenEntscheidung.HelpText = Properties.Resources.SteuerAusnahmenEntscheidungInfo;
            steuerAusnahmenEntscheidung.ReadyToRaiseModelPropertyChangedEvent = true;
            AusnahmebestimmungenVorhanden = steuerAusnahmenEntscheidung;
            // This handler switches positions 4 and 5, the exceptions table and the exceptions
            // text.
            AusnahmebestimmungenVorhanden.PropertyChanged += AusnahmebestimmungAenderung_PropertyChanged;
            Children.Add(AusnahmebestimmungenVorhanden);

            // Position 4. The table is disabled and mandatory, and only the exceptions handler can
            // enable it, because the decision handler never turns positions 4 and 5 on.
            SteuerAusnahmenTable tableAusnahmen = new SteuerAusnahmenTable(Properties.Resources.AuswirkungenSteuerBeguenstigteBetroffene, Properties.Resources.AuswirkungenSteuerBeguenstigteBetrag);
            tableAusnahmen.ID = "ST_AusnahmenTabelle";
            tableAusnahmen.IsEnabled = false;
            tableAusnahmen.IsMandatory = true;
            Ausnahmen = tableAusnahmen;
            Children.Add(Ausnahmen);

            TextQuestionTextTop ein = new TextQuestionTextTop();
            ein.ID = "ST_AusnahmenText";
            ein.IsEnabled = false;
            ein.MaxLength = 50000;
            ein.Rows = 8;
            ein.Query = Properties.Resources.SteuerAusnahmenText;
            ein.ReadyToRaiseModelPropertyChangedEvent = true;
            ein.IsMandatory = true;
            AusnahmenText = ein;
            Children.Add(AusnahmenText);

            TextQuestionTextTop zwei = new TextQuestionTextTop();
            zwei.ID = "ST_Anreize";
            zwei.IsEnabled = false;
            zwei.MaxLength = 50000;
            zwei.Rows = 8;
            zwei.Query = Properties.Resources.SteuerAnreizeText;
            zwei.HelpText = Properties.Resources.SteuerAnreizeInfo;
            zwei.ReadyToRaiseModelPropertyChangedEvent = true;
            zwei.IsMandatory = true;
            Anreize = zwei;
            Children.Add(Anreize);

            TextQuestionTextTop drei = new TextQuestionTextTop();
            drei.ID = "ST_Einkommensannaeherung";
            drei.IsEnabled = false;
            drei.MaxLength = 50000;
            drei.Rows = 8;
            drei.Query = Properties.Resources.SteuerEinkommensannaeherungText;
            drei.ReadyToRaiseModelPropertyChangedEvent = true;
            drei.IsMandatory = true;
            Annaeherung = drei;
            Children.Add(Annaeherung);

            #endregion

        }

        /// <summary>
        /// Sets each child from position 1 onward to enabled exactly when the answer is yes, except
        /// that a yes leaves positions 4 and 5 as they were, so the exceptions question governs
        /// them. For example, yes enables 1, 2, 3, 6 and 7, while no, unknown or no answer disables
        /// 1 through 7. Child 0, the decision itself, is never touched.
        /// </summary>
        public void AuswirkungAenderung_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            YesNoUnknownQuestion q = sender as YesNoUnknownQuestion;

            if (q != null && Children.Count > 1)
            {
                for (int i = 1; i < Children.Count; i++)
                {
                    // The condition skips only positions 4 and 5, and only when the answer is yes.
                    if ((i != 4 && i != 5) || !(q.Answer.HasValue && q.Answer.Value == true))
                    {
                        Children[i].IsEnabled = q.Answer.HasValue && q.Answer.Value == true;
                    }
                }
            }
        }
        /// <summary>
        /// Enables the exceptions table and text exactly when the answer is false, and the count
        /// guard keeps indices 4 and 5 in range. Like the decision handler, it reacts to any
        /// property change on the sender.
        /// </summary>
        public void AusnahmebestimmungAenderung_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            AusnahmebestimmungQuestion q = sender as AusnahmebestimmungQuestion;

            if (Children.Count > 5)
            {
                Children[4].IsEnabled = !q.Answer;
                Children[5].IsEnabled = !q.Answer;
            }
        }
    }
}
