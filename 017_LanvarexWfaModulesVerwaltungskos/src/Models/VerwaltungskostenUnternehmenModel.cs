/*
 * Defines the module's data model: it builds the page tree, fills the general data from the base
 * data, and hands docx rendering to RenderVerwaltungskostenUnternehmen. InitializeModel must run
 * before InitializeBaseData, because it creates AllgemeineDaten. The Informationsverpflichtungen
 * page is kept in a field and shared with the Vorblatt, whose text is derived from it.
 */
using System.Collections.Generic;
using DocumentFormat.OpenXml;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models
{
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;

    using Lanvarex.Wfa.Interfaces.Models;
    using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
    using Lanvarex.Wfa.WfaModuleBase.Models;
    using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
    using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
    using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Properties;
    using DataStructures;
    using Rendering;

    /// <summary>
    /// Definiert die <see cref="VerwaltungskostenUnternehmenModel" /> Klasse.
    /// </summary>
    public class VerwaltungskostenUnternehmenModel : DynamicWfaModuleModel, IWfaModuleRenderDocx
    {
        /// <summary>
        /// The allgemeine daten.
        /// </summary>
        public AllgemeineDaten AllgemeineDaten;

        /// <summary>
        /// The auswirkungen.
        /// </summary>
        public Auswirkungen Auswirkungen;

        public Informationsverpflichtungen ivps;

        public override string XmlSchemaName
        {
            get { return "VerwaltungskostenUnternehmen"; }
        }

        public override string Name
        {
            get { return "Verwaltungskosten für Unternehmen"; }
        }

        public override string TypeId
        {
            get { return "3500"; }
        }

        public override ResourceManager ResourceManager
        {
            get { return Resources.ResourceManager; }
        }

        /// <summary>
        /// Modellelemente initialisieren
        /// </summary>
        /// <param name="initializationData">Initialisierungsdaten</param>
        public override void InitializeModel(object initializationData)
        {
            // Wichtig: vor dem Serialisieren die Modellelemente initialisieren
            base.InitializeModel(initializationData);

            // Alle Fragen definieren
            var page = (Page)Data;

            // The order of adding fixes the order of the root page: general data, then
            // Auswirkungen with the obligations list nested inside, then the Vorblatt.
            AllgemeineDaten = new AllgemeineDaten(this);
            page.SubPages.Add(AllgemeineDaten);

            Auswirkungen = new Auswirkungen();
            page.SubPages.Add(Auswirkungen);

            ivps = new Informationsverpflichtungen();
            Auswirkungen.SubPages.Add(ivps);

            // The Vorblatt gets the same list instance, so its standard sentence reflects
            // obligations added or removed later.
            page.SubPages.Add(new Vorblatt(this, ivps));
        }

        public override void InitializeBaseData(IParentElement baseData)
        {
            AllgemeineDaten.Vorhabensbezeichnung = baseData.GetQuestion("Vorhabensbezeichnung").Value;
            AllgemeineDaten.Vorhabensart = baseData.GetQuestion("Vorhabensart").Value;
            // short.Parse throws FormatException for an empty or non-numeric year and
            // OverflowException outside −32,768 to 32,767.
            AllgemeineDaten.LaufendesFinanzjahr = short.Parse(baseData.GetQuestion("Laufendes_Finanzjahr").Value);
        }

        public List<OpenXmlElement>[] GetDocumentParts(DataStructures.RenderDocxCategory Category)
        {
            // Delegates to the renderer, passing this model for the requested category.
            return RenderVerwaltungskostenUnternehmen.GetDocumentParts(Category, this);
        }
    }
}
