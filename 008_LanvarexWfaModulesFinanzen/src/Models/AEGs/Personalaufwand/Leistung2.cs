/*
 * Models one Leistung entry of the personnel expense form: a set of child questions and two
 * currency sum elements, plus a DataTable of activity rows that the user fills in. When a row's
 * Verwendungsgruppe changes, the salary (scaled by the year's valorisation factor) and the
 * Leistungsstunden are looked up from Wertebereichslisten and written into the row. That change,
 * or a change to Fallzahl, Tage, Stunden or Minuten, then recomputes the row's Personalaufwand and
 * Pbbsa cells. UpdateCalculations totals those two columns over all rows into the sum elements.
 * Each new table row also adds a Haushalt to AuszahlungenFHs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System.Windows.Controls.Primitives;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Microsoft.Practices.Prism.ViewModel;
using System.ComponentModel;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Personalaufwand
{
    /// <summary>
    /// Personalaufwand-item-Klasse (Leistungen-Teil der Anlage Personalaufwand) 
    /// </summary>
    public class Leistung2 : AegItemBase
    {        
        #region Fields 
        /// <summary>
        /// Filled by Taetigkeiten1_TableNewRow, which adds one Haushalt each time the table creates
        /// a new row.
        /// </summary>
        public List<Haushalt> AuszahlungenFHs;
        TextQuestion bezeichnungQuestion;
        public bool isFHEnabled;
        protected double maxLengthErlaeuterung;
        /// <summary>
        /// Its Value is read by CalculateRowValues as the percentage that turns a row's
        /// Personalaufwand into its Pbbsa value.
        /// </summary>
        DecimalQuestion prozentsatzQuestion;
        public TaetigkeitsartQuestion taetigkeitsTypQuestion;
        #endregion

        #region Properties
        /// <summary>
        /// Gibt den Wert des Parameters <em>isFHEnabled</em> zurück bzw. legt ihn fest.
        /// </summary>
        public Boolean IsFHEnabled { 
            get{ return isFHEnabled;}
            // The change notification is raised only when the value really differs and
            // ReadyToRaiseModelPropertyChangedEvent is true, so assignments made before that flag
            // is set stay silent.
            set{
                if (isFHEnabled != value) {
                    isFHEnabled = value;

                    if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => IsFHEnabled); }
                }
            }
        }
        public double MaxLengthErlaeuterung {
            get { return maxLengthErlaeuterung; }
            // Only stores the value; unlike IsFHEnabled, no property change is raised.
            set {
                if (maxLengthErlaeuterung != value) {
                    maxLengthErlaeuterung = value;
                }
            }
        }
        /// <summary>
        /// Gibt die Tabelle der Tätigkeiten zurück bzw. legt sie fest.
        /// </summary>
        public DataTable Taetigkeiten1 { get; set; }
        #endregion

        #region Constructor        
        /// <summary>
        /// Children are added in a fixed order: Bezeichnung, Beschreibung, Prozentsatz,
        /// Erlaeuterung, the two sum elements, then Taetigkeitstyp. UpdateCalculations finds the
        /// sum elements by ID, not by position.
        /// </summary>
        public Leistung2(int number, int laufendesFinanzjahr, int dauer, bool isInProject, bool isRepraesentativesJahr, int jahr)
            : base(number, laufendesFinanzjahr, dauer, isInProject, isRepraesentativesJahr, jahr)
        {
            AuszahlungenFHs = new List<Haushalt>();

            ID = "Leistung" + number.ToString();
            UserFriendlyName = "Leistung " + number.ToString();
            DefaultAddableElementDisplayName = Resources.Taetigkeit_LöschenDisplayName;

            this.bezeichnungQuestion = new TextQuestion
            {
                ID = "Bezeichnung",
                IsMandatory = true,
                MaxLength = 50,
                Query = Resources.Bezeichnung,
            };
            Children.Add(bezeichnungQuestion);
            
            Children.Add(new TextQuestion
            {
                ID = "Beschreibung",
                IsMandatory = true,
                MaxLength = 2000,
                Query = Resources.Beschreibung,
                Rows = 2            
            });


            // DefaultValue is parsed from a resource string with decimal.Parse under the current
            // culture, so that string must be a valid decimal there or construction throws a
            // FormatException.
            this.prozentsatzQuestion = new DecimalQuestion(5, 2)
            {
                ID = "Prozentsatz",
                IsMandatory = true,
                Query = Resources.Prozentsatz,
                DefaultValue = decimal.Parse(Resources.KumulierteAegsJahr_Prozentsatz_DefaultValue),
            };
            Children.Add(this.prozentsatzQuestion);

            Children.Add(new TextQuestion
            {
                ID = "Erlaeuterung",
                MaxLength = 200,
                Query = Resources.Erlaeuterung,
                Rows = 2           
            });

            Children.Add(new CurrencySumElement()
            { 
                ID = "SummePersonalaufwendungenImErgebnishaushalt", 
                Text = Resources.AufwendungenImErgebnishaushalt
            });

            Children.Add(new CurrencySumElement() 
            { 
                ID = "SummePbbsaImErgebnishaushalt",
                Text = Resources.PBBSA
            });
            
            this.taetigkeitsTypQuestion = new TaetigkeitsartQuestion();

            this.taetigkeitsTypQuestion.ID = "Taetigkeitstyp";
            
            Children.Add(this.taetigkeitsTypQuestion);
            this.taetigkeitsTypQuestion.PropertyChanged += new PropertyChangedEventHandler(taetigkeitsTypQuestion_PropertyChanged);
            

            UserMayAddChildIParentElements = true;
            UserMayDeleteThisElement = true;
            
            SetEventHandler();

            // Columns added without a type hold strings, while the typed ones hold decimal or int.
            // The handlers look every column up by the same resource names used here, so these
            // names and the lookups stay in step.
            Taetigkeiten1 = new DataTable("Taetigkeiten1");
            
            Taetigkeiten1.Columns.Add(Resources.Column_Taetigkeitsschritt_Name);
            Taetigkeiten1.Columns.Add(Resources.Column_Koerperschaft_Name);
            Taetigkeiten1.Columns.Add(Resources.Column_DurchfuehrendeOE_Name);
            Taetigkeiten1.Columns.Add(Resources.Column_Verwendungsgruppe_Name);            
            Taetigkeiten1.Columns.Add(Resources.Column_Gehalt_Name, typeof(decimal));
            Taetigkeiten1.Columns.Add(Resources.Column_Leistungsstunden_Name, typeof(int));
            Taetigkeiten1.Columns.Add(Resources.Column_DurchschnittlicherPersonalaufwand_Name, typeof(decimal));
            Taetigkeiten1.Columns.Add(Resources.Column_Fallzahl_Name, typeof(int));
            Taetigkeiten1.Columns.Add(Resources.Column_Tage_Name, typeof(decimal));
            Taetigkeiten1.Columns.Add(Resources.Column_Stunden_Name, typeof(decimal));            
            Taetigkeiten1.Columns.Add(Resources.Column_Minuten_Name, typeof(decimal));
            Taetigkeiten1.Columns.Add(Resources.Column_SummeInVBAE_Name, typeof(decimal));
            Taetigkeiten1.Columns.Add(Resources.Column_Personalaufwand_Name, typeof(decimal));            
            Taetigkeiten1.Columns.Add(Resources.Column_Pbbsa_Name, typeof(decimal));           
            Taetigkeiten1.Columns.Add(Resources.Column_Erlaeuterung_Name);
            Taetigkeiten1.Columns.Add(Resources.Column_Finanzierungshaushalt_Name);            
            // The handlers are attached only after all columns exist, so building the schema
            // raises none of them.
            Taetigkeiten1.ColumnChanged += new DataColumnChangeEventHandler(Taetigkeiten1_ColumnChanged);
            Taetigkeiten1.RowDeleted += new DataRowChangeEventHandler(Taetigkeiten1_RowDeleted);
            Taetigkeiten1.TableNewRow += new DataTableNewRowEventHandler(Taetigkeiten1_TableNewRow);

            // The Finanzierungshaushalt stays enabled unless the item is both in a project and in
            // the representative year. For example, isInProject true with isRepraesentativesJahr
            // false still gives true.
            if (isInProject && isRepraesentativesJahr) 
                IsFHEnabled = false;
            else
                IsFHEnabled = true;
            
            UserMayDeleteThisElement = true;                        
        }
        #endregion

        #region Event-Handling

        void Prozentsatz_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            decimal prozentsatz;

            if (decimal.TryParse(prozentsatzQuestion.Value, out prozentsatz))
            {
               
            }
            else { }
        }

        /// <summary>
        /// Recalculates after a cell edit, but only for the columns that feed the row formulas.
        /// </summary>
        void Taetigkeiten1_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            //wenn nicht die currentversion ermittelt wird, wird bei jedem loswerden des Fokus oder ins Bearbeitung gehen vom Inhalt der Zelle y-mal der UpdateCalculation() aufgerufen
            DataRow dataRow = e.Row;

            int columnIndex = e.Column.Ordinal;

            // A row that is not yet in the table has no Current version, so its changes are never
            // skipped here.
            if (dataRow.HasVersion(DataRowVersion.Current) && dataRow[columnIndex, DataRowVersion.Current].ToString() == dataRow[columnIndex, DataRowVersion.Proposed].ToString())
                //wenn das aktuelle und das kommende gleich sind, verwirf das
                return;
            
            // Verwendungsgruppe, VerwendungsgruppeGehalt and VerwendungsgruppeLeistungsstunden are
            // read as parallel lists sharing an index. For example, a group found at position 3
            // takes VerwendungsgruppeGehalt[3] times the factor for Jahr, and
            // VerwendungsgruppeLeistungsstunden[3]. A value missing from the list leaves the row
            // unchanged.
            if (e.Column == Taetigkeiten1.Columns[Resources.Column_Verwendungsgruppe_Name])
            {
                string stringValue;
                int itemPos;

                stringValue = e.Row[Resources.Column_Verwendungsgruppe_Name].ToString();

                if (!string.IsNullOrEmpty(stringValue))
                    if (Wertebereichslisten.Verwendungsgruppe.Contains(stringValue))
                    {
                        itemPos = Wertebereichslisten.Verwendungsgruppe.IndexOf(stringValue);

                        decimal valorisiertesGehalt = Wertebereichslisten.VerwendungsgruppeGehalt[itemPos] * Wertebereichslisten.GetValorisierungsfaktor(Jahr);
                        int leistungstsunden = Wertebereichslisten.VerwendungsgruppeLeistungsstunden[itemPos];

                        // These writes raise ColumnChanged again for Gehalt, Leistungsstunden and
                        // DurchschnittlicherPersonalaufwand. None of those columns matches a
                        // branch here, so the nested events do nothing and no recursion occurs.
                        e.Row[Resources.Column_Gehalt_Name] = valorisiertesGehalt;
                        e.Row[Resources.Column_Leistungsstunden_Name] = leistungstsunden;
                        // The valorised salary is stored as the average personnel expense too,
                        // which is the value CalculateRowValues multiplies by.
                        dataRow[Resources.Column_DurchschnittlicherPersonalaufwand_Name] = valorisiertesGehalt;

                        CalculateRowValues(e.Row);
                        UpdateCalculations();
                    }
            }
            else if (e.Column == Taetigkeiten1.Columns[Resources.Column_Fallzahl_Name] || e.Column == Taetigkeiten1.Columns[Resources.Column_Tage_Name] || e.Column == Taetigkeiten1.Columns[Resources.Column_Stunden_Name] || e.Column == Taetigkeiten1.Columns[Resources.Column_Minuten_Name])
            {
                CalculateRowValues(e.Row);
                UpdateCalculations();
            }
        }


        void Taetigkeiten1_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
        }

        void Taetigkeiten1_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            // The new Haushalt is created for the current LaufendesFinanzjahr and project state at
            // the moment the row is made.
            Haushalt apFH = CreateHaushaltsDataTable(Resources.AuszahlungenImFH, LaufendesFinanzjahr, IsInProject);
            AuszahlungenFHs.Add(apFH);
        }
                
        void taetigkeitsTypQuestion_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        #endregion


        #region Explicitly Interface
        /// <summary>
        /// Gibt an, ob das Item leer ist.
        /// </summary>
        public override Boolean IsEmpty { get { return true;} }

        public override string Name { get { return Resources.Leistung; } }
        public override Boolean CheckEHIsEqualToFHSum() { return true; }
        public override Boolean CheckFHHasDefaultValues() { return true; }
        public override AegItemBase DeepCopy(int newYear, int newDauer) {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            return null;
        }
        public override decimal GetAmountEH(string koerperschaft)
        {
            decimal epsilonEH = 0;

            return epsilonEH;
        }
        public override List<decimal> GetFinanzierungshaushaltDefaultValues()
        {
            List<decimal> defaultValues = new List<decimal>();
            return defaultValues;
        }
        public override decimal GetNegativeAuszahlungenFH(int jahr, string koerperschaft)
        {
            decimal summeAuszahlungserhebungshaushalt = 0;

            return summeAuszahlungserhebungshaushalt;
        }
        public override decimal GetNegativeEinzahlungenFH(int jahr, string koerperschaft)
        {
            return decimal.Zero;
        }
        public override decimal GetPositiveAuszahlungenFH(int jahr, string koerperschaft)
        {
            decimal summeAuszahlungserhebungshaushalt = 0;
            return summeAuszahlungserhebungshaushalt;
        }
        public override decimal GetPositiveEinzahlungenFH(int jahr, string koerperschaft)
        {
            return decimal.Zero;
        }
        public override void SetFinanzierungshaushalt(decimal value) { }

        /// <summary>
        /// Only Yes marks the item as representative; No and Undefined both give false.
        /// </summary>
        protected internal override void UpdateAegItem(int dauer, Util.YesNoUndefined isRepresentativeYear) {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            this.Dauer = dauer;

            if (isRepresentativeYear == Util.YesNoUndefined.Yes) {
                IsRepraesentativesJahr = true;
            } else {
                IsRepraesentativesJahr = false;
            }        
        }
        protected override string UpdateHaushalte(int difference)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            return "";
        }
        public override string UpdateLaufendesFinanzjahr(int newYear)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            // The year is shifted by the difference rather than set, and LaufendesFinanzjahr moves
            // by the same amount. For example, with Jahr 2020 and newYear 2022 the difference is
            // 2, so Jahr becomes 2022 and LaufendesFinanzjahr grows by 2.
            int difference = newYear - this.Jahr;
            this.Jahr += difference;

            LaufendesFinanzjahr += difference;
            UpdateHaushalte(difference);

            return "";
        }
        #endregion  
        


        #region Protected Methods
        /// <summary>
        /// The row is written to only if Gehalt, Leistungsstunden,
        /// DurchschnittlicherPersonalaufwand and Fallzahl all parse. Otherwise the existing
        /// Personalaufwand and Pbbsa cells stay as they were.
        /// </summary>
        private void CalculateRowValues(DataRow row)
        {
            string itemInSpecificColumn;
            decimal gehalt=0;
            int anteilsProzentDesPersonalsAnDerLeistung;
            decimal personalaufwand;
            int fallzahl;
            decimal tage=0, stunden=0, minuten=0;
            
            // get gehalt value
            itemInSpecificColumn = row[Resources.Column_Gehalt_Name].ToString();
            if (!string.IsNullOrEmpty(itemInSpecificColumn))
                if (decimal.TryParse(itemInSpecificColumn, out gehalt))
                {
                    // get anteilsProzentDesPersonalsAnDerLeistung value
                    itemInSpecificColumn = row[Resources.Column_Leistungsstunden_Name].ToString();
                    if (int.TryParse(itemInSpecificColumn, out anteilsProzentDesPersonalsAnDerLeistung))
                    {
                        // get personalaufwand value
                        itemInSpecificColumn = row[Resources.Column_DurchschnittlicherPersonalaufwand_Name].ToString();
                        if (decimal.TryParse(itemInSpecificColumn, out personalaufwand))
                        {
                            // get fallzahl value
                            itemInSpecificColumn = row[Resources.Column_Fallzahl_Name].ToString();
                            if (int.TryParse(itemInSpecificColumn, out fallzahl))
                            {
                                // The non-short-circuit | runs all three TryParse calls, so each
                                // of tage, stunden and minuten gets its parsed value or 0. The
                                // block runs if at least one of them parses.
                                if (decimal.TryParse(row[Resources.Column_Tage_Name].ToString(), out tage) | decimal.TryParse(row[Resources.Column_Stunden_Name].ToString(), out stunden) | decimal.TryParse(row[Resources.Column_Minuten_Name].ToString(), out minuten))
                                {
                                    // A day counts as 8 hours. For example, tage 1, stunden 2,
                                    // minuten 30 and fallzahl 10 give (8 + 2 + 0.5) × 10 = 105
                                    // hours.
                                    decimal stundenY = ((tage * 8) + stunden + (minuten / 60m)) * fallzahl;

                                    // The hours are divided by the Leistungsstunden value, which
                                    // must not be 0 or decimal division throws. For example, 105 /
                                    // 1500 = 0.07.
                                    decimal leistung = stundenY / anteilsProzentDesPersonalsAnDerLeistung;

                                    // For example, 60000 × 0.07 = 4200.00. Math.Round on decimal
                                    // rounds midpoints to even by default.
                                    decimal proAP = Math.Round((personalaufwand * leistung), 2);
                                    row[Resources.Column_Personalaufwand_Name] = proAP;

                                    decimal prozentsatz;
                                    // Pbbsa is written only if the percentage parses. For example,
                                    // 20 gives 4200.00 × 20 / 100 = 840.00; otherwise the cell
                                    // keeps its old value.
                                    if (decimal.TryParse(prozentsatzQuestion.Value, out prozentsatz))
                                        row[Resources.Column_Pbbsa_Name] = Math.Round(((proAP * prozentsatz) / 100), 2);
                                }
                            }
                        }
                    }
                }
        }
        #endregion


        #region Overrides
        /// <summary>
        /// Cells that do not parse, such as empty ones in rows whose calculation never ran, are
        /// skipped, so they add nothing to either total.
        /// </summary>
        public override void UpdateCalculations() {
            decimal pbbsa, value;
            pbbsa = 0;
            decimal summePersonalAufwand = 0;

            foreach (DataRow dataRow in Taetigkeiten1.Rows)
            {
                if (decimal.TryParse(dataRow[Resources.Column_Personalaufwand_Name].ToString(), out value))
                    summePersonalAufwand += value;

                if (decimal.TryParse(dataRow[Resources.Column_Pbbsa_Name].ToString(), out value))
                    pbbsa += value;

            }

            // First throws if no sum element has this ID. The constructor adds both IDs, so the
            // lookups succeed as long as those children stay in place.
            SumElements.First(item => item.ID == "SummePersonalaufwendungenImErgebnishaushalt").Sum = summePersonalAufwand;
            SumElements.First(item => item.ID == "SummePbbsaImErgebnishaushalt").Sum = pbbsa;
        }
        #endregion
    }    
}
