namespace Lanvarex.Wfa.Modules.Makrooekonomie.Properties
{
    using System;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Lanvarex.Wfa.Modules.Makrooekonomie.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string Angebot { get { return ResourceManager.GetString("Angebot", resourceCulture); } }
        public static string AngebotEntscheidung { get { return ResourceManager.GetString("AngebotEntscheidung", resourceCulture); } }
        public static string AngebotEntscheidungInfo { get { return ResourceManager.GetString("AngebotEntscheidungInfo", resourceCulture); } }
        public static string AngebotEntscheidungOptionsInfo { get { return ResourceManager.GetString("AngebotEntscheidungOptionsInfo", resourceCulture); } }
        public static string Arbeit { get { return ResourceManager.GetString("Arbeit", resourceCulture); } }
        public static string ArbeitBeeinflussungInfo { get { return ResourceManager.GetString("ArbeitBeeinflussungInfo", resourceCulture); } }
        public static string ArbeitBeeinflussungRemark { get { return ResourceManager.GetString("ArbeitBeeinflussungRemark", resourceCulture); } }
        public static string ArbeitBeeinflussungText { get { return ResourceManager.GetString("ArbeitBeeinflussungText", resourceCulture); } }
        public static string ArbeitEntscheidung { get { return ResourceManager.GetString("ArbeitEntscheidung", resourceCulture); } }
        public static string ArbeitEntscheidungInfo { get { return ResourceManager.GetString("ArbeitEntscheidungInfo", resourceCulture); } }
        public static string Arbeitsmarkt { get { return ResourceManager.GetString("Arbeitsmarkt", resourceCulture); } }
        public static string ArbeitsmarktAnzahlAuslaenderRemark { get { return ResourceManager.GetString("ArbeitsmarktAnzahlAuslaenderRemark", resourceCulture); } }
        public static string ArbeitsmarktAnzahlAuslaenderTabelle { get { return ResourceManager.GetString("ArbeitsmarktAnzahlAuslaenderTabelle", resourceCulture); } }
        public static string ArbeitsmarktAnzahlAuslaenderText { get { return ResourceManager.GetString("ArbeitsmarktAnzahlAuslaenderText", resourceCulture); } }
        public static string ArbeitsmarktAnzahlUnselbstaendigeInfo { get { return ResourceManager.GetString("ArbeitsmarktAnzahlUnselbstaendigeInfo", resourceCulture); } }
        public static string ArbeitsmarktAnzahlUnselbstaendigeRemark { get { return ResourceManager.GetString("ArbeitsmarktAnzahlUnselbstaendigeRemark", resourceCulture); } }
        public static string ArbeitsmarktAnzahlUnselbstaendigeText { get { return ResourceManager.GetString("ArbeitsmarktAnzahlUnselbstaendigeText", resourceCulture); } }
        public static string ArbeitsmarktArbeitsloseEntscheidung { get { return ResourceManager.GetString("ArbeitsmarktArbeitsloseEntscheidung", resourceCulture); } }
        public static string ArbeitsmarktArbeitsloseEntscheidungInfo { get { return ResourceManager.GetString("ArbeitsmarktArbeitsloseEntscheidungInfo", resourceCulture); } }
        public static string ArbeitsmarktArbeitsloseEntscheidungRemark { get { return ResourceManager.GetString("ArbeitsmarktArbeitsloseEntscheidungRemark", resourceCulture); } }
        public static string ArbeitsmarktArbeitsloseRemark { get { return ResourceManager.GetString("ArbeitsmarktArbeitsloseRemark", resourceCulture); } }
        public static string ArbeitsmarktArbeitsloseTabelle { get { return ResourceManager.GetString("ArbeitsmarktArbeitsloseTabelle", resourceCulture); } }
        public static string ArbeitsmarktArbeitsloseText { get { return ResourceManager.GetString("ArbeitsmarktArbeitsloseText", resourceCulture); } }
        public static string ArbeitsmarktBeschaeftigungFrauMannAnzahlRemark { get { return ResourceManager.GetString("ArbeitsmarktBeschaeftigungFrauMannAnzahlRemark", resourceCulture); } }
        public static string ArbeitsmarktBeschaeftigungFrauMannAnzahlTabelle { get { return ResourceManager.GetString("ArbeitsmarktBeschaeftigungFrauMannAnzahlTabelle", resourceCulture); } }
        public static string ArbeitsmarktBeschaeftigungFrauMannAnzahlText { get { return ResourceManager.GetString("ArbeitsmarktBeschaeftigungFrauMannAnzahlText", resourceCulture); } }
        public static string ArbeitsmarktBeschaeftigungFrauMannEntscheidung { get { return ResourceManager.GetString("ArbeitsmarktBeschaeftigungFrauMannEntscheidung", resourceCulture); } }
        public static string ArbeitsmarktBeschaeftigungFrauMannEntscheidungInfo { get { return ResourceManager.GetString("ArbeitsmarktBeschaeftigungFrauMannEntscheidungInfo", resourceCulture); } }
        public static string ArbeitsmarktTabelleQuantitativeAuswirkungHeaderGesamt { get { return ResourceManager.GetString("ArbeitsmarktTabelleQuantitativeAuswirkungHeaderGesamt", resourceCulture); } }
        public static string ArbeitsmarktTabelleQuantitativeAuswirkungHeaderSelbstaendig { get { return ResourceManager.GetString("ArbeitsmarktTabelleQuantitativeAuswirkungHeaderSelbstaendig", resourceCulture); } }
        public static string ArbeitsmarktTabelleQuantitativeAuswirkungHeaderUnselbstaendig { get { return ResourceManager.GetString("ArbeitsmarktTabelleQuantitativeAuswirkungHeaderUnselbstaendig", resourceCulture); } }
        public static string ArbeitsmarktTabelleQuantitativeAuswirkungHeaderUnselbstaendigAlter1524 { get { return ResourceManager.GetString("ArbeitsmarktTabelleQuantitativeAuswirkungHeaderUnselbstaendigAlter1524", resourceCulture); } }
        public static string ArbeitsmarktTabelleQuantitativeAuswirkungHeaderUnselbstaendigAlter2549 { get { return ResourceManager.GetString("ArbeitsmarktTabelleQuantitativeAuswirkungHeaderUnselbstaendigAlter2549", resourceCulture); } }
        public static string ArbeitsmarktTabelleQuantitativeAuswirkungHeaderUnselbstaendigAlter50plus { get { return ResourceManager.GetString("ArbeitsmarktTabelleQuantitativeAuswirkungHeaderUnselbstaendigAlter50plus", resourceCulture); } }
        public static string ArbeitsmarktTabelleQuantitativeAuswirkungTitel1 { get { return ResourceManager.GetString("ArbeitsmarktTabelleQuantitativeAuswirkungTitel1", resourceCulture); } }
        public static string ArbeitsmarktTabelleQuantitativeAuswirkungTitel2 { get { return ResourceManager.GetString("ArbeitsmarktTabelleQuantitativeAuswirkungTitel2", resourceCulture); } }
        public static string ArbeitsmarktTrendOptionen { get { return ResourceManager.GetString("ArbeitsmarktTrendOptionen", resourceCulture); } }
        public static string AusmassBereicheJahre_Exporte { get { return ResourceManager.GetString("AusmassBereicheJahre_Exporte", resourceCulture); } }
        public static string AusmassBereicheJahre_InvestitionenAusruestung { get { return ResourceManager.GetString("AusmassBereicheJahre_InvestitionenAusruestung", resourceCulture); } }
        public static string AusmassBereicheJahre_InvestitionenFahrzeuge { get { return ResourceManager.GetString("AusmassBereicheJahre_InvestitionenFahrzeuge", resourceCulture); } }
        public static string AusmassBereicheJahre_InvestitionenSonstige { get { return ResourceManager.GetString("AusmassBereicheJahre_InvestitionenSonstige", resourceCulture); } }
        public static string AusmassBereicheJahre_InvestitionenSonstigerBau { get { return ResourceManager.GetString("AusmassBereicheJahre_InvestitionenSonstigerBau", resourceCulture); } }
        public static string AusmassBereicheJahre_InvestitionenWohnbau { get { return ResourceManager.GetString("AusmassBereicheJahre_InvestitionenWohnbau", resourceCulture); } }
        public static string AusmassBereicheJahre_KonsumOeffentlich { get { return ResourceManager.GetString("AusmassBereicheJahre_KonsumOeffentlich", resourceCulture); } }
        public static string AusmassBereicheJahre_KonsumPrivat { get { return ResourceManager.GetString("AusmassBereicheJahre_KonsumPrivat", resourceCulture); } }
        public static string AusmassProJahrBereich { get { return ResourceManager.GetString("AusmassProJahrBereich", resourceCulture); } }
        public static string AusmassProJahrDefinierteBereiche { get { return ResourceManager.GetString("AusmassProJahrDefinierteBereiche", resourceCulture); } }
        public static string Exporte { get { return ResourceManager.GetString("Exporte", resourceCulture); } }
        public static string ExporteAusmassInfo { get { return ResourceManager.GetString("ExporteAusmassInfo", resourceCulture); } }
        public static string ExporteAusmassTabelleName { get { return ResourceManager.GetString("ExporteAusmassTabelleName", resourceCulture); } }
        public static string ExporteAusmassText { get { return ResourceManager.GetString("ExporteAusmassText", resourceCulture); } }
        public static string ExporteBeeinflussungRemark { get { return ResourceManager.GetString("ExporteBeeinflussungRemark", resourceCulture); } }
        public static string ExporteBeeinflussungText { get { return ResourceManager.GetString("ExporteBeeinflussungText", resourceCulture); } }
        public static string ExporteBeeinflussungTextInfo { get { return ResourceManager.GetString("ExporteBeeinflussungTextInfo", resourceCulture); } }
        public static string ExporteEntscheidung { get { return ResourceManager.GetString("ExporteEntscheidung", resourceCulture); } }
        public static string GesamtwirtschaftlicheEffekte { get { return ResourceManager.GetString("GesamtwirtschaftlicheEffekte", resourceCulture); } }
        public static string GesamtwirtschaftlicheEffekteAuswirkungenText { get { return ResourceManager.GetString("GesamtwirtschaftlicheEffekteAuswirkungenText", resourceCulture); } }
        public static string GesamtwirtschaftlicheEffekteTabelleHeader { get { return ResourceManager.GetString("GesamtwirtschaftlicheEffekteTabelleHeader", resourceCulture); } }
        public static string GesamtwirtschaftlicheEffekteTabelleHeaderBeschaeftigung { get { return ResourceManager.GetString("GesamtwirtschaftlicheEffekteTabelleHeaderBeschaeftigung", resourceCulture); } }
        public static string GesamtwirtschaftlicheEffekteTabelleHeaderImporte { get { return ResourceManager.GetString("GesamtwirtschaftlicheEffekteTabelleHeaderImporte", resourceCulture); } }
        public static string GesamtwirtschaftlicheEffekteTabelleHeaderWertschoepfung { get { return ResourceManager.GetString("GesamtwirtschaftlicheEffekteTabelleHeaderWertschoepfung", resourceCulture); } }
        public static string GesamtwirtschaftlicheEffekteTabelleHeaderWertschoepfungProzBIP { get { return ResourceManager.GetString("GesamtwirtschaftlicheEffekteTabelleHeaderWertschoepfungProzBIP", resourceCulture); } }
        public static string GesamtwirtschaftlicheEffekteTabelleName { get { return ResourceManager.GetString("GesamtwirtschaftlicheEffekteTabelleName", resourceCulture); } }
        public static string Investitionen { get { return ResourceManager.GetString("Investitionen", resourceCulture); } }
        public static string InvestitionenArtOptionOeffentlich { get { return ResourceManager.GetString("InvestitionenArtOptionOeffentlich", resourceCulture); } }
        public static string InvestitionenArtOptionPrivat { get { return ResourceManager.GetString("InvestitionenArtOptionPrivat", resourceCulture); } }
        public static string InvestitionenArtText { get { return ResourceManager.GetString("InvestitionenArtText", resourceCulture); } }
        public static string InvestitionenEntscheidung { get { return ResourceManager.GetString("InvestitionenEntscheidung", resourceCulture); } }
        public static string InvestitionenEntscheidungInfo { get { return ResourceManager.GetString("InvestitionenEntscheidungInfo", resourceCulture); } }
        public static string InvestitionenOeffentlichAusmassTabelleName { get { return ResourceManager.GetString("InvestitionenOeffentlichAusmassTabelleName", resourceCulture); } }
        public static string InvestitionenOeffentlichRemark { get { return ResourceManager.GetString("InvestitionenOeffentlichRemark", resourceCulture); } }
        public static string InvestitionenOeffentlichText { get { return ResourceManager.GetString("InvestitionenOeffentlichText", resourceCulture); } }
        public static string InvestitionenOeffentlichTextInfo { get { return ResourceManager.GetString("InvestitionenOeffentlichTextInfo", resourceCulture); } }
        public static string InvestitionenPrivatAusmassTabelleName { get { return ResourceManager.GetString("InvestitionenPrivatAusmassTabelleName", resourceCulture); } }
        public static string InvestitionenPrivatRemark { get { return ResourceManager.GetString("InvestitionenPrivatRemark", resourceCulture); } }
        public static string InvestitionenPrivatText { get { return ResourceManager.GetString("InvestitionenPrivatText", resourceCulture); } }
        public static string InvestitionenPrivatTextInfo { get { return ResourceManager.GetString("InvestitionenPrivatTextInfo", resourceCulture); } }
        public static string Kapital { get { return ResourceManager.GetString("Kapital", resourceCulture); } }
        public static string KapitalBeeinflussungInfo { get { return ResourceManager.GetString("KapitalBeeinflussungInfo", resourceCulture); } }
        public static string KapitalBeeinflussungRemark { get { return ResourceManager.GetString("KapitalBeeinflussungRemark", resourceCulture); } }
        public static string KapitalBeeinflussungText { get { return ResourceManager.GetString("KapitalBeeinflussungText", resourceCulture); } }
        public static string KapitalEntscheidung { get { return ResourceManager.GetString("KapitalEntscheidung", resourceCulture); } }
        public static string KapitalEntscheidungInfo { get { return ResourceManager.GetString("KapitalEntscheidungInfo", resourceCulture); } }
        public static string KeineAuswirkungenErgDok { get { return ResourceManager.GetString("KeineAuswirkungenErgDok", resourceCulture); } }
        public static string Konsum { get { return ResourceManager.GetString("Konsum", resourceCulture); } }
        public static string KonsumArtOptionOeffentlich { get { return ResourceManager.GetString("KonsumArtOptionOeffentlich", resourceCulture); } }
        public static string KonsumArtOptionPrivat { get { return ResourceManager.GetString("KonsumArtOptionPrivat", resourceCulture); } }
        public static string KonsumArtText { get { return ResourceManager.GetString("KonsumArtText", resourceCulture); } }
        public static string KonsumEntscheidung { get { return ResourceManager.GetString("KonsumEntscheidung", resourceCulture); } }
        public static string KonsumEntscheidungInfo { get { return ResourceManager.GetString("KonsumEntscheidungInfo", resourceCulture); } }
        public static string KonsumOeffentlichAusmassTabelleName { get { return ResourceManager.GetString("KonsumOeffentlichAusmassTabelleName", resourceCulture); } }
        public static string KonsumOeffentlichRemark { get { return ResourceManager.GetString("KonsumOeffentlichRemark", resourceCulture); } }
        public static string KonsumOeffentlichText { get { return ResourceManager.GetString("KonsumOeffentlichText", resourceCulture); } }
        public static string KonsumOeffentlichTextInfo { get { return ResourceManager.GetString("KonsumOeffentlichTextInfo", resourceCulture); } }
        public static string KonsumPrivatAusmassTabelleName { get { return ResourceManager.GetString("KonsumPrivatAusmassTabelleName", resourceCulture); } }
        public static string KonsumPrivatRemark { get { return ResourceManager.GetString("KonsumPrivatRemark", resourceCulture); } }
        public static string KonsumPrivatText { get { return ResourceManager.GetString("KonsumPrivatText", resourceCulture); } }
        public static string KonsumPrivatTextInfo { get { return ResourceManager.GetString("KonsumPrivatTextInfo", resourceCulture); } }
        public static string Nachfrage { get { return ResourceManager.GetString("Nachfrage", resourceCulture); } }
        public static string NachfrageEntscheidung { get { return ResourceManager.GetString("NachfrageEntscheidung", resourceCulture); } }
        public static string NachfrageEntscheidungInfo { get { return ResourceManager.GetString("NachfrageEntscheidungInfo", resourceCulture); } }
        public static string NachfrageEntscheidungOptionsInfo { get { return ResourceManager.GetString("NachfrageEntscheidungOptionsInfo", resourceCulture); } }
        public static string Produktivitaetsfaktoren { get { return ResourceManager.GetString("Produktivitaetsfaktoren", resourceCulture); } }
        public static string ProduktivitaetsfaktorenBeeinflussungInfo { get { return ResourceManager.GetString("ProduktivitaetsfaktorenBeeinflussungInfo", resourceCulture); } }
        public static string ProduktivitaetsfaktorenBeeinflussungRemark { get { return ResourceManager.GetString("ProduktivitaetsfaktorenBeeinflussungRemark", resourceCulture); } }
        public static string ProduktivitaetsfaktorenBeeinflussungText { get { return ResourceManager.GetString("ProduktivitaetsfaktorenBeeinflussungText", resourceCulture); } }
        public static string ProduktivitaetsfaktorenEntscheidung { get { return ResourceManager.GetString("ProduktivitaetsfaktorenEntscheidung", resourceCulture); } }
        public static string ProduktivitaetsfaktorenEntscheidungInfo { get { return ResourceManager.GetString("ProduktivitaetsfaktorenEntscheidungInfo", resourceCulture); } }
        public static string Sonstige_Auswirkungen_Tab_HelpText { get { return ResourceManager.GetString("Sonstige_Auswirkungen_Tab_HelpText", resourceCulture); } }
        public static string Sonstige_Auswirkungen_Txt_HelpText { get { return ResourceManager.GetString("Sonstige_Auswirkungen_Txt_HelpText", resourceCulture); } }
        public static string StandortEffekte { get { return ResourceManager.GetString("StandortEffekte", resourceCulture); } }
        public static string StandortEffekteBeeinflussungInfo { get { return ResourceManager.GetString("StandortEffekteBeeinflussungInfo", resourceCulture); } }
        public static string StandortEffekteBeeinflussungRemark { get { return ResourceManager.GetString("StandortEffekteBeeinflussungRemark", resourceCulture); } }
        public static string StandortEffekteBeeinflussungText { get { return ResourceManager.GetString("StandortEffekteBeeinflussungText", resourceCulture); } }
        public static string StandortEffekteEntscheidung { get { return ResourceManager.GetString("StandortEffekteEntscheidung", resourceCulture); } }
        public static string StandortEffekteEntscheidungInfo { get { return ResourceManager.GetString("StandortEffekteEntscheidungInfo", resourceCulture); } }
        public static string Version { get { return ResourceManager.GetString("Version", resourceCulture); } }
    }
}
