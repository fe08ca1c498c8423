/*
 * Builds this module's questionnaire tree and hands rendering of Word document parts to
 * RenderVerwaltungskostenBuergerModel. Under the root it places general data, effects, and a cover
 * sheet last. The obligations page goes under effects. The cover sheet reads that same obligations
 * instance for its summary sentence. InitializeBaseData writes into the AllgemeineDaten page, so
 * InitializeModel must run first.
 */
using Lanvarex.Wfa.WfaModuleBase.Models;
using System.Resources;
using Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using DocumentFormat.OpenXml;
using System.Collections.Generic;
using Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Rendering;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Models
{
	public class VerwaltungskostenBuergerModel : DynamicWfaModuleModel, IWfaModuleRenderDocx
	{
		#region Properties

		public override string XmlSchemaName
		{
			get { return "VerwaltungskostenBuerger"; }
		}

		public override string Name
		{
			get { return "Verwaltungskosten für Bürger/innen"; }
		}	

		public override string TypeId
		{
			get { return "3000"; }
		}

		public override ResourceManager ResourceManager
		{
			get { return Resources.ResourceManager; }
		}

		#endregion

		#region Fields

		public AllgemeineDaten AllgemeineDaten;

		public Auswirkungen Auswirkungen;

		public Informationsverpflichtungen ivps;

		#endregion

		public override void InitializeModel(object initializationData)
		{
			// Runs before the tree is built. The root is then taken from Data, which must be a
			// Page or the cast throws.
			base.InitializeModel(initializationData);

			//Fragebogen aufbauen
			Page rootPage = (Page)Data;

			// direkt an root

			AllgemeineDaten = new AllgemeineDaten(this);
			rootPage.SubPages.Add(AllgemeineDaten);

			Auswirkungen = new Auswirkungen();
			rootPage.SubPages.Add(Auswirkungen);

			// unter Auswirkungen
			ivps = new Informationsverpflichtungen();
			Auswirkungen.SubPages.Add(ivps);

			// am Ende
			rootPage.SubPages.Add(new Vorblatt(this, ivps));
		}

		public override void InitializeBaseData(IParentElement baseData)
		{
			// Copies three values from the base data. short.Parse throws if the fiscal year text
			// is not a valid short number.
			AllgemeineDaten.Vorhabensbezeichnung = baseData.GetQuestion("Vorhabensbezeichnung").Value;
			AllgemeineDaten.Vorhabensart = baseData.GetQuestion("Vorhabensart").Value;
			AllgemeineDaten.LaufendesFinanzjahr = short.Parse(baseData.GetQuestion("Laufendes_Finanzjahr").Value);
		}

		public List<OpenXmlElement>[] GetDocumentParts(RenderDocxCategory Category)
		{
			// Passes this model to the static renderer with the requested category.
			return RenderVerwaltungskostenBuergerModel.GetDocumentParts(Category, this);
		}
	}
}
