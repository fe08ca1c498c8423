/*
 * Builds the question tree of the module: InitializeModel attaches the top-level pages under the
 * root Data page and nests the detail pages under the pages that gate them. SchutzFoerdBetr and
 * Versorgung each hold a selection question. Answer index 1 on that question enables the page's
 * free-text field, and answer index 2 enables its sub-pages. UnterhaltKosten instead switches its
 * text fields and table from a multiple-selection question. InitializeBaseData writes into the
 * AllgemeineDaten page created in InitializeModel, so it must run afterwards. Docx output is
 * delegated to RenderKinderJugend.
 */
using System.Collections.Generic;
using System.Resources;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.KinderJugend.Rendering;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.KinderJugend.Models
{
	/// <summary>
	/// Created disabled and only added under Versorgung, so it becomes reachable only when
	/// Versorgung's handler enables its sub-pages.
	/// </summary>
	public class UnterhaltKosten : Page
	{
		public UnterhaltKosten()
		{
			ID = "UnterhaltKosten";
			IsEnabled = false;

			TextMultipleSelectionQuestionTextTop Unterhalt_Kinderkosten_Mfa = new TextMultipleSelectionQuestionTextTop() { ID = "Unterhalt_Kinderkosten_Mfa", Remark = "" };
			Children.Add(Unterhalt_Kinderkosten_Mfa);

			TextQuestionTextTopWithXamlRemark Unterhalt_Txt = new TextQuestionTextTopWithXamlRemark() { ID = "Unterhalt_Txt", IsEnabled = false, IsMandatory = true, Rows = 8, MaxLength = 50000 };
			Children.Add(Unterhalt_Txt);

			TextQuestionTextTopWithXamlRemark Kinderkosten_Txt = new TextQuestionTextTopWithXamlRemark() { ID = "Kinderkosten_Txt", IsEnabled = false, IsMandatory = true, Rows = 8, MaxLength = 50000 };
			Children.Add(Kinderkosten_Txt);

			FlexibleThreeColumnTable Unterhalt_Kinderkosten_Tab = new FlexibleThreeColumnTable() { ID = "Unterhalt_Kinderkosten_Tab", IsEnabled = false, IsMandatory = true };
			Children.Add(Unterhalt_Kinderkosten_Tab);
			
			// Runs on every change of the selected answers and reads options 0 and 1 by position,
			// so the option order matters and at least two options must exist. For example, if
			// only option 0 is selected, Unterhalt_Txt is enabled, Kinderkosten_Txt is disabled
			// and the table is enabled.
			Unterhalt_Kinderkosten_Mfa.SelectedAnswers.CollectionChanged += (s, e) =>
				{
					Unterhalt_Txt.IsEnabled = Unterhalt_Kinderkosten_Mfa.PossibleAnswers[0].IsSelected;
					Kinderkosten_Txt.IsEnabled = Unterhalt_Kinderkosten_Mfa.PossibleAnswers[1].IsSelected;
					Unterhalt_Kinderkosten_Tab.IsEnabled = Unterhalt_Txt.IsEnabled || Kinderkosten_Txt.IsEnabled;
				};
		}
	}

	public class SchutzFoerdBetr : Page
	{
		public SchutzFoerdBetr()
		{
			ID = "SchutzFoerdBetr";

			EssentialCriterionSelectionQuestion auswirkungenBasisDaten = new EssentialCriterionSelectionQuestion()
												  {
													  ID = "Schutz_Foerderung_Betreu_Wes",
													  Calculation = false,
												  };
			auswirkungenBasisDaten.AnswerChanged += Auswirkungen_AnswerChanged;
			Children.Add(auswirkungenBasisDaten);
			Children.Add(new TextQuestionTextTop() { ID = "Schutz_Foerderung_Betreu_Txt", IsEnabled = false, Rows = 8, MaxLength = 50000 });
		}

		/// <summary>
		/// Relies on Children[1] being the text question, because it is the second child added in
		/// the constructor. Answer index 1 enables that text, index 2 enables every sub-page, and
		/// any other index disables both. Model.OnModelComponentsAvailabilityChanged is then called
		/// after the flags change, so Model must already be set when the answer changes.
		/// </summary>
		public void Auswirkungen_AnswerChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			var changedQuestion = sender as EssentialCriterionSelectionQuestion;
			if (changedQuestion != null)
			{
				var auswirkungenText = (IQuestion)Children[1];
				auswirkungenText.IsEnabled = (changedQuestion).AnswerIndex == 1;
				bool pagesEnabled = (changedQuestion).AnswerIndex == 2;
				foreach (var page in SubPages)
				{
					page.IsEnabled = pagesEnabled;
				}
				Model.OnModelComponentsAvailabilityChanged(null);
			}
		}
	}

	public class Versorgung : Page
	{
		public Versorgung()
		{
			ID = "Versorgung";

			EssentialCriterionSelectionQuestion auswirkungenBasisDaten = new EssentialCriterionSelectionQuestion()
			{
				ID = "Versorgung_Wes",
				Calculation = false,
			};
			auswirkungenBasisDaten.AnswerChanged += Auswirkungen_AnswerChanged;
			Children.Add(auswirkungenBasisDaten);
			Children.Add(new TextQuestionTextTop() { ID = "Versorgung_Txt", IsEnabled = false, Rows = 8, MaxLength = 50000 });
		}

		/// <summary>
		/// Same logic as in SchutzFoerdBetr: Children[1] is Versorgung_Txt, and the gated sub-page
		/// is UnterhaltKosten.
		/// </summary>
		public void Auswirkungen_AnswerChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			var changedQuestion = sender as EssentialCriterionSelectionQuestion;
			if (changedQuestion != null)
			{
				var auswirkungenText = (IQuestion)Children[1];
				auswirkungenText.IsEnabled = (changedQuestion).AnswerIndex == 1;
				bool pagesEnabled = (changedQuestion).AnswerIndex == 2;
				foreach (var page in SubPages)
				{
					page.IsEnabled = pagesEnabled;
				}
				Model.OnModelComponentsAvailabilityChanged(null);
			}
		}
	}

	public class KinderJugendModel : DynamicWfaModuleModel, IWfaModuleRenderDocx
	{
		public AllgemeineDaten AllgemeineDaten;
		public override string XmlSchemaName => "KinderUndJugend";

		public override string Name => "Kinder und Jugend";

		public override string TypeId => "8000";

		public override ResourceManager ResourceManager
		{
			get { return Properties.Resources.ResourceManager; }
		}

		/// <summary>
		/// The base call comes first and Data is then cast to Page, so Data must be a Page by that
		/// point. The order of the SubPages.Add calls fixes the page order. The AllgemeineDaten
		/// field is assigned here.
		/// </summary>
		public override void InitializeModel(object initializationData)
		{
			base.InitializeModel(initializationData);
			((Page)Data).SubPages.Add(AllgemeineDaten = new AllgemeineDaten(this));

			var pgSchutzFoerdBetr = new SchutzFoerdBetr();
			((Page)Data).SubPages.Add(pgSchutzFoerdBetr);

			pgSchutzFoerdBetr.SubPages.Add(new SchutzFoerderung());
			pgSchutzFoerdBetr.SubPages.Add(new Betreuung());

			var pgVersorung = new Versorgung();
			((Page)Data).SubPages.Add(pgVersorung);

			pgVersorung.SubPages.Add(new UnterhaltKosten());

			var pgZenZukunfSich = new ZukunftssicherungWes();
			((Page)Data).SubPages.Add(pgZenZukunfSich);
			pgZenZukunfSich.SubPages.Add(new Zukunftssicherung());

			((Page)Data).SubPages.Add(new SonstigeWesentlicheAuswirkungen());
			((Page)Data).SubPages.Add(new Vorblatt(this));
		}

		/// <summary>
		/// Calling this before InitializeModel fails, because AllgemeineDaten is still null.
		/// short.Parse throws on non-numeric input and on values outside -32768..32767.
		/// </summary>
		public override void InitializeBaseData(IParentElement baseData)
		{
			AllgemeineDaten.Vorhabensbezeichnung = baseData.GetQuestion("Vorhabensbezeichnung").Value;
			AllgemeineDaten.Vorhabensart = baseData.GetQuestion("Vorhabensart").Value;
			AllgemeineDaten.LaufendesFinanzjahr = short.Parse(baseData.GetQuestion("Laufendes_Finanzjahr").Value);
		}

		/// <summary>
		/// Passes the category and this model to RenderKinderJugend and returns one element list
		/// per part as it produces them.
		/// </summary>
		public List<DocumentFormat.OpenXml.OpenXmlElement>[] GetDocumentParts(RenderDocxCategory Category)
		{
			return RenderKinderJugend.GetDocumentParts(Category, this);
		}
	}
}
