/*
 * Builds a closing questionnaire page for a finance module. It holds two mandatory text questions,
 * a growing list of per-measure financial impact entries, five year column labels and net
 * financing totals taken from the owning finance model. The constructor derives the year labels
 * from the model's current financial year. UpdateLaufendesFinanzjahr later shifts only the labels
 * the user has not edited. CheckChildrenConsistency checks the two questions itself and passes
 * checking on to every non-empty impact entry, joining all error lines into one string.
 */
using System;
using System.Linq.Expressions;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System.Collections.ObjectModel;

using System.Linq;
using System.Xml;


namespace Lanvarex.Wfa.Modules.Finanzen.Models
{
    public class Abschluss : Page
    {
        #region Private Felder

        private string bezeichnungJahr1;
        private string bezeichnungJahr2;
        private string bezeichnungJahr3;
        private string bezeichnungJahr4;
        private string bezeichnungJahr5;
        private string bezeichnungMassnahme;
        /// <summary>
        /// Holds the year the default labels were last built from. UpdateLaufendesFinanzjahr
        /// compares against it to tell default labels from edited ones.
        /// </summary>
        private int LaufendesFinanzjahr;
        private string titleFinanzielleAuswirkungen;
        private string titleNettofinanzierungGesamt;

        #endregion

        #region Implementierung IRuleSetOwner

        public override string CheckChildrenConsistency()
        {
            string errors = "";

            // A disabled question is never reported. It falls into the else branch and is marked
            // consistent even when its answer is empty.
            if (this.InhaltlichePositionierung.IsEnabled && string.IsNullOrEmpty(this.InhaltlichePositionierung.Answer))

            {
                this.InhaltlichePositionierung.IsConsistent = false;
                this.InhaltlichePositionierung.DisplayConsistencyError = true;
                this.InhaltlichePositionierung.ErrorText = Properties.Resources.MandatoryField;
                // Each error adds one line: the breadcrumb, then the user-friendly name (or the ID
                // when that name is null), then " > ", the error text and a newline.
                errors += this.InhaltlichePositionierung.GetBreadCrumb() +
                          (this.InhaltlichePositionierung.UserFriendlyName ?? this.InhaltlichePositionierung.ID) +
                          " > " + this.InhaltlichePositionierung.ErrorText + Environment.NewLine;
            }
            else
            {
                // The else branch clears the flag and text but leaves DisplayConsistencyError as a
                // previous failure set it.
                this.InhaltlichePositionierung.IsConsistent = true;
                this.InhaltlichePositionierung.ErrorText = "";
            }

            if (this.ZusammenfassungVorblatt.IsEnabled && string.IsNullOrEmpty(this.ZusammenfassungVorblatt.Answer))

            {
                this.ZusammenfassungVorblatt.IsConsistent = false;
                this.ZusammenfassungVorblatt.DisplayConsistencyError = true;
                this.ZusammenfassungVorblatt.ErrorText = Properties.Resources.MandatoryField;
                errors += this.ZusammenfassungVorblatt.GetBreadCrumb() +
                          (this.ZusammenfassungVorblatt.UserFriendlyName ?? this.ZusammenfassungVorblatt.ID) +
                          " > " + this.ZusammenfassungVorblatt.ErrorText + Environment.NewLine;
            }
            else
            {
                this.ZusammenfassungVorblatt.IsConsistent = true;
                this.ZusammenfassungVorblatt.ErrorText = "";
            }

            foreach (var finanzielleAuswirkung in FinanzielleAuswirkungen)
            {
                // An entry that reports IsEmpty is skipped completely, so an untouched blank
                // measure adds no errors.
                if (!finanzielleAuswirkung.IsEmpty)
                {
                    errors += finanzielleAuswirkung.CheckChildrenConsistency();
                }

            }

            // An empty string means that nothing failed.
            return errors;

        }

        #endregion

        /// <summary>
        /// The display name comes from resources, while the ID set in the constructor stays the
        /// fixed string "Abschluss".
        /// </summary>
        public override string Name { get { return Properties.Resources.Abschluss; } }

        public override bool ReadyToRaiseModelPropertyChangedEvent
        {
            get
            {
                return readyToRaiseModelPropertyChangedEvent;
            }
            set
            {
                // The flag is only passed on when it actually changes. Both loops are needed
                // because this class adds the impact entries to their own collection, not to
                // Children.
                if (readyToRaiseModelPropertyChangedEvent != value)
                {
                    readyToRaiseModelPropertyChangedEvent = value;
                    foreach (var finanzielleAuswirkung in FinanzielleAuswirkungen)
                    {
                        finanzielleAuswirkung.ReadyToRaiseModelPropertyChangedEvent = value;
                    }
                    foreach (var model in this.Children)
                    {
                        model.ReadyToRaiseModelPropertyChangedEvent = value;
                    }
                }
            }
        }

        /// <summary>
        /// Each label setter raises a change event only when the new value differs, so assigning
        /// the same text stays silent.
        /// </summary>
        public string BezeichnungJahr1 { get { return bezeichnungJahr1; } set { if (value != bezeichnungJahr1) { this.bezeichnungJahr1 = value; RaisePropertyChanged(() => BezeichnungJahr1); } } }

        public string BezeichnungJahr2 { get { return bezeichnungJahr2; } set { if (value != bezeichnungJahr2) { this.bezeichnungJahr2 = value; RaisePropertyChanged(() => BezeichnungJahr2); } } }

        public string BezeichnungJahr3 { get { return bezeichnungJahr3; } set { if (value != bezeichnungJahr3) { this.bezeichnungJahr3 = value; RaisePropertyChanged(() => BezeichnungJahr3); } } }

        public string BezeichnungJahr4 { get { return bezeichnungJahr4; } set { if (value != bezeichnungJahr4) { this.bezeichnungJahr4 = value; RaisePropertyChanged(() => BezeichnungJahr4); } } }

        public string BezeichnungJahr5 { get { return bezeichnungJahr5; } set { if (value != bezeichnungJahr5) { this.bezeichnungJahr5 = value; RaisePropertyChanged(() => BezeichnungJahr5); } } }

        public string BezeichnungMassnahme { get { return bezeichnungMassnahme; } set { if (value != bezeichnungMassnahme) { this.bezeichnungMassnahme = value; RaisePropertyChanged(() => BezeichnungMassnahme); } } }

        public ObservableCollection<FinanzielleAuswirkung> FinanzielleAuswirkungen { get; set; }

        public BedeckungErlaeuterung.NettofinanzierungGesamt NettofinanzierungGesamt { get; set; }

        public BedeckungErlaeuterung.NettofinanzierungGesamtKumuliert NettofinanzierungGesamtKumuliert { get; set; }

        public TextQuestion InhaltlichePositionierung { get; set; }

        /// <summary>
        /// Set to the finance model passed to the constructor.
        /// </summary>
        public Interfaces.Models.IWfaModuleModel ModuleMainModel { get; set; }

        public string TitleFinanzielleAuswirkungen
        {
            get
            {
                return titleFinanzielleAuswirkungen;
            }
            set
            {
                if (titleFinanzielleAuswirkungen != value)
                {
                    titleFinanzielleAuswirkungen = value;
                    RaisePropertyChanged(() => TitleFinanzielleAuswirkungen);
                }
            }
        }

        public string TitleNettofinanzierungGesamt
        {
            get
            {
                return titleNettofinanzierungGesamt;
            }
            set
            {
                if (titleNettofinanzierungGesamt != value)
                {
                    titleNettofinanzierungGesamt = value;
                    RaisePropertyChanged(() => TitleNettofinanzierungGesamt);
                }
            }
        }

        public TextQuestionTextTop ZusammenfassungVorblatt { get; set; }

        #region Konstruktor

        /// <summary>
        /// finanzenModel must not be null, because its current year is read at once. With a year of
        /// 7, the labels become "7" through "11".
        /// </summary>
        public Abschluss(FinanzenModel finanzenModel)
        {
            ID = "Abschluss";
            this.UserFriendlyName = "Abschluss";

            BezeichnungJahr1 = finanzenModel.LaufendesFinanzjahr.ToString();
            BezeichnungJahr2 = (finanzenModel.LaufendesFinanzjahr + 1).ToString();
            BezeichnungJahr3 = (finanzenModel.LaufendesFinanzjahr + 2).ToString();
            BezeichnungJahr4 = (finanzenModel.LaufendesFinanzjahr + 3).ToString();
            BezeichnungJahr5 = (finanzenModel.LaufendesFinanzjahr + 4).ToString();
            BezeichnungMassnahme = "Maßnahme (in Tsd. €)";

            InhaltlichePositionierung = new TextQuestionTextTop
            {
                Category = ModelCategory.Category2,
                ID = "InhaltlichePositionierung",
                IsMandatory = true,
                MaxLength = 50000,
                Query = Properties.Resources.Inhaltliche_Positionierung,
                Rows = 8,
            };
            // Only the two text questions are registered as children. The impact entries are
            // reached through FinanzielleAuswirkungen instead.
            Children.Add(InhaltlichePositionierung);

            ZusammenfassungVorblatt = new TextQuestionTextTop
            {
                ID = "ZusammenfassungVorblatt",
                IsMandatory = true,
                Query = Properties.Resources.ZusammenfassungVorblatt,
                HelpText = Properties.Resources.ZusammenfassungVorblatt_HelpText,
                MaxLength = 50000,
                Rows = 8
            };
            Children.Add(ZusammenfassungVorblatt);

            // The page starts with a single entry numbered 1, whose Parent points back to this
            // page.
            FinanzielleAuswirkungen = new ObservableCollection<FinanzielleAuswirkung>
            {
                new FinanzielleAuswirkung(1) {
                   Parent = this,
                }
            };

            // The baseline is stored after the labels are built, so that UpdateLaufendesFinanzjahr
            // sees every label as still at its default.
            LaufendesFinanzjahr = finanzenModel.LaufendesFinanzjahr;
            ModuleMainModel = finanzenModel;
            // Both totals are read from the model's BedeckungErlaeuterungen, which must already be
            // set when this page is built.
            NettofinanzierungGesamt = finanzenModel.BedeckungErlaeuterungen.NettofinanzierungGesamt;
            NettofinanzierungGesamtKumuliert = finanzenModel.BedeckungErlaeuterungen.NettofinanzierungGesamtKumuliert;

            TitleFinanzielleAuswirkungen = "Finanzielle Auswirkungen pro Maßnahme";
            TitleNettofinanzierungGesamt = "Finanzierungshaushalt für die ersten fünf Jahre";

        }

        #endregion

        public void AddFinanzielleAuswirkung()
        {
            // The new number is Count + 1, so a fourth entry follows three. This relies on the
            // entries being numbered 1 to n, which RemoveFinanzielleAuswirkung restores.
            var finz = new FinanzielleAuswirkung(FinanzielleAuswirkungen.Count + 1)
            {
                Parent = this
            };
            this.FinanzielleAuswirkungen.Add(finz);

            // The new entry has its event flag set to true directly, whatever this page's own flag
            // currently is.
            finz.ReadyToRaiseModelPropertyChangedEvent = true;
        }

        public void RemoveFinanzielleAuswirkung(FinanzielleAuswirkung finanzielleAuswirkung)
        {
            // Removing an entry that is not in the list changes nothing, but the renumbering below
            // still runs.
            if (FinanzielleAuswirkungen.Contains(finanzielleAuswirkung))
            {
                FinanzielleAuswirkungen.Remove(finanzielleAuswirkung);

            }

            //Rename all UserFriendlyNames for subsequent FinanzielleAuswirkungen
            for (var i = 0; i < this.FinanzielleAuswirkungen.Count; i++)
            {
                // Numbers are reassigned from the list position. Removing the second of three
                // entries leaves the rest numbered 1 and 2.
                this.FinanzielleAuswirkungen[i].UpdateUserFriendlyName(i + 1);
            }

        }
        /// <summary>
        /// With a baseline of 7, labels "7", "8", "X", "10", "11" and a new year of 9, the result
        /// is "9", "10", "X", "12", "13". The edited "X" is kept.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            // Nur ersetzen, wenn nicht manuell verändert

            if (this.BezeichnungJahr1 == this.LaufendesFinanzjahr.ToString())
            {
                this.BezeichnungJahr1 = neuesFinanzjahr.ToString();
            }
            if (this.BezeichnungJahr2 == (this.LaufendesFinanzjahr + 1).ToString())
            {
                this.BezeichnungJahr2 = (neuesFinanzjahr + 1).ToString();
            }
            if (this.BezeichnungJahr3 == (this.LaufendesFinanzjahr + 2).ToString())
            {
                this.BezeichnungJahr3 = (neuesFinanzjahr + 2).ToString();
            }
            if (this.BezeichnungJahr4 == (this.LaufendesFinanzjahr + 3).ToString())
            {
                this.BezeichnungJahr4 = (neuesFinanzjahr + 3).ToString();
            }
            if (this.BezeichnungJahr5 == (this.LaufendesFinanzjahr + 4).ToString())
            {
                this.BezeichnungJahr5 = (neuesFinanzjahr + 4).ToString();
            }

            // The baseline is moved only after all five comparisons. Updating it earlier would
            // make the later checks compare against the new year and skip labels.
            this.LaufendesFinanzjahr = neuesFinanzjahr;
        }

        public override void WriteXml(XmlWriter writer)
        {                
        }
    }
}
