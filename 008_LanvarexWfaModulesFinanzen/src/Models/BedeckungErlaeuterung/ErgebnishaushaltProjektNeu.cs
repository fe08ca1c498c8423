/*
 * Collects a project's yearly revenue and expense figures for one Koerperschaft into a fixed list
 * of 31 year rows, and exposes totals taken over the enabled rows only. UpdateCalculations first
 * clears every row and flag. It then fills the rows in one of two ways: from the Koerperschaft's
 * Gesamtberechnung data table when RepraesentativesJahr is Yes, or otherwise by adding up the
 * items of the EoVT, Investitionen, Sonstige, Personalaufwand, BetrieblicherSachaufwand,
 * Werkleistungen and Transferaufwand models year by year. The Exists flags record which categories
 * produced a non-zero running sum, and they are kept out of model change events. Labels switch
 * between two wordings depending on whether Koerperschaft is "Bund".
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
    {
    public class ErgebnishaushaltProjektNeu : ParentElement
        {
        #region Properties

        /// <summary>
        /// Backing fields for the Exists flags. UpdateCalculations sets every one of them to false
        /// at its start, and sets one to true once the matching running sum becomes non-zero.
        /// </summary>
        private bool betrieblicherSachaufwandExists;
        private bool erlaeuterungBetrieblicherSachaufwandExists;
        private bool erlaeuterungErtraegeExists;
        private bool erlaeuterungPersonalaufwandExists;
        private bool erlaeuterungSonstigeAufwendungenExists;
        private bool erlaeuterungTransferaufwandExists;
        private bool erlaeuterungWerkleistungenExists;
        private bool ergebnishaushaltProjektExists;
        private bool ertraegeExists;
        private bool personalaufwandExists;
        private bool sonstigeAufwendungenExists;
        private bool transferaufwandExists;
        private bool werkleistungenExists;

        /// <summary>
        /// A public field, not a property, so assigning it raises no change notification. It is
        /// compared with "Bund" to choose labels, with the names in the switch inside
        /// UpdateCalculations to choose a data table, and with each personnel item's Koerperschaft.
        /// It is also passed to every GetAmountEH call.
        /// </summary>
        public string Koerperschaft;

        /// <summary>
        /// Backing field for LaufendesFinanzjahr. The constructor and UpdateLaufendesFinanzjahr
        /// reach it through the property setter.
        /// </summary>
        protected int laufendesFinanzjahr;

        /// <summary>
        /// Source of ProfilDesVorhabens and Projekt. It must be set before CheckChildrenConsistency
        /// or UpdateCalculations runs, because both read it without a check.
        /// </summary>
        private FinanzenModel FinanzenModel { get; set; }

        /// <summary>
        /// Holds 31 rows, where row i stands for year LaufendesFinanzjahr + i. UpdateCalculations
        /// indexes rows 0 to 30 directly, so the list must keep at least that many entries.
        /// </summary>
        public List<ErgebnishaushaltProjektNeuJahr> Jahre { get; set; }

        public int LaufendesFinanzjahr
            {
            get { return laufendesFinanzjahr; }
            set
                {
                // Notifies only on a real change, so setting the same year again stays silent.
                if (laufendesFinanzjahr != value)
                    {
                    laufendesFinanzjahr = value;
                    RaisePropertyChanged(() => LaufendesFinanzjahr);
                    }
                }
            }

        /// <summary>
        /// The display name comes from one of two resources, picked by whether Koerperschaft is
        /// "Bund".
        /// </summary>
        public override string Name
            {
            get
                {
                return Koerperschaft == "Bund"
                    ? Lanvarex.Wfa.Modules.Finanzen.Properties.Resources.ErgebnishaushaltProjekt
                    : Lanvarex.Wfa.Modules.Finanzen.Properties.Resources.KostenmaessigeAuswirkungenProjekte;
                }
            }

        public bool BetrieblicherSachaufwandExists
            {
            get { return betrieblicherSachaufwandExists; }
            set
                {
                betrieblicherSachaufwandExists = value;
                RaisePropertyChanged(() => BetrieblicherSachaufwandExists);
                }
            }

        public bool ErgebnishaushaltProjektExists
            {
            get { return ergebnishaushaltProjektExists; }
            set
                {
                ergebnishaushaltProjektExists = value;
                RaisePropertyChanged(() => ErgebnishaushaltProjektExists);
                }
            }

        public bool ErtraegeExists
            {
            get { return ertraegeExists; }
            set
                {
                ertraegeExists = value;
                RaisePropertyChanged(() => ErtraegeExists);
                }
            }

        /// <summary>
        /// Computed on every read and backed by no field, so no change notification is raised for
        /// it. It is true if any enabled row reports net revenue, and false when no row is enabled.
        /// </summary>
        public bool NettoertraegeExists
            {
            get { return Jahre.Where(jahr => jahr.IsEnabled).Any(item => item.NettoertraegeExists); }
            }

        public bool PersonalaufwandExists
            {
            get { return personalaufwandExists; }
            set
                {
                personalaufwandExists = value;
                RaisePropertyChanged(() => PersonalaufwandExists);
                }
            }

        public bool SonstigeAufwendungenExists
            {
            get { return sonstigeAufwendungenExists; }
            set
                {
                sonstigeAufwendungenExists = value;
                RaisePropertyChanged(() => SonstigeAufwendungenExists);
                }
            }

        public bool TransferaufwandExists
            {
            get { return transferaufwandExists; }
            set
                {
                transferaufwandExists = value;
                RaisePropertyChanged(() => TransferaufwandExists);
                }
            }

        public bool WerkleistungenExists
            {
            get { return werkleistungenExists; }
            set
                {
                werkleistungenExists = value;
                RaisePropertyChanged(() => WerkleistungenExists);
                }
            }

        /// <summary>
        /// Like the other Gesamt totals below, this sums only rows with IsEnabled set. For example,
        /// after UpdateCalculations with Dauer 2, rows 0 to 3 are enabled and rows 2 and 3 add
        /// their cleared zeros.
        /// </summary>
        public decimal AufwendungenGesamt
            {
            get { return Jahre.Where(jahr => jahr.IsEnabled).Sum(item => item.AufwendungenGesamt); }
            }

        public decimal BetrieblicherSachaufwandGesamt
            {
            get { return Jahre.Where(jahr => jahr.IsEnabled).Sum(item => item.BetrieblicherSachaufwand); }
            }

        public decimal ErtraegeGesamt
            {
            get { return Jahre.Where(jahr => jahr.IsEnabled).Sum(item => item.Ertraege); }
            }

        public decimal NettoergebnisGesamt
            {
            get { return Jahre.Where(jahr => jahr.IsEnabled).Sum(item => item.Nettoergebnis); }
            }

        public decimal PersonalaufwandGesamt
            {
            get { return Jahre.Where(jahr => jahr.IsEnabled).Sum(item => item.Personalaufwand); }
            }

        public decimal SonstigeAufwendungenGesamt
            {
            get { return Jahre.Where(jahr => jahr.IsEnabled).Sum(item => item.SonstigeAufwendungen); }
            }

        public decimal TransferaufwandGesamt
            {
            get { return Jahre.Where(jahr => jahr.IsEnabled).Sum(item => item.Transferaufwand); }
            }

        public decimal WerkleistungenGesamt
            {
            get { return Jahre.Where(jahr => jahr.IsEnabled).Sum(item => item.Werkleistungen); }
            }

        /// <summary>
        /// A literal label, not a resource, chosen by the same "Bund" test as Name.
        /// </summary>
        public string AufwendungenOrKosten
            {
            get { return Koerperschaft == "Bund" ? "Aufwendungen gesamt" : "Kosten gesamt"; }
            }

        /// <summary>
        /// Inside UpdateCalculations each Erlaeuterung flag is only ever set together with its
        /// matching category flag, so within one calculation the two always hold the same value.
        /// </summary>
        public bool ErlaeuterungBetrieblicherSachaufwandExists
            {
            get { return erlaeuterungBetrieblicherSachaufwandExists; }
            set
                {
                erlaeuterungBetrieblicherSachaufwandExists = value;
                RaisePropertyChanged(() => ErlaeuterungBetrieblicherSachaufwandExists);
                }
            }

        public bool ErlaeuterungErtraegeExists
            {
            get { return erlaeuterungErtraegeExists; }
            set
                {
                erlaeuterungErtraegeExists = value;
                RaisePropertyChanged(() => ErlaeuterungErtraegeExists);
                }
            }

        public bool ErlaeuterungPersonalaufwandExists
            {
            get { return erlaeuterungPersonalaufwandExists; }
            set
                {
                erlaeuterungPersonalaufwandExists = value;
                RaisePropertyChanged(() => ErlaeuterungPersonalaufwandExists);
                }
            }

        public bool ErlaeuterungSonstigeAufwendungenExists
            {
            get { return erlaeuterungSonstigeAufwendungenExists; }
            set
                {
                erlaeuterungSonstigeAufwendungenExists = value;
                RaisePropertyChanged(() => ErlaeuterungSonstigeAufwendungenExists);
                }
            }

        public bool ErlaeuterungTransferaufwandExists
            {
            get { return erlaeuterungTransferaufwandExists; }
            set
                {
                erlaeuterungTransferaufwandExists = value;
                RaisePropertyChanged(() => ErlaeuterungTransferaufwandExists);
                }
            }

        public bool ErlaeuterungWerkleistungenExists
            {
            get { return erlaeuterungWerkleistungenExists; }
            set
                {
                erlaeuterungWerkleistungenExists = value;
                RaisePropertyChanged(() => ErlaeuterungWerkleistungenExists);
                }
            }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Skips the children's consistency check entirely for EU projects and returns an empty
        /// result. Otherwise it returns whatever the base check reports.
        /// </summary>
        public override string CheckChildrenConsistency()
            {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            string result = string.Empty;

            if (FinanzenModel.ProfilDesVorhabens.IsEUVorhaben)
                {
                    return "";
                }
            else
                {
                result = base.CheckChildrenConsistency();
                return result;
                }
            }

        /// <summary>
        /// FinanzenModel and Koerperschaft are assigned before the rows and questions are built,
        /// because the question labels read the koerperschaft parameter. The year rows are built
        /// from the parameter, which at that point equals the property.
        /// </summary>
        public ErgebnishaushaltProjektNeu(int laufendesFinanzjahr, string koerperschaft, FinanzenModel finanzenModel)
            {
            ID = "ErgebnishaushaltProjekt";
            UserFriendlyName = koerperschaft == "Bund"
                ? "Ergebnishaushalt - Projekt"
                : "Kostenmäßige Auswirkungen - Projekt";
            FinanzenModel = finanzenModel;
            Koerperschaft = koerperschaft;
            LaufendesFinanzjahr = laufendesFinanzjahr;

            Jahre = new List<ErgebnishaushaltProjektNeuJahr>();

            // The inclusive bound creates 31 rows. With a start year N, the rows cover years N
            // through N + 30, and each row gets this object as its parent.
            for (int i = 0; i <= 30; i++)
                {
                Jahre.Add(new ErgebnishaushaltProjektNeuJahr(laufendesFinanzjahr + i, this));
                }

            // Adds one explanation question for each of the six categories. Each has room for
            // 50000 characters in 8 rows, and five of them use a "Bund" wording or an alternative
            // wording; Werkleistungen uses the same label for both.
            Children.Add(new ErlaeuterungTextQuestion
                {
                ID = "ErgebnishaushaltProjektErtraegeErlaeuterung",
                MaxLength = 50000,
                Query = koerperschaft == "Bund" ? "Erträge" : "Erlöse",
                Rows = 8
                });
            Children.Add(new ErlaeuterungTextQuestion
                {
                ID = "ErgebnishaushaltProjektPersonalaufwandErlaeuterung",
                MaxLength = 50000,
                Query = koerperschaft == "Bund" ? "Personalaufwand" : "Personalkosten",
                Rows = 8
                });
            Children.Add(new ErlaeuterungTextQuestion
                {
                ID = "ErgebnishaushaltProjektBetrieblicherSachaufwandErlaeuterung",
                MaxLength = 50000,
                Query = koerperschaft == "Bund" ? "Betrieblicher Sachaufwand" : "Betriebliche Sachkosten",
                Rows = 8
                });
            Children.Add(new ErlaeuterungTextQuestion
                {
                ID = "ErgebnishaushaltProjektWerkleistungenErlaeuterung",
                MaxLength = 50000,
                Query = "Werkleistungen",
                Rows = 8
                });
            Children.Add(new ErlaeuterungTextQuestion
                {
                ID = "ErgebnishaushaltProjektTransferaufwandErlaeuterung",
                MaxLength = 50000,
                Query = koerperschaft == "Bund" ? "Transferaufwand" : "Transferkosten",
                Rows = 8
                });
            Children.Add(new ErlaeuterungTextQuestion
                {
                ID = "ErgebnishaushaltProjektSonstigeAufwendungenErlaeuterung",
                MaxLength = 50000,
                Query = koerperschaft == "Bund" ? "Sonstige Aufwendungen" : "Sonstige Kosten",
                Rows = 8
                });
            
            // Adds a general explanation question whose query and remark both come from resources,
            // unlike the literal labels above.
            Children.Add(new TextQuestionTextTopWithXamlRemark
                {
                ID = "ErgebnishaushaltProjektErlaeuterung",
                MaxLength = 50000,
                Query = Lanvarex.Wfa.Modules.Finanzen.Properties.Resources.BedeckungErgebnishaushalt_Query,
                Remark = Lanvarex.Wfa.Modules.Finanzen.Properties.Resources.BedeckungErgebnishaushalt_Remark,
                Rows = 8
                });
            }

        /// <summary>
        /// Returns false for the thirteen flag properties: the seven category flags, including
        /// ErgebnishaushaltProjektExists, and the six Erlaeuterung flags. For every other name it
        /// defers to the base class. As a result, the many flag resets and sets inside
        /// UpdateCalculations do not pass through as model property changes. NettoertraegeExists is
        /// not in this list.
        /// </summary>
        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
            {
            return !(propertyName == GetPropertyName(() => BetrieblicherSachaufwandExists) ||
                     propertyName == GetPropertyName(() => ErgebnishaushaltProjektExists) ||
                     propertyName == GetPropertyName(() => ErtraegeExists) ||
                     propertyName == GetPropertyName(() => PersonalaufwandExists) ||
                     propertyName == GetPropertyName(() => SonstigeAufwendungenExists) ||
                     propertyName == GetPropertyName(() => TransferaufwandExists) ||
                     propertyName == GetPropertyName(() => WerkleistungenExists) ||
                     propertyName == GetPropertyName(() => ErlaeuterungBetrieblicherSachaufwandExists) ||
                     propertyName == GetPropertyName(() => ErlaeuterungErtraegeExists) ||
                     propertyName == GetPropertyName(() => ErlaeuterungPersonalaufwandExists) ||
                     propertyName == GetPropertyName(() => ErlaeuterungSonstigeAufwendungenExists) ||
                     propertyName == GetPropertyName(() => ErlaeuterungTransferaufwandExists) ||
                     propertyName == GetPropertyName(() => ErlaeuterungWerkleistungenExists)) &&
                   base.DoRaiseModelPropertyChangedEvent(propertyName);
            }

        /// <summary>
        /// Rebuilds all row amounts and flags from the current project state, and returns the
        /// resulting ErgebnishaushaltProjektExists. Each call starts from zero, so repeated calls
        /// give the same result for the same inputs.
        /// </summary>
        public bool UpdateCalculations()
            {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            var projekt = FinanzenModel.Projekt;
            decimal ertraegeEH = 0;
            decimal pbbsaAufwendungenEH = 0;
            decimal personalaufwendungenEH = 0;
            decimal sonstigeAufwendungenEH = 0;
            decimal transferaufwendungenEH = 0;
            decimal werkleistungsaufwendungenEH = 0;
            // The flags must be reset here because every check below only sets a flag to true when
            // it is still false. Without the reset, a category that was non-zero in an earlier
            // call would stay marked.
            BetrieblicherSachaufwandExists = false;
            ErtraegeExists = false;
            PersonalaufwandExists = false;
            SonstigeAufwendungenExists = false;
            TransferaufwandExists = false;
            WerkleistungenExists = false;

            ErlaeuterungBetrieblicherSachaufwandExists = false;
            ErlaeuterungErtraegeExists = false;
            ErlaeuterungPersonalaufwandExists = false;
            ErlaeuterungSonstigeAufwendungenExists = false;
            ErlaeuterungTransferaufwandExists = false;
            ErlaeuterungWerkleistungenExists = false;

            // clear
            for (int i = 0; i <= 30; i++)
                {
                Jahre[i].BetrieblicherSachaufwand = 0;
                Jahre[i].Ertraege = 0;
                Jahre[i].Personalaufwand = 0;
                Jahre[i].SonstigeAufwendungen = 0;
                Jahre[i].Transferaufwand = 0;
                Jahre[i].Werkleistungen = 0;
                Jahre[i].IsEnabled = false;
                }

            // Summe nur in Spalte E 
            // also die ersten vier Jahre aktivieren
            Jahre.Take(4).ToList().ForEach(jahr => jahr.IsEnabled = true);

            // For a disabled project, the method stops with every amount at zero and every flag
            // false.
            if (!projekt.IsEnabled)
                {
                ErgebnishaushaltProjektExists = false;
                return false;
                }

            // a.) Fall: Direkte Übernahme aus der Berechnung des Ergebnishaushaltes aus einen Verwaltungsvorschlag
            if (projekt.RepraesentativesJahr == Util.YesNoUndefined.Yes)
                {
                // The Gesamtberechnung is recalculated first, so the table rows read below reflect
                // its current state.
                FinanzenModel.Projekt.Gesamtberechnung.UpdateCalculations();
                // The loop covers at least four years. With Dauer 2 it runs for i = 0 to 3; with
                // Dauer 10 it runs for i = 0 to 9. Jahre has 31 rows, so this relies on Dauer not
                // exceeding 31.
                for (int i = 0; i < Math.Max(projekt.Dauer, 4); i++)
                    {
                    decimal ergebnishaushaltErtrag = 0;
                    decimal ergebnishaushaltAufwand = 0;

                    DataTable dataTable =null;
                    bool isEnabled =false;
                    // Any Koerperschaft not named in the switch leaves dataTable null. Rows then
                    // keep their cleared zeros, and only the first four stay enabled.
                    switch (Koerperschaft)
                        {
                        case "Bund":
                            dataTable = projekt.Gesamtberechnung.BundDataTable;
                            isEnabled = projekt.Gesamtberechnung.IsBundDataTableEnabled;
                            break;
                        case "Länder":
                            dataTable = projekt.Gesamtberechnung.LaenderDataTable;
                            isEnabled = projekt.Gesamtberechnung.IsLaenderDataTableEnabled;
                            break;
                        case "Gemeinden":
                            dataTable = projekt.Gesamtberechnung.GemeindenDataTable;
                            isEnabled = projekt.Gesamtberechnung.IsGemeindenDataTableEnabled;
                            break;
                        case "Sozialversicherungsträger":
                            dataTable = projekt.Gesamtberechnung.SozialversicherungstraegerDataTable;
                            isEnabled = projekt.Gesamtberechnung.IsSozialversicherungstraegerDataTableEnabled;
                            break;
                        }
                    // A missing or disabled table leaves this year's row zeroed and its enabled
                    // state unchanged.
                    if (dataTable != null && isEnabled)
                        {

                        decimal tempDecimal;

                        // Years from Dauer up to the four-year minimum read nothing from the
                        // table, so they are written as zeros but still enabled.
                        if (i < projekt.Dauer)
                            {
                            // Year i is read from table row i + 1, so table row 0 is never read.
                            // Revenue is column 3 plus column 7, and expense is column 1 plus
                            // column 5. A cell that fails to parse is skipped: if column 3 fails
                            // and column 7 holds 20, revenue is 20. If they hold 100 and 20,
                            // revenue is 120.
                            if (decimal.TryParse(dataTable.Rows[i + 1][3].ToString(), out tempDecimal))
                                ergebnishaushaltErtrag = tempDecimal;
                            if (decimal.TryParse(dataTable.Rows[i + 1][7].ToString(), out tempDecimal))
                                ergebnishaushaltErtrag += tempDecimal;
                            if (decimal.TryParse(dataTable.Rows[i + 1][1].ToString(), out tempDecimal))
                                ergebnishaushaltAufwand = tempDecimal;
                            if (decimal.TryParse(dataTable.Rows[i + 1][5].ToString(), out tempDecimal))
                                ergebnishaushaltAufwand += tempDecimal;
                            }
                        // All of the table's expense goes into SonstigeAufwendungen. This branch
                        // sets no Exists flag, which is why the final expression tests
                        // SonstigeAufwendungen separately.
                        Jahre[i].SonstigeAufwendungen = ergebnishaushaltAufwand;
                        Jahre[i].Ertraege = ergebnishaushaltErtrag;
                        Jahre[i].IsEnabled = true;
                        }
                    }
                }
            else
                {
                // b.) Fall: Normale Hochrechnung
                for (int i = 0; i < Math.Max(projekt.Dauer, 4); i++)
                    {
                    // Each row up to Max(Dauer, 4) is enabled before its sums are built, whether
                    // or not any source has data for it.
                    Jahre[i].IsEnabled = true;

                    // The accumulators are declared outside the loop, so they must be zeroed here
                    // for each year; otherwise year i would add on to year i - 1.
                    ertraegeEH = 0;
                    personalaufwendungenEH = 0;
                    pbbsaAufwendungenEH = 0;
                    sonstigeAufwendungenEH = 0;
                    transferaufwendungenEH = 0;
                    werkleistungsaufwendungenEH = 0;

                    // EoVT ////
                    Models.AEGs.EoVT.Jahr jahr = projekt.EoVT.Jahre[i] as Models.AEGs.EoVT.Jahr;
                    // Row i of the EoVT model must line up with row i here. Its Number is also
                    // used below as the year for Investitionen and Sonstige, even when this EoVT
                    // year is disabled.
                    if (jahr.IsEnabled)
                        {
                        foreach (Models.AEGs.EoVT.Ertrag item in jahr.AegItems)
                            {
                            ertraegeEH += item.GetAmountEH(Koerperschaft);
                            // The test uses the running sum, so a flag can stay true even when the
                            // final sum is zero. For example, items of +50 and then -50 set
                            // ErtraegeExists after the first item but end with Ertraege 0.
                            if (!ErtraegeExists && ertraegeEH != 0)
                                {
                                ErtraegeExists = true;
                                ErlaeuterungErtraegeExists = true;
                                }
                            }
                        }

                    // Investitionen ////
                    if (projekt.Investitionen.IsEnabled)
                        {
                        // Investments are not stored per year; each one is asked for its amounts
                        // in this year. Increases add to revenue, and decreases add to the same
                        // accumulator as BetrieblicherSachaufwand.
                        foreach (Investition item in projekt.Investitionen.GetaetigteInvestitionen)
                            {
                            var erhoehungVerringerung = item.GetDoppelHaushaltsItemEH(jahr.Number, Koerperschaft);
                            ertraegeEH += erhoehungVerringerung.ErhoehungsBetrag;
                            // ertraegeEH already holds this year's EoVT revenue at this point, so
                            // the test looks at the combined running sum.
                            if (!ErtraegeExists && ertraegeEH != 0)
                                {
                                ErtraegeExists = true;
                                ErlaeuterungErtraegeExists = true;
                                }
                            pbbsaAufwendungenEH += erhoehungVerringerung.VerringerungsBetrag;
                            if (!BetrieblicherSachaufwandExists && pbbsaAufwendungenEH != 0)
                                {
                                BetrieblicherSachaufwandExists = true;
                                ErlaeuterungBetrieblicherSachaufwandExists = true;
                                }
                            }
                        }

                    // Sonstige ////
                    if (projekt.Sonstige.IsEnabled)
                        {
                        // Like Investitionen, but decreases go to SonstigeAufwendungen instead of
                        // BetrieblicherSachaufwand.
                        foreach (SonstigerAufwandOderErtrag item in projekt.Sonstige.GetaetigteAufwendungenUndErtraege)
                            {
                            var erhoehungVerringerung = item.GetDoppelHaushaltsItemEH(jahr.Number, Koerperschaft);
                            ertraegeEH += erhoehungVerringerung.ErhoehungsBetrag;
                            if (!ErtraegeExists && ertraegeEH != 0)
                                {
                                ErtraegeExists = true;
                                ErlaeuterungErtraegeExists = true;
                                }
                            sonstigeAufwendungenEH += erhoehungVerringerung.VerringerungsBetrag;
                            if (!SonstigeAufwendungenExists && sonstigeAufwendungenEH != 0)
                                {
                                SonstigeAufwendungenExists = true;
                                ErlaeuterungSonstigeAufwendungenExists = true;
                                }
                            }
                        }

                    // Personal ////
                    Models.AEGs.PersonalaufwandNeu.Jahr personalJahr = projekt.Personalaufwand.Jahre[i] as Models.AEGs.PersonalaufwandNeu.Jahr;
                    // Each of the three personnel item types feeds two sums: personnel costs, and
                    // its Pbbsa share, which goes into the BetrieblicherSachaufwand accumulator.
                    if (personalJahr.IsEnabled)
                        {
                        //PersonalaufwandFallzahl
                        foreach (PersonalaufwandFallzahl item in
                            personalJahr.AegItems.Where(item => item.GetType() == typeof(PersonalaufwandFallzahl)))
                            {
                            // Personnel items carry their own Koerperschaft and are filtered here
                            // by string equality. The other sources instead receive Koerperschaft
                            // as an argument.
                            if (item.Koerperschaft == Koerperschaft)
                                {
                                personalaufwendungenEH += item.PersonalaufwendungenEH;
                                pbbsaAufwendungenEH += item.PbbsaAufwendungenEH;
                                if (!PersonalaufwandExists && personalaufwendungenEH != 0)
                                    {
                                    PersonalaufwandExists = true;
                                    ErlaeuterungPersonalaufwandExists = true;
                                    }
                                if (!BetrieblicherSachaufwandExists && pbbsaAufwendungenEH != 0)
                                    {
                                    BetrieblicherSachaufwandExists = true;
                                    ErlaeuterungBetrieblicherSachaufwandExists = true;
                                    }
                                }
                            }

                        //PersonalaufwandMitarbeiter
                        foreach (PersonalaufwandMitarbeiter item in
                            personalJahr.AegItems.Where(
                                item => item.GetType() == typeof(PersonalaufwandMitarbeiter)))
                            {
                            // The filter compares exact runtime types, so items of a subclass of
                            // these types are not counted in any of the three loops.
                            if (item.Koerperschaft == Koerperschaft)
                                {
                                personalaufwendungenEH += item.PersonalaufwendungenEH;
                                pbbsaAufwendungenEH += item.PbbsaAufwendungenEH;
                                if (!PersonalaufwandExists && personalaufwendungenEH != 0)
                                    {
                                    PersonalaufwandExists = true;
                                    ErlaeuterungPersonalaufwandExists = true;
                                    }
                                if (!BetrieblicherSachaufwandExists && pbbsaAufwendungenEH != 0)
                                    {
                                    BetrieblicherSachaufwandExists = true;
                                    ErlaeuterungBetrieblicherSachaufwandExists = true;
                                    }
                                }
                            }

                        // PersonalaufwandVbae
                        foreach (PersonalaufwandVbae item in
                            personalJahr.AegItems.Where(item => item.GetType() == typeof(PersonalaufwandVbae)))
                            {
                            if (item.Koerperschaft == Koerperschaft)
                                {
                                personalaufwendungenEH += item.PersonalaufwendungenEH;
                                pbbsaAufwendungenEH += item.PbbsaAufwendungenEH;
                                if (!PersonalaufwandExists && personalaufwendungenEH != 0)
                                    {
                                    PersonalaufwandExists = true;
                                    ErlaeuterungPersonalaufwandExists = true;
                                    }
                                if (!BetrieblicherSachaufwandExists && pbbsaAufwendungenEH != 0)
                                    {
                                    BetrieblicherSachaufwandExists = true;
                                    ErlaeuterungBetrieblicherSachaufwandExists = true;
                                    }
                                }
                            }
                        }

                    // Sachaufwand ///
                    Models.AEGs.BetrieblicherSachaufwand.Jahr sachaufwandJahr =
                        projekt.BetrieblicherSachaufwand.Jahre[i] as Models.AEGs.BetrieblicherSachaufwand.Jahr;

                    // Sachaufwand items add into the same accumulator. A year's
                    // BetrieblicherSachaufwand is therefore investment decreases plus personnel
                    // Pbbsa shares plus these items.
                    if (sachaufwandJahr.IsEnabled)
                        {
                        foreach (Aufwand item in sachaufwandJahr.AegItems)
                            {
                            pbbsaAufwendungenEH += item.GetAmountEH(Koerperschaft);
                            if (!BetrieblicherSachaufwandExists && pbbsaAufwendungenEH != 0)
                                {
                                BetrieblicherSachaufwandExists = true;
                                ErlaeuterungBetrieblicherSachaufwandExists = true;
                                }
                            }
                        }

                    // Werkleistungen //
                    Models.AEGs.Werkleistungen.Jahr werkleistungenJahr =
                        projekt.Werkleistungen.Jahre[i] as Models.AEGs.Werkleistungen.Jahr;

                    // Werkleistungen items feed only their own sum and flag, and no other
                    // accumulator.
                    if (werkleistungenJahr.IsEnabled)
                        {
                        foreach (Werkleistung item in werkleistungenJahr.AegItems)
                            {
                            werkleistungsaufwendungenEH += item.GetAmountEH(Koerperschaft);
                            if (!WerkleistungenExists && werkleistungsaufwendungenEH != 0)
                                {
                                WerkleistungenExists = true;
                                ErlaeuterungWerkleistungenExists = true;
                                }
                            }
                        }

                    // Transferleistungen
                    Models.AEGs.Transferaufwand.Jahr transferJahr =
                        projekt.Transferaufwand.Jahre[i] as Models.AEGs.Transferaufwand.Jahr;

                    // Transferaufwand items likewise feed only their own sum and flag.
                    if (transferJahr.IsEnabled)
                        {
                        foreach (Transferaufwand item in transferJahr.AegItems)
                            {
                            transferaufwendungenEH += item.GetAmountEH(Koerperschaft);
                            if (!TransferaufwandExists && transferaufwendungenEH != 0)
                                {
                                TransferaufwandExists = true;
                                ErlaeuterungTransferaufwandExists = true;
                                }
                            }
                        }

                    // Update Batch

                    Jahre[i].BetrieblicherSachaufwand = pbbsaAufwendungenEH;
                    // Overwrites the zeros left by the clearing loop for this row. Rows beyond
                    // Max(Dauer, 4) stay at zero and disabled.
                    Jahre[i].Ertraege = ertraegeEH;
                    Jahre[i].Personalaufwand = personalaufwendungenEH;
                    Jahre[i].SonstigeAufwendungen = sonstigeAufwendungenEH;
                    Jahre[i].Transferaufwand = transferaufwendungenEH;
                    Jahre[i].Werkleistungen = werkleistungsaufwendungenEH;
                    }
                }


            // Either a category flag was set, or the table case produced a positive
            // SonstigeAufwendungen in any row. In the table case, a result with only non-zero
            // revenue gives false, because Ertraege is not checked there.
            ErgebnishaushaltProjektExists =
                BetrieblicherSachaufwandExists ||
                ErtraegeExists ||
                PersonalaufwandExists ||
                SonstigeAufwendungenExists ||
                TransferaufwandExists ||
                WerkleistungenExists ||
                (projekt.RepraesentativesJahr == Util.YesNoUndefined.Yes &&
                 Jahre.Any(jahr => jahr.SonstigeAufwendungen > 0.0m));
            return ErgebnishaushaltProjektExists;
            }
        #endregion

        /// <summary>
        /// Renumbers each row to the new year plus its index, keeping row i at offset i, and does
        /// not recompute any amounts. LaufendesFinanzjahr notifies only if the year actually
        /// changed.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
            {
            LaufendesFinanzjahr = neuesFinanzjahr;
            for (int i = 0; i < Jahre.Count; i++)
                {
                Jahre[i].UpdateLaufendesFinanzjahr(neuesFinanzjahr + i);
                }
            }
        }
    }
