namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AddRowTip {
            get {
                return ResourceManager.GetString("AddRowTip", resourceCulture);
            }
        }
        
        public static string Anzahl_Unternehmen_Query {
            get {
                return ResourceManager.GetString("Anzahl_Unternehmen_Query", resourceCulture);
            }
        }
        
        public static string Anzahl_Unternehmen_Remark {
            get {
                return ResourceManager.GetString("Anzahl_Unternehmen_Remark", resourceCulture);
            }
        }
        
        public static string Art_Option_0 {
            get {
                return ResourceManager.GetString("Art_Option_0", resourceCulture);
            }
        }
        
        public static string Art_Option_1 {
            get {
                return ResourceManager.GetString("Art_Option_1", resourceCulture);
            }
        }
        
        public static string Art_Query {
            get {
                return ResourceManager.GetString("Art_Query", resourceCulture);
            }
        }
        
        public static string Auswirkungen_Txt_Query {
            get {
                return ResourceManager.GetString("Auswirkungen_Txt_Query", resourceCulture);
            }
        }
        
        public static string Auswirkungen_Wes_HelpText {
            get {
                return ResourceManager.GetString("Auswirkungen_Wes_HelpText", resourceCulture);
            }
        }
        
        public static string Auswirkungen_Wes_Option_0_Text {
            get {
                return ResourceManager.GetString("Auswirkungen_Wes_Option_0_Text", resourceCulture);
            }
        }
        
        public static string Auswirkungen_Wes_Option_1_Text {
            get {
                return ResourceManager.GetString("Auswirkungen_Wes_Option_1_Text", resourceCulture);
            }
        }
        
        public static string Auswirkungen_Wes_Option_2_Remark {
            get {
                return ResourceManager.GetString("Auswirkungen_Wes_Option_2_Remark", resourceCulture);
            }
        }
        
        public static string Auswirkungen_Wes_Option_2_Text {
            get {
                return ResourceManager.GetString("Auswirkungen_Wes_Option_2_Text", resourceCulture);
            }
        }
        
        public static string Auswirkungen_Wes_Query {
            get {
                return ResourceManager.GetString("Auswirkungen_Wes_Query", resourceCulture);
            }
        }
        
        public static string Berechnungsart_Ent_HelpText {
            get {
                return ResourceManager.GetString("Berechnungsart_Ent_HelpText", resourceCulture);
            }
        }
        
        public static string Berechnungsart_Ent_Option_0 {
            get {
                return ResourceManager.GetString("Berechnungsart_Ent_Option_0", resourceCulture);
            }
        }
        
        public static string Berechnungsart_Ent_Option_1 {
            get {
                return ResourceManager.GetString("Berechnungsart_Ent_Option_1", resourceCulture);
            }
        }
        
        public static string Berechnungsart_Ent_Query {
            get {
                return ResourceManager.GetString("Berechnungsart_Ent_Query", resourceCulture);
            }
        }
        
        public static string Beschreibung_HelpText {
            get {
                return ResourceManager.GetString("Beschreibung_HelpText", resourceCulture);
            }
        }
        
        public static string Beschreibung_Query {
            get {
                return ResourceManager.GetString("Beschreibung_Query", resourceCulture);
            }
        }
        
        public static string Bezeichnung_HelpText {
            get {
                return ResourceManager.GetString("Bezeichnung_HelpText", resourceCulture);
            }
        }
        
        public static string Bezeichnung_Query {
            get {
                return ResourceManager.GetString("Bezeichnung_Query", resourceCulture);
            }
        }
        
        public static string Bezeichnung_Txt_HelpText {
            get {
                return ResourceManager.GetString("Bezeichnung_Txt_HelpText", resourceCulture);
            }
        }
        
        public static string Bezeichnung_Txt_Query {
            get {
                return ResourceManager.GetString("Bezeichnung_Txt_Query", resourceCulture);
            }
        }
        
        public static string Button_Cancel {
            get {
                return ResourceManager.GetString("Button_Cancel", resourceCulture);
            }
        }
        
        public static string Button_OK {
            get {
                return ResourceManager.GetString("Button_OK", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteRow {
            get {
                return ResourceManager.GetString("ConfirmDeleteRow", resourceCulture);
            }
        }
        
        public static string Elektronische_Abwicklung_Ent_Query {
            get {
                return ResourceManager.GetString("Elektronische_Abwicklung_Ent_Query", resourceCulture);
            }
        }
        
        public static string Elektronische_Abwicklung_Remark_Query {
            get {
                return ResourceManager.GetString("Elektronische_Abwicklung_Remark_Query", resourceCulture);
            }
        }
        
        public static string Erlaeuterung_Ergebnisdokument_Txt_Query {
            get {
                return ResourceManager.GetString("Erlaeuterung_Ergebnisdokument_Txt_Query", resourceCulture);
            }
        }
        
        public static string Fallzahl_pro_Jahr_Query {
            get {
                return ResourceManager.GetString("Fallzahl_pro_Jahr_Query", resourceCulture);
            }
        }
        
        public static string Frequenz_pro_Jahr_Query {
            get {
                return ResourceManager.GetString("Frequenz_pro_Jahr_Query", resourceCulture);
            }
        }
        
        public static string Frequenz_pro_Jahr_Remark {
            get {
                return ResourceManager.GetString("Frequenz_pro_Jahr_Remark", resourceCulture);
            }
        }
        
        public static string Fundstelle_HelpText {
            get {
                return ResourceManager.GetString("Fundstelle_HelpText", resourceCulture);
            }
        }
        
        public static string Fundstelle_Query {
            get {
                return ResourceManager.GetString("Fundstelle_Query", resourceCulture);
            }
        }
        
        public static string Fundstelle_Remark {
            get {
                return ResourceManager.GetString("Fundstelle_Remark", resourceCulture);
            }
        }
        
        public static string Identifizierung_Ent_HelpText {
            get {
                return ResourceManager.GetString("Identifizierung_Ent_HelpText", resourceCulture);
            }
        }
        
        public static string Identifizierung_Ent_Query {
            get {
                return ResourceManager.GetString("Identifizierung_Ent_Query", resourceCulture);
            }
        }
        
        public static string Identifizierung_Txt_Query {
            get {
                return ResourceManager.GetString("Identifizierung_Txt_Query", resourceCulture);
            }
        }
        
        public static string Ivp_Erlaeuterung_Query {
            get {
                return ResourceManager.GetString("Ivp_Erlaeuterung_Query", resourceCulture);
            }
        }
        
        public static string Ivp_Erlaeuterung_Remark {
            get {
                return ResourceManager.GetString("Ivp_Erlaeuterung_Remark", resourceCulture);
            }
        }
        
        public static string KalkulationsErlaeuterung_Txt_Query {
            get {
                return ResourceManager.GetString("KalkulationsErlaeuterung_Txt_Query", resourceCulture);
            }
        }
        
        public static string NoIdentifizierung_Txt_Query {
            get {
                return ResourceManager.GetString("NoIdentifizierung_Txt_Query", resourceCulture);
            }
        }
        
        public static string NoPortal_Txt_Query {
            get {
                return ResourceManager.GetString("NoPortal_Txt_Query", resourceCulture);
            }
        }
        
        public static string NoSignatur_Txt_Query {
            get {
                return ResourceManager.GetString("NoSignatur_Txt_Query", resourceCulture);
            }
        }
        
        public static string ObjektLoeschenBestaetigen {
            get {
                return ResourceManager.GetString("ObjektLoeschenBestaetigen", resourceCulture);
            }
        }
        
        public static string Portal_Ent_Query {
            get {
                return ResourceManager.GetString("Portal_Ent_Query", resourceCulture);
            }
        }
        
        public static string Portal_Txt_Query {
            get {
                return ResourceManager.GetString("Portal_Txt_Query", resourceCulture);
            }
        }
        
        public static string Quellenangabe_Txt_Query {
            get {
                return ResourceManager.GetString("Quellenangabe_Txt_Query", resourceCulture);
            }
        }
        
        public static string Signatur_Ent_HelpText {
            get {
                return ResourceManager.GetString("Signatur_Ent_HelpText", resourceCulture);
            }
        }
        
        public static string Signatur_Ent_Query {
            get {
                return ResourceManager.GetString("Signatur_Ent_Query", resourceCulture);
            }
        }
        
        public static string Signatur_Txt_Query {
            get {
                return ResourceManager.GetString("Signatur_Txt_Query", resourceCulture);
            }
        }
        
        public static string Standardsatz_Format {
            get {
                return ResourceManager.GetString("Standardsatz_Format", resourceCulture);
            }
        }
        
        public static string Standardsatz_IVPFormat {
            get {
                return ResourceManager.GetString("Standardsatz_IVPFormat", resourceCulture);
            }
        }
        
        public static string Standardsatz_ProGruppierung {
            get {
                return ResourceManager.GetString("Standardsatz_ProGruppierung", resourceCulture);
            }
        }
        
        public static string Standardsatz_ProIVP {
            get {
                return ResourceManager.GetString("Standardsatz_ProIVP", resourceCulture);
            }
        }
        
        public static string Unternehmensgruppen_Ent_HelpText {
            get {
                return ResourceManager.GetString("Unternehmensgruppen_Ent_HelpText", resourceCulture);
            }
        }
        
        public static string Unternehmensgruppen_Ent_Query {
            get {
                return ResourceManager.GetString("Unternehmensgruppen_Ent_Query", resourceCulture);
            }
        }
        
        public static string Unternehmensgruppen_Remark_Query {
            get {
                return ResourceManager.GetString("Unternehmensgruppen_Remark_Query", resourceCulture);
            }
        }
        
        public static string Ursprung_HelpText {
            get {
                return ResourceManager.GetString("Ursprung_HelpText", resourceCulture);
            }
        }
        
        public static string Ursprung_Option_0 {
            get {
                return ResourceManager.GetString("Ursprung_Option_0", resourceCulture);
            }
        }
        
        public static string Ursprung_Option_1 {
            get {
                return ResourceManager.GetString("Ursprung_Option_1", resourceCulture);
            }
        }
        
        public static string Ursprung_Option_2 {
            get {
                return ResourceManager.GetString("Ursprung_Option_2", resourceCulture);
            }
        }
        
        public static string Ursprung_Query {
            get {
                return ResourceManager.GetString("Ursprung_Query", resourceCulture);
            }
        }
        
        public static string Verwaltungstaetigkeiten_Tab_HelpText {
            get {
                return ResourceManager.GetString("Verwaltungstaetigkeiten_Tab_HelpText", resourceCulture);
            }
        }
        
        public static string Verwaltungstaetigkeiten_Tab_Query {
            get {
                return ResourceManager.GetString("Verwaltungstaetigkeiten_Tab_Query", resourceCulture);
            }
        }
        
        public static string Verwaltungstaetigkeiten_Tab_Taetigkeit_0 {
            get {
                return ResourceManager.GetString("Verwaltungstaetigkeiten_Tab_Taetigkeit_0", resourceCulture);
            }
        }
        
        public static string Verwaltungstaetigkeiten_Tab_Taetigkeit_1 {
            get {
                return ResourceManager.GetString("Verwaltungstaetigkeiten_Tab_Taetigkeit_1", resourceCulture);
            }
        }
        
        public static string Verwaltungstaetigkeiten_Tab_Taetigkeit_2 {
            get {
                return ResourceManager.GetString("Verwaltungstaetigkeiten_Tab_Taetigkeit_2", resourceCulture);
            }
        }
        
        public static string Verwaltungstaetigkeiten_Tab_Taetigkeit_3 {
            get {
                return ResourceManager.GetString("Verwaltungstaetigkeiten_Tab_Taetigkeit_3", resourceCulture);
            }
        }
        
        public static string Verwaltungstaetigkeiten_Tab_Taetigkeit_4 {
            get {
                return ResourceManager.GetString("Verwaltungstaetigkeiten_Tab_Taetigkeit_4", resourceCulture);
            }
        }
        
        public static string Vorblatt_Txt_Query {
            get {
                return ResourceManager.GetString("Vorblatt_Txt_Query", resourceCulture);
            }
        }
    }
}
