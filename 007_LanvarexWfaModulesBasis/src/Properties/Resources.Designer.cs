namespace Lanvarex.Wfa.Modules.Basis.Properties {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde automatisch von der StronglyTypedResourceBuilder-Klasse
    // über ein Tool wie ResGen oder Visual Studio generiert.
    // Ändern Sie zum Hinzufügen bzw. Entfernen eines Members die .ResX-Datei und führen Sie dann erneut ResGen
    // mit der /str-Option aus, oder erstellen Sie Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Gibt die vom Informations-Generator ResourceManager der Klasse zurück.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Lanvarex.Wfa.Modules.Basis.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen
        ///   Threads für alle Ressourcenzuordnungen, die diese stark typisierte
        ///   Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Abschaetzung {
            get {
                return ResourceManager.GetString("Abschaetzung", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_Arbeitnehmer_HelpText {
            get {
                return ResourceManager.GetString("Abschaetzung_Arbeitnehmer_HelpText", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_Arbeitnehmer_Query {
            get {
                return ResourceManager.GetString("Abschaetzung_Arbeitnehmer_Query", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_Arme_HelpText {
            get {
                return ResourceManager.GetString("Abschaetzung_Arme_HelpText", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_Arme_Query {
            get {
                return ResourceManager.GetString("Abschaetzung_Arme_Query", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_EU2020Sozialzielgruppe_HelpText {
            get {
                return ResourceManager.GetString("Abschaetzung_EU2020Sozialzielgruppe_HelpText", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_EU2020Sozialzielgruppe_Query {
            get {
                return ResourceManager.GetString("Abschaetzung_EU2020Sozialzielgruppe_Query", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_KinderJugend_HelpText {
            get {
                return ResourceManager.GetString("Abschaetzung_KinderJugend_HelpText", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_KinderJugend_Query {
            get {
                return ResourceManager.GetString("Abschaetzung_KinderJugend_Query", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_Konsumenten_HelpText {
            get {
                return ResourceManager.GetString("Abschaetzung_Konsumenten_HelpText", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_Konsumenten_Query {
            get {
                return ResourceManager.GetString("Abschaetzung_Konsumenten_Query", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_ModulFinanz_Query {
            get {
                return ResourceManager.GetString("Abschaetzung_ModulFinanz_Query", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_ModulGleichstellung2_HelpText {
            get {
                return ResourceManager.GetString("Abschaetzung_ModulGleichstellung2_HelpText", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_ModulGleichstellung2_Query {
            get {
                return ResourceManager.GetString("Abschaetzung_ModulGleichstellung2_Query", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_ModulMakrooekonomie_HelpText {
            get {
                return ResourceManager.GetString("Abschaetzung_ModulMakrooekonomie_HelpText", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_ModulMakrooekonomie_Query {
            get {
                return ResourceManager.GetString("Abschaetzung_ModulMakrooekonomie_Query", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_ModulMikrooekonomie_HelpText {
            get {
                return ResourceManager.GetString("Abschaetzung_ModulMikrooekonomie_HelpText", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_ModulMikrooekonomie_Query {
            get {
                return ResourceManager.GetString("Abschaetzung_ModulMikrooekonomie_Query", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_ModulVerwaltungskostenBuerger_HelpText {
            get {
                return ResourceManager.GetString("Abschaetzung_ModulVerwaltungskostenBuerger_HelpText", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_ModulVerwaltungskostenBuerger_Query {
            get {
                return ResourceManager.GetString("Abschaetzung_ModulVerwaltungskostenBuerger_Query", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_NatuerlichePersonen_HelpText {
            get {
                return ResourceManager.GetString("Abschaetzung_NatuerlichePersonen_HelpText", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_NatuerlichePersonen_Query {
            get {
                return ResourceManager.GetString("Abschaetzung_NatuerlichePersonen_Query", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_Umwelt_HelpText {
            get {
                return ResourceManager.GetString("Abschaetzung_Umwelt_HelpText", resourceCulture);
            }
        }
        
        internal static string Abschaetzung_Umwelt_Query {
            get {
                return ResourceManager.GetString("Abschaetzung_Umwelt_Query", resourceCulture);
            }
        }
        
        internal static string AddMassnahme_HelpText {
            get {
                return ResourceManager.GetString("AddMassnahme_HelpText", resourceCulture);
            }
        }
        
        internal static string AddZiel_HelpText {
            get {
                return ResourceManager.GetString("AddZiel_HelpText", resourceCulture);
            }
        }
        
        internal static string AllgemeineDaten_Einbringende_Stelle {
            get {
                return ResourceManager.GetString("AllgemeineDaten_Einbringende_Stelle", resourceCulture);
            }
        }
        
        internal static string AllgemeineDaten_Jahr_Begutachtung {
            get {
                return ResourceManager.GetString("AllgemeineDaten_Jahr_Begutachtung", resourceCulture);
            }
        }
        
        internal static string AllgemeineDaten_Jahr_Inkrafttretung {
            get {
                return ResourceManager.GetString("AllgemeineDaten_Jahr_Inkrafttretung", resourceCulture);
            }
        }
        
        internal static string AllgemeineDaten_Laufendes_Finanzjahr {
            get {
                return ResourceManager.GetString("AllgemeineDaten_Laufendes_Finanzjahr", resourceCulture);
            }
        }
        
        internal static string AllgemeineDaten_Vorhabensart {
            get {
                return ResourceManager.GetString("AllgemeineDaten_Vorhabensart", resourceCulture);
            }
        }
        
        internal static string AllgemeineDaten_Vorhabensbezeichnung {
            get {
                return ResourceManager.GetString("AllgemeineDaten_Vorhabensbezeichnung", resourceCulture);
            }
        }
        
        internal static string AngabeZurWirkungsorientierung {
            get {
                return ResourceManager.GetString("AngabeZurWirkungsorientierung", resourceCulture);
            }
        }
        
        internal static string AnmerkungenAuswirkungen_Query {
            get {
                return ResourceManager.GetString("AnmerkungenAuswirkungen_Query", resourceCulture);
            }
        }
        
        internal static string BeitraegeZuWirkungsziel {
            get {
                return ResourceManager.GetString("BeitraegeZuWirkungsziel", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteWfaModule {
            get {
                return ResourceManager.GetString("ConfirmDeleteWfaModule", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteWfaModules {
            get {
                return ResourceManager.GetString("ConfirmDeleteWfaModules", resourceCulture);
            }
        }
        
        internal static string DatenschutzFolgenabschaetzung_Help {
            get {
                return ResourceManager.GetString("DatenschutzFolgenabschaetzung_Help", resourceCulture);
            }
        }
        
        internal static string DatenschutzFolgenabschaetzung_Hint {
            get {
                return ResourceManager.GetString("DatenschutzFolgenabschaetzung_Hint", resourceCulture);
            }
        }
        
        internal static string DatenschutzFolgenabschaetzung_Query {
            get {
                return ResourceManager.GetString("DatenschutzFolgenabschaetzung_Query", resourceCulture);
            }
        }
        
        internal static string Erfolg {
            get {
                return ResourceManager.GetString("Erfolg", resourceCulture);
            }
        }
        
        internal static string Erfolg_Ausgangswert {
            get {
                return ResourceManager.GetString("Erfolg_Ausgangswert", resourceCulture);
            }
        }
        
        internal static string Erfolg_Zielwert {
            get {
                return ResourceManager.GetString("Erfolg_Zielwert", resourceCulture);
            }
        }
        
        internal static string EU_Assessment_Query {
            get {
                return ResourceManager.GetString("EU_Assessment_Query", resourceCulture);
            }
        }
        
        internal static string EUBudget_Fachzustaendiges_Organ {
            get {
                return ResourceManager.GetString("EUBudget_Fachzustaendiges_Organ", resourceCulture);
            }
        }
        
        internal static string Indikator_HelpText {
            get {
                return ResourceManager.GetString("Indikator_HelpText", resourceCulture);
            }
        }
        
        internal static string Interne_Evaluierung_Planung_HelpText {
            get {
                return ResourceManager.GetString("Interne_Evaluierung_Planung_HelpText", resourceCulture);
            }
        }
        
        internal static string Interne_Evaluierung_Planung_Query {
            get {
                return ResourceManager.GetString("Interne_Evaluierung_Planung_Query", resourceCulture);
            }
        }
        
        internal static string Interne_Evaluierung_Planung_Remark {
            get {
                return ResourceManager.GetString("Interne_Evaluierung_Planung_Remark", resourceCulture);
            }
        }
        
        internal static string Interne_Evaluierung_Query {
            get {
                return ResourceManager.GetString("Interne_Evaluierung_Query", resourceCulture);
            }
        }
        
        internal static string InterneEvaluierung_Jahr {
            get {
                return ResourceManager.GetString("InterneEvaluierung_Jahr", resourceCulture);
            }
        }
        
        internal static string InterneEvaluierung_Jahr_HelpText {
            get {
                return ResourceManager.GetString("InterneEvaluierung_Jahr_HelpText", resourceCulture);
            }
        }
        
        internal static string MandatoryField {
            get {
                return ResourceManager.GetString("MandatoryField", resourceCulture);
            }
        }
        
        internal static string Massnahme {
            get {
                return ResourceManager.GetString("Massnahme", resourceCulture);
            }
        }
        
        internal static string Massnahme_Beschreibung {
            get {
                return ResourceManager.GetString("Massnahme_Beschreibung", resourceCulture);
            }
        }
        
        internal static string Massnahme_Beschreibung_Remark {
            get {
                return ResourceManager.GetString("Massnahme_Beschreibung_Remark", resourceCulture);
            }
        }
        
        internal static string Massnahme_Bezeichnung {
            get {
                return ResourceManager.GetString("Massnahme_Bezeichnung", resourceCulture);
            }
        }
        
        internal static string Massnahme_Bezeichnung_HelpText {
            get {
                return ResourceManager.GetString("Massnahme_Bezeichnung_HelpText", resourceCulture);
            }
        }
        
        internal static string MassnahmeErfolg {
            get {
                return ResourceManager.GetString("MassnahmeErfolg", resourceCulture);
            }
        }
        
        internal static string Massnahmen {
            get {
                return ResourceManager.GetString("Massnahmen", resourceCulture);
            }
        }
        
        internal static string Normerzeugungsverfahren_Query {
            get {
                return ResourceManager.GetString("Normerzeugungsverfahren_Query", resourceCulture);
            }
        }
        
        internal static string Nullszenario_Alternativen_Query {
            get {
                return ResourceManager.GetString("Nullszenario_Alternativen_Query", resourceCulture);
            }
        }
        
        internal static string Nullszenario_Alternativen_Remark {
            get {
                return ResourceManager.GetString("Nullszenario_Alternativen_Remark", resourceCulture);
            }
        }
        
        internal static string ObjektLoeschenBestaetigen {
            get {
                return ResourceManager.GetString("ObjektLoeschenBestaetigen", resourceCulture);
            }
        }
        
        internal static string Problemanalyse_Query {
            get {
                return ResourceManager.GetString("Problemanalyse_Query", resourceCulture);
            }
        }
        
        internal static string Problemdefinition_Query {
            get {
                return ResourceManager.GetString("Problemdefinition_Query", resourceCulture);
            }
        }
        
        internal static string Problemdefinition_Remark {
            get {
                return ResourceManager.GetString("Problemdefinition_Remark", resourceCulture);
            }
        }
        
        internal static string ProfilDesVorhabens {
            get {
                return ResourceManager.GetString("ProfilDesVorhabens", resourceCulture);
            }
        }
        
        internal static string ProfilDesVorhabensArtWfa {
            get {
                return ResourceManager.GetString("ProfilDesVorhabensArtWfa", resourceCulture);
            }
        }
        
        internal static string RechtsvorschriftenEU_Query {
            get {
                return ResourceManager.GetString("RechtsvorschriftenEU_Query", resourceCulture);
            }
        }
        
        internal static string Vorblatt {
            get {
                return ResourceManager.GetString("Vorblatt", resourceCulture);
            }
        }
        
        internal static string Vorblatt_EU {
            get {
                return ResourceManager.GetString("Vorblatt_EU", resourceCulture);
            }
        }
        
        internal static string Vorblatt_EU_HelpText {
            get {
                return ResourceManager.GetString("Vorblatt_EU_HelpText", resourceCulture);
            }
        }
        
        internal static string Vorblatt_Massnahmen {
            get {
                return ResourceManager.GetString("Vorblatt_Massnahmen", resourceCulture);
            }
        }
        
        internal static string Vorblatt_Massnahmen_HelpText {
            get {
                return ResourceManager.GetString("Vorblatt_Massnahmen_HelpText", resourceCulture);
            }
        }
        
        internal static string Vorblatt_Normerzeugungsverfahren_HelpText {
            get {
                return ResourceManager.GetString("Vorblatt_Normerzeugungsverfahren_HelpText", resourceCulture);
            }
        }
        
        internal static string Vorblatt_WesentlicheAuswirkungen {
            get {
                return ResourceManager.GetString("Vorblatt_WesentlicheAuswirkungen", resourceCulture);
            }
        }
        
        internal static string Vorblatt_WesentlicheAuswirkungenErlaeuterung {
            get {
                return ResourceManager.GetString("Vorblatt_WesentlicheAuswirkungenErlaeuterung", resourceCulture);
            }
        }
        
        internal static string Vorblatt_Ziele {
            get {
                return ResourceManager.GetString("Vorblatt_Ziele", resourceCulture);
            }
        }
        
        internal static string Vorhabensart_Bundesgesetz {
            get {
                return ResourceManager.GetString("Vorhabensart_Bundesgesetz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EU-Beschluss.
        /// </summary>
        internal static string Vorhabensart_EU_Beschluss {
            get {
                return ResourceManager.GetString("Vorhabensart_EU_Beschluss", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EU-Richtlinie.
        /// </summary>
        internal static string Vorhabensart_EU_Richtlinie {
            get {
                return ResourceManager.GetString("Vorhabensart_EU_Richtlinie", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EU, sonstiges Vorhaben.
        /// </summary>
        internal static string Vorhabensart_EU_Sonstiges_Vorhaben {
            get {
                return ResourceManager.GetString("Vorhabensart_EU_Sonstiges_Vorhaben", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EU-Verordnung.
        /// </summary>
        internal static string Vorhabensart_EU_Verordnung {
            get {
                return ResourceManager.GetString("Vorhabensart_EU_Verordnung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to sonstige rechtsetzende Maßnahme grundsätzlicher Art gemäß § 16 Abs. 2 BHG 2013.
        /// </summary>
        internal static string Vorhabensart_Sonstige_Rechtsetzende_Massnahme_gemaess_Paragraph_16 {
            get {
                return ResourceManager.GetString("Vorhabensart_Sonstige_Rechtsetzende_Massnahme_gemaess_Paragraph_16", resourceCulture);
            }
        }
        
        internal static string Vorhabensart_Ueber_Oder_Zwischenstaatliche_Vereinbarung {
            get {
                return ResourceManager.GetString("Vorhabensart_Ueber_Oder_Zwischenstaatliche_Vereinbarung", resourceCulture);
            }
        }
        
        internal static string Vorhabensart_Vereinbarung_Gemäß_Artikel_15 {
            get {
                return ResourceManager.GetString("Vorhabensart_Vereinbarung_Gemäß_Artikel_15", resourceCulture);
            }
        }
        
        internal static string Vorhabensart_Verordnung {
            get {
                return ResourceManager.GetString("Vorhabensart_Verordnung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner.
        /// </summary>
        internal static string Vorhabensart_Vorbelastungen_Gemaess_Paragraph_60 {
            get {
                return ResourceManager.GetString("Vorhabensart_Vorbelastungen_Gemaess_Paragraph_60", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vorhaben gemäß § 58 Abs. 2 BHG 2013.
        /// </summary>
        internal static string Vorhabensart_Vorhaben_Gemaess_Paragraph_58 {
            get {
                return ResourceManager.GetString("Vorhabensart_Vorhaben_Gemaess_Paragraph_58", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner.
        /// </summary>
        internal static string Vorhabensart_Vorhaben_Gemaess_Paragraph_59 {
            get {
                return ResourceManager.GetString("Vorhabensart_Vorhaben_Gemaess_Paragraph_59", resourceCulture);
            }
        }
        
        internal static string Wfa {
            get {
                return ResourceManager.GetString("Wfa", resourceCulture);
            }
        }
        
        internal static string WfaBuendelung_Help {
            get {
                return ResourceManager.GetString("WfaBuendelung_Help", resourceCulture);
            }
        }
        
        internal static string WfaLight {
            get {
                return ResourceManager.GetString("WfaLight", resourceCulture);
            }
        }
        
        internal static string WfaLight_Help {
            get {
                return ResourceManager.GetString("WfaLight_Help", resourceCulture);
            }
        }
        
        internal static string WfaLightDarstellung {
            get {
                return ResourceManager.GetString("WfaLightDarstellung", resourceCulture);
            }
        }
        
        internal static string WfaProblemanalyse {
            get {
                return ResourceManager.GetString("WfaProblemanalyse", resourceCulture);
            }
        }
        
        internal static string WirkungsdimensionenFormulation_None {
            get {
                return ResourceManager.GetString("WirkungsdimensionenFormulation_None", resourceCulture);
            }
        }
        
        internal static string WirkungsdimensionenForumlation_MinOne {
            get {
                return ResourceManager.GetString("WirkungsdimensionenForumlation_MinOne", resourceCulture);
            }
        }
        
        internal static string ZeilenLoeschenBestätigen {
            get {
                return ResourceManager.GetString("ZeilenLoeschenBestätigen", resourceCulture);
            }
        }
        
        internal static string Ziel {
            get {
                return ResourceManager.GetString("Ziel", resourceCulture);
            }
        }
        
        internal static string Ziel_Beitrag_Zu_Wirkungsziel {
            get {
                return ResourceManager.GetString("Ziel_Beitrag_Zu_Wirkungsziel", resourceCulture);
            }
        }
        
        internal static string Ziel_Beschreibung {
            get {
                return ResourceManager.GetString("Ziel_Beschreibung", resourceCulture);
            }
        }
        
        internal static string Ziel_Bezeichnung {
            get {
                return ResourceManager.GetString("Ziel_Bezeichnung", resourceCulture);
            }
        }
        
        internal static string Ziel_Zielverfolgung {
            get {
                return ResourceManager.GetString("Ziel_Zielverfolgung", resourceCulture);
            }
        }
        
        internal static string Ziele {
            get {
                return ResourceManager.GetString("Ziele", resourceCulture);
            }
        }
        
        internal static string Ziele_Query {
            get {
                return ResourceManager.GetString("Ziele_Query", resourceCulture);
            }
        }
        
        internal static string ZielMassnahmeVerbunden {
            get {
                return ResourceManager.GetString("ZielMassnahmeVerbunden", resourceCulture);
            }
        }
    }
}
