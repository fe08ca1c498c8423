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
    internal class Hilfe {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Hilfe() {
        }
        
        /// <summary>
        ///   Gibt die vom Informations-Generator ResourceManager der Klasse zurück.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Lanvarex.Wfa.Modules.Basis.Properties.Hilfe", typeof(Hilfe).Assembly);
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
        
        internal static string Abschaetzung_ModulFinanz_HelpText {
            get {
                return ResourceManager.GetString("Abschaetzung_ModulFinanz_HelpText", resourceCulture);
            }
        }
        
        internal static string AnmerkungenAuswirkungen_HelpText {
            get {
                return ResourceManager.GetString("AnmerkungenAuswirkungen_HelpText", resourceCulture);
            }
        }
        
        internal static string BASIS_JAHR_BEGUTACHTUNG {
            get {
                return ResourceManager.GetString("BASIS_JAHR_BEGUTACHTUNG", resourceCulture);
            }
        }
        
        internal static string Beitrag_Zu_Wirkungsziel_HelpText {
            get {
                return ResourceManager.GetString("Beitrag_Zu_Wirkungsziel_HelpText", resourceCulture);
            }
        }
        
        internal static string BeschreibungDerMassnahmen_HelpText {
            get {
                return ResourceManager.GetString("BeschreibungDerMassnahmen_HelpText", resourceCulture);
            }
        }
        
        internal static string BeschreibungDerZiele_HelpText {
            get {
                return ResourceManager.GetString("BeschreibungDerZiele_HelpText", resourceCulture);
            }
        }
        
        internal static string ERFOLG_AUSGANGSWERT {
            get {
                return ResourceManager.GetString("ERFOLG_AUSGANGSWERT", resourceCulture);
            }
        }
        
        internal static string ERFOLG_BEITRAG_ZU_ZIEL {
            get {
                return ResourceManager.GetString("ERFOLG_BEITRAG_ZU_ZIEL", resourceCulture);
            }
        }
        
        internal static string ERFOLG_ZIELWERT {
            get {
                return ResourceManager.GetString("ERFOLG_ZIELWERT", resourceCulture);
            }
        }
        
        internal static string EU_Assessment_HelpText {
            get {
                return ResourceManager.GetString("EU_Assessment_HelpText", resourceCulture);
            }
        }
        
        internal static string INTERNE_EVALUIERUNG {
            get {
                return ResourceManager.GetString("INTERNE_EVALUIERUNG", resourceCulture);
            }
        }
        
        internal static string Jahr_Inkrafttretung_HelpText {
            get {
                return ResourceManager.GetString("Jahr_Inkrafttretung_HelpText", resourceCulture);
            }
        }
        
        internal static string Laufendes_Finanzjahr_HelpText {
            get {
                return ResourceManager.GetString("Laufendes_Finanzjahr_HelpText", resourceCulture);
            }
        }
        
        internal static string Massnahmen_HelpText {
            get {
                return ResourceManager.GetString("Massnahmen_HelpText", resourceCulture);
            }
        }
        
        internal static string Normerzeugungsverfahren_HelpText {
            get {
                return ResourceManager.GetString("Normerzeugungsverfahren_HelpText", resourceCulture);
            }
        }
        
        internal static string Nullszenario_Alternativen_HelpText {
            get {
                return ResourceManager.GetString("Nullszenario_Alternativen_HelpText", resourceCulture);
            }
        }
        
        internal static string Problemanalyse_HelpText {
            get {
                return ResourceManager.GetString("Problemanalyse_HelpText", resourceCulture);
            }
        }
        
        internal static string Problemdefinition_HelpText {
            get {
                return ResourceManager.GetString("Problemdefinition_HelpText", resourceCulture);
            }
        }
        
        internal static string RechtsvorschriftenEU_HelpText {
            get {
                return ResourceManager.GetString("RechtsvorschriftenEU_HelpText", resourceCulture);
            }
        }
        
        internal static string Test {
            get {
                return ResourceManager.GetString("Test", resourceCulture);
            }
        }
        
        internal static string Vorhabensart_HelpText {
            get {
                return ResourceManager.GetString("Vorhabensart_HelpText", resourceCulture);
            }
        }
        
        internal static string Vorhabensbezeichnung_HelpText {
            get {
                return ResourceManager.GetString("Vorhabensbezeichnung_HelpText", resourceCulture);
            }
        }
        
        internal static string Ziel_Bezeichnung_HelpText {
            get {
                return ResourceManager.GetString("Ziel_Bezeichnung_HelpText", resourceCulture);
            }
        }
        
        internal static string ZIEL_ERFOLG_AUSGANGSZUSTAND {
            get {
                return ResourceManager.GetString("ZIEL_ERFOLG_AUSGANGSZUSTAND", resourceCulture);
            }
        }
        
        internal static string ZIEL_ZIELVERFOLGUNG {
            get {
                return ResourceManager.GetString("ZIEL_ZIELVERFOLGUNG", resourceCulture);
            }
        }
        
        internal static string Ziele_HelpText {
            get {
                return ResourceManager.GetString("Ziele_HelpText", resourceCulture);
            }
        }
    }
}
