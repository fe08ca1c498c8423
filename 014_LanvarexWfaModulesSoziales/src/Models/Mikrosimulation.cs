/*
 * Builds a questionnaire page on microsimulation results and switches its questions on and off
 * from one yes/no question. The constructor adds every child in a fixed order, and the subgroup
 * selection handler relies on that order by reaching the three free-text questions by position.
 * Answering yes enables the numeric fields and their explanation. Answering no enables the
 * subgroup selection, whose choices then unlock matching text questions. With no answer, all
 * dependent questions stay disabled, and IdMapping links question IDs to short codes for use
 * outside this page.
 */
using System.Collections.Specialized;

using Lanvarex.Wfa.Modules.Soziales.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Soziales.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

using System.Linq;
using System.Collections.Generic;

namespace Lanvarex.Wfa.Modules.Soziales.Models
{
	/// <summary>
	/// Page whose child list is positional: indices 0 to 68 are fixed by the constructor, so
	/// inserting or reordering a child before index 66 shifts which text question each subgroup
	/// choice controls.
	/// </summary>
	public class Mikrosimulation : Page
	{
		/// <summary>
		/// Maps the 57 IntegerQuestion IDs (six groups of nine change fields, plus the three
		/// ArmutsgefaehrdeteGesamt/Frauen/Maenner fields) to short codes; the Personenzahl
		/// questions and the text and selection questions have no entry, so lookups for them must
		/// tolerate a missing key.
		/// </summary>
		public Dictionary<string, string> IdMapping { get; set; }


		/// <summary>
		/// Kept as a field because both the collection-changed handler and question1_AnswerChanged
		/// read its PossibleAnswers and IsEnabled directly.
		/// </summary>
		private TextMultipleSelectionQuestionTextTop Betroffene_Subgruppen_Question;

		/// <summary>
		/// Adds all children in the order the handlers depend on and wires the two event handlers;
		/// the page and most dependent questions start disabled until the yes/no question is
		/// answered.
		/// </summary>
		public Mikrosimulation()
		{
			ID = "Mikrosimulation";

			IsEnabled = false;

			// Index 0 of Children; it is the only question whose answer drives enabling on this
			// page.
			var question1 = new MikrosimulationExistsQuestion
								{
									ID = "Mikrosimulation_YesNo",
									IsMandatory = true,
									Remark = "",
									HelpText = Resources.Mikrosimulation_YesNo_Query_HelpText
								};
			this.Children.Add(question1);


			// Every answer change re-evaluates the enabled state of the dependent questions
			// through question1_AnswerChanged.
			question1.AnswerChanged += question1_AnswerChanged;


			// Each group of ten that follows is one PositiveIntegerQuestion count followed by nine
			// IntegerQuestion changes, giving indices 1 to 60 for the six groups.
			this.Children.Add(new PositiveIntegerQuestion { ID = "ArmutsgefaehrdetPersonenzahl", IsEnabled = false });
			this.Children.Add(new IntegerQuestion { ID = "ArmutsgefaehrdetAenderungGesamt", IsEnabled = false });
			this.Children.Add(new IntegerQuestion { ID = "ArmutsgefaehrdetAenderungFrauen" });
			this.Children.Add(new IntegerQuestion { ID = "ArmutsgefaehrdetAenderungMaenner" });
			this.Children.Add(new IntegerQuestion { ID = "ArmutsgefaehrdetErhoehungGesamt" });
			this.Children.Add(new IntegerQuestion { ID = "ArmutsgefaehrdetErhoehungFrauen" });
			this.Children.Add(new IntegerQuestion { ID = "ArmutsgefaehrdetErhoehungMaenner" });
			this.Children.Add(new IntegerQuestion { ID = "ArmutsgefaehrdetVerringerungGesamt" });
			this.Children.Add(new IntegerQuestion { ID = "ArmutsgefaehrdetVerringerungFrauen" });
			this.Children.Add(new IntegerQuestion { ID = "ArmutsgefaehrdetVerringerungMaenner" });

			this.Children.Add(new PositiveIntegerQuestion { ID = "DepriviertPersonenzahl" });
			this.Children.Add(new IntegerQuestion { ID = "DepriviertAenderungGesamt" });
			this.Children.Add(new IntegerQuestion { ID = "DepriviertAenderungFrauen" });
			this.Children.Add(new IntegerQuestion { ID = "DepriviertAenderungMaenner" });
			this.Children.Add(new IntegerQuestion { ID = "DepriviertErhoehungGesamt" });
			this.Children.Add(new IntegerQuestion { ID = "DepriviertErhoehungFrauen" });
			this.Children.Add(new IntegerQuestion { ID = "DepriviertErhoehungMaenner" });
			this.Children.Add(new IntegerQuestion { ID = "DepriviertVerringerungGesamt" });
			this.Children.Add(new IntegerQuestion { ID = "DepriviertVerringerungFrauen" });
			this.Children.Add(new IntegerQuestion { ID = "DepriviertVerringerungMaenner" });

			this.Children.Add(new PositiveIntegerQuestion { ID = "ErwerbsintensitaetPersonenzahl" });
			this.Children.Add(new IntegerQuestion { ID = "ErwerbsintensitaetAenderungGesamt" });
			this.Children.Add(new IntegerQuestion { ID = "ErwerbsintensitaetAenderungFrauen" });
			this.Children.Add(new IntegerQuestion { ID = "ErwerbsintensitaetAenderungMaenner" });
			this.Children.Add(new IntegerQuestion { ID = "ErwerbsintensitaetErhoehungGesamt" });
			this.Children.Add(new IntegerQuestion { ID = "ErwerbsintensitaetErhoehungFrauen" });
			this.Children.Add(new IntegerQuestion { ID = "ErwerbsintensitaetErhoehungMaenner" });
			this.Children.Add(new IntegerQuestion { ID = "ErwerbsintensitaetVerringerungGesamt" });
			this.Children.Add(new IntegerQuestion { ID = "ErwerbsintensitaetVerringerungFrauen" });
			this.Children.Add(new IntegerQuestion { ID = "ErwerbsintensitaetVerringerungMaenner" });

			this.Children.Add(new PositiveIntegerQuestion { ID = "MehrereGefaehrdungslagenPersonenzahl" });
			this.Children.Add(new IntegerQuestion { ID = "MehrereGefaehrdungslagenAenderungGesamt" });
			this.Children.Add(new IntegerQuestion { ID = "MehrereGefaehrdungslagenAenderungFrauen" });
			this.Children.Add(new IntegerQuestion { ID = "MehrereGefaehrdungslagenAenderungMaenner" });
			this.Children.Add(new IntegerQuestion { ID = "MehrereGefaehrdungslagenErhoehungGesamt" });
			this.Children.Add(new IntegerQuestion { ID = "MehrereGefaehrdungslagenErhoehungFrauen" });
			this.Children.Add(new IntegerQuestion { ID = "MehrereGefaehrdungslagenErhoehungMaenner" });
			this.Children.Add(new IntegerQuestion { ID = "MehrereGefaehrdungslagenVerringerungGesamt" });
			this.Children.Add(new IntegerQuestion { ID = "MehrereGefaehrdungslagenVerringerungFrauen" });
			this.Children.Add(new IntegerQuestion { ID = "MehrereGefaehrdungslagenVerringerungMaenner" });

			this.Children.Add(new PositiveIntegerQuestion { ID = "GesamteSozialzielgruppePersonenzahl" });
			this.Children.Add(new IntegerQuestion { ID = "GesamteSozialzielgruppeAenderungGesamt" });
			this.Children.Add(new IntegerQuestion { ID = "GesamteSozialzielgruppeAenderungFrauen" });
			this.Children.Add(new IntegerQuestion { ID = "GesamteSozialzielgruppeAenderungMaenner" });
			this.Children.Add(new IntegerQuestion { ID = "GesamteSozialzielgruppeErhoehungGesamt" });
			this.Children.Add(new IntegerQuestion { ID = "GesamteSozialzielgruppeErhoehungFrauen" });
			this.Children.Add(new IntegerQuestion { ID = "GesamteSozialzielgruppeErhoehungMaenner" });
			this.Children.Add(new IntegerQuestion { ID = "GesamteSozialzielgruppeVerringerungGesamt" });
			this.Children.Add(new IntegerQuestion { ID = "GesamteSozialzielgruppeVerringerungFrauen" });
			this.Children.Add(new IntegerQuestion { ID = "GesamteSozialzielgruppeVerringerungMaenner" });

			this.Children.Add(new PositiveIntegerQuestion { ID = "GesamtbevoelkerungPersonenzahl" });
			this.Children.Add(new IntegerQuestion { ID = "GesamtbevoelkerungAenderungGesamt" });
			this.Children.Add(new IntegerQuestion { ID = "GesamtbevoelkerungAenderungFrauen" });
			this.Children.Add(new IntegerQuestion { ID = "GesamtbevoelkerungAenderungMaenner" });
			this.Children.Add(new IntegerQuestion { ID = "GesamtbevoelkerungErhoehungGesamt" });
			this.Children.Add(new IntegerQuestion { ID = "GesamtbevoelkerungErhoehungFrauen" });
			this.Children.Add(new IntegerQuestion { ID = "GesamtbevoelkerungErhoehungMaenner" });
			this.Children.Add(new IntegerQuestion { ID = "GesamtbevoelkerungVerringerungGesamt" });
			this.Children.Add(new IntegerQuestion { ID = "GesamtbevoelkerungVerringerungFrauen" });
			this.Children.Add(new IntegerQuestion { ID = "GesamtbevoelkerungVerringerungMaenner" });

			// Indices 61 to 63; these three belong to the C01 codes in IdMapping.
			this.Children.Add(new IntegerQuestion { ID = "ArmutsgefaehrdeteGesamt" });
			this.Children.Add(new IntegerQuestion { ID = "ArmutsgefaehrdeteFrauen" });
			this.Children.Add(new IntegerQuestion { ID = "ArmutsgefaehrdeteMaenner" });
			// Index 64, the explanation text that is enabled together with the numeric fields when
			// the answer is yes.
			this.Children.Add(new TextQuestionTextTop { ID = "ArmutsgefaehrdeteText", IsEnabled = false, MaxLength = 50000, Query = "Erläuterung", Rows = 8});

			// Index 65; mandatory, and enabled only when the yes/no answer is no.
			Betroffene_Subgruppen_Question = new TextMultipleSelectionQuestionTextTop { ID = "Betroffene_Subgruppen", IsEnabled = false, IsMandatory = true};
			this.Children.Add(Betroffene_Subgruppen_Question);
			// Indices 66, 67 and 68 in this order; the subgroup handler and the "no" branch pair
			// them with PossibleAnswers 0, 1 and 2.
			this.Children.Add(new TextQuestionTextTopWithXamlRemark { ID = "Nettoeinkommen_Txt", IsEnabled = false, IsMandatory = true, Rows = 8, MaxLength = 50000});
			this.Children.Add(new TextQuestionTextTopWithXamlRemark { ID = "Leistbarkeit_Txt", IsEnabled = false, IsMandatory = true, Rows = 8, MaxLength = 50000});
			this.Children.Add(new TextQuestionTextTopWithXamlRemark { ID = "Arbeitsmarktsituation_Txt", IsEnabled = false, IsMandatory = true, Rows = 8, MaxLength = 50000});

			// Keeps each text question in step with its subgroup choice as selections are added or
			// removed.
			Betroffene_Subgruppen_Question.SelectedAnswers.CollectionChanged += delegate(object s, NotifyCollectionChangedEventArgs e)
			{
				// NewItems and OldItems are null for actions that carry no items, such as Reset;
				// an empty array then leaves every text question unchanged.
				var addedItems = e.NewItems != null ? e.NewItems.OfType<ListSelectItem>().Select(li => li.ChoiceText).ToArray() : new string[]{};
				var removedItems = e.OldItems != null ? e.OldItems.OfType<ListSelectItem>().Select(li => li.ChoiceText).ToArray() : new string[]{};
				// 66 is the Children index of Nettoeinkommen_Txt, so the i-th possible answer
				// controls child 66 + i: the first choice controls Nettoeinkommen_Txt, the second
				// Leistbarkeit_Txt, the third Arbeitsmarktsituation_Txt.
				int childId = 66;
				foreach (ListSelectItem li in Betroffene_Subgruppen_Question.PossibleAnswers)
				{
					// Choices are matched by ChoiceText, so two possible answers with the same
					// text would both be toggled. An added choice enables its text question only
					// while the selection question itself is enabled, which keeps the texts
					// disabled when the answer is yes or unanswered.
					if (addedItems.Contains(li.ChoiceText))
						this.Children[childId].IsEnabled = Betroffene_Subgruppen_Question.IsEnabled;
					// Checked after the add case, so a choice appearing in both lists, as in a
					// Replace, ends up disabled.
					if (removedItems.Contains(li.ChoiceText))
						this.Children[childId].IsEnabled = false;
					childId++;
				}
			};

			// The key strings must match the ID values given above exactly; a renamed question ID
			// that is not updated here silently loses its mapping.
			IdMapping = new Dictionary<string, string>
			{
				{"ArmutsgefaehrdetAenderungGesamt", "B011t"},
				{"ArmutsgefaehrdetAenderungFrauen", "B011w"},
				{"ArmutsgefaehrdetAenderungMaenner", "B011m"},
				{"ArmutsgefaehrdetErhoehungGesamt", "B021t"},
				{"ArmutsgefaehrdetErhoehungFrauen", "B021w"},
				{"ArmutsgefaehrdetErhoehungMaenner", "B021m"},
				{"ArmutsgefaehrdetVerringerungGesamt", "B031t"},
				{"ArmutsgefaehrdetVerringerungFrauen", "B031w"},
				{"ArmutsgefaehrdetVerringerungMaenner", "B031m"},

				{"DepriviertAenderungGesamt", "B012t"},
				{"DepriviertAenderungFrauen", "B012w"},
				{"DepriviertAenderungMaenner", "B012m"},
				{"DepriviertErhoehungGesamt", "B022t"},
				{"DepriviertErhoehungFrauen", "B022w"},
				{"DepriviertErhoehungMaenner", "B022m"},
				{"DepriviertVerringerungGesamt", "B032t"},
				{"DepriviertVerringerungFrauen", "B032w"},
				{"DepriviertVerringerungMaenner", "B032m"},

				{"ErwerbsintensitaetAenderungGesamt", "B013t"},
				{"ErwerbsintensitaetAenderungFrauen", "B013w"},
				{"ErwerbsintensitaetAenderungMaenner", "B013m"},
				{"ErwerbsintensitaetErhoehungGesamt", "B023t"},
				{"ErwerbsintensitaetErhoehungFrauen", "B023w"},
				{"ErwerbsintensitaetErhoehungMaenner", "B023m"},
				{"ErwerbsintensitaetVerringerungGesamt", "B033t"},
				{"ErwerbsintensitaetVerringerungFrauen", "B033w"},
				{"ErwerbsintensitaetVerringerungMaenner", "B033m"},

				{"MehrereGefaehrdungslagenAenderungGesamt", "B014t"},
				{"MehrereGefaehrdungslagenAenderungFrauen", "B014w"},
				{"MehrereGefaehrdungslagenAenderungMaenner", "B014m"},
				{"MehrereGefaehrdungslagenErhoehungGesamt", "B024t"},
				{"MehrereGefaehrdungslagenErhoehungFrauen", "B024w"},
				{"MehrereGefaehrdungslagenErhoehungMaenner", "B024m"},
				{"MehrereGefaehrdungslagenVerringerungGesamt", "B034t"},
				{"MehrereGefaehrdungslagenVerringerungFrauen", "B034w"},
				{"MehrereGefaehrdungslagenVerringerungMaenner", "B034m"},

				{"GesamteSozialzielgruppeAenderungGesamt", "B015t"},
				{"GesamteSozialzielgruppeAenderungFrauen", "B015w"},
				{"GesamteSozialzielgruppeAenderungMaenner", "B015m"},
				{"GesamteSozialzielgruppeErhoehungGesamt", "B025t"},
				{"GesamteSozialzielgruppeErhoehungFrauen", "B025w"},
				{"GesamteSozialzielgruppeErhoehungMaenner", "B025m"},
				{"GesamteSozialzielgruppeVerringerungGesamt", "B035t"},
				{"GesamteSozialzielgruppeVerringerungFrauen", "B035w"},
				{"GesamteSozialzielgruppeVerringerungMaenner", "B035m"},

				{"GesamtbevoelkerungAenderungGesamt", "B016t"},
				{"GesamtbevoelkerungAenderungFrauen", "B016w"},
				{"GesamtbevoelkerungAenderungMaenner", "B016m"},
				{"GesamtbevoelkerungErhoehungGesamt", "B026t"},
				{"GesamtbevoelkerungErhoehungFrauen", "B026w"},
				{"GesamtbevoelkerungErhoehungMaenner", "B026m"},
				{"GesamtbevoelkerungVerringerungGesamt", "B036t"},
				{"GesamtbevoelkerungVerringerungFrauen", "B036w"},
				{"GesamtbevoelkerungVerringerungMaenner", "B036m"},

				{"ArmutsgefaehrdeteGesamt", "C01t"},
				{"ArmutsgefaehrdeteFrauen", "C01w"},
				{"ArmutsgefaehrdeteMaenner", "C01m"}
			};
		}

		/// <summary>
		/// Recomputes the enabled state of every dependent question from the current yes/no answer,
		/// so the result depends only on that answer and the current subgroup selections, not on
		/// earlier states. The three outcomes are unanswered, yes and no.
		/// </summary>
		private void question1_AnswerChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Single throws unless exactly one child has this ID, so the ID must stay unique on
			// the page.
			var existsQuestion = Questions.Single(q => q.ID == "Mikrosimulation_YesNo") as MikrosimulationExistsQuestion;

			// A null answer means the question is still unanswered, which falls to the outer else
			// and disables everything.
			if (existsQuestion.GetAnswer() != null)
				if (existsQuestion.Answer == true)
				{
					// Yes: numeric entry applies, so the IntegerQuestion children and their
					// explanation open while the subgroup path closes.
					Questions.OfType<IntegerQuestion>().ToList().ForEach(q => q.IsEnabled = true);
					Questions.Single(q => q.ID == "ArmutsgefaehrdeteText").IsEnabled = true;
					// The text questions are disabled here even if subgroup choices remain
					// selected from an earlier "no".
					Questions.Single(q => q.ID == "Betroffene_Subgruppen").IsEnabled = false;
					Questions.Single(q => q.ID == "Nettoeinkommen_Txt").IsEnabled = false;
					Questions.Single(q => q.ID == "Leistbarkeit_Txt").IsEnabled = false;
					Questions.Single(q => q.ID == "Arbeitsmarktsituation_Txt").IsEnabled = false;
				}
				else
				{
					// No: the numeric path closes and the subgroup selection opens.
					Questions.OfType<IntegerQuestion>().ToList().ForEach(q => q.IsEnabled = false);
					Questions.Single(q => q.ID == "ArmutsgefaehrdeteText").IsEnabled = false;
					Questions.Single(q => q.ID == "Betroffene_Subgruppen").IsEnabled = true;
					// Restores each text question from the choice already selected at the same
					// position. For example, if only PossibleAnswers[1] is selected, only
					// Leistbarkeit_Txt becomes enabled. This mirrors the positional pairing used
					// by the collection-changed handler.
					Questions.Single(q => q.ID == "Nettoeinkommen_Txt").IsEnabled = Betroffene_Subgruppen_Question.PossibleAnswers[0].IsSelected;
					Questions.Single(q => q.ID == "Leistbarkeit_Txt").IsEnabled = Betroffene_Subgruppen_Question.PossibleAnswers[1].IsSelected;
					Questions.Single(q => q.ID == "Arbeitsmarktsituation_Txt").IsEnabled = Betroffene_Subgruppen_Question.PossibleAnswers[2].IsSelected;
				}
			else
			{
				// Unanswered: every dependent question is disabled, matching the state the
				// constructor leaves them in.
				Questions.OfType<IntegerQuestion>().ToList().ForEach(q => q.IsEnabled = false);
				Questions.Single(q => q.ID == "ArmutsgefaehrdeteText").IsEnabled = false;
				Questions.Single(q => q.ID == "Betroffene_Subgruppen").IsEnabled = false;
				Questions.Single(q => q.ID == "Nettoeinkommen_Txt").IsEnabled = false;
				Questions.Single(q => q.ID == "Leistbarkeit_Txt").IsEnabled = false;
				Questions.Single(q => q.ID == "Arbeitsmarktsituation_Txt").IsEnabled = false;
			}
		}


	}

}
