using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.BetrieblicherSachaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Lanvarex.Wfa.WfaModuleBase.Data;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.DataStructures;

namespace Lanvarex.Wfa.Modules.Finanzen.Data {

    /// <summary>
    /// Class for (de)serializing Classes des Models des Finanzen-Moduls.
    /// </summary>
    public partial class FinanzenDataTransformer : WfaModuleDataTransformer {

        #region constructors

        /// <summary>
        /// Neue Instanz der Klasse FinanzenDataTransformer.
        /// </summary>
        /// <param name="moduleController">Modulecontroller wird übergeben.</param>
        public FinanzenDataTransformer(IWfaModuleController moduleController)
            : base(moduleController) {
        }
        #endregion

        #region methods

        /// <summary>
        /// Die übergebene XML Datei wird Dresialisiert.
        /// </summary>
        /// <param name="xmlString">XML String.</param>
        /// <returns>Xml Model.</returns>
        public override XmlModel Deserialize(string xmlString) {
            // Deserialisieren des XML Files
            var xmlSerializer = new XmlSerializer(typeof (FinanzenXmlModel));
            // XmlResolver is cleared so external references named in the document are never
            // fetched while parsing. A malformed string or a root that is not FinanzenXmlModel
            // makes the serializer throw; there is no null return here.
            var xmlModel = (FinanzenXmlModel)xmlSerializer .Deserialize(new XmlTextReader(new StringReader(xmlString)) { XmlResolver = null });


            return xmlModel;
        }

        /// <summary>
        /// Das als Parameter übergebene XmlModel wird serialisiert.
        /// </summary>
        /// <param name="xmlModel">Begin-, Fortschritts-, und Abschlussbericht Model.</param>
        /// <param name="writer">XmlWriter in den serialisiert wird.</param>
        public override void Serialize(XmlModel xmlModel, XmlWriter writer) {
            
            
            // The serializer comes from the base class for the runtime type of xmlModel. A
            // different XmlModel subtype is therefore written with its own layout.
            var xmlSerializer = CreateXmlSerializer(xmlModel);
            // Without an explicit namespace set, XmlSerializer adds its default xsi and xsd
            // declarations to the root element.
            var ns = new XmlSerializerNamespaces();
            
            // XSD Beinhaltet keinen Namespace hier muss ein Leerstring geschrieben werden.
            ns.Add("", "FinanzielleAuswirkungen");
            // Only the prefix map is passed. Element namespaces still come from the attributes on
            // the xml model classes.
            xmlSerializer.Serialize(writer, xmlModel, ns);
        }

        /// <summary>
        /// Deserielisiert das übergebene XmlModel in ein Model.
        /// </summary>
        /// <param name="xmlModel">Zu konvertierendes XmlModel.</param>
        /// <returns>Für das Modul zutreffende Model.</returns>
        public override IWfaModuleModel GetIWfaModuleModelFromXmlModel(XmlModel xmlModel) {
            // Loading follows a fixed order. Later steps read values that earlier steps and their
            // recalculations set.
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, string.Empty);
            var finanzenZweiXmlModel = xmlModel as FinanzenXmlModel;

            // Any other XmlModel type, or null, is logged and yields null instead of a partial
            // model.
            if (finanzenZweiXmlModel == null) {
                LogService.LogErrorMessage(ClassTypeName,
                                               MethodBase.GetCurrentMethod().Name,
                                               "Das xmlModel ist null oder nicht vom Typ FinanzenXmlModel.",
                                               null);
                return null;
            }

            var model = WfaModuleController.CreateIWfaModuleModelInstance();
            // The controller must create a FinanzenModel here. Otherwise finanzenZweiModel is null
            // and the next line throws.
            var finanzenZweiModel = model as FinanzenModel;

            // Every year-dependent part is sized from the current financial year, so this must
            // come first. A missing or non-numeric value, or one outside the Int16 range, throws.
            finanzenZweiModel.InitializeModel(Int16.Parse(finanzenZweiXmlModel.Laufendes_Finanzjahr));
            // A missing or malformed ExportId throws instead of producing a new id.
            finanzenZweiModel.ExportId = Guid.Parse(finanzenZweiXmlModel.ExportId);
            AllgemeineDatenXmlModelToModel(finanzenZweiModel, finanzenZweiXmlModel);
            EUBudgetXmlModelToModel(finanzenZweiModel, finanzenZweiXmlModel);
            // The cumulated AEG section is recalculated rather than read, so it starts disabled.
            // It is only written on export.
            finanzenZweiModel.AegsKumuliert.IsEnabled = false;
            ProjektLaufendeAuswirkungenExistXmlModelToModel(finanzenZweiModel, finanzenZweiXmlModel);
            //Muss vor den LaufendenAuswirkungen eingelesen werden da sie in der UpdateCalculation Methode die LaufendenAuswirkungen aktualisert.
            ProjektXmlModelToModel(finanzenZweiModel, finanzenZweiXmlModel);
            // update calculations because the jahr values of the projekt aegmatrix
            // are needed in laufende auswirkugnen
            finanzenZweiModel.Projekt.AegMatrix2.UpdateCalculations();
            // This reads the running effects after the project matrix has been recalculated. Their
            // calculations depend on the project year values.
            LaufendeAuswirkungenXmlModelToModel(finanzenZweiModel, finanzenZweiXmlModel);
            // update calculations because the jahr values of the lfz aegmatrix
            // are needed in lfz
            finanzenZweiModel.LaufendeAuswirkungen.AegMatrix2.UpdateCalculations();
            

            // The funding notes apply only to projects of at least the Unter100000Euro size. Below
            // that the section is disabled and any stored notes are ignored. The size must already
            // be set, so the general data has to be read before this check.
            if (finanzenZweiModel.ProfilDesVorhabens.Groesse != Util.Groessenordnung.Unter100000Euro) {
                BedeckungErlaeuterungXmlModelToModel(finanzenZweiModel, finanzenZweiXmlModel);
            } else {
                finanzenZweiModel.BedeckungErlaeuterungen.IsEnabled = false;
            }

            // The long-term effects are read only after both AEG matrices have been recalculated,
            // because they use those year values.
            LangfristigeFinanzielleAuswirkungenXmlModelToModel2(finanzenZweiModel, finanzenZweiXmlModel);
            finanzenZweiModel.Abschluss.InhaltlichePositionierung.SetAnswer(finanzenZweiXmlModel.Inhaltliche_Positionierung);
            // Defaults are applied after all sections except the closing sheet. This lets the
            // closing values read next take precedence over the defaults.
            finanzenZweiModel.SetDefaultValues();
            //Vor der Abschluss sheet (Sheet 12) soll sonst nichts eingelesen werden.
            if (!finanzenZweiModel.ProfilDesVorhabens.IsNonVorblattVorhaben) {
                // The closing sheet is read only for cover-sheet projects. This matches the
                // export, which writes it under the same condition.
                AbschlussXmlModelToModel(finanzenZweiModel, finanzenZweiXmlModel);    
            }
            
            // Change handlers are switched on only now. Otherwise every value set during loading
            // would fire change events and recalculations.
            finanzenZweiModel.ActivateModelPropertyChangedEventHandler();

            LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodBase.GetCurrentMethod().Name) + "Das Model des Moduls Finanzen wurde erstellt.");

            return finanzenZweiModel;
        }



        /// <summary>
        /// Konvertiert das als Parameter übergebene Model in ein XmlModel.
        /// </summary>
        /// <param name="model">Model welches konvertiert wird.</param>
        /// <returns>Das vom Model konvertierte XmlModel.</returns>
        public override XmlModel GetXmlModelFromIWfaModuleModel(IWfaModuleModel model) {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, string.Empty);
            
            // If the model holds no data children, only ExportId, Name and TypeId are filled in.
            // All sections stay at their defaults.
            var xmlModel = new FinanzenXmlModel();
            // This cast can yield null, but modelFinanzenZwei is only used inside the block below.
            var modelFinanzenZwei = model as FinanzenModel;

            xmlModel.ExportId = model.ExportId.ToString();
            xmlModel.Name = model.Name;
            xmlModel.TypeId = model.TypeId;

            ObservableCollection<IParentElement> FinanzenZweiDataChildren = model.Data.ChildIParentElements;
            if (FinanzenZweiDataChildren != null && FinanzenZweiDataChildren.Count > 0) {
                AllgemeineDatenModelToXmlModel(modelFinanzenZwei, xmlModel);
                EUBudgetModelToXmlModel(modelFinanzenZwei, xmlModel);
                // The cumulated AEG values are exported even though the import disables that
                // section and recalculates it.
                AegsKumuliertModelToXmlModel(modelFinanzenZwei, xmlModel);
                ProjektLaufendeAuswirkungenExistModelToXmlModel(modelFinanzenZwei, xmlModel);
                ProjektModelToXmlModel(modelFinanzenZwei, xmlModel);
                LaufendeAuswirkungenModelToXmlModel(modelFinanzenZwei, xmlModel);
                BedeckungErlaeuterungModelToXmlModel(modelFinanzenZwei,xmlModel);
                LangfristigeFinanzielleAuswirkungenModelToXmlModel2(modelFinanzenZwei, xmlModel);
                // When the question is disabled, Inhaltliche_Positionierung is left unset instead
                // of receiving a stale value.
                if (modelFinanzenZwei.Abschluss.InhaltlichePositionierung.IsEnabled) {
                    xmlModel.Inhaltliche_Positionierung = modelFinanzenZwei.Abschluss.InhaltlichePositionierung.Value;
                }

                //Vor der Abschluss sheet (Sheet 12) soll sonst nichts eingelesen werden.
                if (!modelFinanzenZwei.ProfilDesVorhabens.IsNonVorblattVorhaben) {
                    // Same condition as on import, so a saved file only contains the closing sheet
                    // when it will also be read back.
                    AbschlussModelToXmlModel(modelFinanzenZwei, xmlModel);
                }
            }
            LogService.LogMessage(LogService.GetCallerInfoString(ClassTypeName, MethodBase.GetCurrentMethod().Name) + "Das XmlModel des Moduls Finanzen wurde erstellt.");
            return xmlModel;
        }
        #region Abschluss

        /// <summary>
        /// Überträgt die Werte aus dem Abschluss
        /// </summary>
        /// <param name="model">Net-Model.</param>
        /// <param name="xmlModel">XmlModel in das geschrieben wird.</param>
        private void AbschlussModelToXmlModel(FinanzenModel model, FinanzenXmlModel xmlModel) {
            var abschluss = model.Abschluss;
            xmlModel.ZusammenfassungVorblatt = abschluss.ZusammenfassungVorblatt.Value;

            xmlModel.Titel_Finanzierungshaushalt_Gesamt = abschluss.TitleNettofinanzierungGesamt;
            xmlModel.Titel_Finanzielle_Auswirkungen = abschluss.TitleFinanzielleAuswirkungen;

            xmlModel.Finanzielle_Auswirkungen_Spalte1 = abschluss.BezeichnungMassnahme;
            xmlModel.Finanzielle_Auswirkungen_Spalte2 = abschluss.BezeichnungJahr1;
            xmlModel.Finanzielle_Auswirkungen_Spalte3 = abschluss.BezeichnungJahr2;
            xmlModel.Finanzielle_Auswirkungen_Spalte4 = abschluss.BezeichnungJahr3;
            xmlModel.Finanzielle_Auswirkungen_Spalte5 = abschluss.BezeichnungJahr4;
            xmlModel.Finanzielle_Auswirkungen_Spalte6 = abschluss.BezeichnungJahr5;
            XmlFinanzielleAuswirkung xmlFinanzielleAuswirkung;

            // Empty rows are skipped. This includes the trailing blank row that the import always
            // appends, so it never ends up in the file.
            foreach (FinanzielleAuswirkung finanzielleAuswirkung in abschluss.FinanzielleAuswirkungen) {
                if (finanzielleAuswirkung.IsEmpty == false) {
                    xmlFinanzielleAuswirkung = new XmlFinanzielleAuswirkung();
                    // Children 0 to 5 are the description followed by the five year amounts. They
                    // line up with Spalte1 to Spalte6.
                    xmlFinanzielleAuswirkung.Beschreibung = finanzielleAuswirkung.Children[0].Value;
                    xmlFinanzielleAuswirkung.Betrag1 = finanzielleAuswirkung.Children[1].Value;
                    xmlFinanzielleAuswirkung.Betrag2 = finanzielleAuswirkung.Children[2].Value;
                    xmlFinanzielleAuswirkung.Betrag3 = finanzielleAuswirkung.Children[3].Value;
                    xmlFinanzielleAuswirkung.Betrag4 = finanzielleAuswirkung.Children[4].Value;
                    xmlFinanzielleAuswirkung.Betrag5 = finanzielleAuswirkung.Children[5].Value;
                    xmlModel.FinanzielleAuswirkungen.Add(xmlFinanzielleAuswirkung);
                }
            }
        }

        /// <summary>
        /// Überträgt die Werte aus dem Abschluss
        /// </summary>
        /// <param name="model">Net-Model.</param>
        /// <param name="xmlModel">XmlModel aus dem gelesen wird.</param>
        private void AbschlussXmlModelToModel(FinanzenModel model, FinanzenXmlModel xmlModel) {
            var abschluss = model.Abschluss;
            abschluss.ZusammenfassungVorblatt.SetAnswer(xmlModel.ZusammenfassungVorblatt);

            abschluss.TitleNettofinanzierungGesamt = xmlModel.Titel_Finanzierungshaushalt_Gesamt;
            abschluss.TitleFinanzielleAuswirkungen = xmlModel.Titel_Finanzielle_Auswirkungen;

            abschluss.BezeichnungMassnahme = xmlModel.Finanzielle_Auswirkungen_Spalte1;
            abschluss.BezeichnungJahr1 = xmlModel.Finanzielle_Auswirkungen_Spalte2;
            abschluss.BezeichnungJahr2 = xmlModel.Finanzielle_Auswirkungen_Spalte3;
            abschluss.BezeichnungJahr3 = xmlModel.Finanzielle_Auswirkungen_Spalte4;
            abschluss.BezeichnungJahr4 = xmlModel.Finanzielle_Auswirkungen_Spalte5;
            abschluss.BezeichnungJahr5 = xmlModel.Finanzielle_Auswirkungen_Spalte6;
            decimal convertedValue;

            // Loop zum einlesen der Auswirkungen, dazu muesssen sie hinzugefuegt werden. Das Model
            // enthaelt nur eine Auswirkung am Anfang, damit im Dokument clean Werte enthalten sind.
            foreach (XmlFinanzielleAuswirkung xmlFinanzielleAuswirkung in xmlModel.FinanzielleAuswirkungen) {
                // The model starts with one blank row. Each stored row fills the current last row,
                // and a new blank row is then appended. Example: 3 stored rows give 4 model rows,
                // and the last one is empty.
                var finanzielleAuswirkung = model.Abschluss.FinanzielleAuswirkungen.Last();
                
                finanzielleAuswirkung.Questions[0].SetAnswer(xmlFinanzielleAuswirkung.Beschreibung);

                // An amount that does not parse as a decimal is silently skipped, and that cell
                // keeps its previous value.
                if (decimal.TryParse(xmlFinanzielleAuswirkung.Betrag1, out convertedValue)) {
                    finanzielleAuswirkung.Questions[1].SetAnswer(convertedValue);
                }
                if (decimal.TryParse(xmlFinanzielleAuswirkung.Betrag2, out convertedValue)) {
                    finanzielleAuswirkung.Questions[2].SetAnswer(convertedValue);
                }
                if (decimal.TryParse(xmlFinanzielleAuswirkung.Betrag3, out convertedValue)) {
                    finanzielleAuswirkung.Questions[3].SetAnswer(convertedValue);
                }
                if (decimal.TryParse(xmlFinanzielleAuswirkung.Betrag4, out convertedValue)) {
                    finanzielleAuswirkung.Questions[4].SetAnswer(convertedValue);
                }
                if (decimal.TryParse(xmlFinanzielleAuswirkung.Betrag5, out convertedValue)) {
                    finanzielleAuswirkung.Questions[5].SetAnswer(convertedValue);
                }
                // The new row gets the current count as its index and the closing sheet as its
                // parent, so it ranks after the row just filled.
                finanzielleAuswirkung = new FinanzielleAuswirkung(model.Abschluss.FinanzielleAuswirkungen.Count) {Parent = abschluss};
                finanzielleAuswirkung.ReadyToRaiseModelPropertyChangedEvent = true;
                model.Abschluss.FinanzielleAuswirkungen.Add(finanzielleAuswirkung);
            }
            
        }
        #endregion
        #region AEG
            #region AEG BSA
            /// <summary>
        ///     Überträgt die Werte aus einem Jahr aus dem AegBetrieblicherSachaufwand in das xmlJahr
        /// </summary>
        /// <param name="jahr">Jahr aus dem Model</param>
        /// <param name="xmlJahr">xmlJahr in das geschrieben wird.</param>
        private void AegBetrieblicherSachaufwandModelToXmlModel(Jahr jahr, XmlJahr xmlJahr) {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            xmlJahr.Jahr_EH = jahr.Number.ToString();

            // Schreibe alle im Model aktivierten Aufwände in das XmlModel
            foreach (var aufwand in jahr.AegItems.Where(item => !item.IsEmpty).Cast<Aufwand>()) {
                var xmlAufwand = new XmlAufwand();
                xmlAufwand.Bezeichnung = aufwand.Questions[0].Value;
                xmlAufwand.Beschreibung = aufwand.Questions[1].Value;
                xmlAufwand.Oe_Id = aufwand.Questions[2].Value;
                xmlAufwand.Einheiten = aufwand.Questions[3].Value;
                xmlAufwand.Betrag_Pro_Einheit = aufwand.Questions[4].Value;
                xmlAufwand.Kalkulationserlaeuterung = aufwand.Questions[5].Value;

                foreach (HaushaltsItem item in aufwand.AuszahlungenFH.Data) {
                    // Disabled year slots are dropped, so the file holds only the active payment
                    // years in slot order.
                    if (item.IsEnabled) {
                        XmlFHItem finanzhaushaltsItem = new XmlFHItem();
                        // This fixed marker identifies the entry kind for this item type. The EoVT
                        // export uses a different one.
                        finanzhaushaltsItem.Art_FH = "A";
                        finanzhaushaltsItem.Betrag_FH = item.Betrag.ToString();
                        finanzhaushaltsItem.Jahr_FH = item.Jahr.ToString();
                        xmlAufwand.FH.Add(finanzhaushaltsItem);                        
                    }
                }
                // bool.ToString gives "True" or "False", which Boolean.Parse reads back on import.
                xmlAufwand.Set_FH_Manually = aufwand.SetFHManually.ToString();
                
                xmlJahr.BetrieblicheSachaufwendungen.Add(xmlAufwand);
            }
        }

        /// <summary>
        ///     Überträgt die Werte aus dem xmlJahr in ein Jahr des AegBetrieblicherSachaufwand
        /// </summary>
        /// <param name="jahr">Jahr aus dem Model, in das geschrieben wird.</param>
        /// <param name="xmlJahr">xmlJahr aus dem gelesen wird.</param>
        /// <param name="laufendesFinanzjahr">Laufendes Finanzjahr</param>
        /// <param name="dauer">Anzahl der Jahre des AEGs</param>
        /// <param name="isInProject">True, wenn die Werte (FH, EH) des xmlJahrs im AEG mit der 
        /// Annahme im Projekt synchronisiert werden müssen</param>
        /// <param name="isRepraesentativesJahr">True, wenn das Jahr im AEG das repraesentative Jahr aus der
        /// Annahme im Projekt ist</param>
        private void AegBetrieblicherSachaufwandXmlModelToModel(Jahr jahr,
                                                                XmlJahr xmlJahr,
                                                                int laufendesFinanzjahr,
                                                                int dauer,
                                                                bool isInProject,
                                                                bool isRepraesentativesJahr) {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            ((TextQuestion) jahr.Questions[1]).Answer = xmlJahr.Erlaeuterung;
            // A missing or non-numeric Jahr_EH throws and stops the whole load.
            jahr.Number = Int32.Parse(xmlJahr.Jahr_EH);
            int intParsed;
            decimal decimalParsed;
            short eventCounter = 1;
            foreach (var xmlAufwand in xmlJahr.BetrieblicheSachaufwendungen) {
                // The same last-item pattern as the closing sheet: fill the trailing blank item,
                // then append a new one at the end of the loop.
                var aufwand = ((Aufwand) jahr.AegItems.Last());

                ((TextQuestion) aufwand.Children[0]).Answer = xmlAufwand.Bezeichnung;
                // The stored label is added to the selection list so that it can be chosen even if
                // it is not in the predefined entries.
                AuswahllistenAEG.SonstBetrSachaufwandBezeichnung.Add(xmlAufwand.Bezeichnung);
                ((TextQuestion) aufwand.Children[1]).Answer = xmlAufwand.Beschreibung;
                ((TextSingularSelectionQuestion) aufwand.Children[2]).Answer = xmlAufwand.Oe_Id;
                // Koerperschaft is kept in step with the selected unit answer, because both are
                // set from the same Oe_Id.
                aufwand.Koerperschaft = xmlAufwand.Oe_Id;

                // A unit count that is not an integer is skipped, and the question keeps its prior
                // answer.
                if (Int32.TryParse(xmlAufwand.Einheiten, out intParsed)) {
                    ((PositiveIntegerQuestion) aufwand.Children[3]).Answer = intParsed;
                }
                if (Decimal.TryParse(xmlAufwand.Betrag_Pro_Einheit, out decimalParsed)) {
                    ((DecimalQuestion) aufwand.Children[4]).Answer = decimalParsed;
                }

                ((TextQuestion) aufwand.Children[5]).Answer = xmlAufwand.Kalkulationserlaeuterung;

                int itemNumber = 0;
                // Stored entries fill the slots from index 0 in file order, regardless of their
                // Jahr_FH. More entries than slots throws, as does an unparsable amount or year.
                foreach (XmlFHItem xmlFhItem in xmlAufwand.FH) {
                    aufwand.AuszahlungenFH.Data[itemNumber].Betrag = Decimal.Parse(xmlFhItem.Betrag_FH);
                    aufwand.AuszahlungenFH.Data[itemNumber].Jahr = Int32.Parse(xmlFhItem.Jahr_FH);
                    itemNumber++;
                }

                // A missing or non-boolean flag throws.
                aufwand.SetFHManually = Boolean.Parse(xmlAufwand.Set_FH_Manually);

                // In the representative year the payment row is locked, and the user cannot edit
                // it.
                aufwand.AuszahlungenFH.IsEnabled = !isRepraesentativesJahr;

                // Berechne Ergebnishaushalt neu, falls das Sondereffekt checkbox für assIsNull im Ergebnishaushalt aktiviert wurde.
                // damit alle Werte aktualisiert werden. (Da das Event in der Aeg Basis nicht immer gesendet wird bei einer Änderung
                // der Checkbox an diesem Punkt.)
            aufwand.UpdateCalculations();

                // Events are enabled per item only after all of its values are set, so partial
                // states do not trigger updates.
                aufwand.ReadyToRaiseModelPropertyChangedEvent = true;
                eventCounter++;
                // This appends the next blank item. After n stored items the year therefore has n
                // + 1 items.
                jahr.AddNewAegItem();

            }
            // The year totals are recalculated once, after all items have been filled.
            jahr.UpdateCalculations();
            // A year is enabled whenever it is read, even if it contains no items.
            jahr.IsEnabled = true;
        }

        #endregion
            #region AEG EoVT
            /// <summary>
        ///     Überträgt die Werte aus einem Jahr aus dem AegEoVT in das xmlJahr
        /// </summary>
        /// <param name="jahr">Jahr aus dem Model</param>
        /// <param name="xmlJahr">xmlJahr in das geschrieben wird.</param>
        private void AegEoVTModelToXmlModel(Models.AEGs.EoVT.Jahr jahr, Models.Xml.AEGs.EoVT.XmlJahr xmlJahr) {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");

            xmlJahr.Jahr_EH = jahr.Number.ToString();

            // Schreibe alle im Model aktivierten Ertraege in das XmlModel
            foreach (var ertrag in jahr.AegItems.Where(item => !item.IsEmpty).Cast<Models.AEGs.EoVT.Ertrag>()) {
                var xmlErtrag = new Models.Xml.AEGs.EoVT.XmlErtrag();
                xmlErtrag.Bezeichnung = ertrag.Questions[0].Value;
                xmlErtrag.Beschreibung = ertrag.Questions[1].Value;
                xmlErtrag.Oe_Id = ertrag.Questions[2].Value;
                xmlErtrag.Einheiten = ertrag.Questions[3].Value;
                xmlErtrag.Betrag_Pro_Einheit = ertrag.Questions[4].Value;
                xmlErtrag.Kalkulationserlaeuterung = ertrag.Questions[5].Value;

                // Jedes Input feld hole wert aus Model und schreibe es in das xml Model 
                // für jahr x im FH --> between Jahr 1 bis +5 Jahre
                // FH --> Jahr 1 - Jahr 6
                foreach (HaushaltsItem item in ertrag.EinzahlungenFH.Data) {
                    // wenn Jahr (enabled), Item der Liste hinzufügen, ansonsten nicht
                    if (item.IsEnabled) {
                        XmlFHItem finanzhaushaltsItem = new XmlFHItem();
                        // This fixed marker differs from the one the operating-expense items use.
                        finanzhaushaltsItem.Art_FH = "E";
                        finanzhaushaltsItem.Betrag_FH = item.Betrag.ToString();
                        finanzhaushaltsItem.Jahr_FH = item.Jahr.ToString();
                        xmlErtrag.FH.Add(finanzhaushaltsItem);
                    }
                }
                // This is written as "True" or "False" for Boolean.Parse on import.
                xmlErtrag.Set_FH_Manually = ertrag.SetFHManually.ToString();

                xmlJahr.Ertraege.Add(xmlErtrag);
            }
        }

        /// <summary>
        ///     Überträgt die Werte aus dem xmlJahr in ein Jahr des AegEoVT
        /// </summary>
        /// <param name="jahr">Jahr aus dem Model, in das geschrieben wird.</param>
        /// <param name="xmlJahr">xmlJahr aus dem gelesen wird.</param>
        /// <param name="laufendesFinanzjahr">Laufendes Finanzjahr</param>
        /// <param name="dauer">Anzahl der Jahre des AEGs</param>
        /// <param name="isInProject">True, wenn die Werte (FH, EH) des xmlJahrs im AEG mit der 
        /// Annahme im Projekt synchronisiert werden müssen</param>
        /// <param name="isRepraesentativesJahr">True, wenn das Jahr im AEG das repraesentative Jahr aus der
        /// Annahme im Projekt ist</param>
        private void AegEoVTXmlModelToModel(Models.AEGs.EoVT.Jahr jahr,
                                            Models.Xml.AEGs.EoVT.XmlJahr xmlJahr,
                                            int laufendesFinanzjahr,
                                            int dauer,
                                            bool isInProject,
                                            bool isRepraesentativesJahr) {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            ((TextQuestion) jahr.Questions[1]).Answer = xmlJahr.Erlaeuterung;
            // An invalid year number throws here, the same as for operating expenses.
            jahr.Number = Int32.Parse(xmlJahr.Jahr_EH);
            int intParsed;
            decimal decimalParsed;
            short eventCounter = 1;
            foreach (var xmlErtrag in xmlJahr.Ertraege) {
                // This fills the trailing blank income item. A new blank one is appended after
                // each stored item.
                var ertrag = ((Models.AEGs.EoVT.Ertrag)jahr.AegItems.Last());

                ((TextQuestion)ertrag.Children[0]).Answer = xmlErtrag.Bezeichnung;
                // The loaded label is added to the income selection list so that it stays
                // selectable.
                AuswahllistenAEG.ErträgeVerwaltungTransfersBezeichnung.Add(xmlErtrag.Bezeichnung);
                ((TextQuestion) ertrag.Children[1]).Answer = xmlErtrag.Beschreibung;
                ((TextSingularSelectionQuestion) ertrag.Children[2]).Answer = xmlErtrag.Oe_Id;
                ertrag.Koerperschaft = xmlErtrag.Oe_Id;

                if (Int32.TryParse(xmlErtrag.Einheiten, out intParsed)) {
                    ((PositiveIntegerQuestion) ertrag.Children[3]).Answer = intParsed;
                }
                if (Decimal.TryParse(xmlErtrag.Betrag_Pro_Einheit, out decimalParsed)) {
                    ((DecimalQuestion) ertrag.Children[4]).Answer = decimalParsed;
                }

                ((TextQuestion) ertrag.Children[5]).Answer = xmlErtrag.Kalkulationserlaeuterung;

                int itemNumber = 0;
                // Entries fill the slots positionally from index 0. Too many entries, or values
                // that cannot be parsed, throw.
                foreach (XmlFHItem xmlFhItem in xmlErtrag.FH) {
                    ertrag.EinzahlungenFH.Data[itemNumber].Betrag = Decimal.Parse(xmlFhItem.Betrag_FH);
                    ertrag.EinzahlungenFH.Data[itemNumber].Jahr = Int32.Parse(xmlFhItem.Jahr_FH);
                    itemNumber++;
                }

                ertrag.SetFHManually = Boolean.Parse(xmlErtrag.Set_FH_Manually);

                // As with expenses, the representative year's payment row is not editable.
                ertrag.EinzahlungenFH.IsEnabled = !isRepraesentativesJahr;

                // Berechne Ergebnishaushalt neu, falls das Sondereffekt checkbox für assIsNull im Ergebnishaushalt aktiviert wurde.
                // damit alle Werte aktualisiert werden. (Da das Event in der Aeg Basis nicht immer gesendet wird bei einer Änderung
                // der Checkbox an diesem Punkt.)
                ertrag.UpdateCalculations();


                // Events are switched on only after the item is fully populated.
                ertrag.ReadyToRaiseModelPropertyChangedEvent = true;
                eventCounter++;
                jahr.AddNewAegItem();
            }
            // The totals are recalculated once over all loaded items.
            jahr.UpdateCalculations();
            jahr.IsEnabled = true;
            
        }
            #endregion
        #endregion
        #endregion
    }
}
