/*
 * Gathers the project's result-budget amounts from FinanzenModel.Projekt into six category totals,
 * a total of expenses and a net result, and decides which of six explanation questions must be
 * answered. The constructor fixes the Koerperschaft, which switches labels between two wordings
 * and is passed into every amount lookup, and adds the six explanation questions.
 * UpdateCalculations is the entry point that rereads every section and writes the totals, the
 * per-category Exists flags, the derived sums and each question's IsMandatory, in that order.
 * DoRaiseModelPropertyChangedEvent answers false for the Exists flags, and
 * CheckChildrenConsistency skips the base checks for EU projects.
 */
namespace Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung
{
    using System.Linq;
    using System.Reflection;
    using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
    using Lanvarex.Wfa.Modules.Finanzen.Properties;
    using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

    /// <summary>
    /// Unlike ErgebnishaushaltLaufendeAuswirkungenJahr, the amounts here are plain stored values:
    /// setting a component does not update SummeAufwendungen or Nettoergebnis, which change only
    /// when they are assigned, as UpdateCalculations does after writing the components.
    /// </summary>
    public class ErgebnishaushaltProjekt : ParentElement
    {
        /// <summary>
        /// Compared case-sensitively with "Bund" to choose labels, so any other value, including
        /// null, gets the alternative wording. It is also handed to each amount lookup and compared
        /// with each personnel item's own Koerperschaft.
        /// </summary>
        public string Koerperschaft;
        #region variables

        /// <summary>
        /// Per-category flags: each becomes true in UpdateCalculations once that category's running
        /// total has been non-zero after some item.
        /// </summary>
        private bool betrieblicherSachaufwandExists;
        
        /// <summary>
        /// Whether any of the six category flags was set in the last UpdateCalculations run.
        /// </summary>
        private bool ergebnishaushaltProjektExists;
        
        private bool ertraegeExists;

        private bool personalaufwandExists;

        private bool sonstigeAufwendungenExists;

        private bool transferaufwandExists;

        private bool werkleistungenExists;

        /// <summary>
        /// Category totals for this Koerperschaft, written by UpdateCalculations from its local
        /// accumulators.
        /// </summary>
        private decimal betrieblicherSachaufwand;

        private decimal ertraege;

        /// <summary>
        /// Stored rather than computed; holds Ertraege minus SummeAufwendungen as of the last
        /// UpdateCalculations run.
        /// </summary>
        private decimal nettoergebnis;

        private decimal personalaufwand;

        private decimal sonstigeAufwendungen;

        /// <summary>
        /// Sum of the five expense totals as of the last UpdateCalculations run; Ertraege is not
        /// part of it.
        /// </summary>
        private decimal summeAufwendungen;
        
        private decimal transferaufwand;

        private decimal werkleistungen;

        #endregion

        /// <summary>
        /// Prüft den Inhalt der Kindselemente und setzt die Attribute Queried- und MusterText
        /// </summary>
        /// <returns>Gibt Meldungen als String zurück</returns>
        public override string CheckChildrenConsistency()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            string returnMessage = "";

            // EU projects skip the children's consistency checks entirely and report no messages.
            if (this.FinanzenModel.ProfilDesVorhabens.IsEUVorhaben)
                return "";

            // For all other projects the base class result is passed through unchanged.
            returnMessage = base.CheckChildrenConsistency();
            return returnMessage;
        }

        /// <summary>
        /// Name des Tabellenelements
        /// </summary>
        public override string Name => this.Koerperschaft == "Bund"
            ? Resources.ErgebnishaushaltProjekt : Resources.KostenmaessigeAuswirkungenProjekte;

        /// <summary>
        /// Sagt ob es einen Soll-Betrieblicher-Sachaufwand gibt
        /// </summary>
        public bool BetrieblicherSachaufwandExists
        {
            get => betrieblicherSachaufwandExists;
            // No equality guard on the flags: every assignment raises PropertyChanged, including
            // the reset to false at the start of each UpdateCalculations run.
            set
            {
                this.betrieblicherSachaufwandExists = value;
                RaisePropertyChanged(() => this.BetrieblicherSachaufwandExists);
            }
        }

        /// <summary>
        /// Set by UpdateCalculations to the OR of the six category flags, which is also that
        /// method's return value.
        /// </summary>
        public bool ErgebnishaushaltProjektExists
        {
            get => this.ergebnishaushaltProjektExists;
            set
            {
                this.ergebnishaushaltProjektExists = value;
                RaisePropertyChanged(() => this.ErgebnishaushaltProjektExists);
            }
        }

        /// <summary>
        /// Sagt ob es einen Soll-Ertrag gibt
        /// </summary>
        public bool ErtraegeExists
        {
            get => this.ertraegeExists;
            set
            {
                this.ertraegeExists = value;
                RaisePropertyChanged(() => this.ErtraegeExists);
            }
        }

        /// <summary>
        /// Sagt ob es einen Soll-Personalaufwands gibt
        /// </summary>
        public bool PersonalaufwandExists
        {
            get => personalaufwandExists;
            set
            {
                personalaufwandExists = value;
                RaisePropertyChanged(() => this.PersonalaufwandExists);
            }
        }

        /// <summary>
        /// Sagt ob es einen Soll-Sonstigen Aufwendungen gibt
        /// </summary>
        public bool SonstigeAufwendungenExists
        {
            get => sonstigeAufwendungenExists;
            set
            {
                sonstigeAufwendungenExists = value;
                RaisePropertyChanged(() => this.SonstigeAufwendungenExists);
            }
        }

        /// <summary>
        /// Sagt ob es einen Soll-Transferaufwands gibt
        /// </summary>
        public bool TransferaufwandExists
        {
            get => transferaufwandExists;
            set
            {
                transferaufwandExists = value;
                RaisePropertyChanged(() => this.TransferaufwandExists);
            }
        }

        /// <summary>
        /// Sagt ob es Soll-Werkleistungen gibt
        /// </summary>
        public bool WerkleistungenExists
        {
            get => werkleistungenExists;
            set
            {
                this.werkleistungenExists = value;
                RaisePropertyChanged(() => this.WerkleistungenExists);
            }
        }

        /// <summary>
        /// BetrieblicherSachaufwand
        /// </summary>
        public decimal BetrieblicherSachaufwand
        {
            get => this.betrieblicherSachaufwand;

            // The guard raises PropertyChanged only on a real change; unlike the year table, no
            // dependent totals are notified from here.
            set
            {
                if (this.betrieblicherSachaufwand != value)
                {
                    this.betrieblicherSachaufwand = value;
                    RaisePropertyChanged(() => this.BetrieblicherSachaufwand);
                }
            }
        }

        /// <summary>
        /// Ertraege
        /// </summary>
        public decimal Ertraege
        {
            get => this.ertraege;

            set
            {
                if (this.ertraege != value)
                {
                    this.ertraege = value;
                    RaisePropertyChanged(() => this.Ertraege);
                }
            }
        }

        /// <summary>
        /// Set once in the constructor; CheckChildrenConsistency and UpdateCalculations dereference
        /// it, so a null model makes both throw.
        /// </summary>
        private FinanzenModel FinanzenModel { get; set; }

        /// <summary>
        /// Nettoergebnis
        /// </summary>
        public decimal Nettoergebnis
        {
            get => this.nettoergebnis;

            // Assigned by UpdateCalculations after SummeAufwendungen, so within a run it reflects
            // the totals of that same run.
            set
            {
                if (this.nettoergebnis != value)
                {
                    this.nettoergebnis = value;
                    RaisePropertyChanged(() => this.Nettoergebnis);
                }
            }
        }

        /// <summary>
        /// Personalaufwand
        /// </summary>
        public decimal Personalaufwand
        {
            get => this.personalaufwand;

            set
            {
                if (this.personalaufwand != value)
                {
                    this.personalaufwand = value;
                    RaisePropertyChanged(() => this.Personalaufwand);
                }
            }
        }

        /// <summary>
        /// sonstige Aufwendungen
        /// </summary>
        public decimal SonstigeAufwendungen
        {
            get => this.sonstigeAufwendungen;

            set
            {
                if (this.sonstigeAufwendungen != value)
                {
                    this.sonstigeAufwendungen = value;
                    RaisePropertyChanged(() => this.SonstigeAufwendungen);
                }
            }
        }

        /// <summary>
        /// Summe - Aufwendungen
        /// </summary>
        public decimal SummeAufwendungen
        {
            get => this.summeAufwendungen;

            set
            {
                if (this.summeAufwendungen != value)
                {
                    this.summeAufwendungen = value;
                    RaisePropertyChanged(() => this.SummeAufwendungen);
                }
            }
        }

        /// <summary>
        /// Transferaufwand
        /// </summary>
        public decimal Transferaufwand
        {
            get => this.transferaufwand;

            set
            {
                if (this.transferaufwand != value)
                {
                    this.transferaufwand = value;
                    RaisePropertyChanged(() => this.Transferaufwand);
                }
            }
        }

        /// <summary>
        /// Werkleistungen
        /// </summary>
        public decimal Werkleistungen
        {
            get => this.werkleistungen;

            set
            {
                if (this.werkleistungen != value)
                {
                    this.werkleistungen = value;
                    RaisePropertyChanged(() => this.Werkleistungen);
                }
            }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="koerperschaft">Bund/Land</param>
        /// <param name="finanzenModel">FinanzenModel</param>
        public ErgebnishaushaltProjekt(string koerperschaft, FinanzenModel finanzenModel)
        {
            this.ID = "ErgebnishaushaltProjekt";
            // Exact comparison with "Bund", as in Name; every other value gets the cost-style
            // label.
            this.UserFriendlyName = koerperschaft == "Bund" ?
                "Ergebnishaushalt - Projekt" : "Kostenmäßige Auswirkungen - Projekt";
            this.FinanzenModel = finanzenModel;
            this.Koerperschaft = koerperschaft;

            // Six explanation questions, one per category, each limited to 5000 characters in five
            // rows. UpdateCalculations finds them again by these exact IDs with First, which
            // throws if no question matches, so renaming an ID needs both places changed.
            this.Children.Add(new ErlaeuterungTextQuestion
            {
                // ID muss deutlich vom Dokumentnamen verschieden sein, sonst 
                // wird es falsch erkannt!
                ID = "ErgebnishaushaltProjektErtraegeErlaeuterung",
                Query = koerperschaft == "Bund" ? "Erträge" : "Erlöse",
                MaxLength = 5000,
                Rows = 5
            });

            this.Children.Add(new ErlaeuterungTextQuestion
            {
                // ID muss deutlich vom Dokumentnamen verschieden sein, sonst 
                // wird es falsch erkannt!
                ID = "ErgebnishaushaltProjektPersonalaufwandErlaeuterung",
                Query = koerperschaft == "Bund" ? "Personalaufwand" : "Personalkosten",
                MaxLength = 5000,
                Rows = 5
            });

            this.Children.Add(new ErlaeuterungTextQuestion
            {
                // ID muss deutlich vom Dokumentnamen verschieden sein, sonst 
                // wird es falsch erkannt!
                ID = "ErgebnishaushaltProjektBetrieblicherSachaufwandErlaeuterung",
                Query = koerperschaft == "Bund" ? "Betrieblicher Sachaufwand" : "Betriebliche Sachkosten",
                MaxLength = 5000,
                Rows = 5
            });

            // Werkleistungen has the same query text for both Koerperschaft values.
            this.Children.Add(new ErlaeuterungTextQuestion
            {
                // ID muss deutlich vom Dokumentnamen verschieden sein, sonst 
                // wird es falsch erkannt!
                ID = "ErgebnishaushaltProjektWerkleistungenErlaeuterung",
                Query = "Werkleistungen",
                MaxLength = 5000,
                Rows = 5
            });

            this.Children.Add(new ErlaeuterungTextQuestion
            {
                // ID muss deutlich vom Dokumentnamen verschieden sein, sonst 
                // wird es falsch erkannt!
                ID = "ErgebnishaushaltProjektTransferaufwandErlaeuterung",
                Query = koerperschaft == "Bund" ? "Transferaufwand" : "Transferkosten",
                MaxLength = 5000,
                Rows = 5
            });

            this.Children.Add(new ErlaeuterungTextQuestion
            {
                // ID muss deutlich vom Dokumentnamen verschieden sein, sonst 
                // wird es falsch erkannt!
                ID = "ErgebnishaushaltProjektSonstigeAufwendungenErlaeuterung",
                Query = koerperschaft == "Bund" ? "Sonstige Aufwendungen" : "Sonstige Kosten",
                MaxLength = 5000,
                Rows = 5
            });
        }

        /// <summary>
        /// Prüft, ob Änderungen im UI angezeigt werden sollen
        /// </summary>
        /// <param name="propertyName">Name der geänderten Eigenschaft im Modell</param>
        /// <returns>True, wenn Änderungen im UI angezeigt werden sollen</returns>
        public override bool DoRaiseModelPropertyChangedEvent(string propertyName)
        {
            // Returns false for the seven Exists flags, so their changes are not forwarded as
            // model property changes; every other name is decided by the base class.
            return propertyName != GetPropertyName(() => this.BetrieblicherSachaufwandExists)
                   && propertyName != GetPropertyName(() => this.ErgebnishaushaltProjektExists)
                   && propertyName != GetPropertyName(() => this.ErtraegeExists)
                   && propertyName != GetPropertyName(() => this.PersonalaufwandExists)
                   && propertyName != GetPropertyName(() => this.SonstigeAufwendungenExists)
                   && propertyName != GetPropertyName(() => this.TransferaufwandExists)
                   && propertyName != GetPropertyName(() => this.WerkleistungenExists)
                   && base.DoRaiseModelPropertyChangedEvent(propertyName);
        }

        /// <summary>
        /// Berechnet die Summen des Ergebnishaushalts des Projekts
        /// </summary>
        /// <returns>True, wenn mindestens ein Betrag vorhanden ist</returns>
        public bool UpdateCalculations()
        {
            this.LogService.LogMessageMethodExecutionHasStarted(this.ClassTypeName, MethodInfo.GetCurrentMethod().Name);

            // All amounts come from sections of FinanzenModel.Projekt; nothing from a previous run
            // is carried over, since the accumulators start at zero and the flags are cleared.
            Projekt model = this.FinanzenModel.Projekt;

            // Totals build up in locals and reach the properties only at the end, so change events
            // fire once per property with the final value rather than once per item.
            decimal initialBetrieblicherSachaufwand = 0;
            decimal initialErtraege = 0;
            decimal initialPersonalaufwand = 0;
            decimal initialSonstigeAufwendungen = 0;
            decimal initialTransferaufwand = 0;
            decimal initialWerkleistungen = 0;

            // Each flag turns true when its running total is non-zero after some item and then
            // stays true. A category whose items are +100 then -100 thus ends with total 0 but its
            // flag set.
            this.BetrieblicherSachaufwandExists = false;
            this.ErtraegeExists = false;
            this.PersonalaufwandExists = false;
            this.SonstigeAufwendungenExists = false;
            this.TransferaufwandExists = false;
            this.WerkleistungenExists = false;
            #region Ertr??ge


            // Income from EoVT: only enabled years count, and each item reports its own amount for
            // this Koerperschaft.
            foreach (var subElement in model.EoVT.Jahre)
            {
                if (subElement.IsEnabled)
                {
                    foreach (var aegItem in subElement.AegItems)
                    {
                        initialErtraege += aegItem.GetAmountEH(this.Koerperschaft);

                        if (!this.ErtraegeExists && (initialErtraege != decimal.Zero))
                        {
                            this.ErtraegeExists = true;
                        }
                    }
                }
            }
            #endregion
            #region Personalaufwand


            // Personnel items are taken in three passes by exact runtime type; a subclass of these
            // types would not match GetType() == typeof and is skipped. Each item is filtered by
            // its own Koerperschaft instead of being asked for an amount per Koerperschaft.
            foreach (var jahr in model.Personalaufwand.Jahre)
            {
                if (jahr.IsEnabled)
                {
                    foreach (var aegItem in jahr.AegItems.Where(item => item.GetType() 
                        == typeof(Models.AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl)))
                    {
                        if (((Models.AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl)aegItem).Koerperschaft == this.Koerperschaft)
                        {
                            // Each personnel item feeds two totals: its personnel cost, and its
                            // PbbsaAufwendungenEH share, which is added to
                            // BetrieblicherSachaufwand.
                            initialPersonalaufwand += ((Models.AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl)aegItem).PersonalaufwendungenEH;
                            initialBetrieblicherSachaufwand += ((Models.AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl)aegItem).PbbsaAufwendungenEH;

                            if (!this.PersonalaufwandExists && (initialPersonalaufwand != decimal.Zero))
                            {
                                this.PersonalaufwandExists = true;
                            }

                            if (!this.BetrieblicherSachaufwandExists && (initialBetrieblicherSachaufwand != decimal.Zero))
                            {
                                this.BetrieblicherSachaufwandExists = true;
                            }
                        }
                    }

                    // Same two totals for the Mitarbeiter item type.
                    foreach (var aegItem in jahr.AegItems.Where(item => item.GetType() 
                        == typeof(Models.AEGs.PersonalaufwandNeu.PersonalaufwandMitarbeiter)))
                    {
                        if (((Models.AEGs.PersonalaufwandNeu.PersonalaufwandMitarbeiter)aegItem).Koerperschaft == this.Koerperschaft)
                        {
                            initialPersonalaufwand += ((Models.AEGs.PersonalaufwandNeu.PersonalaufwandMitarbeiter)aegItem).PersonalaufwendungenEH;
                            initialBetrieblicherSachaufwand += ((Models.AEGs.PersonalaufwandNeu.PersonalaufwandMitarbeiter)aegItem).PbbsaAufwendungenEH;

                            if (!this.PersonalaufwandExists && (initialPersonalaufwand != decimal.Zero))
                            {
                                this.PersonalaufwandExists = true;
                            }

                            if (!this.BetrieblicherSachaufwandExists && (initialBetrieblicherSachaufwand != decimal.Zero))
                            {
                                this.BetrieblicherSachaufwandExists = true;
                            }
                        }
                    }

                    // Same two totals for the Vbae item type.
                    foreach (var aegItem in jahr.AegItems.Where(item => item.GetType() 
                        == typeof(Models.AEGs.PersonalaufwandNeu.PersonalaufwandVbae)))
                    {
                        if (((Models.AEGs.PersonalaufwandNeu.PersonalaufwandVbae)aegItem).Koerperschaft == this.Koerperschaft)
                        {
                            initialPersonalaufwand += ((Models.AEGs.PersonalaufwandNeu.PersonalaufwandVbae)aegItem).PersonalaufwendungenEH;
                            initialBetrieblicherSachaufwand += ((Models.AEGs.PersonalaufwandNeu.PersonalaufwandVbae)aegItem).PbbsaAufwendungenEH;

                            if (!this.PersonalaufwandExists && (initialPersonalaufwand != decimal.Zero))
                            {
                                this.PersonalaufwandExists = true;
                            }

                            if (!this.BetrieblicherSachaufwandExists && (initialBetrieblicherSachaufwand != decimal.Zero))
                            {
                                this.BetrieblicherSachaufwandExists = true;
                            }
                        }
                    }
                }
            }

            #endregion
            #region BetrieblicherSachaufwand
            // Continues the BetrieblicherSachaufwand total already begun by the personnel items,
            // so its flag may already be true here.
            foreach (var subElement in model.BetrieblicherSachaufwand.Jahre)
            {
                if (subElement.IsEnabled)
                {
                    foreach (var aegItem in subElement.AegItems)
                    {
                        initialBetrieblicherSachaufwand += aegItem.GetAmountEH(this.Koerperschaft);

                        if (!this.BetrieblicherSachaufwandExists && (initialBetrieblicherSachaufwand != decimal.Zero))
                        {
                            this.BetrieblicherSachaufwandExists = true;
                        }
                    }
                }
            }
            #endregion
            #region Werkleistungen
            // Werkleistungen and Transferaufwand each come only from the enabled years of their
            // own section.
            foreach (var subElement in model.Werkleistungen.Jahre)
            {
                if (subElement.IsEnabled)
                {
                    foreach (var aegItem in subElement.AegItems)
                    {
                        initialWerkleistungen += aegItem.GetAmountEH(this.Koerperschaft);

                        if (!this.WerkleistungenExists && (initialWerkleistungen != decimal.Zero))
                        {
                            this.WerkleistungenExists = true;
                        }
                    }
                }
            }
            #endregion
            #region Transferaufwand
            foreach (var subElement in model.Transferaufwand.Jahre)
            {
                if (subElement.IsEnabled)
                {
                    foreach (var aegItem in subElement.AegItems)
                    {
                        initialTransferaufwand += aegItem.GetAmountEH(this.Koerperschaft);

                        if (!this.TransferaufwandExists && (initialTransferaufwand != decimal.Zero))
                        {
                            this.TransferaufwandExists = true;
                        }
                    }
                }
            }
            #endregion
            #region Investitionen

            // Investitionen is enabled or disabled as a whole, not per year; each investment's
            // ErhoehungsBetrag counts as income and its VerringerungsBetrag as
            // BetrieblicherSachaufwand.
            if(model.Investitionen.IsEnabled)
            {
                foreach (var aegItem in model.Investitionen.GetaetigteInvestitionen)
                {
                    var aegItemTotal = aegItem.GetTotalDoppelHaushaltsItemEH(this.Koerperschaft);
                    initialErtraege += aegItemTotal.ErhoehungsBetrag;
                    if (!this.ErtraegeExists && (initialErtraege != decimal.Zero))
                    {
                        this.ErtraegeExists = true;
                    }
                    initialBetrieblicherSachaufwand += aegItemTotal.VerringerungsBetrag;
                    if (!this.BetrieblicherSachaufwandExists && (initialBetrieblicherSachaufwand != decimal.Zero))
                    {
                        this.BetrieblicherSachaufwandExists = true;
                    }
                }
            }
            #endregion
            #region Sonstige Aufwaendungen

            // Sonstige works the same way, but its VerringerungsBetrag goes into
            // SonstigeAufwendungen. Income thus collects from three sources: EoVT, Investitionen
            // and Sonstige.
            if (model.Sonstige.IsEnabled)
            {
                foreach (var aegItem in model.Sonstige.GetaetigteAufwendungenUndErtraege)
                {
                    var aegItemTotal = aegItem.GetTotalDoppelHaushaltsItemEH(this.Koerperschaft);
                    initialErtraege += aegItemTotal.ErhoehungsBetrag;
                    if (!this.ErtraegeExists && (initialErtraege != decimal.Zero))
                    {
                        this.ErtraegeExists = true;
                    }
                    initialSonstigeAufwendungen += aegItemTotal.VerringerungsBetrag;
                    if (!this.SonstigeAufwendungenExists && (initialSonstigeAufwendungen != decimal.Zero))
                    {
                        this.SonstigeAufwendungenExists = true;
                    }
                }
            }
            #endregion

            // These setters raise events only where a total differs from the previous run.
            this.BetrieblicherSachaufwand = initialBetrieblicherSachaufwand;
            this.Ertraege = initialErtraege;
            this.Personalaufwand = initialPersonalaufwand;
            this.SonstigeAufwendungen = initialSonstigeAufwendungen;
            this.Transferaufwand = initialTransferaufwand;
            this.Werkleistungen = initialWerkleistungen;

            // True if any category's running total was ever non-zero in this run, even if its
            // final total is zero.
            bool summeExists = this.BetrieblicherSachaufwandExists || this.ErtraegeExists
                                             || this.PersonalaufwandExists || this.SonstigeAufwendungenExists
                                             || this.TransferaufwandExists || this.WerkleistungenExists;

            this.ErgebnishaushaltProjektExists = summeExists;

            // Read back from the properties just assigned. Example: Personalaufwand 400,
            // BetrieblicherSachaufwand 150, Werkleistungen 100, Transferaufwand 0 and
            // SonstigeAufwendungen 50 give 700; with Ertraege 1000, Nettoergebnis becomes 300.
            this.SummeAufwendungen = this.BetrieblicherSachaufwand + this.Personalaufwand
                                     + this.SonstigeAufwendungen + this.Transferaufwand
                                     + this.Werkleistungen;

            this.Nettoergebnis = this.Ertraege - this.SummeAufwendungen;

            // An explanation becomes mandatory exactly when its category's flag is set and
            // optional again when a later run clears it.
            this.Questions.First(item => item.ID == "ErgebnishaushaltProjektBetrieblicherSachaufwandErlaeuterung").IsMandatory
                = this.BetrieblicherSachaufwandExists;

            this.Questions.First(item => item.ID == "ErgebnishaushaltProjektErtraegeErlaeuterung").IsMandatory
                = this.ErtraegeExists;

            this.Questions.First(item => item.ID == "ErgebnishaushaltProjektPersonalaufwandErlaeuterung").IsMandatory
                = this.PersonalaufwandExists;

            this.Questions.First(item => item.ID == "ErgebnishaushaltProjektSonstigeAufwendungenErlaeuterung").IsMandatory
                = this.SonstigeAufwendungenExists;

            this.Questions.First(item => item.ID == "ErgebnishaushaltProjektTransferaufwandErlaeuterung").IsMandatory
                = this.TransferaufwandExists;

            this.Questions.First(item => item.ID == "ErgebnishaushaltProjektWerkleistungenErlaeuterung").IsMandatory
                = this.WerkleistungenExists;

            // Lets the caller know whether the project table has any amount at all; the same value
            // sits in ErgebnishaushaltProjektExists.
            return summeExists;
        }
    }
}
