/*
 * Computes, for every year of the review period, the federal payouts, savings and net amounts of a
 * project and its ongoing effects, and checks the user's coverage entries against them.
 * UpdateCalculations drives the chain: UpdateBundSummen zeroes BedeckungsSummen, lets the project
 * pass assign values, lets the ongoing-effects pass add to them and then adds EU co-financing.
 * UpdateBundKontrollSummen then subtracts those payouts from the entries' per-year totals. Entries
 * feed back through their change events, which rerun the chain. CheckConsistency only reads the
 * stored sums, so it reflects the last UpdateCalculations run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.DataStructures.ClassicEvents;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.WfaModuleBase.Util;
using ConstantValues = Lanvarex.Wfa.WfaModuleBase.Util.ConstantValues;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using System.Data;
using Lanvarex.Wfa.Modules.Finanzen.Util;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    /// <summary>
    /// Parent element that owns the coverage entries, the per-year computed sums and control sums,
    /// and a single free-text explanation question as its child.
    /// </summary>
    public class BedeckungBundNeu : ParentElement
    {
        /// <summary>
        /// True when the last scan found an entry whose kind is "Durch Umschichtung" or "Durch
        /// Entnahme von Rücklagen"; bedeckung_BedeckungsartChangedEvent keeps it current.
        /// </summary>
        private bool areQuellBedeckungenEnabled;
        /// <summary>
        /// Display labels for the seven year columns, holding year numbers as text: for a current
        /// year Y they read Y, Y+1, … Y+6.
        /// </summary>
        private string jahr1Bezeichnung;
        private string jahr2Bezeichnung;
        private string jahr3Bezeichnung;
        private string jahr4Bezeichnung;
        private string jahr5Bezeichnung;
        private string jahr6Bezeichnung;
        private string jahr7Bezeichnung;
        /// <summary>
        /// Backing field of LaufendesFinanzjahr; some calculations read it directly instead of the
        /// property, and both hold the same value.
        /// </summary>
        protected int laufendesFinanzjahr;

        /// <summary>
        /// Appends messages from the children, from each entry, from the control sums and from the
        /// savings allocation into one string. It does not recompute anything and relies on the
        /// sums from the last UpdateCalculations run. A nonzero control sum in any slot produces
        /// exactly one message, however many years differ.
        /// </summary>
        public override string CheckConsistency()
        {
            string returnValue = "";

            // Wenn in der Berechnung keine Auszahlungen auftreten, muss die Summe der
            // Bedeckungen auch 0 sein und die entsprechende Frage wird auch nicht angezeigt
            if (!FinanzenModel.BedeckungErlaeuterungen.BedeckungBundHasPositiveAuszahlungen)
                return returnValue;

            // Years to check: the standard period, or the EU period when the project profile marks
            // an EU project. The constructor sizes both sum lists to the EU period.
            int betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtgungszeitraumStandard;
            if (FinanzenModel.ProfilDesVorhabens.IsEUVorhaben)
                betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtungszeitraumEU;
            // Running per-year total of the amounts that savings entries allocate, with one
            // zero-initialised slot per checked year.
            List<decimal> bedeckungenEinsparungen = new List<decimal>();
            for (int i = 0; i < betrachtungszeitraum; i++)
                bedeckungenEinsparungen.Add(0m);

            // When the element is disabled, the empty string is returned unchanged.
            if (IsEnabled)
            {
                // Child messages come first, and each entry's own messages follow in entry order.
                returnValue = CheckChildrenConsistency();
                foreach (BedeckungBundNeuEintrag bedeckung in Bedeckungen)
                {
                    string check = bedeckung.CheckConsistency();
                    // Whitespace-only results are dropped so they do not pad the combined text.
                    if (check.Trim().Length > 0)
                        returnValue += check;

                    // Bedeckungen durch Einsparungen aufsammeln
                    if (bedeckung.Bedeckungsart == "Durch Einsparungen")
                    {
                        // The kind literal must match the Bedeckungsarten entry exactly. The
                        // entry's decimal questions are taken in order as year 0, 1, 2 and so on,
                        // and any beyond the period are skipped. Example: a savings entry with
                        // five decimal answers in a three-year period contributes only its first
                        // three.
                        int jahr = 0;
                        foreach (DecimalQuestion frage in bedeckung.Questions.OfType<DecimalQuestion>())
                        {
                            if (jahr < betrachtungszeitraum)
                            {
                                // Example: two savings entries answering 300 and 200 for the first
                                // year leave 500 in slot 0.
                                bedeckungenEinsparungen[jahr] = bedeckungenEinsparungen[jahr] + frage.Answer;
                                jahr = jahr + 1;
                            }
                        }
                    }
                }

                // Kontrollsummen überprüfen
                if (BedeckungsKontrollsummen.Any(item => item.Summe != 0))
                    returnValue += GetBreadCrumb() + UserFriendlyName + " > Die Summen der bedeckten Auszahlungen des Bundes stimmen nicht mit den Kontrollsummen überein." + Environment.NewLine;

                // Bedeckungen durch Einsparungen
                for (int i = 0; i < bedeckungenEinsparungen.Count; i++)
                {
                    // Fails when the entries allocate more savings to a year than that year's
                    // computed Einsparungen. Example: computed 1000 and allocated 1100 produce the
                    // message, while allocated 1000 passes.
                    if (BedeckungsSummen[i].Einsparungen < bedeckungenEinsparungen[i])
                    {
                        returnValue += GetBreadCrumb() + UserFriendlyName + " > Die Summen der allokierten Einsparungen des Bundes müssen kleiner oder gleich den projektierten Einsparungen/reduzierten Auszahlungen sein." + Environment.NewLine;
                        // One message covers all years, so checking stops at the first year that
                        // fails.
                        break;
                    }
                }
            }
            return returnValue;
        }

        public override string Name
        {
            get { return Lanvarex.Wfa.Modules.Finanzen.Properties.Resources.Bedeckung; }
        }

        /// <summary>
        /// Passes the flag to every entry and every child, but only when the value actually
        /// changes. Setting the same value again leaves entries and children untouched, even if one
        /// of them was switched separately.
        /// </summary>
        public override bool ReadyToRaiseModelPropertyChangedEvent
        {
            get
            {
                return readyToRaiseModelPropertyChangedEvent;
            }
            set
            {
                if (readyToRaiseModelPropertyChangedEvent != value)
                {
                    readyToRaiseModelPropertyChangedEvent = value;
                    foreach (BedeckungBundNeuEintrag bedeckung in Bedeckungen)
                    {
                        bedeckung.ReadyToRaiseModelPropertyChangedEvent = value;
                    }
                    foreach (IElement element in base.Children)
                    {
                        element.ReadyToRaiseModelPropertyChangedEvent = value;
                    }
                }
            }
        }

        /// <summary>
        /// Raises a notification only on change, so repeated scans with the same outcome raise
        /// nothing.
        /// </summary>
        public bool AreQuellBedeckungenEnabled
        {
            get { return areQuellBedeckungenEnabled; }
            set
            {
                if (areQuellBedeckungenEnabled != value)
                {
                    areQuellBedeckungenEnabled = value;
                    RaisePropertyChanged(() => AreQuellBedeckungenEnabled);
                }
            }
        }

        /// <summary>
        /// AddBedeckung and RemoveBedeckung hook and unhook the entry events. Entries added to this
        /// collection directly get no handlers and no Parent.
        /// </summary>
        public ObservableCollection<BedeckungBundNeuEintrag> Bedeckungen { get; set; }

        /// <summary>
        /// Builds a new collection on every get, so edits to the returned list do not persist.
        /// CheckConsistency and bedeckung_BedeckungsartChangedEvent compare against three of these
        /// literals by exact text, so renaming one here changes what those checks match.
        /// </summary>
        public static ObservableCollection<string> Bedeckungsarten
        {
            get
            {
                ObservableCollection<string> returnValue = new ObservableCollection<string>
                {
                    "gem. BFRG/BFG",
                    "Durch Umschichtung",
                    "Durch Entnahme von Rücklagen",
                    "Durch Mehreinzahlungen",
                    "Durch Einsparungen",
                    "durch Überschreitung der Auszahlungsobergrenzen"
                };
                return returnValue;
            }
        }

        /// <summary>
        /// One control sum per year: the entries' total for that year minus the computed payouts.
        /// Zero means the entries match the payouts.
        /// </summary>
        public ObservableCollection<BedeckungBundNeuKontrollSummeJahr> BedeckungsKontrollsummen { get; set; }
        /// <summary>
        /// Computed payouts, savings and net amount per year; index 0 is the current fiscal year.
        /// </summary>
        public ObservableCollection<BedeckungBundSummenJahr> BedeckungsSummen { get; set; }
        /// <summary>
        /// Source of all sums: the project, the ongoing effects, the EU budget and the project
        /// profile.
        /// </summary>
        private FinanzenModel FinanzenModel { get; set; }

        /// <summary>
        /// Read only by UpdateLaufendesFinanzjahr, to decide whether the sixth and seventh labels
        /// move. The calculations use the project profile's flag instead, and the constructor does
        /// not set this one.
        /// </summary>
        public bool IsEUVorhaben { get; set; }

        /// <summary>
        /// This label and the six that follow raise a property notification only when their text
        /// actually changes.
        /// </summary>
        public string Jahr1Bezeichnung
        {
            get { return jahr1Bezeichnung; }
            set
            {
                if (jahr1Bezeichnung != value)
                {
                    jahr1Bezeichnung = value;
                    RaisePropertyChanged(() => Jahr1Bezeichnung);
                }
            }
        }
        public string Jahr2Bezeichnung
        {
            get { return jahr2Bezeichnung; }
            set
            {
                if (jahr2Bezeichnung != value)
                {
                    jahr2Bezeichnung = value;
                    RaisePropertyChanged(() => Jahr2Bezeichnung);
                }
            }
        }
        public string Jahr3Bezeichnung
        {
            get { return jahr3Bezeichnung; }
            set
            {
                if (jahr3Bezeichnung != value)
                {
                    jahr3Bezeichnung = value;
                    RaisePropertyChanged(() => Jahr3Bezeichnung);
                }
            }
        }
        public string Jahr4Bezeichnung
        {
            get { return jahr4Bezeichnung; }
            set
            {
                if (jahr4Bezeichnung != value)
                {
                    jahr4Bezeichnung = value;
                    RaisePropertyChanged(() => Jahr4Bezeichnung);
                }
            }
        }
        public string Jahr5Bezeichnung
        {
            get { return jahr5Bezeichnung; }
            set
            {
                if (jahr5Bezeichnung != value)
                {
                    jahr5Bezeichnung = value;
                    RaisePropertyChanged(() => Jahr5Bezeichnung);
                }
            }
        }
        public string Jahr6Bezeichnung
        {
            get { return jahr6Bezeichnung; }
            set
            {
                if (jahr6Bezeichnung != value)
                {
                    jahr6Bezeichnung = value;
                    RaisePropertyChanged(() => Jahr6Bezeichnung);
                }
            }
        }
        public string Jahr7Bezeichnung
        {
            get { return jahr7Bezeichnung; }
            set
            {
                if (jahr7Bezeichnung != value)
                {
                    jahr7Bezeichnung = value;
                    RaisePropertyChanged(() => Jahr7Bezeichnung);
                }
            }
        }

        /// <summary>
        /// Base year for all year offsets. Slot i of the sum lists and GetBetrag(i + 1) of the
        /// entries both refer to this year plus i.
        /// </summary>
        public int LaufendesFinanzjahr
        {
            get
            {
                return laufendesFinanzjahr;
            }
            set
            {
                if (laufendesFinanzjahr != value)
                {
                    laufendesFinanzjahr = value;
                    RaisePropertyChanged(() => LaufendesFinanzjahr);
                }
            }
        }


        /// <summary>
        /// Sets up the labels, one initial entry, the EU-length sum lists and the explanation
        /// question. The sums start empty and are filled only by a later UpdateCalculations call.
        /// </summary>
        public BedeckungBundNeu(FinanzenModel finanzenModel, int laufendesFinanzjahr)
        {
            FinanzenModel = finanzenModel;
            LaufendesFinanzjahr = laufendesFinanzjahr;

            // All seven labels are always set here, whatever the project type;
            // UpdateLaufendesFinanzjahr moves the last two only for EU projects.
            Jahr1Bezeichnung = laufendesFinanzjahr.ToString();
            Jahr2Bezeichnung = (laufendesFinanzjahr + 1).ToString();
            Jahr3Bezeichnung = (laufendesFinanzjahr + 2).ToString();
            Jahr4Bezeichnung = (laufendesFinanzjahr + 3).ToString();
            Jahr5Bezeichnung = (laufendesFinanzjahr + 4).ToString();
            Jahr6Bezeichnung = (laufendesFinanzjahr + 5).ToString();
            Jahr7Bezeichnung = (laufendesFinanzjahr + 6).ToString();
              
            // Subscribed before AddBedeckung, so inserting the first entry already raises a model
            // change.
            Bedeckungen = new ObservableCollection<BedeckungBundNeuEintrag>();
            Bedeckungen.CollectionChanged += new NotifyCollectionChangedEventHandler(Bedeckungen_CollectionChanged);
            AddBedeckung(); //So ist immer mindestens eine Bedeckung enthalten 

            // Kontrollsummen berechnen. Der Benutzer muss diese Summen manuell eintragen, sonst wird gewarnt
            BedeckungsKontrollsummen = new ObservableCollection<BedeckungBundNeuKontrollSummeJahr>();
            // Both lists get a slot for every EU-period year even for standard projects, so loops
            // bounded by the standard period also stay in range. With current year Y, slot i
            // stands for year Y + i.
            for (int i = 0; i < BedeckungErlaeuterungen.BetrachtungszeitraumEU; i++)
            {
                BedeckungsKontrollsummen.Add(new BedeckungBundNeuKontrollSummeJahr(laufendesFinanzjahr + i));
            }
            BedeckungsSummen = new ObservableCollection<BedeckungBundSummenJahr>();
            for (int i = 0; i < BedeckungErlaeuterungen.BetrachtungszeitraumEU; i++)
            {
                BedeckungsSummen.Add(new BedeckungBundSummenJahr(laufendesFinanzjahr + i));
            }
            
            // UpdateCalculations looks up this child question by its ID to toggle IsMandatory, so
            // the ID must stay unique and unchanged.
            Children.Add(new ErlaeuterungTextQuestionWithRemark()
            {
                ID = "BedeckungBundGesamterlaeuterung",
                MaxLength = 50000,
                Query = "Erläuterung zur Bedeckung",
                Rows = 8,
            });
        }

        /// <summary>
        /// Turns every add, remove or reset of entries into a model property change named
        /// "Bedeckungen", with the collection as the sender.
        /// </summary>
        void Bedeckungen_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaiseModelPropertyChanged(sender, new ModelPropertyChangedEventArgs(this, "Bedeckungen"));
        }

        /// <summary>
        /// Rescans all entries after any entry's kind changes. The loop returns at the first "Durch
        /// Umschichtung" or "Durch Entnahme von Rücklagen" entry, leaving the flag true, and each
        /// non-matching entry before it sets the flag false. With no entries the flag keeps its
        /// value. Example: kinds [Durch Einsparungen, Durch Umschichtung] set false and then true.
        /// </summary>
        void bedeckung_BedeckungsartChangedEvent(object sender, EventArgs e)
        {
            foreach (BedeckungBundNeuEintrag bedeckung in Bedeckungen)
            {
                if (bedeckung.Bedeckungsart == "Durch Umschichtung" ||
                    bedeckung.Bedeckungsart == "Durch Entnahme von Rücklagen")
                {
                    AreQuellBedeckungenEnabled = true;
                    return;
                }
                AreQuellBedeckungenEnabled = false;
            }
        }

        /// <summary>
        /// A value change in an entry recomputes all sums before the event is forwarded, so
        /// listeners already see the updated sums and the updated mandatory flag.
        /// </summary>
        void bedeckung_ModelPropertyChangedEvent(object sender, ModelPropertyChangedEventArgs e)
        {
            UpdateCalculations();
            RaiseModelPropertyChanged(sender, e);
        }

        /// <summary>
        /// The number is one more than the current count, so the third entry gets 3. Parent, the
        /// event flag and both handlers are set after the Add, so the collection's change event
        /// fires before the entry is wired up.
        /// </summary>
        public void AddBedeckung()
        {
            BedeckungBundNeuEintrag bedeckung = new BedeckungBundNeuEintrag(Bedeckungen.Count + 1);
            Bedeckungen.Add(bedeckung);
            bedeckung.Parent = this;
            bedeckung.ReadyToRaiseModelPropertyChangedEvent = true;
            bedeckung.ModelPropertyChangedEvent += new ModelPropertyChangedEventHandler(bedeckung_ModelPropertyChangedEvent);
            bedeckung.BedeckungsartChangedEvent += new EventHandler(bedeckung_BedeckungsartChangedEvent);
        }

        /// <summary>
        /// Entries not in the collection are ignored. Unsubscribing first means the entry's own
        /// events no longer trigger recomputes. UpdateCalculations then runs once, so the control
        /// sums drop the removed amounts.
        /// </summary>
        public void RemoveBedeckung(BedeckungBundNeuEintrag bedeckung)
        {
            if (Bedeckungen.Contains(bedeckung))
            {
                bedeckung.ModelPropertyChangedEvent -= new ModelPropertyChangedEventHandler(bedeckung_ModelPropertyChangedEvent);
                Bedeckungen.Remove(bedeckung);
                UpdateCalculations();
            }
        }


        /// <summary>
        /// Adds the federal share of the ongoing effects to BedeckungsSummen using +=. It therefore
        /// relies on UpdateBundSummen having zeroed the slots and on UpdateBundProjektSummen having
        /// assigned its values first. It returns whether any nonzero amount was found, and it adds
        /// nothing while the ongoing effects are disabled.
        /// </summary>
        public bool UpdateBundLaufendeAuswirkungenSummen()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name);

            int betrachtungszeitraum;
            if (!FinanzenModel.ProfilDesVorhabens.IsEUVorhaben)
                betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtgungszeitraumStandard;
            else
                betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtungszeitraumEU;
            LaufendeAuswirkungen laufendeAuswirkungen = FinanzenModel.LaufendeAuswirkungen;
            bool hasData = false;
            if (laufendeAuswirkungen.IsEnabled)
            {
                // With a representative year, the amounts are computed once for the current fiscal
                // year and repeated for each of the first min(Dauer, period) years. Otherwise
                // every year of the period is computed separately.
                if (laufendeAuswirkungen.RepraesentativesJahr == YesNoUndefined.Yes)
                {
                    decimal negativerBetrag = 0;
                    decimal positiverBetrag = 0;
                    decimal negativerPersonalaufwanPlanstellenBetrag = 0; 
                    decimal positiverPersonalaufwanPlanstellenBetrag = 0;
                    decimal negativerPersonalaufwanMitarbeiterBetrag = 0;                   
                    decimal positiverPersonalaufwanMitarbeiterBetrag = 0;
                    decimal negativerBetrieblicheSachaufwand = 0;
                    decimal positiverBetrieblicheSachaufwand = 0;
                    decimal negativerSonstigerAufwand = 0;
                    decimal positiverSonstigerAufwand = 0;
                    decimal negativerWerkleistungen = 0;
                    decimal positiverWerkleistungen = 0;
                    decimal negativerTransferaufwand = 0;
                    decimal positiverTransferaufwand = 0;
                    decimal tmpBetrag = 0;

                    if(laufendeAuswirkungen.EoVT.IsEnabled)
                    {                        
                        negativerBetrag += laufendeAuswirkungen.EoVT.GetSummeNegativeEinzahlungen(LaufendesFinanzjahr, "Bund");
                        positiverBetrag += laufendeAuswirkungen.EoVT.GetSummePositiveEinzahlungen(LaufendesFinanzjahr, "Bund");
                    }

                    if (laufendeAuswirkungen.Investitionen.IsEnabled)
                    {                        
                        foreach (Investition investition in laufendeAuswirkungen.Investitionen.GetaetigteInvestitionen)
                        {
                            // Investment payouts count as betrieblicher Sachaufwand, while their
                            // inflows go to the separate Betrag totals.
                            negativerBetrieblicheSachaufwand += investition.GetNegativeAuszahlungenFH(LaufendesFinanzjahr, "Bund"); 
                            positiverBetrieblicheSachaufwand += investition.GetPositiveAuszahlungenFH(LaufendesFinanzjahr, "Bund");
                            negativerBetrag += investition.GetNegativeEinzahlungenFH(LaufendesFinanzjahr, "Bund");
                            positiverBetrag += investition.GetPositiveEinzahlungenFH(LaufendesFinanzjahr, "Bund");
                        }
                    }

                    if (laufendeAuswirkungen.Sonstige.IsEnabled)
                    {                        
                        foreach (SonstigerAufwandOderErtrag sonstigerAufwandOderErtrag in laufendeAuswirkungen.Sonstige.GetaetigteAufwendungenUndErtraege)
                        {
                            negativerSonstigerAufwand += sonstigerAufwandOderErtrag.GetNegativeAuszahlungenFH(LaufendesFinanzjahr, "Bund");
                            positiverSonstigerAufwand += sonstigerAufwandOderErtrag.GetPositiveAuszahlungenFH(LaufendesFinanzjahr, "Bund");                            
                            negativerBetrag += sonstigerAufwandOderErtrag.GetNegativeEinzahlungenFH(LaufendesFinanzjahr, "Bund");
                            positiverBetrag += sonstigerAufwandOderErtrag.GetPositiveEinzahlungenFH(LaufendesFinanzjahr, "Bund");

                        }
                    }

                    if (laufendeAuswirkungen.Personalaufwand.IsEnabled)
                    {                        
                        AEGs.PersonalaufwandNeu.Jahr p;
                        // Requires the first entry of Jahre to be a PersonalaufwandNeu.Jahr. For
                        // any other type the as-cast gives null, which the next line dereferences.
                        // Only this first year is read.
                        p = laufendeAuswirkungen.Personalaufwand.Jahre[0] as AEGs.PersonalaufwandNeu.Jahr;

                        if (p.IsEnabled)
                        {
                            // The exact type match means subclasses of PersonalaufwandFallzahl are
                            // not counted. For federal items, both wage and Pbbsa costs are split
                            // by sign; zero goes to the negative side, which leaves that sum
                            // unchanged.
                            foreach (PersonalaufwandFallzahl fallzahl in p.AegItems.Where(item => item.GetType() == typeof(PersonalaufwandFallzahl)))
                            {
                                if (fallzahl.Koerperschaft == "Bund")
                                {
                                    tmpBetrag = fallzahl.PersonalaufwendungenEH;
                                    if (tmpBetrag > 0)
                                        positiverPersonalaufwanPlanstellenBetrag += tmpBetrag;
                                    else
                                        negativerPersonalaufwanPlanstellenBetrag += tmpBetrag;

                                    tmpBetrag = fallzahl.PbbsaAufwendungenEH;
                                    if (tmpBetrag > 0)
                                        positiverPersonalaufwanPlanstellenBetrag += tmpBetrag;
                                    else
                                        negativerPersonalaufwanPlanstellenBetrag += tmpBetrag;
                                }
                            }

                            // Staff members go to the Mitarbeiter totals, which are not valorised
                            // in the yearly loop below.
                            foreach (PersonalaufwandMitarbeiter mitarbeiter in p.AegItems.Where(item => item.GetType() == typeof(PersonalaufwandMitarbeiter)))
                            {
                                if (mitarbeiter.Koerperschaft == "Bund")
                                {
                                    tmpBetrag = mitarbeiter.PersonalaufwendungenEH;
                                    if (tmpBetrag > 0)
                                        positiverPersonalaufwanMitarbeiterBetrag += tmpBetrag;
                                    else
                                        negativerPersonalaufwanMitarbeiterBetrag += tmpBetrag;

                                    tmpBetrag = mitarbeiter.PbbsaAufwendungenEH;
                                    if (tmpBetrag > 0)
                                        positiverPersonalaufwanMitarbeiterBetrag += tmpBetrag;
                                    else
                                        negativerPersonalaufwanMitarbeiterBetrag += tmpBetrag;
                                }
                            }

                            // Vbae items are added to the Planstellen totals, like the Fallzahl
                            // items.
                            foreach (PersonalaufwandVbae vbae in p.AegItems.Where(item => item.GetType() == typeof(PersonalaufwandVbae)))
                            {
                                if (vbae.Koerperschaft == "Bund")
                                {
                                    tmpBetrag = vbae.PersonalaufwendungenEH;
                                    if (tmpBetrag > 0)
                                        positiverPersonalaufwanPlanstellenBetrag += tmpBetrag;
                                    else
                                        negativerPersonalaufwanPlanstellenBetrag += tmpBetrag;

                                    tmpBetrag = vbae.PbbsaAufwendungenEH;
                                    if (tmpBetrag > 0)
                                        positiverPersonalaufwanPlanstellenBetrag += tmpBetrag;
                                    else
                                        negativerPersonalaufwanPlanstellenBetrag += tmpBetrag;

                                }
                            }
                        }
                    }

                    // These three sources are queried with the field laufendesFinanzjahr, which
                    // holds the same value as the property used above.
                    if (laufendeAuswirkungen.BetrieblicherSachaufwand.IsEnabled)
                    {                        
                        negativerBetrieblicheSachaufwand += laufendeAuswirkungen.BetrieblicherSachaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr, "Bund");
                        positiverBetrieblicheSachaufwand += laufendeAuswirkungen.BetrieblicherSachaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr, "Bund");
                    }

                    if (laufendeAuswirkungen.Werkleistungen.IsEnabled)
                    {                        
                        negativerWerkleistungen += laufendeAuswirkungen.Werkleistungen.GetSummeNegativeAuszahlungen(laufendesFinanzjahr, "Bund");
                        positiverWerkleistungen += laufendeAuswirkungen.Werkleistungen.GetSummePositiveAuszahlungen(laufendesFinanzjahr, "Bund");
                    }

                    if (laufendeAuswirkungen.Transferaufwand.IsEnabled)
                    {                        
                        negativerTransferaufwand += laufendeAuswirkungen.Transferaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr, "Bund");
                        positiverTransferaufwand += laufendeAuswirkungen.Transferaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr, "Bund");
                    }

                    // In this branch hasData looks only at the expense categories; the inflow
                    // totals do not affect it.
                    if (!(negativerBetrieblicheSachaufwand == 0m && positiverBetrieblicheSachaufwand == 0m && negativerPersonalaufwanMitarbeiterBetrag == 0m &&
                            positiverPersonalaufwanMitarbeiterBetrag == 0m && negativerPersonalaufwanPlanstellenBetrag == 0m &&
                            positiverPersonalaufwanPlanstellenBetrag == 0m && negativerSonstigerAufwand == 0m &&
                            positiverSonstigerAufwand == 0m && negativerTransferaufwand == 0m &&
                            positiverTransferaufwand == 0m && negativerWerkleistungen == 0m && positiverWerkleistungen == 0m))
                    {
                        hasData = true;
                    }

                    // Example: Dauer 3 in a period of five years fills years 0 to 2 only, and
                    // later years keep what the project pass left there. Each category is rounded
                    // on its own before adding, so rounding happens per category rather than on
                    // the total.
                    for (int j = 0; j < Math.Min(laufendeAuswirkungen.Dauer, betrachtungszeitraum); j++)
                    {
                        // Only the Planstellen part is multiplied by the valorisation factor,
                        // because multiplication binds tighter than +. The factor index
                        // LaufendesFinanzjahr + j − (LaufendesFinanzjahr −
                        // Valorisierungsbasisjahr) reduces to Valorisierungsbasisjahr + j, so it
                        // does not depend on the current year: j = 2 uses the factor for the base
                        // year plus 2.
                        BedeckungsSummen[j].Auszahlungen +=
                            BedeckungErlaeuterungen.GetRoundedValue(positiverBetrieblicheSachaufwand, 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(positiverPersonalaufwanMitarbeiterBetrag 
                                + positiverPersonalaufwanPlanstellenBetrag * Wertebereichslisten.GetValorisierungsfaktor(LaufendesFinanzjahr + j - (LaufendesFinanzjahr - ConstantValues.Valorisierungsbasisjahr)), 0) +                            
                            BedeckungErlaeuterungen.GetRoundedValue(positiverSonstigerAufwand, 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(positiverTransferaufwand, 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(positiverWerkleistungen, 0);

                        // Subtracting the negative totals raises Einsparungen by their absolute
                        // value. For example, a rounded negative total of −300 increases
                        // Einsparungen by 300.
                        BedeckungsSummen[j].Einsparungen -=
                            BedeckungErlaeuterungen.GetRoundedValue(negativerBetrieblicheSachaufwand, 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(negativerPersonalaufwanMitarbeiterBetrag 
                                + negativerPersonalaufwanPlanstellenBetrag * Wertebereichslisten.GetValorisierungsfaktor(LaufendesFinanzjahr + j - (LaufendesFinanzjahr - ConstantValues.Valorisierungsbasisjahr)), 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(negativerSonstigerAufwand, 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(negativerTransferaufwand, 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(negativerWerkleistungen, 0);

                        // Net is recomputed from the running totals, so it also includes what the
                        // project pass assigned.
                        BedeckungsSummen[j].Netto = BedeckungsSummen[j].Auszahlungen - BedeckungsSummen[j].Einsparungen;
                    }
                }
                else
                {
                    // Each year is evaluated at LaufendesFinanzjahr plus the offset across the
                    // full period, without any limit from Dauer.
                    for (int laufendesJahr = 0; laufendesJahr < betrachtungszeitraum; laufendesJahr++)
                    {
                        decimal negativerBetrag = 0;
                        decimal positiverBetrag = 0;                        
                        decimal negativerPersonalaufwand = 0;
                        decimal positiverPersonalaufwand = 0;
                        decimal negativerBetrieblicheSachaufwand = 0;
                        decimal positiverBetrieblicheSachaufwand = 0;
                        decimal negativerSonstigerAufwand = 0;
                        decimal positiverSonstigerAufwand = 0;
                        decimal negativerWerkleistungen = 0;
                        decimal positiverWerkleistungen = 0;
                        decimal negativerTransferaufwand = 0;
                        decimal positiverTransferaufwand = 0;

                        if (laufendeAuswirkungen.EoVT.IsEnabled)
                        {                            
                            negativerBetrag += laufendeAuswirkungen.EoVT.GetSummeNegativeEinzahlungen(LaufendesFinanzjahr + laufendesJahr, "Bund");
                            positiverBetrag += laufendeAuswirkungen.EoVT.GetSummePositiveEinzahlungen(LaufendesFinanzjahr + laufendesJahr, "Bund");
                        }

                        if (laufendeAuswirkungen.Investitionen.IsEnabled)
                        {                            
                            foreach (Investition investition in laufendeAuswirkungen.Investitionen.GetaetigteInvestitionen)
                            {
                                negativerBetrieblicheSachaufwand += investition.GetNegativeAuszahlungenFH(LaufendesFinanzjahr + laufendesJahr, "Bund");
                                positiverBetrieblicheSachaufwand += investition.GetPositiveAuszahlungenFH(LaufendesFinanzjahr + laufendesJahr, "Bund");
                                negativerBetrag += investition.GetNegativeEinzahlungenFH(LaufendesFinanzjahr + laufendesJahr, "Bund");
                                positiverBetrag += investition.GetPositiveEinzahlungenFH(LaufendesFinanzjahr + laufendesJahr, "Bund");
                            }
                        }

                        if (laufendeAuswirkungen.Sonstige.IsEnabled)
                        {                            
                            foreach (SonstigerAufwandOderErtrag sonstigerAufwandOderErtrag in laufendeAuswirkungen.Sonstige.GetaetigteAufwendungenUndErtraege)
                            {
                                negativerSonstigerAufwand += sonstigerAufwandOderErtrag.GetNegativeAuszahlungenFH(LaufendesFinanzjahr + laufendesJahr, "Bund");
                                positiverSonstigerAufwand += sonstigerAufwandOderErtrag.GetPositiveAuszahlungenFH(LaufendesFinanzjahr + laufendesJahr, "Bund");
                                negativerBetrag += sonstigerAufwandOderErtrag.GetNegativeEinzahlungenFH(LaufendesFinanzjahr + laufendesJahr, "Bund");
                                positiverBetrag += sonstigerAufwandOderErtrag.GetPositiveEinzahlungenFH(LaufendesFinanzjahr + laufendesJahr, "Bund");
                                
                            }
                        }

                        if (laufendeAuswirkungen.Personalaufwand.IsEnabled)
                        {                            
                            // Here the staff costs come as ready federal sums per year, without
                            // the Fallzahl/Mitarbeiter split used in the representative branch.
                            negativerPersonalaufwand += laufendeAuswirkungen.Personalaufwand.GetSummeNegativeAuszahlungen(LaufendesFinanzjahr + laufendesJahr, "Bund");
                            positiverPersonalaufwand += laufendeAuswirkungen.Personalaufwand.GetSummePositiveAuszahlungen(LaufendesFinanzjahr + laufendesJahr, "Bund");
                        }

                        if (laufendeAuswirkungen.BetrieblicherSachaufwand.IsEnabled)
                        {                            
                            negativerBetrieblicheSachaufwand += laufendeAuswirkungen.BetrieblicherSachaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + laufendesJahr, "Bund");
                            positiverBetrieblicheSachaufwand += laufendeAuswirkungen.BetrieblicherSachaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr + laufendesJahr, "Bund");
                        }

                        if (laufendeAuswirkungen.Werkleistungen.IsEnabled)
                        {                            
                            negativerWerkleistungen += laufendeAuswirkungen.Werkleistungen.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + laufendesJahr, "Bund");
                            positiverWerkleistungen += laufendeAuswirkungen.Werkleistungen.GetSummePositiveAuszahlungen(laufendesFinanzjahr + laufendesJahr, "Bund");
                        }

                        if (laufendeAuswirkungen.Transferaufwand.IsEnabled)
                        {                            
                            negativerTransferaufwand += laufendeAuswirkungen.Transferaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + laufendesJahr, "Bund");
                            positiverTransferaufwand += laufendeAuswirkungen.Transferaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr + laufendesJahr, "Bund");
                        }

                        // Unlike the representative branch, a nonzero negativerBetrag alone also
                        // marks data.
                        if (!(negativerBetrieblicheSachaufwand == 0m && positiverBetrieblicheSachaufwand == 0m && negativerPersonalaufwand == 0m &&
                              positiverPersonalaufwand == 0m && negativerSonstigerAufwand == 0m &&
                              positiverSonstigerAufwand == 0m && negativerTransferaufwand == 0m &&
                              positiverTransferaufwand == 0m && negativerWerkleistungen == 0m && positiverWerkleistungen == 0m) || negativerBetrag != 0m)
                        {
                            hasData = true;
                        }

                        // The rounded negativerBetrag is subtracted from the payouts, so a
                        // negative inflow total raises Auszahlungen by its absolute value.
                        // Example: categories of 1000 and 200 with negativerBetrag −50 add 1250.
                        BedeckungsSummen[laufendesJahr].Auszahlungen +=
                            BedeckungErlaeuterungen.GetRoundedValue(positiverBetrieblicheSachaufwand, 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(positiverPersonalaufwand, 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(positiverSonstigerAufwand, 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(positiverTransferaufwand, 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(positiverWerkleistungen, 0) -
                            BedeckungErlaeuterungen.GetRoundedValue(negativerBetrag, 0);

                        BedeckungsSummen[laufendesJahr].Einsparungen -=
                            BedeckungErlaeuterungen.GetRoundedValue(negativerBetrieblicheSachaufwand, 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(negativerPersonalaufwand, 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(negativerSonstigerAufwand, 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(negativerTransferaufwand, 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(negativerWerkleistungen, 0);

                        BedeckungsSummen[laufendesJahr].Netto = BedeckungsSummen[laufendesJahr].Auszahlungen - BedeckungsSummen[laufendesJahr].Einsparungen;
                    }
                }
            }

            return hasData;
        }

        /// <summary>
        /// Writes the project's federal share into BedeckungsSummen by plain assignment, so it must
        /// run before the ongoing-effects pass, which adds. Slots it does not assign keep the zeros
        /// set by UpdateBundSummen. It returns whether any nonzero amount was found.
        /// </summary>
        public bool UpdateBundProjektSummen()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name);

            int betrachtungszeitraum;
            if (!FinanzenModel.ProfilDesVorhabens.IsEUVorhaben)
                betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtgungszeitraumStandard;
            else
                betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtungszeitraumEU;
            Projekt projekt = FinanzenModel.Projekt;
            bool hasData = false;
            // Wenn das Projekt nicht angezeigt wird, dann gibt es auch keine Daten anzuzeigen
            if (projekt.IsEnabled)
            {
                // With a representative year, values come from the federal table of the overall
                // calculation, and only while that table is enabled. Otherwise nothing is written
                // and false is returned.
                if (projekt.RepraesentativesJahr == YesNoUndefined.Yes)
                {
                    // Direktzahlungsvariante - Projektbudget wird in der Tabelle angezeigt
                    if (FinanzenModel.Projekt.Gesamtberechnung.IsBundDataTableEnabled)
                    {
                        // Recomputed first so that the table read next is current.
                        FinanzenModel.Projekt.Gesamtberechnung.UpdateCalculations();
                        DataTable gesamtberechnungAnteile = FinanzenModel.Projekt.Gesamtberechnung.BundDataTable;

                        decimal negative = 0;
                        decimal positive = 0;

                        // Example: Dauer 2 in a period of five years writes years 0 and 1, and
                        // years 2 to 4 stay at the zero from the reset.
                        for (int i = 0; i < Math.Min(betrachtungszeitraum, projekt.Dauer); i++)
                        {
                            DataRow row = gesamtberechnungAnteile.Rows[i + 1]; // 1 ist die Indexkorrektur

                            // Columns 2 and 6 are parsed with the current culture; empty or
                            // non-numeric cells count as 0.
                            if (!decimal.TryParse(row[2].ToString(), out negative)) negative = 0;
                            if (!decimal.TryParse(row[6].ToString(), out positive)) positive = 0;

                            // Positive parts of both columns become payouts and negative parts
                            // become savings, each scaled by Granularity. Example: column 2 = 5
                            // and column 6 = −2 give payouts of 5 × Granularity and savings of −2
                            // × Granularity. The savings are then stored as the positive 2 ×
                            // Granularity after rounding.
                            decimal auszahlungen = (((negative > 0) ? negative : 0) + ((positive > 0) ? positive : 0)) * (Decimal)BedeckungErlaeuterungen.Granularity;
                            decimal einsparungen = (((negative < 0) ? negative : 0) + ((positive < 0) ? positive : 0)) * (Decimal)BedeckungErlaeuterungen.Granularity;

                            if (auszahlungen != 0 || einsparungen != 0)
                                hasData = true;

                            BedeckungsSummen[i].Auszahlungen = BedeckungErlaeuterungen.GetRoundedValue(auszahlungen, 0);
                            BedeckungsSummen[i].Einsparungen = BedeckungErlaeuterungen.GetRoundedValue(-1m * einsparungen, 0);
                            BedeckungsSummen[i].Netto = BedeckungsSummen[i].Auszahlungen - BedeckungsSummen[i].Einsparungen;
                        }
                    }
                }
                else
                {
                    // Without a representative year, every year of the period is computed
                    // separately and is not limited by Dauer.
                    for (int laufendesJahr = 0; laufendesJahr < betrachtungszeitraum; laufendesJahr++)
                    {
                        decimal negativerBetrag = 0;
                        decimal positiverBetrag = 0;
                        decimal negativerPersonalaufwand = 0;
                        decimal positiverPersonalaufwand = 0;
                        decimal negativerBetrieblicheSachaufwand = 0;
                        decimal positiverBetrieblicheSachaufwand = 0;
                        decimal negativerSonstigerAufwand = 0;
                        decimal positiverSonstigerAufwand = 0;
                        decimal negativerWerkleistungen = 0;
                        decimal positiverWerkleistungen = 0;
                        decimal negativerTransferaufwand = 0;
                        decimal positiverTransferaufwand = 0;

                        if (projekt.EoVT.IsEnabled)
                        {                            
                            negativerBetrag += projekt.EoVT.GetSummeNegativeEinzahlungen(LaufendesFinanzjahr + laufendesJahr, "Bund");
                            positiverBetrag += projekt.EoVT.GetSummePositiveEinzahlungen(LaufendesFinanzjahr + laufendesJahr, "Bund");

                        }

                        if (projekt.Investitionen.IsEnabled)
                        {                            
                            foreach (Investition investition in projekt.Investitionen.GetaetigteInvestitionen)
                            {
                                negativerBetrieblicheSachaufwand += investition.GetNegativeAuszahlungenFH(LaufendesFinanzjahr + laufendesJahr, "Bund");
                                positiverBetrieblicheSachaufwand += investition.GetPositiveAuszahlungenFH(LaufendesFinanzjahr + laufendesJahr, "Bund");
                                negativerBetrag += investition.GetNegativeEinzahlungenFH(LaufendesFinanzjahr + laufendesJahr, "Bund"); 
                                positiverBetrag += investition.GetPositiveEinzahlungenFH(LaufendesFinanzjahr + laufendesJahr, "Bund"); 
                            }
                        }

                        if (projekt.Sonstige.IsEnabled)
                        {                            
                            foreach (SonstigerAufwandOderErtrag sonstigerAufwandOderErtrag in projekt.Sonstige.GetaetigteAufwendungenUndErtraege)
                            {
                                negativerSonstigerAufwand += sonstigerAufwandOderErtrag.GetNegativeAuszahlungenFH(LaufendesFinanzjahr + laufendesJahr, "Bund");
                                positiverSonstigerAufwand += sonstigerAufwandOderErtrag.GetPositiveAuszahlungenFH(LaufendesFinanzjahr + laufendesJahr, "Bund");
                                negativerBetrag += sonstigerAufwandOderErtrag.GetNegativeEinzahlungenFH(LaufendesFinanzjahr + laufendesJahr, "Bund");
                                positiverBetrag += sonstigerAufwandOderErtrag.GetPositiveEinzahlungenFH(LaufendesFinanzjahr + laufendesJahr, "Bund");

                            }
                        }

                        if (projekt.Personalaufwand.IsEnabled)
                        {                            
                            negativerPersonalaufwand += projekt.Personalaufwand.GetSummeNegativeAuszahlungen(LaufendesFinanzjahr + laufendesJahr, "Bund");
                            positiverPersonalaufwand += projekt.Personalaufwand.GetSummePositiveAuszahlungen(LaufendesFinanzjahr + laufendesJahr, "Bund");
                        }

                        if (projekt.BetrieblicherSachaufwand.IsEnabled)
                        {                            
                            negativerBetrieblicheSachaufwand += projekt.BetrieblicherSachaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + laufendesJahr, "Bund");
                            positiverBetrieblicheSachaufwand += projekt.BetrieblicherSachaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr + laufendesJahr, "Bund");
                        }

                        if (projekt.Werkleistungen.IsEnabled)
                        {                            
                            negativerWerkleistungen += projekt.Werkleistungen.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + laufendesJahr, "Bund");
                            positiverWerkleistungen += projekt.Werkleistungen.GetSummePositiveAuszahlungen(laufendesFinanzjahr + laufendesJahr, "Bund");
                        }

                        if (projekt.Transferaufwand.IsEnabled)
                        {                            
                            negativerTransferaufwand += projekt.Transferaufwand.GetSummeNegativeAuszahlungen(laufendesFinanzjahr + laufendesJahr, "Bund");
                            positiverTransferaufwand += projekt.Transferaufwand.GetSummePositiveAuszahlungen(laufendesFinanzjahr + laufendesJahr, "Bund");
                        }

                        // Any nonzero expense category, or a nonzero negativerBetrag, marks data.
                        if (!(negativerBetrieblicheSachaufwand == 0 && positiverBetrieblicheSachaufwand == 0 && negativerPersonalaufwand == 0 && positiverPersonalaufwand == 0 && negativerSonstigerAufwand == 0 &&
                             positiverSonstigerAufwand == 0 && negativerTransferaufwand == 0 && positiverTransferaufwand == 0 && negativerWerkleistungen == 0 && positiverWerkleistungen == 0) || negativerBetrag != 0)
                        {
                            hasData = true;
                        }

                        // Plain assignment overwrites the slot. As in the ongoing-effects pass,
                        // negativerBetrag is subtracted from the payouts.
                        BedeckungsSummen[laufendesJahr].Auszahlungen =
                            BedeckungErlaeuterungen.GetRoundedValue(positiverBetrieblicheSachaufwand, 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(positiverPersonalaufwand, 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(positiverSonstigerAufwand, 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(positiverTransferaufwand, 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(positiverWerkleistungen, 0) -
                            BedeckungErlaeuterungen.GetRoundedValue(negativerBetrag, 0);

                        // Multiplying by −1 turns the summed negative amounts into positive
                        // savings; for example, −400 becomes 400.
                        BedeckungsSummen[laufendesJahr].Einsparungen = -1 *
                            (BedeckungErlaeuterungen.GetRoundedValue(negativerBetrieblicheSachaufwand, 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(negativerPersonalaufwand, 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(negativerSonstigerAufwand, 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(negativerTransferaufwand, 0) +
                            BedeckungErlaeuterungen.GetRoundedValue(negativerWerkleistungen, 0));

                        BedeckungsSummen[laufendesJahr].Netto = BedeckungsSummen[laufendesJahr].Auszahlungen - BedeckungsSummen[laufendesJahr].Einsparungen;
                    }
                }
            }
            return hasData;
        }

        /// <summary>
        /// Recomputes BedeckungsSummen from scratch in this order: zero all slots, assign the
        /// project values, add the ongoing effects, then add EU co-financing. It returns true when
        /// any step found a nonzero amount.
        /// </summary>
        public bool UpdateBundSummen()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name);

            Projekt projekt = FinanzenModel.Projekt;
            LaufendeAuswirkungen laufendeAuswirkungen = FinanzenModel.LaufendeAuswirkungen;
            decimal wert = 0;
            bool hasData = false;

            // The reset covers every slot, including years beyond the period in use, so no values
            // from an earlier run or another project type survive.
            for (int i = 0; i < BedeckungsSummen.Count; i++)
            {
                BedeckungsSummen[i].Auszahlungen = 0;
                BedeckungsSummen[i].Einsparungen = 0;
                BedeckungsSummen[i].Netto = 0;
            }

            // The order matters: the project pass assigns and the ongoing-effects pass adds. The
            // second call sits to the left of ||, so it runs even when hasData is already true.
            hasData = UpdateBundProjektSummen();
            hasData = UpdateBundLaufendeAuswirkungenSummen() || hasData;

            //Aufsumierung der EU-Budget-Werte
            if (FinanzenModel.EUBudget.IsEnabled)
            {
                // Covers every EU-period slot, whatever the project profile says.
                for (int i = 0; i < BedeckungErlaeuterungen.BetrachtungszeitraumEU; i++)
                {
                    // The co-financing value is multiplied by 1,000,000 before rounding; for
                    // example, 0.25 becomes 250,000.
                    wert = FinanzenModel.EUBudget.HaushaltOesterreich.GetKofinanzierungBund(LaufendesFinanzjahr + i) * 1000000;
                    if (wert != 0)
                        hasData = true;

                    // Positive values raise the payouts, and negative values raise the savings by
                    // their absolute value; for example, −0.1 becomes 100,000 in savings.
                    BedeckungsSummen[i].Auszahlungen += BedeckungErlaeuterungen.GetRoundedValue(wert > 0 ? wert : 0, 0);
                    BedeckungsSummen[i].Einsparungen += BedeckungErlaeuterungen.GetRoundedValue(-1m * (wert < 0 ? wert : 0), 0);
                    BedeckungsSummen[i].Netto = BedeckungsSummen[i].Auszahlungen - BedeckungsSummen[i].Einsparungen;
                }
            }
            return hasData;
        }

        /// <summary>
        /// Sets each control sum to the entries' total for that year minus the computed payouts, so
        /// zero means the entries exactly cover the payouts. It needs current BedeckungsSummen and
        /// therefore runs after UpdateBundSummen.
        /// </summary>
        public void UpdateBundKontrollSummen()
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, System.Reflection.MethodInfo.GetCurrentMethod().Name);

            int betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtgungszeitraumStandard;
            if (FinanzenModel.ProfilDesVorhabens.IsEUVorhaben)
                betrachtungszeitraum = BedeckungErlaeuterungen.BetrachtungszeitraumEU;

            // All slots are zeroed first. Slots past the period in use stay zero and so never
            // trigger the control-sum message in CheckConsistency.
            for (int i = 0; i < BedeckungsSummen.Count; i++)
                BedeckungsKontrollsummen[i].Summe = 0;

            decimal betrag = 0;
            for (int i = 0; i < betrachtungszeitraum; i++)
            {
                betrag = 0;
                for (int j = 0; j < Bedeckungen.Count; j++)
                {
                    // GetBetrag is 1-based: year slot 0 asks for GetBetrag(1).
                    betrag += Bedeckungen[j].GetBetrag(i + 1);
                }
                // Example: entries of 400 and 600 against payouts of 1000 give 0. Payouts of 1200
                // give −200, which CheckConsistency reports.
                BedeckungsKontrollsummen[i].Summe = betrag - BedeckungsSummen[i].Auszahlungen;
            }
        }

        /// <summary>
        /// Returns whether any year has positive payouts, not the hasData from UpdateBundSummen, so
        /// a run that finds only savings returns false. The explanation question becomes mandatory
        /// exactly when this returns true. Single throws unless exactly one question carries the ID
        /// added in the constructor.
        /// </summary>
        public bool UpdateCalculations()
        {
            UpdateBundSummen();
            UpdateBundKontrollSummen();
            bool hasData = BedeckungsSummen.Any(jahr => jahr.Auszahlungen > 0);
            Questions.Single(item => item.ID == "BedeckungBundGesamterlaeuterung").IsMandatory = hasData;
            return hasData;
        }
        
        /// <summary>
        /// Moves the labels and all year slots to a new base year. Labels 6 and 7 change only when
        /// this element's IsEUVorhaben is set; otherwise they keep their old years. Slot i of both
        /// sum lists is rebased to neuesFinanzjahr + i. The stored amounts are not recomputed here.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            Jahr1Bezeichnung = neuesFinanzjahr.ToString();
            Jahr2Bezeichnung = (neuesFinanzjahr + 1).ToString();
            Jahr3Bezeichnung = (neuesFinanzjahr + 2).ToString();
            Jahr4Bezeichnung = (neuesFinanzjahr + 3).ToString();
            Jahr5Bezeichnung = (neuesFinanzjahr + 4).ToString();
            
            if(IsEUVorhaben)
            {
                Jahr6Bezeichnung = (neuesFinanzjahr + 5).ToString();
                Jahr7Bezeichnung = (neuesFinanzjahr + 6).ToString();
            }

            for (int i = 0; i < BedeckungsSummen.Count; i++)
            {
                BedeckungsSummen[i].UpdateLaufendesFinanzjahr(neuesFinanzjahr + i);
            }
            for (int i = 0; i < BedeckungsKontrollsummen.Count; i++)
            {
                BedeckungsKontrollsummen[i].UpdateLaufendesFinanzjahr(neuesFinanzjahr + i);
            }
            
            // Set last, so the property notification fires only after the labels and slots already
            // show the new year.
            LaufendesFinanzjahr = neuesFinanzjahr;
        }
    }
}
