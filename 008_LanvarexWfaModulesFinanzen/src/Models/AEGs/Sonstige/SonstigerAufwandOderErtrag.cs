/*
 * Models one "other expense or income" entry in a questionnaire. The entry holds three mandatory
 * text questions plus an optional one, a selection question for the Koerperschaft that defaults to
 * "Bund", and three two-row decimal tables for the Ergebnis, Finanzierung and Vermoegen budgets,
 * each with one column per year. Value changes in each table are passed on as "EH", "FH" or "VH"
 * property-change notifications. The amount queries return values only when the stored
 * Koerperschaft equals the requested one, and zero otherwise. UpdateAegItem switches year entries
 * on or off by duration, and UpdateLaufendesFinanzjahr shifts every table by the change in the
 * current fiscal year.
 */
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System;
using System.Collections.Generic;
using System.Linq;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using System.ComponentModel;
using System.Data;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige
{
    public class SonstigerAufwandOderErtrag : AegItemBase
    {
        #region Properties
        public override string Name { get { return Properties.Resources.SonstigerAufwandUndErtrag; } }

        #endregion Properties

        #region Fields

        public DoppelHaushalt Ergebnishaushalt;

        public DoppelHaushalt Finanzierungshaushalt;

        /// <summary>
        /// Holds the same three tables in creation order, so UpdateAegItem can set the enabled
        /// flags on all of them in one loop.
        /// </summary>
        private List<DoppelHaushalt> Haushalte;

        /// <summary>
        /// Kept as a field so its change handler can read the selected value back into
        /// Koerperschaft.
        /// </summary>
        private TextSingularSelectionQuestion koerperschaftQuestion;

        public DoppelHaushalt Vermoegenshaushalt;

        #endregion Fields

        #region Constructors

        public SonstigerAufwandOderErtrag(int number, int laufendesFinanzjahr, int dauer, bool isInProject)
            : base(number, laufendesFinanzjahr, dauer, isInProject)
        {
            Haushalte = new List<DoppelHaushalt>();
            // Both names end in the number with no separator. For example, number 3 gives
            // "SonstigerAufwandOderErtrag3" and "Sonstiger Aufwand oder Ertrag3".
            ID = "SonstigerAufwandOderErtrag" + number;
            UserFriendlyName = "Sonstiger Aufwand oder Ertrag" + number;

            Children.Add(
                new TextQuestion
                {
                    ID = "Bezeichnung",
                    IsMandatory = true,
                    MaxLength = 5000,
                    Rows = 2,
                    Query = Properties.Resources.Bezeichnung
                });
            Children.Add(
                new TextQuestion
                {
                    ID = "Beschreibung",
                    IsMandatory = true,
                    MaxLength = 50000,
                    Query = Properties.Resources.Beschreibung,
                    Rows = 8
                });
            koerperschaftQuestion = new TextSingularSelectionQuestion(Wertebereichslisten.GetKoerperschaften)
            {
                ID = "Oe_Id",
                IsMandatory = true,
                Query = Properties.Resources.Koerperschaft
            };
            Children.Add(koerperschaftQuestion);
            // The default answer is set before the handler is attached, so the handler never sees
            // it. That is why the next line copies it into Koerperschaft directly.
            koerperschaftQuestion.Answer = "Bund";
            Koerperschaft = koerperschaftQuestion.Answer;
            koerperschaftQuestion.PropertyChanged += KoerperschaftQuestion_PropertyChanged;
            Children.Add(
                new TextQuestion
                {
                    ID = "Kalkulationserlaeuterung",
                    MaxLength = 50000,
                    Query = Properties.Resources.Kalkulationserlaeuterung,
                    Rows = 8
                });

            // Each table gets its own pair of row captions, such as Ertraege/Aufwendungen here.
            // The table is also added to Children, so it is part of the questionnaire tree.
            Ergebnishaushalt = CreateDoppelHaushaltsDataTable(Properties.Resources.AuswirkungenImErgebnishaushalt, LaufendesFinanzjahr, this.IsInProject, Properties.Resources.Ertraege, Properties.Resources.Aufwendungen);
            Ergebnishaushalt.PropertyChanged += Ergebnishaushalt_PropertyChanged;
            Children.Add(Ergebnishaushalt);
            Haushalte.Add(Ergebnishaushalt);
            Finanzierungshaushalt = CreateDoppelHaushaltsDataTable(Properties.Resources.AuswirkungenImFinanzierungshaushalt, LaufendesFinanzjahr, this.IsInProject, Properties.Resources.Einzahlungen, Properties.Resources.Auszahlungen);
            Finanzierungshaushalt.PropertyChanged += Finanzierungshaushalt_PropertyChanged;
            Children.Add(Finanzierungshaushalt);
            Haushalte.Add(Finanzierungshaushalt);
            Vermoegenshaushalt = CreateDoppelHaushaltsDataTable(Properties.Resources.VeraenderungImVermoegenshaushalt, laufendesFinanzjahr, this.IsInProject, Properties.Resources.Erhoehungen, Properties.Resources.Verminderungen);
            Vermoegenshaushalt.PropertyChanged += Vermoegenshaushalt_PropertyChanged;
            Children.Add(Vermoegenshaushalt);
            Haushalte.Add(Vermoegenshaushalt);
            UserMayDeleteThisElement = true;
        }

        /// <summary>
        /// Turns any change inside the Ergebnis table into a single "EH" notification on this item.
        /// </summary>
        void Ergebnishaushalt_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("EH");
        }

        void Finanzierungshaushalt_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("FH");
        }

        /// <summary>
        /// Reacts to any property change on the question, whichever property it is, by copying the
        /// question's Value into Koerperschaft.
        /// </summary>
        void KoerperschaftQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Koerperschaft = koerperschaftQuestion.Value;
        }

        void Vermoegenshaushalt_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("VH");
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Builds a table with one decimal column for laufendesFinanzjahr Y, then one column for
        /// each following year. Outside a project that is 35 more columns (Y..Y+35, 36 in all);
        /// inside a project it is 30 more (Y..Y+30, 31 in all). The Dauer property is passed to the
        /// table, not a parameter.
        /// </summary>
        public DoppelHaushalt CreateDoppelHaushaltsDataTable(string name, int laufendesFinanzjahr, bool isInProject, string bezeichnungErhoehung, string bezeichnungVerringerung)
        {
            int anzahlJahre = isInProject ? 30 : 35;
            DoppelHaushalt dataTable = new DoppelHaushalt(name, Dauer);
            DataColumn column = new DataColumn(laufendesFinanzjahr.ToString(), typeof(System.Decimal));
            dataTable.Columns.Add(column);
            for (int i = 1; i <= anzahlJahre; i++)
            {
                column = new DataColumn((laufendesFinanzjahr + i).ToString(), typeof(System.Decimal));
                dataTable.Columns.Add(column);
            }

            // Adds two rows with every cell set to 0m, so no cell keeps the DBNull default before
            // InitializeData runs.
            DataRow row = dataTable.NewRow();
            for (int i = 0; i < dataTable.Columns.Count; i++)
            {
                row[i] = 0m;
            }
            dataTable.Rows.Add(row);
            row = dataTable.NewRow();
            for (int i = 0; i < dataTable.Columns.Count; i++)
            {
                row[i] = 0m;
            }
            dataTable.Rows.Add(row);

            dataTable.InitializeData(bezeichnungErhoehung, bezeichnungVerringerung, false);

            return dataTable;
        }

        /// <summary>
        /// Returns the first enabled entry for the given year in the Ergebnis table. If no entry
        /// matches, or the Koerperschaft differs, it returns a new entry with both amounts at 0.
        /// </summary>
        public DoppelHaushaltsItem GetDoppelHaushaltsItemEH(int year, string koerperschaft)
        {
            if (Koerperschaft == koerperschaft)
            {
                foreach (DoppelHaushaltsItem element in Ergebnishaushalt.Data)
                {
                    if (element.IsEnabled && element.Jahr == year)
                    {
                        return element;
                    }
                }
            }
            return new DoppelHaushaltsItem { ErhoehungsBetrag = 0, VerringerungsBetrag = 0 };
        }

        /// <summary>
        /// Works the same way as the Ergebnis lookup, but reads the Finanzierung table.
        /// </summary>
        public DoppelHaushaltsItem GetDoppelHaushaltsItemFH(int year, string koerperschaft)
        {
            if (Koerperschaft == koerperschaft)
            {
                foreach (DoppelHaushaltsItem element in Finanzierungshaushalt.Data)
                {
                    if (element.IsEnabled && element.Jahr == year)
                    {
                        return element;
                    }
                }
            }
            return new DoppelHaushaltsItem { ErhoehungsBetrag = 0, VerringerungsBetrag = 0 };
        }

        /// <summary>
        /// Adds up both amounts over the enabled entries only. When the Koerperschaft differs, the
        /// new item is returned untouched.
        /// </summary>
        public DoppelHaushaltsItem GetTotalDoppelHaushaltsItemEH(string koerperschaft)
        {
            DoppelHaushaltsItem total = new DoppelHaushaltsItem();
            if (Koerperschaft == koerperschaft)
            {
                foreach (DoppelHaushaltsItem element in Ergebnishaushalt.Data)
                {
                    if (element.IsEnabled)
                    {
                        total.ErhoehungsBetrag += element.ErhoehungsBetrag;
                        total.VerringerungsBetrag += element.VerringerungsBetrag;
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// An empty item returns an empty string without running the base checks, so a blank entry
        /// passes.
        /// </summary>
        public override string CheckConsistency()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            var result = "";
            if (!IsEmpty)
            {
                result = base.CheckConsistency();
            }

            return result;
        }

        public override bool CheckEHIsEqualToFHSum()
        {
            return true;
        }
        /// <summary>
        /// Compares the Ergebnis and Finanzierung entries by index and stops at the first disabled
        /// Ergebnis entry. For example, enabled entries 5/0 and 3/1 against 5/0 and 3/2 give false
        /// at index 1.
        /// </summary>
        public override bool CheckFHHasDefaultValues()
        {
            for (int i = 0; i < Ergebnishaushalt.Data.Count; i++)
            {
                if (!Ergebnishaushalt.Data[i].IsEnabled) break;

                if (Ergebnishaushalt.Data[i].ErhoehungsBetrag != Finanzierungshaushalt.Data[i].ErhoehungsBetrag ||
                    Ergebnishaushalt.Data[i].VerringerungsBetrag != Finanzierungshaushalt.Data[i].VerringerungsBetrag)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns this same instance; newYear and newDauer are not used.
        /// </summary>
        public override AegItemBase DeepCopy(int newYear, int newDauer)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            return this;
        }

        public override List<decimal> GetFinanzierungshaushaltDefaultValues()
        {
            return new List<decimal>();
        }

        /// <summary>
        /// Takes the first Finanzierung entry for the year; First throws if no entry has that year.
        /// Only a negative decrease amount is returned: -200 gives -200, and 150 gives 0.
        /// </summary>
        public override decimal GetNegativeAuszahlungenFH(int jahr, string koerperschaft)
        {
            if (Koerperschaft != koerperschaft) return 0;

            var verringerung = Finanzierungshaushalt.Data.First(item => item.Jahr == jahr).VerringerungsBetrag;
            if (verringerung < 0)
            {
                return verringerung;
            }
            return 0;
        }

        /// <summary>
        /// Works like the other Finanzierung queries, but returns the increase amount only when it
        /// is below zero.
        /// </summary>
        public override decimal GetNegativeEinzahlungenFH(int jahr, string koerperschaft)
        {
            if (Koerperschaft != koerperschaft) return 0;

            var erhoehung = Finanzierungshaushalt.Data.First(item => item.Jahr == jahr).ErhoehungsBetrag;
            if (erhoehung < 0)
            {
                return erhoehung;
            }
            return 0;
        }

        /// <summary>
        /// Returns the decrease amount only when it is above zero. For example, 150 gives 150, and
        /// -200 gives 0.
        /// </summary>
        public override decimal GetPositiveAuszahlungenFH(int jahr, string koerperschaft)
        {
            if (Koerperschaft != koerperschaft) return 0;

            var verringerung = Finanzierungshaushalt.Data.First(item => item.Jahr == jahr).VerringerungsBetrag;
            if (verringerung > 0)
            {
                return verringerung;
            }
            return 0;
        }

        /// <summary>
        /// Returns the increase amount only when it is above zero, and 0 otherwise or when the
        /// Koerperschaft differs.
        /// </summary>
        public override decimal GetPositiveEinzahlungenFH(int jahr, string koerperschaft)
        {
            if (Koerperschaft != koerperschaft) return 0;

            var erhoehung = Finanzierungshaushalt.Data.First(item => item.Jahr == jahr).ErhoehungsBetrag;
            if (erhoehung > 0)
            {
                return erhoehung;
            }
            return 0;
        }

        /// <summary>
        /// True only when all three free-text answers are blank or whitespace and no entry in any
        /// table has a nonzero amount. Disabled entries count too. The Koerperschaft answer is
        /// ignored.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Children.First(question => question.ID == "Bezeichnung").Value) &&
                    string.IsNullOrWhiteSpace(Children.First(question => question.ID == "Beschreibung").Value) &&
                    string.IsNullOrWhiteSpace(Children.First(question => question.ID == "Kalkulationserlaeuterung").Value) &&
                    Ergebnishaushalt.Data.Count(item => item.ErhoehungsBetrag != 0 || item.VerringerungsBetrag != 0) <= 0 &&
                    Finanzierungshaushalt.Data.Count(item => item.ErhoehungsBetrag != 0 || item.VerringerungsBetrag != 0) <= 0 &&
                    Vermoegenshaushalt.Data.Count(item => item.ErhoehungsBetrag != 0 || item.VerringerungsBetrag != 0) <= 0)
                {
                    return true;
                }
                return false;
            }
        }

        protected internal override void SetEventHandler()
        {
        }

        public override void SetFinanzierungshaushalt(decimal value) { }

        /// <summary>
        /// Dauer is always stored. For a representative year the method returns before the enabled
        /// flags are touched.
        /// </summary>
        protected internal override void UpdateAegItem(int dauer, YesNoUndefined isRepresentativeYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            Dauer = dauer;
            if (isRepresentativeYear == YesNoUndefined.Yes) return;

            foreach (DoppelHaushalt haushalt in Haushalte)
            {
                foreach (DoppelHaushaltsItem item in haushalt.Data)
                {
                    // Enables entries whose year is before LaufendesFinanzjahr + dauer. For
                    // example, with Y and dauer 3, years Y..Y+2 are enabled and Y+3 onward are
                    // disabled.
                    if ((LaufendesFinanzjahr + dauer) > item.Jahr)
                    {
                        item.IsEnabled = true;
                    }
                    else
                    {
                        item.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Moves each of the three tables by the same year difference, and always returns an empty
        /// string.
        /// </summary>
        protected override string UpdateHaushalte(int difference)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            Ergebnishaushalt.UpdateLaufendesFinanzjahr(difference);
            Vermoegenshaushalt.UpdateLaufendesFinanzjahr(difference);
            Finanzierungshaushalt.UpdateLaufendesFinanzjahr(difference);
            return "";
        }

        public override string UpdateLaufendesFinanzjahr(int newYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            // For example, going from Y to Y+2 gives difference 2. Jahr rises by 2 before the new
            // year is stored and the tables are shifted by the same amount.
            int difference = (newYear - this.LaufendesFinanzjahr);
            Jahr = Jahr + difference;
            LaufendesFinanzjahr = newYear;
            UpdateHaushalte(difference);
            return "";
        }

        #endregion Methods
    }
}
