/*
 * Tests the base questionnaire classes directly, mostly without a module or services. Covered are
 * answer validation, including two-digit years expanded before the check, extendable table rows,
 * and the names of numbered pages and sections. The tests also cover consistency messages for
 * mandatory questions, essential criteria loaded unanswered, and answer flags on several question
 * types. Clearing a page's children, and general data following a base data event with an empty
 * year, are checked as well. RoundTripController, RoundTripModel and RoundTripPage form a minimal
 * module with one page of three questions. It drives the dynamic data transformer's round trip
 * here and is reused by RenderDocxTests.
 */
using System;
using System.Collections.ObjectModel;
using System.Resources;
using Lanvarex.Wfa.DataStructures.Models;
using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Controller;
using Lanvarex.Wfa.WfaModuleBase.Data;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using Microsoft.Practices.Prism.Events;
using Xunit;

namespace Lanvarex.Wfa.Tests
{
    public class WfaModuleBaseTests
    {
        [Fact]
        public void AnswerValidationRejectsAYearNotOfFourDigitsAndANegativeNumber()
        {
            var year = new YearQuestion();
            // 123 is refused with the Not4Digits message. The question is marked inconsistent, and
            // the answer stays at its default, the current year.
            var yearError = Assert.Throws<ArgumentException>(() => year.Answer = 123);
            Assert.Equal(Resources.Not4Digits, yearError.Message);
            Assert.False(year.IsConsistent);
            Assert.Equal((short)DateTime.Now.Year, year.Answer);

            var count = new PositiveIntegerQuestion(5);
            // A negative count is refused with NumberIsNegative, and the answer stays 0.
            var countError = Assert.Throws<ArgumentException>(() => count.Answer = -5);
            Assert.Equal(Resources.NumberIsNegative, countError.Message);
            Assert.Equal(0, count.Answer);
        }

        [Fact]
        public void YearValidationChecksTheTwoDigitYearAsExpandedToFourDigits()
        {
            // Integer division gives the first year of the current century; for example, 2024 /
            // 100 * 100 = 2000.
            var century = DateTime.Now.Year / 100 * 100;
            var year = new YearQuestion { SqlValidationStatement = "x >= " + century, ValidInputDescription = "Jahr" };
            // 24 is expanded to 2024, which passes "x >= 2000", so the check runs on the expanded
            // year.
            year.Answer = 24;
            Assert.Equal((short)(century + 24), year.Answer);

            year.SqlValidationStatement = "x < 100";
            // 25 would pass "x < 100" if it were checked before expansion. It throws because 2025
            // is checked, and the earlier answer is kept.
            Assert.Throws<ArgumentException>(() => year.Answer = 25);
            Assert.Equal((short)(century + 24), year.Answer);
        }

        [Fact]
        public void ExtendableCollectionAddsAndRemovesRowsAndNumberedPagesFollowTheirNumber()
        {
            var table = new FlexibleThreeColumnTable();
            IExtendableCollection rows = table;
            var first = rows.AddElement();
            var second = rows.AddElement();
            // Removing the second row returns 1, while removing it again, once it is gone, returns
            // -1.
            Assert.Equal(1, rows.DeleteElement(second));
            Assert.Equal(-1, rows.DeleteElement(second));
            // Only the first row remains, and it is the very object AddElement returned.
            Assert.Same(first, Assert.Single(table.Answer.Details));

            var page = new NumberedPage(3) { Name = "Maßnahme" };
            // UserFriendlyName is the name followed by the number.
            Assert.Equal("Maßnahme 3", page.UserFriendlyName);
            page.Number = 2;
            Assert.Equal("Maßnahme 2", page.UserFriendlyName);
            // ShortName puts the number first, followed by a colon and the name.
            Assert.Equal("2: Maßnahme", page.ShortName);
            page.UserFriendlyName = "Ziel 2";
            // With its own name set, only the trailing number is replaced: "Ziel 2" becomes "Ziel
            // 1".
            page.UpdateUserFriendlyName(1);
            Assert.Equal("Ziel 1", page.UserFriendlyName);
        }

        [Fact]
        public void PageConsistencyCheckReportsAnUnansweredMandatoryQuestion()
        {
            var page = new Page { ID = "Seite" };
            var mandatory = new TextQuestion { ID = "Titel", Query = "Titel", IsMandatory = true };
            page.Children.Add(mandatory);
            page.Children.Add(new TextQuestion { ID = "Notiz", Query = "Notiz" });

            // Each error line is the page ID, the question ID and the mandatory-field text joined
            // by " > ". The optional unanswered Notiz adds no line.
            Assert.Equal("Seite > Titel > " + Resources.MandatoryField + Environment.NewLine, page.CheckConsistency());
            Assert.True(mandatory.DisplayConsistencyError);

            mandatory.Answer = "Vorhaben";
            // Once the mandatory question has an answer, the check returns an empty string.
            Assert.Equal("", page.CheckConsistency());
        }

        [Fact]
        public void EssentialCriterionSavedUnansweredLoadsUnansweredAndIsReportedMandatory()
        {
            var page = new Page { ID = "Seite" };
            var kriterium = new EssentialCriterionSelectionQuestion(
                () => new ObservableCollection<string> { "nicht betroffen", "keine wesentlichen Auswirkungen", "wesentliche Auswirkungen" },
                () => new ObservableCollection<string> { "", "", "" }) { ID = "Kriterium", Query = "Kriterium" };
            page.Children.Add(kriterium);

            // An empty XML value loads as no answer, giving index -1. The criterion is reported as
            // mandatory even though IsMandatory was never set on it.
            kriterium.Answer = kriterium.ConvertAnswerXmlToModel("");

            Assert.Equal(-1, kriterium.AnswerIndex);
            Assert.Equal("Seite > Kriterium > " + Resources.MandatoryField + Environment.NewLine, page.CheckConsistency());
        }

        [Fact]
        public void QuestionsTakeEveryNewAnswerAndShowItInTheirOptions()
        {
            var zahl = new Question<long>();
            // The generic question keeps a negative value, with none of the checks of the
            // specialised number questions.
            zahl.Answer = -1;
            Assert.Equal(-1, zahl.Answer);

            var janein = new YesNoUnknownQuestion();
            janein.Answer = true;
            // Each change from one answer to the other updates both flags, so yes and no are never
            // checked together.
            janein.Answer = false;
            Assert.Equal(false, janein.YesIsChecked);
            Assert.Equal(true, janein.NoIsChecked);
            janein.Answer = true;
            Assert.Equal(true, janein.YesIsChecked);
            Assert.Equal(false, janein.NoIsChecked);

            var vier = new FourRadioButtonSelectionQuestion(() => new ObservableCollection<string> { "Wie oft?", "nie", "selten", "oft", "immer" });
            // The first entry of the list is not among the options; the four after it are.
            Assert.Equal(new[] { "nie", "selten", "oft", "immer" }, vier.Option);
            vier.Answer = "immer";
            Assert.Equal("immer", vier.Answer);
        }

        [Fact]
        public void ClearedChildrenLeaveTheSectionAndNumberedSectionsWithoutOwnNameAreRenumbered()
        {
            var page = new Page { ID = "Seite" };
            var titel = new TextQuestion { ID = "Titel", Query = "Titel", IsMandatory = true };
            page.Children.Add(titel);
            page.Children.Add(new ParentElement { ID = "Abschnitt" });
            var meldungen = 0;
            page.ModelPropertyChangedEvent += (sender, e) => meldungen++;
            // Clearing removes the title and the section from the page's question and element
            // lists.
            page.Children.Clear();

            Assert.Empty(page.Questions);
            Assert.Empty(page.ChildIParentElements);
            Assert.Equal("", page.CheckConsistency());
            titel.ReadyToRaiseModelPropertyChangedEvent = true;
            // The cleared title is answered after being made ready to raise events, yet the page
            // counts no events. Clearing itself raised none either, since the counter was attached
            // before it.
            titel.Answer = "Vorhaben";
            Assert.Equal(0, meldungen);

            var abschnitt = new NumberedParentElement(3) { Name = "Abschnitt" };
            // Without a name of its own, the section's name follows each new number.
            abschnitt.UpdateUserFriendlyName(2);
            Assert.Equal("Abschnitt 2", abschnitt.UserFriendlyName);
            abschnitt.UpdateUserFriendlyName(1);
            Assert.Equal("Abschnitt 1", abschnitt.UserFriendlyName);
        }

        [Fact]
        public void BaseDataWithAnEmptyYearStillChangesTheOtherGeneralData()
        {
            var events = new EventAggregator();
            TestSupport.Dienste(events);
            // The base module attrappe answers only its Guid getter, with a fixed value.
            var basis = TestSupport.Attrappe.Von<IWfaBaseModuleModel>((methode, args) => methode == "get_Guid" ? (object)new Guid("8d2e4f61-3a5b-4c7d-9e0f-1a2b3c4d5e6f") : null);
            var daten = new AllgemeineDaten(new RoundTripModel { BaseModule = basis });
            daten.LaufendesFinanzjahr = 2020;
            // The payload names the same base module the general data's model holds.
            var payload = new BaseDataChangedEventPayload { WfaBaseModuleModel = basis };
            payload.BaseDataAnswers.Add("Laufendes_Finanzjahr", new BaseDataAnswer { Text = "" });
            payload.BaseDataAnswers.Add("Vorhabensbezeichnung", new BaseDataAnswer { Text = "Neues Vorhaben" });

            // Publishing through the aggregator registered in Dienste reaches the general data
            // without any direct call.
            events.GetEvent<BaseDataChangedEvent>().Publish(payload);

            Assert.Equal("Neues Vorhaben", daten.Vorhabensbezeichnung);
            // The empty year leaves 2020 in place, and the name still changes, so one empty answer
            // doesn't stop the others.
            Assert.Equal(2020, daten.LaufendesFinanzjahr);
        }

        [Fact]
        public void DataTransformerWritesTheAnswersToXmlAndReadsThemBackEqual()
        {
            TestSupport.Dienste();
            var controller = new RoundTripController();
            var transformer = new DynamicWfaModuleDataTransformer(controller);
            var model = TestSupport.NeuesModell<RoundTripModel>(controller);
            model.ExportId = Guid.NewGuid();
            // Characters that are markup in XML must survive writing and reading unchanged.
            model.Seite.Titel.Answer = "Vorhaben <A & B>";
            model.Seite.Anzahl.Answer = 12;
            model.Seite.Tabelle.Details[0].Spalte1 = "Unternehmen";
            model.Seite.Tabelle.Details[0].Spalte2 = 40;

            var loaded = TestSupport.SpeichernUndLaden<RoundTripModel>(transformer, model);

            Assert.Equal(model.ExportId, loaded.ExportId);
            Assert.Equal("Vorhaben <A & B>", loaded.Seite.Titel.Answer);
            Assert.Equal(12, loaded.Seite.Anzahl.Answer);
            var row = Assert.Single(loaded.Seite.Tabelle.Answer.Details);
            Assert.Equal("Unternehmen", row.Spalte1);
            Assert.Equal(40, row.Spalte2);
            // Loading leaves the model no longer marked as loading.
            Assert.False(loaded.IsLoading);
        }

        /// <summary>
        /// TypeId 900 matches RoundTripModel's TypeId.
        /// </summary>
        public class RoundTripController : WfaModuleController
        {
            public override Guid Guid
            {
                get { return new Guid("6c1c0f8e-2b0a-4f7e-9d55-0f3f2a1b9c01"); }
            }

            public override string TypeId
            {
                get { return "900"; }
            }
        }

        /// <summary>
        /// A minimal module model: no resources, and InitializeBaseData does nothing, so no base
        /// data are copied in.
        /// </summary>
        public class RoundTripModel : DynamicWfaModuleModel
        {
            public RoundTripPage Seite;

            public override string XmlSchemaName
            {
                get { return "RoundTrip"; }
            }

            public override string Name
            {
                get { return "RoundTrip"; }
            }

            public override string TypeId
            {
                get { return "900"; }
            }

            public override ResourceManager ResourceManager
            {
                get { return null; }
            }

            /// <summary>
            /// The base initialization runs first. Then the test page is appended to the root page
            /// in Data and kept in Seite for direct access.
            /// </summary>
            public override void InitializeModel(object initializationData)
            {
                base.InitializeModel(initializationData);
                ((Page)Data).SubPages.Add(Seite = new RoundTripPage());
            }

            public override void InitializeBaseData(IParentElement baseData)
            {
            }
        }

        public class RoundTripPage : Page
        {
            public readonly TextQuestion Titel = new TextQuestion { ID = "Titel" };
            public readonly PositiveIntegerQuestion Anzahl = new PositiveIntegerQuestion(4) { ID = "Anzahl" };
            public readonly FlexibleThreeColumnTable Tabelle = new FlexibleThreeColumnTable { ID = "Tabelle" };

            /// <summary>
            /// The page ID and the three child IDs are the ones the round trip reads back through
            /// Seite.
            /// </summary>
            public RoundTripPage()
            {
                ID = "Seite";
                Children.Add(Titel);
                Children.Add(Anzahl);
                Children.Add(Tabelle);
            }
        }
    }
}
