/*
 * Collects the running effects on the results budget for one Koerperschaft into a list of
 * consecutive year rows and recalculates them on request. The value "Bund" selects expense
 * wording, and any other value selects cost wording. The constructor stores the Koerperschaft, the
 * start year and the shared FinanzenModel, creates the Jahre rows and adds seven explanation
 * questions as children. UpdateCalculations reads the LaufendeAuswirkungen section of
 * FinanzenModel and sums its items into six amounts per row. It also sets one flag per category
 * and an overall flag, which DoRaiseModelPropertyChangedEvent keeps from counting as model
 * changes. UpdateLaufendesFinanzjahr moves all rows when the start year changes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    /// <summary>
    /// Verwaltet die Daten für "Ergebnishaushalt - Laufende Auswirkungen" für den Bund / die "Kostenmäßige Auswirkungen - Laufende Auswirkungen" für die Länder
    /// </summary>
    public class ErgebnishaushaltLaufendeAuswirkungen : ParentElement
    {
        #region private members

        /// <summary>
        /// Gibt an, ob ein Datensatz in <see cref="ErgebnishaushaltLaufendeAuswirkungen"/> vorhanden ist oder nicht. Ist dieses Attribut auf
        /// <c>false</c> gesetzt, dann ist das Gesamtobjekt verwaisst.
        /// </summary>
        private bool betrieblicherSachaufwandExists;

        /// <summary>
        /// Gibt an, ob ein Datensatz in <see cref="ErgebnishaushaltLaufendeAuswirkungen"/> vorhanden ist oder nicht. Ist dieses Attribut auf
        /// <c>false</c> gesetzt, dann ist das Gesamtobjekt verwaisst.
        /// </summary>
        private bool ergebnishaushaltLaufendeAuswirkungenExists;
        /// <summary>
        /// Gibt an, ob ein Datensatz in <see cref="ErgebnishaushaltLaufendeAuswirkungen"/> vorhanden ist oder nicht. Ist dieses Attribut auf
        /// <c>false</c> gesetzt, dann ist das Gesamtobjekt verwaisst.
        /// </summary>
        private bool ertraegeExists;

        /// <summary>
        /// Gibt an, ob ein Datensatz in <see cref="ErgebnishaushaltLaufendeAuswirkungen"/> vorhanden ist oder nicht. Ist dieses Attribut auf
        /// <c>false</c> gesetzt, dann ist das Gesamtobjekt verwaisst.
        /// </summary>
        private bool personalaufwandExists;

        /// <summary>
        /// Gibt an, ob ein Datensatz in <see cref="ErgebnishaushaltLaufendeAuswirkungen"/> vorhanden ist oder nicht. Ist dieses Attribut auf
        /// <c>false</c> gesetzt, dann ist das Gesamtobjekt verwaisst.
        /// </summary>
        private bool sonstigeAufwendungenExists;

        /// <summary>
        /// Gibt an, ob ein Datensatz in <see cref="ErgebnishaushaltLaufendeAuswirkungen"/> vorhanden ist oder nicht. Ist dieses Attribut auf
        /// <c>false</c> gesetzt, dann ist das Gesamtobjekt verwaisst.
        /// </summary>
        private bool transferaufwandExists;

        /// <summary>
        /// Gibt an, ob ein Datensatz in <see cref="ErgebnishaushaltLaufendeAuswirkungen"/> vorhanden ist oder nicht. Ist dieses Attribut auf
        /// <c>false</c> gesetzt, dann ist das Gesamtobjekt verwaisst.
        /// </summary>
        private bool werkleistungenExists;

        /// <summary>
        /// Gibt an, für welche Körperschaft das Objekt ist.
        /// </summary>
        public string Koerperschaft;

        /// <summary>
        /// Schutzvariable für die Eigenschaft <see cref="LaufendesFinanzjahr"/>.
        /// </summary>
        protected int laufendesFinanzjahr;

        #endregion private members

        #region public methods

        /// <summary>
        /// Logs the call first, then decides by the project type of the shared model whether the
        /// inherited child checks run at all.
        /// </summary>
        public override string CheckChildrenConsistency()
        {
            // The method name comes from reflection at run time, so the log entry follows the
            // method even if it is renamed.
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            var message = "";

            // FinanzenModel is assigned only in the constructor, and the EU setting is read anew
            // on every call. The outcome therefore follows the project type at call time, not the
            // type at construction.
            if (FinanzenModel.ProfilDesVorhabens.IsEUVorhaben)
            {
                // bei EU-Vorhaben darf nichts geprüft werden
                return "";
            }

            // For non-EU projects the message is whatever the base class returns from checking the
            // children added in the constructor, passed on unchanged.
            message = base.CheckChildrenConsistency();

            return message;
        }

        /// <summary>
        /// Das Name-Property ist in dieser Klasse virtuell und wird in nachgelagerten Klassen überschrieben.
        /// </summary>
        public override string Name
        {
            // Only the exact, case-sensitive value "Bund" selects the results budget title. Any
            // other Koerperschaft, including null, gets the cost-based title.
            get { return Koerperschaft == "Bund" ? Properties.Resources.ErgebnishaushaltLaufendeAuswirkungen : Properties.Resources.KostenmaessigeAuswirkungenLaufendeAuswirkungen; }
        }

        /// <summary>
        /// Gibt an, ob ein Datensatz in <see cref="ErgebnishaushaltLaufendeAuswirkungen"/> vorhanden ist oder nicht. Ist dieses Attribut auf
        /// <c>false</c> gesetzt, dann ist das Gesamtobjekt verwaisst.
        /// </summary>
        public bool BetrieblicherSachaufwandExists
        {
            get
            {
                return this.betrieblicherSachaufwandExists;
            }
            // Like the other category flag setters, this one raises PropertyChanged on every
            // assignment, even when the value does not change. UpdateCalculations clears the flag
            // to false at the start of each run and switches it on at most once.
            set
            {
                this.betrieblicherSachaufwandExists = value;

                RaisePropertyChanged(() => BetrieblicherSachaufwandExists);
            }
        }

        /// <summary>
        /// Gibt an, ob ein Datensatz in <see cref="ErgebnishaushaltLaufendeAuswirkungen"/> vorhanden ist oder nicht. Ist dieses Attribut auf
        /// <c>false</c> gesetzt, dann ist das Gesamtobjekt verwaisst.
        /// </summary>
        public bool ErgebnishaushaltLaufendeAuswirkungenExists
        {
            get
            {
                return this.ergebnishaushaltLaufendeAuswirkungenExists;
            }
            // Written only by UpdateCalculations. It becomes false when the running effects
            // section is disabled, and otherwise takes the OR of the six category flags at the end
            // of the run.
            set
            {
                this.ergebnishaushaltLaufendeAuswirkungenExists = value;

                RaisePropertyChanged(() => ErgebnishaushaltLaufendeAuswirkungenExists);
            }
        }

        /// <summary>
        /// Gibt an, ob ein Datensatz in <see cref="ErgebnishaushaltLaufendeAuswirkungen"/> vorhanden ist oder nicht. Ist dieses Attribut auf
        /// <c>false</c> gesetzt, dann ist das Gesamtobjekt verwaisst.
        /// </summary>
        public bool ErtraegeExists
        {
            get
            {
                return this.ertraegeExists;
            }
            set
            {
                this.ertraegeExists = value;

                RaisePropertyChanged(() => ErtraegeExists);
            }
        }

        /// <summary>
        /// Wird bei aktiviertem EU-Vorhaben in der Übersicht die Spalte für Nettoerträge angezeigt?
        /// </summary>
        public bool NettoertraegeExists
        {
            // True when at least one enabled row reports net revenues. An empty list, or one with
            // no enabled rows, gives false. The value is computed on each read and raises no
            // change event of its own.
            get { return Jahre.Where(jahr => jahr.IsEnabled).Any(item => item.NettoertraegeExists); }
        }

        /// <summary>
        /// Gibt an, ob ein Datensatz in <see cref="ErgebnishaushaltLaufendeAuswirkungen"/> vorhanden ist oder nicht. Ist dieses Attribut auf
        /// <c>false</c> gesetzt, dann ist das Gesamtobjekt verwaisst.
        /// </summary>
        public bool PersonalaufwandExists
        {
            get
            {
                return this.personalaufwandExists;
            }
            // Set to true once either personnel running total becomes non-zero, in either branch
            // of UpdateCalculations.
            set
            {
                this.personalaufwandExists = value;

                RaisePropertyChanged(() => PersonalaufwandExists);
            }
        }

        /// <summary>
        /// Gibt an, ob ein Datensatz in <see cref="ErgebnishaushaltLaufendeAuswirkungen"/> vorhanden ist oder nicht. Ist dieses Attribut auf
        /// <c>false</c> gesetzt, dann ist das Gesamtobjekt verwaisst.
        /// </summary>
        public bool SonstigeAufwendungenExists
        {
            get
            {
                return this.sonstigeAufwendungenExists;
            }
            set
            {
                this.sonstigeAufwendungenExists = value;

                RaisePropertyChanged(() => SonstigeAufwendungenExists);
            }
        }

        /// <summary>
        /// Gibt an, ob ein Datensatz in <see cref="ErgebnishaushaltLaufendeAuswirkungen"/> vorhanden ist oder nicht. Ist dieses Attribut auf
        /// <c>false</c> gesetzt, dann ist das Gesamtobjekt verwaisst.
        /// </summary>
        public bool TransferaufwandExists
        {
            get
            {
                return this.transferaufwandExists;
            }
            set
            {
                this.transferaufwandExists = value;

                RaisePropertyChanged(() => TransferaufwandExists);
            }
        }

        /// <summary>
        /// Gibt an, ob ein Datensatz in <see cref="ErgebnishaushaltLaufendeAuswirkungen"/> vorhanden ist oder nicht. Ist dieses Attribut auf
        /// <c>false</c> gesetzt, dann ist das Gesamtobjekt verwaisst.
        /// </summary>
        public bool WerkleistungenExists
        {
            get
            {
                return this.werkleistungenExists;
            }
            set
            {
                this.werkleistungenExists = value;

                RaisePropertyChanged(() => WerkleistungenExists);
            }
        }

        /// <summary>
        /// Liefert "Aufwendungen gesamt" für den Bund, ansonsten "Kosten gesamt".
        /// </summary>
        public string AufwendungenOrKosten { get { return Koerperschaft == "Bund" ? "Aufwendungen gesamt" : "Kosten gesamt"; } }

        /// <summary>
        /// Shared model that supplies the project profile and the LaufendeAuswirkungen data.
        /// CheckChildrenConsistency and UpdateCalculations both read through it.
        /// </summary>
        private FinanzenModel FinanzenModel { get; set; }

        /// <summary>
        /// Simplifiziert die Verwendung von GridViews
        /// </summary>
        public List<ErgebnishaushaltLaufendeAuswirkungenJahr> Jahre { get; set; }

        /// <summary>
        /// Start year of row 0 in Jahre. UpdateLaufendesFinanzjahr changes it together with the
        /// rows so that row i stays at this year plus i.
        /// </summary>
        public int LaufendesFinanzjahr
        {
            get
            {
                return laufendesFinanzjahr;
            }
            set
            {
                // Assigning the current value returns early, so a no-op change raises no
                // PropertyChanged.
                if (laufendesFinanzjahr == value) return;
                {
                    // The braces after the early return only group the two statements; they run
                    // whenever the value actually changes.
                    laufendesFinanzjahr = value;
                    RaisePropertyChanged(() => LaufendesFinanzjahr);
                }
            }
        }

        /// <summary>
        /// Konstruktor, der die Datensätze in einem ErgebnishaushaltLaufendeAuswirkungenJahr-Array verwaltet. 
        /// </summary>
        /// <param name="laufendesFinanzjahr"></param>
        /// <param name="koerperschaft"></param>
        /// <param name="finanzenModel"></param>
        public ErgebnishaushaltLaufendeAuswirkungen(int laufendesFinanzjahr, string koerperschaft, FinanzenModel finanzenModel)
        {
            // The ID is the same literal for both Koerperschaft values; only the user-facing name
            // depends on the Koerperschaft.
            ID = "ErgebnishaushaltLaufendeAuswirkungen";
            UserFriendlyName = koerperschaft == "Bund" ? "Ergebnishaushalt - Laufende Auswirkungen" : "Kostenmäßige Auswirkungen - Laufende Auswirkungen";
            FinanzenModel = finanzenModel;
            // Koerperschaft is set before the rows and children are built, because the question
            // labels below and all later amount lookups compare against it.
            Koerperschaft = koerperschaft;
            // Goes through the property setter, so any start year other than the default 0 raises
            // PropertyChanged while the object is still being constructed.
            LaufendesFinanzjahr = laufendesFinanzjahr;

            // Die Erstellung der Jahre muss früher stattfinden, da im Konstruktor die Elements angelegt werden, die schon auf die Jahre zugreifen
            Jahre = new List<ErgebnishaushaltLaufendeAuswirkungenJahr>();
            // Rows are always created for the EU period, whatever the project type is at this
            // point. UpdateCalculations later indexes this list with either the standard or the EU
            // count. Example: with start year Y and a count of 5, the rows cover Y to Y+4.
            for (int i = 0; i < BedeckungErlaeuterungen.BetrachtungszeitraumEU; i++)
            {
                // Each row gets its own year and a reference back to this object.
                Jahre.Add(new ErgebnishaushaltLaufendeAuswirkungenJahr(laufendesFinanzjahr + i, this));
            }

            // Six explanation fields follow, one per category, each limited to 50000 characters
            // and shown with 8 rows. Each query label switches between expense wording for "Bund"
            // and cost wording otherwise.
            Children.Add(new ErlaeuterungTextQuestion
            {
                ID = "ErgebnishaushaltLaufendeAuswirkungenErtraegeErlaeuterung",
                MaxLength = 50000,
                Query = koerperschaft == "Bund" ? "Erträge" : "Erlöse",
                Rows = 8
            });

            Children.Add(new ErlaeuterungTextQuestion
            {
                ID = "ErgebnishaushaltLaufendeAuswirkungenPersonalaufwandErlaeuterung",
                MaxLength = 50000,
                Query = koerperschaft == "Bund" ? "Personalaufwand" : "Personalkosten",
                Rows = 8
            });

            Children.Add(new ErlaeuterungTextQuestion
            {
                ID = "ErgebnishaushaltLaufendeAuswirkungenBetrieblicherSachaufwandErlaeuterung",
                MaxLength = 50000,
                Query = koerperschaft == "Bund" ? "Betrieblicher Sachaufwand" : "Betriebliche Sachkosten",
                Rows = 8
            });

            // Werkleistungen keeps one label for both Koerperschaft values, unlike the other five
            // category questions.
            Children.Add(new ErlaeuterungTextQuestion
            {
                ID = "ErgebnishaushaltLaufendeAuswirkungenWerkleistungenErlaeuterung",
                MaxLength = 50000,
                Query = "Werkleistungen",
                Rows = 8
            });

            Children.Add(new ErlaeuterungTextQuestion
            {
                ID = "ErgebnishaushaltLaufendeAuswirkungenTransferaufwandErlaeuterung",
                MaxLength = 50000,
                Query = koerperschaft == "Bund" ? "Transferaufwand" : "Transferkosten",
                Rows = 8
            });

            Children.Add(new ErlaeuterungTextQuestion
            {
                ID = "ErgebnishaushaltLaufendeAuswirkungenSonstigeAufwendungenErlaeuterung",
                MaxLength = 50000,
                Query = koerperschaft == "Bund" ? "Sonstige Aufwendungen" : "Sonstige Kosten",
                Rows = 8
            });

            // The general explanation field takes its query and remark from resources instead of a
            // Koerperschaft-dependent literal.
            Children.Add(new TextQuestionTextTopWithXamlRemark
            {
                ID = "ErgebnishaushaltLaufendeAuswirkungenErlaeuterung",
                MaxLength = 50000,
                Query = Properties.Resources.BedeckungErgebnishaushalt_Query,
                Remark = Properties.Resources.BedeckungErgebnishaushalt_Remark,
                Rows = 8
            });
        }

        /// <inheritdoc />
        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
        {
            // Änderungen der internen Attribute sollen hier nicht zum Neuzeichnen führen
            return propertyName != GetPropertyName(() => BetrieblicherSachaufwandExists) &&
                   propertyName != GetPropertyName(() => ErgebnishaushaltLaufendeAuswirkungenExists) &&
                   propertyName != GetPropertyName(() => ErtraegeExists) &&
                   propertyName != GetPropertyName(() => PersonalaufwandExists) &&
                   propertyName != GetPropertyName(() => SonstigeAufwendungenExists) &&
                   propertyName != GetPropertyName(() => TransferaufwandExists) &&
                   propertyName != GetPropertyName(() => WerkleistungenExists) &&
                   base.DoRaiseModelPropertyChangedEvent(propertyName);
        }

        /// <summary>
        /// Updatefunktion berechnet alle dynamischen Werte neu.
        /// </summary>
        public bool UpdateCalculations()
        {
            // Recalculates all six amounts per row from the LaufendeAuswirkungen section. It
            // returns whether any category had a non-zero running total, and stores that result in
            // ErgebnishaushaltLaufendeAuswirkungenExists. With a representative year, year 0 is
            // projected onto every row; otherwise each year is summed from its own data.
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            #region Anzahl Jahre zur Berechnung
            // N, the number of rows to handle, is the standard period unless the project is an EU
            // project. N bounds both the reset loop and the fill loops, so Jahre must hold at
            // least N rows.
            var ergebnishaushaltLaufendeAuswirkungenJahre = BedeckungErlaeuterungen.BetrachtgungszeitraumStandard;
            if (FinanzenModel.ProfilDesVorhabens.IsEUVorhaben)
            {
                ergebnishaushaltLaufendeAuswirkungenJahre = BedeckungErlaeuterungen.BetrachtungszeitraumEU;
            }
            #endregion

            #region Local Variables

            // This section supplies the enabled state, Dauer, the representative-year choice and
            // the per-category year lists that drive the whole calculation.
            var laufendeAuswirkungen = FinanzenModel.LaufendeAuswirkungen;

            // Running totals in decimal. In the representative branch they are filled once from
            // year 0; in the multi-year branch they are zeroed again for every row.
            var ertraege = 0m;
            var sonstigeAufwendungen = 0m;

            // In the representative branch this total is multiplied by a per-year valorisation
            // factor before it reaches the rows.
            var personalaufwandValorisiert = 0m; // PersonalaufwandNeu - PersonalaufwandFallzahl und PersonalaufwandVbae
            var personalaufwand = 0m; // PersonalaufwandNeu - PersonalaufwandMitarbeiter
            // Operating cost share of the same items. Like the valorised personnel total, it is
            // scaled per row in the representative branch.
            var pbbsaAufwendungen = 0m; // PersonalaufwandNeu - PersonalaufwandFallzahl und PersonalaufwandVbae
            var sachaufwand = 0m; // BetrieblicherSachaufwand - Aufwand
            var werkleistungen = 0m; // Werkleistungen - Werkleistung
            var transferaufwand = 0m; // Transferaufwand - Transferaufwand

            // Each flag is cleared here and only ever switched to true below, so afterwards it
            // shows whether its running total was non-zero at some point. Example: revenue items
            // of 5 and then -5 leave ertraege at 0, but ErtraegeExists stays true.
            BetrieblicherSachaufwandExists = false;
            ErtraegeExists = false;
            PersonalaufwandExists = false;
            SonstigeAufwendungenExists = false;
            TransferaufwandExists = false;
            WerkleistungenExists = false;
            #endregion

            // alle Jahre zurücksetzen
            for (var yearPos = 0; yearPos < ergebnishaushaltLaufendeAuswirkungenJahre; yearPos++)
            {
                // Only the first N rows are zeroed. This happens before the enabled check, so a
                // disabled section leaves these rows at zero; rows past N keep their earlier
                // values.
                Jahre[yearPos].BetrieblicherSachaufwand = 0;
                Jahre[yearPos].Ertraege = 0;
                Jahre[yearPos].Personalaufwand = 0;
                Jahre[yearPos].SonstigeAufwendungen = 0;
                Jahre[yearPos].Transferaufwand = 0;
                Jahre[yearPos].Werkleistungen = 0;
            }

            // A disabled section ends the run early with all category flags false and the rows
            // zeroed.
            if (!laufendeAuswirkungen.IsEnabled)
            {
                // The overall flag is cleared explicitly on this path, because the combined
                // assignment at the end of the method is not reached.
                ErgebnishaushaltLaufendeAuswirkungenExists = false;
                return false;
            }

            // Yes means the figures of year 0 stand for every year. Any other value of this
            // setting leads to the multi-year branch below.
            if (laufendeAuswirkungen.RepraesentativesJahr == YesNoUndefined.Yes)
            {
                // Ein repräsentatives Jahr wurde erstellt.

                #region Variables for Items
                var eoVtJahr0 = laufendeAuswirkungen.EoVT.Jahre[0] as Models.AEGs.EoVT.Jahr;

                // Each cast expects index 0 of its source list to hold that category's Jahr type.
                // Any other type yields null, and the IsEnabled access below would then throw.
                var personalaufwandJahr0 = laufendeAuswirkungen.Personalaufwand.Jahre[0] as Models.AEGs.PersonalaufwandNeu.Jahr;

                var betrieblicherSachaufwandJahr0 = laufendeAuswirkungen.BetrieblicherSachaufwand.Jahre[0] as Models.AEGs.BetrieblicherSachaufwand.Jahr;

                var werkleistungenJahr0 = laufendeAuswirkungen.Werkleistungen.Jahre[0] as Models.AEGs.Werkleistungen.Jahr;

                var transferaufwandJahr0 = laufendeAuswirkungen.Transferaufwand.Jahre[0] as Models.AEGs.Transferaufwand.Jahr;
                #endregion

                // ERTRAEGE

                #region ErtraegeExists
                if (eoVtJahr0.IsEnabled)
                {
                    // Each revenue item contributes its results-budget amount for this
                    // Koerperschaft; a disabled year 0 contributes nothing.
                    foreach (Models.AEGs.EoVT.Ertrag aegItem in eoVtJahr0.AegItems)
                    {
                        ertraege += aegItem.GetAmountEH(Koerperschaft);
                        // The check runs after each addition, so the first item that makes the
                        // running total non-zero switches the flag on.
                        if (ErtraegeExists == false && ertraege != 0) ErtraegeExists = true;
                    }
                }

                // Investments are looked up with year 0's Number, and the resulting amounts are
                // later copied into every filled row.
                if (laufendeAuswirkungen.Investitionen.IsEnabled)
                {
                    foreach (Models.AEGs.Investitionen.Investition investition in laufendeAuswirkungen.Investitionen.GetaetigteInvestitionen)
                    {
                        // One lookup yields both parts for this Koerperschaft. The increase amount
                        // counts as revenue, and the decrease amount counts as operating material
                        // expense.
                        var doppelHaushaltsItem = investition.GetDoppelHaushaltsItemEH(eoVtJahr0.Number, Koerperschaft);

                        ertraege += doppelHaushaltsItem.ErhoehungsBetrag;
                        if (ErtraegeExists == false && ertraege != 0) ErtraegeExists = true;

                        // Investment decreases share the sachaufwand total with Mitarbeiter items
                        // and operating material items added further down.
                        sachaufwand += doppelHaushaltsItem.VerringerungsBetrag;
                        if (BetrieblicherSachaufwandExists == false && sachaufwand != 0) BetrieblicherSachaufwandExists = true;
                    }
                }

                // Verfolgter Sachverhalt hier auch sonstige Aufwendungen/Erträge 
                if (laufendeAuswirkungen.Sonstige.IsEnabled)
                {
                    // Other expenses and revenues are split the same way: increases add to
                    // revenue, and decreases add to sonstigeAufwendungen.
                    foreach (Models.AEGs.Sonstige.SonstigerAufwandOderErtrag sonstigerAufwand in laufendeAuswirkungen.Sonstige.GetaetigteAufwendungenUndErtraege)
                    {
                        var doppelHaushaltsItem = sonstigerAufwand.GetDoppelHaushaltsItemEH(eoVtJahr0.Number, Koerperschaft);

                        ertraege += doppelHaushaltsItem.ErhoehungsBetrag;
                        if (ErtraegeExists == false && ertraege != 0) ErtraegeExists = true;

                        sonstigeAufwendungen += doppelHaushaltsItem.VerringerungsBetrag;
                        if (SonstigeAufwendungenExists == false && sonstigeAufwendungen != 0) SonstigeAufwendungenExists = true;
                    }
                }
                #endregion

                // PERSONALAUFWAND

                #region PersonalaufwandExists
                if (personalaufwandJahr0.IsEnabled)
                {
                    // Items are selected by exact runtime type, so an item of a derived type is
                    // not picked up. Items belonging to another Koerperschaft are skipped.
                    foreach (Models.AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl item in personalaufwandJahr0.AegItems.Where(item => item.GetType() == typeof(Models.AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl)))
                    {
                        if (item.Koerperschaft != Koerperschaft) continue;
                        // Fallzahl personnel cost goes into the valorised total, which the fill
                        // loop scales separately for each row.
                        personalaufwandValorisiert += item.PersonalaufwendungenEH;
                        if (PersonalaufwandExists == false && personalaufwandValorisiert != 0) PersonalaufwandExists = true;

                        // The operating share of Fallzahl items is kept apart from sachaufwand so
                        // that it can be scaled per row as well.
                        pbbsaAufwendungen += item.PbbsaAufwendungenEH;
                        if (BetrieblicherSachaufwandExists == false && pbbsaAufwendungen != 0) BetrieblicherSachaufwandExists = true;
                    }

                    // Mitarbeiter items feed the unscaled totals: personnel cost goes into
                    // personalaufwand and the operating share into sachaufwand.
                    foreach (Models.AEGs.PersonalaufwandNeu.PersonalaufwandMitarbeiter item in personalaufwandJahr0.AegItems.Where(item => item.GetType() == typeof(Models.AEGs.PersonalaufwandNeu.PersonalaufwandMitarbeiter)))
                    {
                        if (item.Koerperschaft != Koerperschaft) continue;
                        personalaufwand += item.PersonalaufwendungenEH;
                        if (PersonalaufwandExists == false && personalaufwand != 0) PersonalaufwandExists = true;

                        sachaufwand += item.PbbsaAufwendungenEH;
                        if (BetrieblicherSachaufwandExists == false && sachaufwand != 0) BetrieblicherSachaufwandExists = true;
                    }

                    // Vbae items are treated exactly like Fallzahl items and feed the same two
                    // valorised totals.
                    foreach (Models.AEGs.PersonalaufwandNeu.PersonalaufwandVbae item in personalaufwandJahr0.AegItems.Where(item => item.GetType() == typeof(Models.AEGs.PersonalaufwandNeu.PersonalaufwandVbae)))
                    {
                        if (item.Koerperschaft != Koerperschaft) continue;
                        personalaufwandValorisiert += item.PersonalaufwendungenEH;
                        if (PersonalaufwandExists == false && personalaufwandValorisiert != 0) PersonalaufwandExists = true;

                        pbbsaAufwendungen += item.PbbsaAufwendungenEH;
                        if (BetrieblicherSachaufwandExists == false && pbbsaAufwendungen != 0) BetrieblicherSachaufwandExists = true;
                    }

                }

                #endregion

                // BETRIEBLICHER SACHAUFWAND 

                #region BetrieblicherSachaufwandExists
                if (betrieblicherSachaufwandJahr0.IsEnabled)
                {
                    // Operating material items add to the same sachaufwand total that investments
                    // and Mitarbeiter items have already fed.
                    foreach (Models.AEGs.BetrieblicherSachaufwand.Aufwand aegItem in betrieblicherSachaufwandJahr0.AegItems)
                    {
                        sachaufwand += aegItem.GetAmountEH(Koerperschaft);
                        if (BetrieblicherSachaufwandExists == false && sachaufwand != 0) BetrieblicherSachaufwandExists = true;
                    }
                }
                #endregion

                // WERKLEISTUNGEN

                #region WerkleistungenExists
                if (werkleistungenJahr0.IsEnabled)
                {
                    // Work service amounts for this Koerperschaft are summed across all items of
                    // year 0.
                    foreach (Models.AEGs.Werkleistungen.Werkleistung aegItem in werkleistungenJahr0.AegItems)
                    {
                        werkleistungen += aegItem.GetAmountEH(Koerperschaft);
                        if (WerkleistungenExists == false && werkleistungen != 0) WerkleistungenExists = true;
                    }
                }
                #endregion

                // TRANSFERAUFWAND

                #region TransferaufwandExists
                if (transferaufwandJahr0.IsEnabled)
                {
                    // Transfer amounts are summed the same way and go unchanged into every filled
                    // row.
                    foreach (Models.AEGs.Transferaufwand.Transferaufwand aegItem in transferaufwandJahr0.AegItems)
                    {
                        transferaufwand += aegItem.GetAmountEH(Koerperschaft);
                        if (TransferaufwandExists == false && transferaufwand != 0) TransferaufwandExists = true;
                    }
                }
                #endregion

                // Fills the first min(Dauer, N) rows, and rows past Dauer stay zero from the
                // reset. Example: Dauer 3 and N 5 fill rows 0 to 2 and leave rows 3 and 4 at zero.
                for (var i = 0; i < System.Math.Min(laufendeAuswirkungen.Dauer, ergebnishaushaltLaufendeAuswirkungenJahre); i++)
                {
                    // Hier nicht mehr Jahre[0], da Wert auch schon umgerechnet ist
                    Jahre[i].BetrieblicherSachaufwand = sachaufwand + pbbsaAufwendungen * Wertebereichslisten.GetValorisierungsfaktor(LaufendesFinanzjahr + i - (LaufendesFinanzjahr - Wfa.WfaModuleBase.Util.ConstantValues.Valorisierungsbasisjahr));
                    // Revenue and the three categories below repeat year 0's totals unchanged in
                    // every filled row.
                    Jahre[i].Ertraege = ertraege;
                    // The factor's year argument simplifies to Valorisierungsbasisjahr + i,
                    // because LaufendesFinanzjahr cancels out. Row 2 therefore uses the factor for
                    // the base year plus 2, both here and in the operating cost line above. Only
                    // the valorised parts are scaled; the Mitarbeiter parts are added as they are.
                    Jahre[i].Personalaufwand = personalaufwand + personalaufwandValorisiert * Wertebereichslisten.GetValorisierungsfaktor(LaufendesFinanzjahr + i - (LaufendesFinanzjahr - Wfa.WfaModuleBase.Util.ConstantValues.Valorisierungsbasisjahr));
                    Jahre[i].SonstigeAufwendungen = sonstigeAufwendungen;
                    Jahre[i].Transferaufwand = transferaufwand;
                    Jahre[i].Werkleistungen = werkleistungen;
                }
            }
            else
            {
                // volle mehrjährige Analyse

                for (var i = 0; i < System.Math.Min(laufendeAuswirkungen.Dauer, ergebnishaushaltLaufendeAuswirkungenJahre); i++)
                {

                    //Aufnahme der Daten jeder Jahresspalte.
                    // Setzen der Werte wird bei jedem Durchlauf, also bei jeder Jahresspalte neu gestartet.
                    ertraege = 0;
                    // The totals are zeroed for each row so that every row carries only its own
                    // year's items. The category flags are not reset, so they record any year.
                    sonstigeAufwendungen = 0;

                    personalaufwandValorisiert = 0;
                    personalaufwand = 0;
                    pbbsaAufwendungen = 0;
                    sachaufwand = 0;
                    werkleistungen = 0;
                    transferaufwand = 0;

                    // Row i reads index i of every source list, so each of these lists needs at
                    // least min(Dauer, N) entries. The casts expect the same types as in the
                    // representative branch.
                    var eoVtJahr = laufendeAuswirkungen.EoVT.Jahre[i] as Models.AEGs.EoVT.Jahr;

                    var personalaufwandJahr = laufendeAuswirkungen.Personalaufwand.Jahre[i] as Models.AEGs.PersonalaufwandNeu.Jahr;

                    var betrieblicherSachaufwandJahr = laufendeAuswirkungen.BetrieblicherSachaufwand.Jahre[i] as Models.AEGs.BetrieblicherSachaufwand.Jahr;

                    var werkleistungenJahr = laufendeAuswirkungen.Werkleistungen.Jahre[i] as Models.AEGs.Werkleistungen.Jahr;

                    var transferaufwandJahr = laufendeAuswirkungen.Transferaufwand.Jahre[i] as Models.AEGs.Transferaufwand.Jahr;

                    // ERTRAEGE

                    #region ErtraegeExists
                    if (eoVtJahr.IsEnabled)
                    {
                        // Revenue items of this year contribute their results-budget amounts for
                        // this Koerperschaft.
                        foreach (Models.AEGs.EoVT.Ertrag aegItem in eoVtJahr.AegItems)
                        {
                            ertraege += aegItem.GetAmountEH(Koerperschaft);
                            if (ErtraegeExists == false && ertraege != 0) ErtraegeExists = true;
                        }
                    }

                    // Investments and other items are queried with this year's Number, so each row
                    // gets its own increase and decrease amounts.
                    if (laufendeAuswirkungen.Investitionen.IsEnabled)
                    {
                        foreach (Models.AEGs.Investitionen.Investition investition in laufendeAuswirkungen.Investitionen.GetaetigteInvestitionen)
                        {
                            // As in the representative branch, the increase amount counts as
                            // revenue and the decrease amount as operating material expense.
                            var doppelHaushaltsItem = investition.GetDoppelHaushaltsItemEH(eoVtJahr.Number, Koerperschaft);

                            ertraege += doppelHaushaltsItem.ErhoehungsBetrag;
                            if (ErtraegeExists == false && ertraege != 0) ErtraegeExists = true;

                            sachaufwand += doppelHaushaltsItem.VerringerungsBetrag;
                            if (BetrieblicherSachaufwandExists == false && sachaufwand != 0) BetrieblicherSachaufwandExists = true;
                        }
                    }

                    // Verfolgter Sachverhalt hier auch sonstige Aufwendungen/Erträge 
                    if (laufendeAuswirkungen.Sonstige.IsEnabled)
                    {
                        // Increases add to revenue, and decreases add to sonstigeAufwendungen for
                        // this year only.
                        foreach (Models.AEGs.Sonstige.SonstigerAufwandOderErtrag sonstigerAufwand in laufendeAuswirkungen.Sonstige.GetaetigteAufwendungenUndErtraege)
                        {
                            var doppelHaushaltsItem = sonstigerAufwand.GetDoppelHaushaltsItemEH(eoVtJahr.Number, Koerperschaft);

                            ertraege += doppelHaushaltsItem.ErhoehungsBetrag;
                            if (ErtraegeExists == false && ertraege != 0) ErtraegeExists = true;

                            sonstigeAufwendungen += doppelHaushaltsItem.VerringerungsBetrag;
                            if (SonstigeAufwendungenExists == false && sonstigeAufwendungen != 0) SonstigeAufwendungenExists = true;
                        }
                    }
                    #endregion

                    // PERSONALAUFWAND

                    #region PersonalaufwandExists
                    if (personalaufwandJahr.IsEnabled)
                    {
                        // In this branch, Fallzahl items add directly to the plain personalaufwand
                        // and sachaufwand totals, with no valorisation factor applied.
                        foreach (Models.AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl item in personalaufwandJahr.AegItems.Where(item => item.GetType() == typeof(Models.AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl)))
                        {
                            if (item.Koerperschaft != Koerperschaft) continue;
                            personalaufwand += item.PersonalaufwendungenEH;
                            if (PersonalaufwandExists == false && personalaufwand != 0) PersonalaufwandExists = true;

                            sachaufwand += item.PbbsaAufwendungenEH;
                            if (BetrieblicherSachaufwandExists == false && sachaufwand != 0) BetrieblicherSachaufwandExists = true;
                        }

                        // Mitarbeiter items are summed the same way as in the representative
                        // branch.
                        foreach (Models.AEGs.PersonalaufwandNeu.PersonalaufwandMitarbeiter item in personalaufwandJahr.AegItems.Where(item => item.GetType() == typeof(Models.AEGs.PersonalaufwandNeu.PersonalaufwandMitarbeiter)))
                        {
                            if (item.Koerperschaft != Koerperschaft) continue;
                            personalaufwand += item.PersonalaufwendungenEH;
                            if (PersonalaufwandExists == false && personalaufwand != 0) PersonalaufwandExists = true;

                            sachaufwand += item.PbbsaAufwendungenEH;
                            if (BetrieblicherSachaufwandExists == false && sachaufwand != 0) BetrieblicherSachaufwandExists = true;
                        }

                        // Vbae items also go unscaled into the plain personnel and operating
                        // totals for this year.
                        foreach (Models.AEGs.PersonalaufwandNeu.PersonalaufwandVbae item in personalaufwandJahr.AegItems.Where(item => item.GetType() == typeof(Models.AEGs.PersonalaufwandNeu.PersonalaufwandVbae)))
                        {
                            if (item.Koerperschaft != Koerperschaft) continue;
                            personalaufwand += item.PersonalaufwendungenEH;
                            if (PersonalaufwandExists == false && personalaufwand != 0) PersonalaufwandExists = true;

                            sachaufwand += item.PbbsaAufwendungenEH;
                            if (BetrieblicherSachaufwandExists == false && sachaufwand != 0) BetrieblicherSachaufwandExists = true;
                        }
                    }

                    #endregion

                    // BETRIEBLICHER SACHAUFWAND 

                    #region BetrieblicherSachaufwandExists
                    if (betrieblicherSachaufwandJahr.IsEnabled)
                    {
                        // Operating material items of this year join investment decreases and
                        // personnel operating shares in sachaufwand.
                        foreach (Models.AEGs.BetrieblicherSachaufwand.Aufwand aegItem in betrieblicherSachaufwandJahr.AegItems)
                        {
                            sachaufwand += aegItem.GetAmountEH(Koerperschaft);
                            if (BetrieblicherSachaufwandExists == false && sachaufwand != 0) BetrieblicherSachaufwandExists = true;
                        }
                    }
                    #endregion

                    // WERKLEISTUNGEN

                    #region WerkleistungenExists
                    if (werkleistungenJahr.IsEnabled)
                    {
                        // Work service amounts of this year for this Koerperschaft.
                        foreach (Models.AEGs.Werkleistungen.Werkleistung aegItem in werkleistungenJahr.AegItems)
                        {
                            werkleistungen += aegItem.GetAmountEH(Koerperschaft);
                            if (WerkleistungenExists == false && werkleistungen != 0) WerkleistungenExists = true;
                        }
                    }
                    #endregion

                    // TRANSFERAUFWAND

                    #region TransferaufwandExists
                    if (transferaufwandJahr.IsEnabled)
                    {
                        // Transfer amounts of this year for this Koerperschaft.
                        foreach (Models.AEGs.Transferaufwand.Transferaufwand aegItem in transferaufwandJahr.AegItems)
                        {
                            transferaufwand += aegItem.GetAmountEH(Koerperschaft);
                            if (TransferaufwandExists == false && transferaufwand != 0) TransferaufwandExists = true;
                        }
                    }
                    #endregion

                    // Writes this year's totals into row i; no amount is scaled in this branch.
                    Jahre[i].BetrieblicherSachaufwand = sachaufwand;
                    Jahre[i].Ertraege = ertraege;
                    Jahre[i].Personalaufwand = personalaufwand;
                    Jahre[i].SonstigeAufwendungen = sonstigeAufwendungen;
                    Jahre[i].Transferaufwand = transferaufwand;
                    Jahre[i].Werkleistungen = werkleistungen;
                                       
                }
            }

            // The overall result is true if any category flag was set during this run, in
            // whichever branch ran.
            var exists = (BetrieblicherSachaufwandExists || ErtraegeExists || PersonalaufwandExists ||
                          SonstigeAufwendungenExists || TransferaufwandExists || WerkleistungenExists);
            ErgebnishaushaltLaufendeAuswirkungenExists = exists;
            // The return value equals the stored overall flag, so callers can use either one.
            return exists;
        }
        #endregion

        #region internal methods

        /// <summary>
        /// Dies ist ein EU-Konform Aufruf, der sich per Parent aufrufen lässt.
        /// </summary>
        /// <param name="neuesFinanzjahr">Das neue Finanzjahr, auf das die Schleifen alle notwendigen Elemente im Array anpassen sollen</param>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            // The start year is set first. Then every row, not only those filled by
            // UpdateCalculations, moves to neuesFinanzjahr + i, keeping the consecutive order the
            // constructor built. Example: neuesFinanzjahr Y puts row 3 at Y+3.
            LaufendesFinanzjahr = neuesFinanzjahr;
            for (int i = 0; i < Jahre.Count; i++)
            {
                Jahre[i].UpdateLaufendesFinanzjahr(neuesFinanzjahr + i);
            }
        }

        #endregion

    }
}
