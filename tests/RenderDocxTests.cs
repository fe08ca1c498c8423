/*
 * Tests the Word rendering helpers on their own, without a module. A document is built in memory
 * from a heading, an explanation paragraph and a table, saved, reopened and checked for order,
 * text and defined styles. Other tests cover several things: the schema order of the long-term
 * tables' properties, a Vorblatt text rendered once across two models, and the page-break
 * paragraph's properties. The rest check that minus signs in table cells become non-breaking
 * hyphens and that paragraphs are split at line breaks. BetragTabelle builds the one-row table
 * several tests share.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using DocumentFormat.OpenXml.Wordprocessing;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.RenderDocx;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Xunit;

namespace Lanvarex.Wfa.Tests
{
    public class RenderDocxTests
    {
        /// <summary>
        /// Builds a table with column widths 2000 and 3000, a header row and the single data row
        /// 2024 / amount. The "°" before the second header is dropped from the cell text, as the
        /// first test shows, and comes with the style 61aTabTextRechtsb found in the body.
        /// </summary>
        private static Table BetragTabelle(string betrag)
        {
            var tab = new DataTable();
            tab.Columns.Add("Jahr", typeof(string));
            tab.Columns.Add("Betrag", typeof(string));
            tab.Rows.Add("2024", betrag);
            return DocxBodyElements.SimpleTable(new[] { 2000, 3000 }, new[] { "Jahr", "°Betrag" }, tab);
        }

        [Fact]
        public void DocxHoldsHeadingParagraphAndTableInOrderWithEmbeddedStyles()
        {
            // The package is written to this stream first and read back from it afterwards, so
            // both halves test the saved form rather than the objects in memory.
            var mem = new MemoryStream();
            using (var doc = WordprocessingDocument.Create(mem, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                var main = doc.AddMainDocumentPart();
                // The style sheet embedded in the RenderDocx assembly goes into the style part, so
                // the reading half can check every used style id against it.
                using (var styles = typeof(DocxBodyElements).Assembly.GetManifestResourceStream("Lanvarex.Wfa.RenderDocx.Ergebnisdok.Styles.BasisFinanz.xml"))
                    main.AddNewPart<StyleDefinitionsPart>().FeedData(styles);
                main.Document = new Document(new Body(
                    DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Anhang"),
                    DocxBodyElements.ErlText("Erläuterung & Text"),
                    BetragTabelle("1.500")));
                // Save writes the document part. Disposing the package then completes it in the
                // stream before it is read.
                main.Document.Save();
            }

            // The stream is rewound so Open reads from the start; false opens the package
            // read-only.
            mem.Position = 0;
            using (var doc = WordprocessingDocument.Open(mem, false))
            {
                var main = doc.MainDocumentPart;
                var styleIds = main.StyleDefinitionsPart.Styles.Elements<Style>().Select(s => s.StyleId.Value).ToList();
                var elements = main.Document.Body.ChildElements.ToList();

                Assert.Equal(3, elements.Count);
                var heading = Assert.IsType<Paragraph>(elements[0]);
                var para = Assert.IsType<Paragraph>(elements[1]);
                var table = Assert.IsType<Table>(elements[2]);
                Assert.Equal("Anhang", heading.InnerText);
                Assert.Equal("81ErlUeberschrZ", heading.ParagraphProperties.ParagraphStyleId.Val.Value);
                // The "&" comes back as plain text, so the escaping to XML and back leaves the
                // paragraph's text unchanged.
                Assert.Equal("Erläuterung & Text", para.InnerText);
                Assert.Equal("83ErlText", para.ParagraphProperties.ParagraphStyleId.Val.Value);
                var zellen = table.Elements<TableRow>().Select(r => r.Elements<TableCell>().Select(c => c.InnerText.Trim()).ToArray()).ToList();
                Assert.Equal(new[] { "Jahr", "Betrag" }, zellen[0]);
                Assert.Equal(new[] { "2024", "1.500" }, zellen[1]);
                // Collects the distinct paragraph and run style ids used anywhere in the body.
                var verwendet = main.Document.Body.Descendants<ParagraphStyleId>().Select(p => p.Val.Value)
                    .Concat(main.Document.Body.Descendants<RunStyle>().Select(r => r.Val.Value)).Distinct().ToList();
                Assert.Contains("61aTabTextRechtsb", verwendet);
                // Each style the rendering uses must be defined in the embedded style sheet.
                Assert.All(verwendet, id => Assert.Contains(id, styleIds));
            }
        }

        [Fact]
        public void DieTabelleneigenschaftenStehenInDerReihenfolgeDesSchemas()
        {
            var tabellen = new List<OpenXmlElement> { BetragTabelle("1.500") };
            // The list is passed in with the table, and every element it holds after the call is
            // validated.
            DocxBodyElements.LangfristigeTabelle(tabellen, new DataTable(), true, true, false, false);

            // The validator reports properties in the wrong order as schema errors, so an empty
            // result per element means the order matches the schema.
            Assert.All(tabellen, t => Assert.Empty(new OpenXmlValidator().Validate(t)));
        }

        [Fact]
        public void DerVorblattTextEinesModulsKommtEinmalInsVorblatt()
        {
            // Sets up the services before a model is created, because model construction looks
            // them up.
            TestSupport.Dienste();
            var model = TestSupport.NeuesModell<WfaModuleBaseTests.RoundTripModel>(new WfaModuleBaseTests.RoundTripController());
            var seite = new WfaModuleBase.Models.Pages.Vorblatt(model);
            ((Page)model.Data).SubPages.Insert(0, seite);
            var text = (TextQuestion)seite.GetQuestion("Vorblatt_Txt");
            // Enabled explicitly, so the answer counts when the Vorblatt is rendered.
            text.IsEnabled = true;
            text.Answer = "Das Vorhaben hat wesentliche Auswirkungen.";
            // The second model has no Vorblatt page. Rendering the two together must still give
            // the first model's text exactly once.
            var ohneVorblatt = TestSupport.NeuesModell<WfaModuleBaseTests.RoundTripModel>(new WfaModuleBaseTests.RoundTripController());
            ohneVorblatt.Seite.Name = "Seite";

            var absaetze = TestSupport.Vorblatt(model, ohneVorblatt);

            Assert.Single(absaetze, a => a == "Das Vorhaben hat wesentliche Auswirkungen.");
        }

        [Fact]
        public void DerSeitenumbruchAbsatzTraegtSeineFormatvorlageSelbst()
        {
            var eigenschaften = DocxBodyElements.WFAParagraphPageBreak().ParagraphProperties;

            Assert.NotNull(eigenschaften.PageBreakBefore);
            Assert.Equal("09Abstand", eigenschaften.ParagraphStyleId?.Val.Value);
            // The style id sits directly in the properties, with no nested ParagraphProperties
            // carrying it.
            Assert.Empty(eigenschaften.Elements<ParagraphProperties>());
        }

        [Fact]
        public void MinusInTabellenzelleWirdGeschuetzterBindestrich()
        {
            // A negative and a positive amount in separate tables, so the test can see that only
            // the negative one changes.
            var body = new Body(BetragTabelle("-150"), BetragTabelle("150"));

            new RenderService().TabellenzellenMinusJustieren(body);

            // The last cell of the last row of the first table is the amount cell holding "-150".
            var negativ = body.Elements<Table>().First().Elements<TableRow>().Last().Elements<TableCell>().Last().Descendants<Run>().Single();
            // The minus sign leaves the text and becomes a NoBreakHyphen before it, and the text
            // keeps only "150".
            Assert.IsType<NoBreakHyphen>(negativ.ChildElements.First(e => !(e is RunProperties)));
            Assert.Equal("150", negativ.GetFirstChild<Text>().Text);
            // The positive amount gets no hyphen.
            Assert.Empty(body.Elements<Table>().Last().Descendants<NoBreakHyphen>());
        }

        [Fact]
        public void EinZeilenumbruchTeiltDenAbsatzAnDenZeilenUndNichtAnDenRuns()
        {
            // The first paragraph has three runs, and only the third holds a Break, between "100
            // Euro" and "ab 2025". The second paragraph holds two newlines in its text.
            var body = new Body(
                new Paragraph(
                    new ParagraphProperties(new ParagraphStyleId { Val = "83ErlText" }),
                    new Run(new RunProperties(new RunStyle { Val = "993Fett" }), new Text("Betrag:")),
                    new Run(new Text(" ") { Space = SpaceProcessingModeValues.Preserve }),
                    new Run(new Text("100 Euro"), new Break(), new Text("ab 2025"))),
                DocxBodyElements.ErlText("Erste Zeile\n\nZweite Zeile"));

            // The method is private, so it is called through reflection on a new RenderService
            // instance.
            typeof(RenderService).GetMethod("ParseBodyForBRElements", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new RenderService(), new object[] { body });

            var absaetze = body.Elements<Paragraph>().ToList();
            // Runs before the break stay together as one paragraph, and the text after it starts a
            // new one. "\n\n" yields three paragraphs, with an empty one in the middle.
            Assert.Equal(new[] { "Betrag: 100 Euro", "ab 2025", "Erste Zeile", "", "Zweite Zeile" }, absaetze.Select(p => p.InnerText));
            // The split keeps the bold run's own style.
            Assert.Equal("993Fett", absaetze[0].Elements<Run>().First().RunProperties.RunStyle.Val.Value);
            // The paragraph after the break carries the style of the paragraph it came from.
            Assert.Equal("83ErlText", absaetze[1].ParagraphProperties.ParagraphStyleId.Val.Value);
            // The empty paragraph from the blank line gets 09Abstand instead of 83ErlText.
            Assert.Equal("09Abstand", absaetze[3].ParagraphProperties.ParagraphStyleId.Val.Value);
        }
    }
}
