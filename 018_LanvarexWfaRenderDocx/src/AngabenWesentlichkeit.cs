/*
 * Builds the "Angaben zur Wesentlichkeit" section of a generated Word document. The section lists
 * each impact dimension that the questionnaire marks as having no material effect, together with
 * the materiality threshold that applies to it. AddWesentlichkeitErlaeuterung first gathers
 * criterion elements from the module models by module type id. It then parses a built-in text
 * catalogue into WesentlichTab entries and keeps the catalogue entry for each gathered element
 * whose first answer is "keine wesentlichen auswirkungen". When the demand criterion is kept, it
 * also places one extra entry among the social rows. The kept entries become rows of a
 * three-column table written as raw WordprocessingML, and the heading, intro text and table are
 * appended to the caller's list only when at least one row exists.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;


namespace Lanvarex.Wfa.RenderDocx
{
    /// <summary>
    /// Has a single entry point and keeps no state between calls, so each call rebuilds the
    /// catalogue and the selection from scratch.
    /// </summary>
    static class AngabenWesentlichkeit
    {
        /// <summary>
        /// One catalogue row. The first two fields are keys compared with names read from the
        /// questionnaire model. The two ImErgDok fields are the labels printed in the first two
        /// table columns, and Anmerkung holds the threshold lines printed in the third column.
        /// </summary>
        private struct WesentlichTab
        {
            /// <summary>
            /// Matching key for the module; compared ordinally and case-sensitively with the
            /// trimmed module name taken from the model.
            /// </summary>
            public String Modulname;
            /// <summary>
            /// Matching key for the criterion within that module; compared the same way as
            /// Modulname.
            /// </summary>
            public String Wesetlichkeitskriterium;
            /// <summary>
            /// Printed module label, which may differ from the key, such as "Gesamt- wirtschaft"
            /// for the key "Gesamtwirtschaft".
            /// </summary>
            public String ModulnameImErgDok;
            /// <summary>
            /// Printed criterion label for the second column.
            /// </summary>
            public String WesetlichkeitskriteriumImErgDok;
            /// <summary>
            /// Threshold lines for the third column; lines beginning with an en dash render as
            /// bullet paragraphs and all others as plain table text. It is non-null for every
            /// parsed entry but may be empty.
            /// </summary>
            public String[] Anmerkung;
        }

        /// <summary>
        /// Only appends to b; it never reads, clears or reorders what b already holds, so the new
        /// elements follow the existing ones. The order of model, and within each module the order
        /// of its criteria, decides the order of the table rows. Nothing is appended when no
        /// collected criterion is answered "keine wesentlichen auswirkungen" and also has a
        /// catalogue entry.
        /// </summary>
        public static void AddWesentlichkeitErlaeuterung(List<Lanvarex.Wfa.Interfaces.Models.IWfaModuleModel> model, List<OpenXmlElement> b)
        {
            // Criterion elements in collection order. This order later becomes the row order,
            // apart from the one extra entry that may be inserted.
            var WesentlichkeitsKriterium = new List<Lanvarex.Wfa.Interfaces.Models.Questionnaire.IParentElement>();

            foreach (Interfaces.Models.IWfaModuleModel item in model)
            {
                // Shared by the Page-based cases below; each of those cases assigns it before use.
                Page page;
                // Type ids not listed here contribute nothing. For the Page-based modules the
                // criterion pages sit at fixed sub-page positions starting at index 1, so index 0
                // is never taken. Data must be a Page with enough sub-pages: a non-Page Data
                // leaves page null and the SubPages access throws, and a short sub-page list makes
                // the index fail.
                switch (item.TypeId)
                {
                    // Four criteria at sub-pages 1 to 4, so this module needs at least five
                    // sub-pages.
                    case "7000":
                        page = (item.Data as Page);
                        WesentlichkeitsKriterium.Add(page.SubPages[1]);
                        WesentlichkeitsKriterium.Add(page.SubPages[2]);
                        WesentlichkeitsKriterium.Add(page.SubPages[3]);
                        WesentlichkeitsKriterium.Add(page.SubPages[4]);
                        break;
                    // Same fixed layout as type 7000: four criteria at sub-pages 1 to 4.
                    case "6500":
                        page = (item.Data as Page);
                        WesentlichkeitsKriterium.Add(page.SubPages[1]);
                        WesentlichkeitsKriterium.Add(page.SubPages[2]);
                        WesentlichkeitsKriterium.Add(page.SubPages[3]);
                        WesentlichkeitsKriterium.Add(page.SubPages[4]);
                        break;
                    // Criteria here are direct children of Data rather than sub-pages. Only
                    // children whose runtime type is exactly WesentlichkeitsKriterium are taken,
                    // so subclasses and other children are skipped.
                    case "4000":
                        var parent4 = (item.Data as ParentElement);
                        // Children are walked in their stored order, which carries through to the
                        // row order.
                        foreach (Interfaces.Models.Questionnaire.IElement child in item.Data.Children)
                        {
                            if (child.GetType() == typeof(Lanvarex.Wfa.WfaModuleBase.Models.Pages.WesentlichkeitsKriterium))
                                WesentlichkeitsKriterium.Add((Interfaces.Models.Questionnaire.IParentElement)child);
                        }
                        break;
                    // A single criterion at sub-page 1.
                    case "3000":
                        page = (item.Data as Page);
                        WesentlichkeitsKriterium.Add(page.SubPages[1]);
                        break;
                    // A single criterion at sub-page 1, as for type 3000.
                    case "3500":
                        page = (item.Data as Page);
                        WesentlichkeitsKriterium.Add(page.SubPages[1]);
                        break;
                    // Same child scan as type 4000: only children of exactly type
                    // WesentlichkeitsKriterium are kept.
                    case "6000":
                        var parent6 = (item.Data as ParentElement);
                        foreach (Interfaces.Models.Questionnaire.IElement child in item.Data.Children)
                        {
                            if (child.GetType() == typeof(Lanvarex.Wfa.WfaModuleBase.Models.Pages.WesentlichkeitsKriterium))
                                WesentlichkeitsKriterium.Add((Interfaces.Models.Questionnaire.IParentElement)child);
                        }
                        break;
                    // Three criteria at sub-pages 1 to 3, so at least four sub-pages are needed.
                    case "8000":
                        page = (item.Data as Page);
                        WesentlichkeitsKriterium.Add(page.SubPages[1]);
                        WesentlichkeitsKriterium.Add(page.SubPages[2]);
                        WesentlichkeitsKriterium.Add(page.SubPages[3]);
                        break;
                    // Same layout as type 8000: sub-pages 1 to 3.
                    case "9000":
                        page = (item.Data as Page);
                        WesentlichkeitsKriterium.Add(page.SubPages[1]);
                        WesentlichkeitsKriterium.Add(page.SubPages[2]);
                        WesentlichkeitsKriterium.Add(page.SubPages[3]);
                        break;
                    // Two criteria at sub-pages 1 and 2.
                    case "5000":
                        page = (item.Data as Page);
                        WesentlichkeitsKriterium.Add(page.SubPages[1]);
                        WesentlichkeitsKriterium.Add(page.SubPages[2]);
                        break;
                }
            }

            // Built-in catalogue held as one text. Each block has at least four lines, each ending
            // in "\n": module key, criterion key, printed module label, printed criterion label,
            // then any threshold lines. Blocks are separated by a line of exactly twenty spaces,
            // which the split below depends on, so that line must never occur inside a block.
            var WesentlichkeitsKriteriumText = new System.Text.StringBuilder();
            // Becomes true as soon as one data row is written. It alone decides whether anything
            // is appended to b.
            bool writeTable = false;

            // The keys "Gesamtwirtschaft" and "Nachfrage" of this block are also tested literally
            // later on to trigger the extra entry, so renaming them here requires changing that
            // test too.
            WesentlichkeitsKriteriumText.Append("Gesamtwirtschaft\n");
            WesentlichkeitsKriteriumText.Append("Nachfrage\n");
            WesentlichkeitsKriteriumText.Append("Gesamt- wirtschaft\n");
            WesentlichkeitsKriteriumText.Append("Nachfrage\n");
            // A single threshold line without a leading en dash renders as one plain paragraph.
            WesentlichkeitsKriteriumText.Append("Nachfrageveränderung in Höhe von 40 Mio. € (budgetwirksam oder durch private Nachfrage)\n");
            // Block separator: twenty spaces plus newline. Its width must match the separator
            // string used in the split exactly.
            WesentlichkeitsKriteriumText.Append("                    \n");

            WesentlichkeitsKriteriumText.Append("Gesamtwirtschaft\n");
            WesentlichkeitsKriteriumText.Append("Angebot und gesamtwirtschaftliche Rahmenbedingungen\n");
            WesentlichkeitsKriteriumText.Append("Gesamt- wirtschaft\n");
            WesentlichkeitsKriteriumText.Append("Angebot und gesamtwirtschaftliche Rahmenbedingungen\n");
            WesentlichkeitsKriteriumText.Append("40 Mio. € Wertschöpfung oder 1 000 Jahresbeschäftigungsverhältnisse in zumindest einem der fünf untersuchten Jahre\n");
            WesentlichkeitsKriteriumText.Append("                    \n");

            // The printed labels may differ from the keys, as here where "KMU" in the key becomes
            // "Unternehmen" in the printed criterion label.
            WesentlichkeitsKriteriumText.Append("Unternehmen\n");
            WesentlichkeitsKriteriumText.Append("Finanzielle Auswirkungen auf KMU\n");
            WesentlichkeitsKriteriumText.Append("Unternehmen\n");
            WesentlichkeitsKriteriumText.Append("Finanzielle Auswirkungen auf Unternehmen\n");
            WesentlichkeitsKriteriumText.Append("Mindestens 10 000 betroffene Unternehmen oder 2,5 Mio. € Gesamtbe- bzw. entlastung pro Jahr\n");
            WesentlichkeitsKriteriumText.Append("                    \n");

            WesentlichkeitsKriteriumText.Append("Unternehmen\n");
            WesentlichkeitsKriteriumText.Append("Auswirkungen auf Phasen des Unternehmenszyklus\n");
            WesentlichkeitsKriteriumText.Append("Unternehmen\n");
            WesentlichkeitsKriteriumText.Append("Auswirkungen auf die Phasen des Unternehmenszyklus\n");
            WesentlichkeitsKriteriumText.Append("Mindestens 500 betroffene Unternehmen\n");
            WesentlichkeitsKriteriumText.Append("                    \n");

            WesentlichkeitsKriteriumText.Append("Umwelt\n");
            WesentlichkeitsKriteriumText.Append("Luft oder Klima\n");
            WesentlichkeitsKriteriumText.Append("Umwelt\n");
            WesentlichkeitsKriteriumText.Append("Luft oder Klima\n");
            // Lines starting with an en dash, not an ASCII hyphen, become bullet items when
            // rendered.
            WesentlichkeitsKriteriumText.Append("–Veränderung der gesamtösterreichischen Emissionen der Feinstaubfraktion PM10 um mehr als 3,5 Tonnen pro Jahr oder von Stickstoffoxiden um mehr als 14 Tonnen pro Jahr oder\n");
            WesentlichkeitsKriteriumText.Append("–Änderung der Treibhausgasemissionen um 10 000 Tonnen CO2-Äquivalent pro Jahr\n");
            WesentlichkeitsKriteriumText.Append("                    \n");

            WesentlichkeitsKriteriumText.Append("Umwelt\n");
            WesentlichkeitsKriteriumText.Append("Wasser\n");
            WesentlichkeitsKriteriumText.Append("Umwelt\n");
            WesentlichkeitsKriteriumText.Append("Wasser\n");
            WesentlichkeitsKriteriumText.Append("–Auswirkungen auf den ökologischen oder chemischen Zustand von Seen und Fließgewässern oder\n");
            WesentlichkeitsKriteriumText.Append("–Auswirkungen auf Menge und Qualität des Grundwassers\n");
            WesentlichkeitsKriteriumText.Append("                    \n");

            WesentlichkeitsKriteriumText.Append("Umwelt\n");
            WesentlichkeitsKriteriumText.Append("Ökosysteme, Tiere, Pflanzen oder Boden\n");
            WesentlichkeitsKriteriumText.Append("Umwelt\n");
            WesentlichkeitsKriteriumText.Append("Ökosysteme, Tiere, Pflanzen oder Boden\n");
            WesentlichkeitsKriteriumText.Append("–Eingriffe in den Lebensraum im Hinblick auf die Verringerung des Hochwasserschutzes oder des Schutzes vor Muren und Lawinen, Veränderungen hinsichtlich der Produktion von schadstofffreien Lebensmitteln oder Eingriffe in Naturschutzgebiete oder\n");
            WesentlichkeitsKriteriumText.Append("–Zerschneidung eines großflächig zusammenhängenden Waldgebietes oder einer regionstypischen Landschaft oder\n");
            WesentlichkeitsKriteriumText.Append("–Zunahme der versiegelten Flächen um 25 ha pro Jahr\n");
            WesentlichkeitsKriteriumText.Append("                    \n");

            WesentlichkeitsKriteriumText.Append("Umwelt\n");
            WesentlichkeitsKriteriumText.Append("Energie oder Abfall\n");
            WesentlichkeitsKriteriumText.Append("Umwelt\n");
            WesentlichkeitsKriteriumText.Append("Energie oder Abfall\n");
            WesentlichkeitsKriteriumText.Append("–Änderung des Energieverbrauchs um mehr als 100 TJ pro Jahr oder\n");
            WesentlichkeitsKriteriumText.Append("–Änderung des Ausmaßes an gefährlichen Abfällen von mehr als 1 000 Tonnen pro Jahr oder des Ausmaßes an nicht gefährlichen Abfällen, die einer Beseitigung (Deponierung) zuzuführen sind, von mehr als 10 000 Tonnen pro Jahr.\n");
            WesentlichkeitsKriteriumText.Append("                    \n");

            // Keys and labels here differ in wording and hyphenation; only the first two lines
            // need to match the model names.
            WesentlichkeitsKriteriumText.Append("Verwaltungskosten für Bürger/innen\n");
            WesentlichkeitsKriteriumText.Append("Auswirkungen\n");
            WesentlichkeitsKriteriumText.Append("Verwaltungs- kosten\n");
            WesentlichkeitsKriteriumText.Append("Verwaltungskosten für Bürgerinnen und Bürger\n");
            WesentlichkeitsKriteriumText.Append("Mehr als 1 000 Stunden Zeitaufwand oder über 10 000 € an direkten Kosten für alle Betroffenen pro Jahr\n");
            WesentlichkeitsKriteriumText.Append("                    \n");

            WesentlichkeitsKriteriumText.Append("Verwaltungskosten für Unternehmen\n");
            WesentlichkeitsKriteriumText.Append("Auswirkungen\n");
            WesentlichkeitsKriteriumText.Append("Verwaltungs- kosten\n");
            WesentlichkeitsKriteriumText.Append("Verwaltungskosten für Unternehmen\n");
            WesentlichkeitsKriteriumText.Append("Mehr als 100 000 € an Verwaltungskosten für alle Betroffenen pro Jahr\n");
            WesentlichkeitsKriteriumText.Append("                    \n");

            WesentlichkeitsKriteriumText.Append("Soziales\n");
            WesentlichkeitsKriteriumText.Append("Arbeitsbedingungen\n");
            WesentlichkeitsKriteriumText.Append("Soziales\n");
            WesentlichkeitsKriteriumText.Append("Arbeitsbedingungen\n");
            WesentlichkeitsKriteriumText.Append("Mehr als 150 000 ArbeitnehmerInnen sind aktuell oder potenziell betroffen\n");
            WesentlichkeitsKriteriumText.Append("                    \n");

            // Entry looked up by its two "quuerks" keys only when the demand entry is selected. It
            // is printed under the labels "Soziales" and "Arbeitsmarkt".
            WesentlichkeitsKriteriumText.Append("quuerks\n");
            WesentlichkeitsKriteriumText.Append("quuerks\n");
            WesentlichkeitsKriteriumText.Append("Soziales\n");
            WesentlichkeitsKriteriumText.Append("Arbeitsmarkt\n");
            WesentlichkeitsKriteriumText.Append("Nachfrageveränderung in Höhe von 40 Mio. € (budgetwirksam oder durch private Nachfrage)\n");
            WesentlichkeitsKriteriumText.Append("                    \n");

            WesentlichkeitsKriteriumText.Append("Soziales\n");
            WesentlichkeitsKriteriumText.Append("Europa-2020-Sozialzielgruppe\n");
            WesentlichkeitsKriteriumText.Append("Soziales\n");
            WesentlichkeitsKriteriumText.Append("Europa-2020-Sozialzielgruppe\n");
            WesentlichkeitsKriteriumText.Append("Mehr als 150 000 Personen der Europa-2020-Sozialzielgruppe (armutsgefährdete Personen, erheblich materiell deprivierte Personen und Personen in Haushalten mit keiner oder sehr niedriger Erwerbsintensität) sind betroffen\n");
            WesentlichkeitsKriteriumText.Append("                    \n");

            WesentlichkeitsKriteriumText.Append("Soziales\n");
            WesentlichkeitsKriteriumText.Append("Menschen mit Behinderungen\n");
            WesentlichkeitsKriteriumText.Append("Soziales\n");
            WesentlichkeitsKriteriumText.Append("Gesellschaftliche Teilhabe von Menschen mit Behinderung (in Hinblick auf deren Beschäftigungssituation sowie außerhalb der Arbeitswelt)\n");
            WesentlichkeitsKriteriumText.Append("–Änderung der Anzahl der besetzten Pflichtstellen um mindestens 1 000 Stellen oder Änderung der Anzahl der als arbeitslos gemeldeten Menschen mit Behinderungen um mindestens 700 Personen oder\n");
            WesentlichkeitsKriteriumText.Append("–mindestens 5% der Menschen mit Behinderung oder einer bestimmten Art von Behinderung (zB blinde oder stark sehbehinderte Menschen, gehörlose Menschen, Rollstuhlfahrer) sind aktuell oder potenziell betroffen\n");
            WesentlichkeitsKriteriumText.Append("                    \n");

            WesentlichkeitsKriteriumText.Append("Soziales\n");
            WesentlichkeitsKriteriumText.Append("Pflegegeld\n");
            WesentlichkeitsKriteriumText.Append("Soziales\n");
            WesentlichkeitsKriteriumText.Append("Pflegegeld\n");
            WesentlichkeitsKriteriumText.Append("Mindestens 5% der BezieherInnen von Pflegegeld nach dem Bundespflegegeldgesetz sind aktuell oder potenziell betroffen\n");
            WesentlichkeitsKriteriumText.Append("                    \n");



            WesentlichkeitsKriteriumText.Append("Konsumentenschutzpolitik\n");
            WesentlichkeitsKriteriumText.Append("Verhältnis Konsumenten/Unternehmen\n");
            WesentlichkeitsKriteriumText.Append("Konsumenten- schutzpolitik\n");
            WesentlichkeitsKriteriumText.Append("Verhältnis der KonsumentInnen zu Unternehmen\n");
            WesentlichkeitsKriteriumText.Append("–Mehr als 100 000 potenziell oder 5 000 aktuell betroffene KonsumentInnen pro Jahr oder\n");
            WesentlichkeitsKriteriumText.Append("–finanzielle Auswirkung von mehr als 500 000 € für alle KonsumentInnen oder mehr als 400 € pro Einzelfall bei mehr als 500 Personen pro Jahr\n");
            WesentlichkeitsKriteriumText.Append("                    \n");

            WesentlichkeitsKriteriumText.Append("Konsumentenschutzpolitik\n");
            WesentlichkeitsKriteriumText.Append("Finanzielle Auswirkungen\n");
            WesentlichkeitsKriteriumText.Append("Konsumenten- schutzpolitik\n");
            WesentlichkeitsKriteriumText.Append("Finanzielle Auswirkungen\n");
            WesentlichkeitsKriteriumText.Append("Finanzielle Auswirkungen von mehr als 500 000 € für alle KonsumentInnen oder mehr als 400 € pro Einzelfall bei mehr als 500 Personen pro Jahr.\n");
            WesentlichkeitsKriteriumText.Append("                    \n");

            WesentlichkeitsKriteriumText.Append("Konsumentenschutzpolitik\n");
            WesentlichkeitsKriteriumText.Append("Gesundheit/Sicherheit\n");
            WesentlichkeitsKriteriumText.Append("Konsumenten- schutzpolitik\n");
            WesentlichkeitsKriteriumText.Append("Gesundheit und Sicherheit in Zusammenhang mit Produkten oder Dienstleistungen\n");
            WesentlichkeitsKriteriumText.Append("Zahl der Krankheitsfälle oder Unfälle mit einer zu erwartenden Arbeitsunfähigkeit von mehr als drei Tagen\n");
            WesentlichkeitsKriteriumText.Append("                    \n");



            WesentlichkeitsKriteriumText.Append("Kinder und Jugend\n");
            WesentlichkeitsKriteriumText.Append("Schutz, Förderung und Betreuung\n");
            WesentlichkeitsKriteriumText.Append("Kinder und Jugend\n");
            WesentlichkeitsKriteriumText.Append("Schutz sowie Förderung der Gesundheit, Entwicklung und Entfaltung junger Menschen (bis 30 Jahre)\n");
            WesentlichkeitsKriteriumText.Append("Mindestens 1 000 junge Menschen sind betroffen\n");
            WesentlichkeitsKriteriumText.Append("                    \n");

            WesentlichkeitsKriteriumText.Append("Kinder und Jugend\n");
            WesentlichkeitsKriteriumText.Append("Versorgung\n");
            WesentlichkeitsKriteriumText.Append("Kinder und Jugend\n");
            WesentlichkeitsKriteriumText.Append("Unterhaltsversorgung, Ausgleich für Kinderkosten, Betreuung von Kindern (bis 18 Jahre)\n");
            WesentlichkeitsKriteriumText.Append("Mindestens 1 000 junge Menschen sind betroffen\n");
            WesentlichkeitsKriteriumText.Append("                    \n");

            WesentlichkeitsKriteriumText.Append("Kinder und Jugend\n");
            WesentlichkeitsKriteriumText.Append("Zukunftssicherung\n");
            WesentlichkeitsKriteriumText.Append("Kinder und Jugend\n");
            WesentlichkeitsKriteriumText.Append("Sicherung der Zukunft junger Menschen in mittelfristiger Perspektive\n");
            WesentlichkeitsKriteriumText.Append("–Finanzielle Auswirkungen von 1 Mrd. € über 10 Jahre an öffentlichen Ausgaben oder\n");
            WesentlichkeitsKriteriumText.Append("–es sind Strategien oder Entscheidungen mit Implikationen für die Lebensgestaltung auf mindestens 25 Jahre betroffen, insbesondere in der Fiskal-, Energie- oder Umweltpolitik \n");
            WesentlichkeitsKriteriumText.Append("                    \n");



            WesentlichkeitsKriteriumText.Append("Gleichstellung\n");
            WesentlichkeitsKriteriumText.Append("Direkte Leistungen\n");
            WesentlichkeitsKriteriumText.Append("Gleichstellung von Frauen und Männern\n");
            WesentlichkeitsKriteriumText.Append("Direkte Leistungen\n");
            WesentlichkeitsKriteriumText.Append("–Bei natürlichen Personen mehr als 400 000 € pro Jahr und ein Geschlecht ist unterrepräsentiert: unter 30% in der Zielgruppe/den Kategorien der Zielgruppe oder bei den Begünstigten (Inanspruchnahme der Leistung)\n");
            WesentlichkeitsKriteriumText.Append("–Bei Unternehmen/juristischen Personen mehr als 2,5 Mio. € pro Jahr und ein Geschlecht ist unterrepräsentiert: unter 30% bei den Beschäftigten bzw. 25% bei den Leitungspositionen oder unter 30% bei den NutzerInnen/Begünstigten\n");
            WesentlichkeitsKriteriumText.Append("                    \n");

            WesentlichkeitsKriteriumText.Append("Gleichstellung\n");
            WesentlichkeitsKriteriumText.Append("Bildung, Erwerbstätigkeit, Einkommen\n");
            WesentlichkeitsKriteriumText.Append("Gleichstellung von Frauen und Männern\n");
            WesentlichkeitsKriteriumText.Append("Bildung, Erwerbstätigkeit und Einkommen\n");
            WesentlichkeitsKriteriumText.Append("–Bildung: ab 10 000 Betroffenen und es ist ein Bereich betroffen, in dem ein Geschlecht unter 30% vertreten ist\n");
            WesentlichkeitsKriteriumText.Append("–Erwerbstätigkeit: ab 50 000 Betroffenen und es ist ein Bereich betroffen, in dem ein Geschlecht unter 30% vertreten ist\n");
            WesentlichkeitsKriteriumText.Append("–Einkommen: ab 50 000 Betroffenen und es ist ein Bereich betroffen, in dem ein Geschlecht unter 30% vertreten ist\n");
            WesentlichkeitsKriteriumText.Append("                    \n");

            WesentlichkeitsKriteriumText.Append("Gleichstellung\n");
            WesentlichkeitsKriteriumText.Append("Unbezahlte Arbeit\n");
            WesentlichkeitsKriteriumText.Append("Gleichstellung von Frauen und Männer\n");
            WesentlichkeitsKriteriumText.Append("Unbezahlte Arbeit\n");
            WesentlichkeitsKriteriumText.Append("Mindestens 10 000 Betroffene\n");
            WesentlichkeitsKriteriumText.Append("                    \n");

            WesentlichkeitsKriteriumText.Append("Gleichstellung\n");
            WesentlichkeitsKriteriumText.Append("Öffentliche Einnahmen\n");
            WesentlichkeitsKriteriumText.Append("Gleichstellung von Frauen und Männer\n");
            WesentlichkeitsKriteriumText.Append("Öffentliche Einnahmen\n");
            WesentlichkeitsKriteriumText.Append("–Direkte und indirekte Steuern (zB Einkommensteuer, Umsatzsteuer, Verbrauchssteuern) von natürlichen Personen: über 1 Mio. € pro Jahr\n");
            WesentlichkeitsKriteriumText.Append("–Direkte Steuern von Unternehmen/juristischen Personen (zB Körperschaftsteuer, Gebühren für Unternehmen): über 5 Mio. € pro Jahr und ein Geschlecht ist unterrepräsentiert: unter 30% bei den Beschäftigten bzw. 25% bei den Leitungspositionen oder unter 30% bei den Nutzerinnen/Nutzern/Begünstigten\n");
            WesentlichkeitsKriteriumText.Append("                    \n");

            WesentlichkeitsKriteriumText.Append("Gleichstellung\n");
            WesentlichkeitsKriteriumText.Append("Entscheidungsprozesse und -gremien\n");
            WesentlichkeitsKriteriumText.Append("Gleichstellung von Frauen und Männern\n");
            WesentlichkeitsKriteriumText.Append("Entscheidungsprozesse und -gremien\n");
            // Mixed block: the first threshold line is plain text and the en-dash lines after it
            // render as bullets beneath it in the same cell.
            WesentlichkeitsKriteriumText.Append("Jedenfalls bei der Neueinrichtung von Gremien oder Institutionen, oder wenn einer der folgenden Bereiche betroffen ist:\n");
            WesentlichkeitsKriteriumText.Append("–Gremien der Strategiebildung und strategischen Planung\n");
            WesentlichkeitsKriteriumText.Append("–Gremien, die für die Vergabe von Geldmitteln zuständig sind\n");
            WesentlichkeitsKriteriumText.Append("–Kontroll- und Leitungsgremien von Organisationen und Unternehmen (Aufsichtsräte, Vorstände, Kuratorien usw.),\n");
            WesentlichkeitsKriteriumText.Append("–Entscheidungspositionen und –gremien an Universitäten \n");
            WesentlichkeitsKriteriumText.Append("                    \n");

            WesentlichkeitsKriteriumText.Append("Gleichstellung\n");
            WesentlichkeitsKriteriumText.Append("Körperliche und seelische Gesundheit\n");
            WesentlichkeitsKriteriumText.Append("Gleichstellung von Frauen und Männern\n");
            WesentlichkeitsKriteriumText.Append("Körperliche und seelische Gesundheit\n");
            // The last block has no trailing separator, so it ends the text and becomes the final
            // piece of the split.
            WesentlichkeitsKriteriumText.Append("Mindestens 1 000 Betroffene\n");



            // One piece per block. No block is empty and no separator is doubled, so no empty
            // piece is produced, and the array below is sized to the piece count.
            var WesentlichkeitsKriteriumZeilen = WesentlichkeitsKriteriumText.ToString().Split(new String[] { "                    \n" }, StringSplitOptions.None);
            // Slots for blocks that fail the length test keep default values with null fields.
            WesentlichTab[] WesentlichkeitsKriterienTab = new WesentlichTab[WesentlichkeitsKriteriumZeilen.Count()];

            // Index of the last filled slot. Starting at -1 puts the first accepted block in slot
            // 0.
            int ctrWesentlichkeitsKriterium = -1;
            foreach (var zeile in WesentlichkeitsKriteriumZeilen)
            {
                // Each block ends with "\n", so the split yields its lines plus one trailing empty
                // string. Example: the Umwelt/Wasser block has six lines and splits into seven
                // pieces.
                var zeilenInhalt = zeile.Split(new String[] { "\n" }, StringSplitOptions.None);
                // More than four pieces means at least the four label lines plus the trailing
                // empty piece. A block with exactly four lines gives five pieces and an empty
                // remark array.
                if (zeilenInhalt.Count() > 4)
                {
                    ctrWesentlichkeitsKriterium += 1;
                    // A new struct is stored into the slot before its fields are set through the
                    // array element.
                    WesentlichkeitsKriterienTab[ctrWesentlichkeitsKriterium] = new WesentlichTab();
                    // Keys and labels are trimmed so that stray spaces in the catalogue text do
                    // not affect matching or output.
                    WesentlichkeitsKriterienTab[ctrWesentlichkeitsKriterium].Modulname = zeilenInhalt[0].Trim();
                    WesentlichkeitsKriterienTab[ctrWesentlichkeitsKriterium].Wesetlichkeitskriterium = zeilenInhalt[1].Trim();
                    WesentlichkeitsKriterienTab[ctrWesentlichkeitsKriterium].ModulnameImErgDok = zeilenInhalt[2].Trim();
                    WesentlichkeitsKriterienTab[ctrWesentlichkeitsKriterium].WesetlichkeitskriteriumImErgDok = zeilenInhalt[3].Trim();
                    // The remark count is the pieces minus the four label lines minus the trailing
                    // empty piece. For Umwelt/Wasser this is 7 - 5 = 2, filled from pieces 4 and
                    // 5. The loop stops before the last piece, so the empty string is never
                    // stored.
                    WesentlichkeitsKriterienTab[ctrWesentlichkeitsKriterium].Anmerkung = new String[zeilenInhalt.Count()-5];
                    for (int i = 4; i < zeilenInhalt.Count()-1; i++)
                    {
                        WesentlichkeitsKriterienTab[ctrWesentlichkeitsKriterium].Anmerkung[i - 4] = zeilenInhalt[i].Trim();
                    }
                }
            }

            // Entries chosen for output, in the order the criteria were collected.
            List<WesentlichTab> tabWesentlichkeitskriterien = new List<WesentlichTab>();
            // Set when Gesamtwirtschaft/Nachfrage is selected. It is later cleared to record that
            // the extra entry was already placed among the Soziales rows.
            Boolean checkFremdeFinanzierung = false;

            foreach (var wesentlichkeitskriterium in WesentlichkeitsKriterium)
            {
                // Only the first question decides whether a criterion is listed. Each collected
                // element must have at least one question, or the index fails.
                var firstQuestion = wesentlichkeitskriterium.GetAllQuestions()[0];
                // A null question or a null value means the criterion is not listed. The value is
                // trimmed and lower-cased, so "Keine wesentlichen Auswirkungen " matches as well.
                if (firstQuestion != null && firstQuestion.Value != null && firstQuestion.Value.Trim().ToLower() == "keine wesentlichen auswirkungen")
                {
                    String WesentlichkeitsKriteriumDritteEbene;
                    String WesentlichkeitsKriterium4Ebene;

                    // Elements from the 4000 and 6000 child scans are recognised by their exact
                    // type; every other element came from a fixed sub-page position. The names
                    // come from different properties in each case, and the parent must be of the
                    // cast type, or the member access on the null cast result fails.
                    if (wesentlichkeitskriterium.GetType() == typeof(Lanvarex.Wfa.WfaModuleBase.Models.Pages.WesentlichkeitsKriterium))
                    {
                        // For child elements, the module name is the parent's UserFriendlyName and
                        // the criterion name is the element's own UserFriendlyName.
                        WesentlichkeitsKriteriumDritteEbene = (wesentlichkeitskriterium.Parent as ParentElement).UserFriendlyName;
                        WesentlichkeitsKriterium4Ebene = (wesentlichkeitskriterium as Lanvarex.Wfa.DataStructures.Interfaces.Models.IModelBase).UserFriendlyName;
                    }
                    else
                    {
                        // For sub-pages, the module name is the Name of the parent Page's Model
                        // and the criterion name is the sub-page's Name.
                        WesentlichkeitsKriteriumDritteEbene = (wesentlichkeitskriterium.Parent as Page).Model.Name;
                        WesentlichkeitsKriterium4Ebene = wesentlichkeitskriterium.Name;
                    }

                    // Trimmed so that surrounding spaces in model names do not defeat the exact,
                    // case-sensitive comparison with the trimmed catalogue keys.
                    WesentlichkeitsKriteriumDritteEbene = WesentlichkeitsKriteriumDritteEbene.Trim();
                    WesentlichkeitsKriterium4Ebene = WesentlichkeitsKriterium4Ebene.Trim();

                    // Linear search over the catalogue. Only the first entry whose two keys both
                    // equal the model names is used, and a criterion without a catalogue entry is
                    // dropped without notice.
                    for (int i = 0; i < WesentlichkeitsKriterienTab.Count(); i++)
                    {
                        if (WesentlichkeitsKriterienTab[i].Modulname == WesentlichkeitsKriteriumDritteEbene && WesentlichkeitsKriterienTab[i].Wesetlichkeitskriterium == WesentlichkeitsKriterium4Ebene)
                        {
                            // The new entry keeps the model's trimmed names as keys and copies the
                            // printed labels from the catalogue.
                            WesentlichTab wesentlichkeitskriteriumEintrag = new WesentlichTab();
                            wesentlichkeitskriteriumEintrag.Modulname = WesentlichkeitsKriteriumDritteEbene;
                            wesentlichkeitskriteriumEintrag.Wesetlichkeitskriterium = WesentlichkeitsKriterium4Ebene;
                            wesentlichkeitskriteriumEintrag.ModulnameImErgDok = WesentlichkeitsKriterienTab[i].ModulnameImErgDok;
                            wesentlichkeitskriteriumEintrag.WesetlichkeitskriteriumImErgDok = WesentlichkeitsKriterienTab[i].WesetlichkeitskriteriumImErgDok;
                            // Remarks are copied into a new array so that the selected entry does
                            // not share its array with the catalogue row.
                            wesentlichkeitskriteriumEintrag.Anmerkung = new String[WesentlichkeitsKriterienTab[i].Anmerkung.Count()];
                            for (int ii = 0; ii < WesentlichkeitsKriterienTab[i].Anmerkung.Count(); ii++)
                            {
                                wesentlichkeitskriteriumEintrag.Anmerkung[ii] = WesentlichkeitsKriterienTab[i].Anmerkung[ii];
                            }
                            // Compared with the module key from the model, not the printed label
                            // "Gesamt- wirtschaft".
                            if (WesentlichkeitsKriteriumDritteEbene == "Gesamtwirtschaft" && WesentlichkeitsKriterium4Ebene == "Nachfrage")
                            {
                                checkFremdeFinanzierung = true;
                            }
                            // Duplicates are possible: two collected elements with the same names
                            // each add their own row.
                            tabWesentlichkeitskriterien.Add(wesentlichkeitskriteriumEintrag);
                            break;
                        }
                    }

                }
            }
            // When demand was selected, the extra "quuerks" entry is placed next to the first
            // Soziales row, or at the end if there is none.
            if (checkFremdeFinanzierung)
            {
                // Filled from the first catalogue entry whose keys are both "quuerks", with its
                // remarks copied into a new array.
                WesentlichTab WKQuerschnitt = new WesentlichTab();
                for (int i = 0; i < WesentlichkeitsKriterienTab.Count(); i++)
                {
                    // These literals must match the first two lines of the "quuerks" block in the
                    // catalogue.
                    String modulname = "quuerks";
                    String wesentlichkeitskriterium = "quuerks";
                    if (WesentlichkeitsKriterienTab[i].Modulname == modulname && WesentlichkeitsKriterienTab[i].Wesetlichkeitskriterium == wesentlichkeitskriterium)
                    {
                        WKQuerschnitt.Modulname = modulname;
                        WKQuerschnitt.Wesetlichkeitskriterium = wesentlichkeitskriterium;
                        WKQuerschnitt.ModulnameImErgDok = WesentlichkeitsKriterienTab[i].ModulnameImErgDok;
                        WKQuerschnitt.WesetlichkeitskriteriumImErgDok = WesentlichkeitsKriterienTab[i].WesetlichkeitskriteriumImErgDok;
                        WKQuerschnitt.Anmerkung = new String[WesentlichkeitsKriterienTab[i].Anmerkung.Count()];
                        for (int ii = 0; ii < WesentlichkeitsKriterienTab[i].Anmerkung.Count(); ii++)
                        {
                            WKQuerschnitt.Anmerkung[ii] = WesentlichkeitsKriterienTab[i].Anmerkung[ii];
                        }
                        break;
                    }
                }
                // Position of the current entry in the list being enumerated; it is incremented
                // before use, so the first entry has position 0.
                int ctrWK = -1;
                foreach (var wesentlichkeitskriterium in tabWesentlichkeitskriterien)
                {
                    ctrWK += 1;
                    // Only the first Soziales entry counts. Example: for Nachfrage,
                    // Arbeitsbedingungen, Pflegegeld, ctrWK is 1 and inserting at 2 places the
                    // extra entry between Arbeitsbedingungen and Pflegegeld. For Nachfrage,
                    // Pflegegeld, inserting at 1 places it before Pflegegeld.
                    if (wesentlichkeitskriterium.Modulname == "Soziales")
                    {
                        if (wesentlichkeitskriterium.Wesetlichkeitskriterium == "Arbeitsbedingungen")
                        { 
                            // After Arbeitsbedingungen, so that the extra entry follows that row.
                            tabWesentlichkeitskriterien.Insert(ctrWK + 1, WKQuerschnitt);
                        }
                        else
                        {
                            // Before any other first Soziales row, so that the extra entry leads
                            // the Soziales group.
                            tabWesentlichkeitskriterien.Insert(ctrWK, WKQuerschnitt);
                        }
                        // Clearing the flag records that the entry was placed. The break must
                        // follow the insert directly, because the foreach is still enumerating
                        // this list and continuing after changing it makes the enumerator throw
                        // InvalidOperationException.
                        checkFremdeFinanzierung = false;
                        break;
                    }
                }
                // Still set only when no Soziales entry was selected, so the extra entry is
                // appended as the last row.
                if (checkFremdeFinanzierung == true)
                {
                    tabWesentlichkeitskriterien.Add(WKQuerschnitt);
                }
            }
            
            // Inner XML of the table: properties, column grid and a header row, then one row per
            // selected entry. Widths are in twentieths of a point (dxa), and each cell repeats its
            // grid column's width. Properties, grid and rows must stay in this order, as the
            // WordprocessingML schema requires.
            var pTxtCell = new System.Text.StringBuilder();

            pTxtCell.Append($@"            <w:tblPr>");
            pTxtCell.Append($@"                <w:tblW w:w=""13500"" w:type=""dxa"" />");
            // Fixed layout makes Word use the given widths instead of sizing the columns to their
            // content.
            pTxtCell.Append($@"                <w:tblLayout w:type=""fixed"" />");
            pTxtCell.Append($@"                <w:tblLook w:val=""01E0"" w:firstRow=""1"" w:lastRow=""1"" w:firstColumn=""1"" w:lastColumn=""1"" w:noHBand=""0"" w:noVBand=""0"" />");
            pTxtCell.Append($@"            </w:tblPr>");
            pTxtCell.Append($@"            <w:tblGrid>");
            pTxtCell.Append($@"                <w:gridCol w:w=""1668"" />");
            pTxtCell.Append($@"                <w:gridCol w:w=""3543"" />");
            pTxtCell.Append($@"                <w:gridCol w:w=""8931"" />");
            pTxtCell.Append($@"            </w:tblGrid>");
            // Header row. cantSplit keeps it on one page, and tblHeader makes Word repeat it at
            // the top of every page the table spans.
            pTxtCell.Append($@"            <w:tr w:rsidR=""00D07E5B"" w:rsidTr=""001857B2"">");
            pTxtCell.Append($@"                <w:trPr>");
            pTxtCell.Append($@"                    <w:cantSplit />");
            pTxtCell.Append($@"                    <w:trHeight w:val=""284"" />");
            pTxtCell.Append($@"                    <w:tblHeader />");
            pTxtCell.Append($@"                </w:trPr>");
            pTxtCell.Append($@"                <w:tc>");
            pTxtCell.Append($@"                    <w:tcPr>");
            pTxtCell.Append($@"                        <w:tcW w:w=""1668"" w:type=""dxa"" />");
            pTxtCell.Append($@"                        <w:hideMark />");
            pTxtCell.Append($@"                    </w:tcPr>");
            pTxtCell.Append($@"                    <w:p w:rsidR=""00D07E5B"" w:rsidRDefault=""00D07E5B"" w:rsidP=""001857B2"">");
            pTxtCell.Append($@"                        <w:pPr>");
            pTxtCell.Append($@"                            <w:pStyle w:val=""82ErlUeberschrL"" />");
            pTxtCell.Append($@"                        </w:pPr>");
            pTxtCell.Append($@"                        <w:proofErr w:type=""spellStart"" />");
            pTxtCell.Append($@"                        <w:r>");
            pTxtCell.Append($@"                            <w:t>Wirkungs</w:t>");
            pTxtCell.Append($@"                        </w:r>");
            // A soft hyphen between the two runs lets Word break "Wirkungsdimension" inside the
            // narrow first column.
            pTxtCell.Append($@"                        <w:r>");
            pTxtCell.Append($@"                            <w:softHyphen />");
            pTxtCell.Append($@"                            <w:t>dimension</w:t>");
            pTxtCell.Append($@"                        </w:r>");
            pTxtCell.Append($@"                        <w:proofErr w:type=""spellEnd"" />");
            pTxtCell.Append($@"                    </w:p>");
            pTxtCell.Append($@"                </w:tc>");
            pTxtCell.Append($@"                <w:tc>");
            pTxtCell.Append($@"                    <w:tcPr>");
            pTxtCell.Append($@"                        <w:tcW w:w=""3543"" w:type=""dxa"" />");
            pTxtCell.Append($@"                        <w:tcMar>");
            pTxtCell.Append($@"                            <w:top w:w=""57"" w:type=""dxa"" />");
            pTxtCell.Append($@"                            <w:left w:w=""108"" w:type=""dxa"" />");
            pTxtCell.Append($@"                            <w:bottom w:w=""57"" w:type=""dxa"" />");
            pTxtCell.Append($@"                            <w:right w:w=""108"" w:type=""dxa"" />");
            pTxtCell.Append($@"                        </w:tcMar>");
            pTxtCell.Append($@"                        <w:hideMark />");
            pTxtCell.Append($@"                    </w:tcPr>");
            pTxtCell.Append($@"                    <w:p w:rsidR=""00D07E5B"" w:rsidRDefault=""00D07E5B"" w:rsidP=""001857B2"">");
            pTxtCell.Append($@"                        <w:pPr>");
            pTxtCell.Append($@"                            <w:pStyle w:val=""82ErlUeberschrL"" />");
            pTxtCell.Append($@"                            <w:jc w:val=""left"" />");
            pTxtCell.Append($@"                        </w:pPr>");
            pTxtCell.Append($@"                        <w:r>");
            pTxtCell.Append($@"                            <w:t>Subdimension der</w:t>");
            pTxtCell.Append($@"                        </w:r>");
            pTxtCell.Append($@"                        <w:r>");
            // A line break puts the second header on two lines.
            pTxtCell.Append($@"                            <w:br />");
            pTxtCell.Append($@"                            <w:t>Wirkungsdimension</w:t>");
            pTxtCell.Append($@"                        </w:r>");
            pTxtCell.Append($@"                    </w:p>");
            pTxtCell.Append($@"                </w:tc>");
            pTxtCell.Append($@"                <w:tc>");
            pTxtCell.Append($@"                    <w:tcPr>");
            pTxtCell.Append($@"                        <w:tcW w:w=""8931"" w:type=""dxa"" />");
            pTxtCell.Append($@"                        <w:tcMar>");
            pTxtCell.Append($@"                            <w:top w:w=""57"" w:type=""dxa"" />");
            pTxtCell.Append($@"                            <w:left w:w=""108"" w:type=""dxa"" />");
            pTxtCell.Append($@"                            <w:bottom w:w=""57"" w:type=""dxa"" />");
            pTxtCell.Append($@"                            <w:right w:w=""108"" w:type=""dxa"" />");
            pTxtCell.Append($@"                        </w:tcMar>");
            pTxtCell.Append($@"                        <w:hideMark />");
            pTxtCell.Append($@"                    </w:tcPr>");
            pTxtCell.Append($@"                    <w:p w:rsidR=""00D07E5B"" w:rsidRDefault=""00D07E5B"" w:rsidP=""001857B2"">");
            pTxtCell.Append($@"                        <w:pPr>");
            pTxtCell.Append($@"                            <w:pStyle w:val=""82ErlUeberschrL"" />");
            pTxtCell.Append($@"                        </w:pPr>");
            pTxtCell.Append($@"                        <w:r>");
            pTxtCell.Append($@"                            <w:t>Wesentlichkeitskriterium</w:t>");
            pTxtCell.Append($@"                        </w:r>");
            pTxtCell.Append($@"                    </w:p>");
            pTxtCell.Append($@"                </w:tc>");
            pTxtCell.Append($@"            </w:tr>");

            // One row per selected entry. Any row sets writeTable, so the section is emitted
            // exactly when this list is non-empty.
            foreach (var wesentlichkeitskriterium in tabWesentlichkeitskriterien)
            {
                writeTable = true;
                // Data rows also use cantSplit, so a row with several threshold lines moves to the
                // next page whole.
                pTxtCell.Append($@"            <w:tr w:rsidR=""00D07E5B"" w:rsidRPr=""00243FE4"" w:rsidTr=""001857B2"">");
                pTxtCell.Append($@"                <w:trPr>");
                pTxtCell.Append($@"                    <w:cantSplit />");
                pTxtCell.Append($@"                    <w:trHeight w:val=""402"" />");
                pTxtCell.Append($@"                </w:trPr>");
                pTxtCell.Append($@"                <w:tc>");
                pTxtCell.Append($@"                    <w:tcPr>");
                pTxtCell.Append($@"                        <w:tcW w:w=""1668"" w:type=""dxa"" />");
                pTxtCell.Append($@"                        <w:hideMark />");
                pTxtCell.Append($@"                    </w:tcPr>");
                pTxtCell.Append($@"                    <w:p w:rsidR=""00D07E5B"" w:rsidRPr=""00315DC1"" w:rsidRDefault=""00D07E5B"" w:rsidP=""001857B2"">");
                pTxtCell.Append($@"                        <w:pPr>");
                pTxtCell.Append($@"                            <w:pStyle w:val=""61TabText"" />");
                pTxtCell.Append($@"                        </w:pPr>");
                pTxtCell.Append($@"                        <w:r w:rsidRPr=""00243FE4"">");
                // The label goes through DocxBodyElements.XMLConv before it is embedded in the XML
                // string, as does the criterion label in the second cell.
                pTxtCell.Append($@"                            <w:t> " + DocxBodyElements.XMLConv(wesentlichkeitskriterium.ModulnameImErgDok) + " </w:t>");
                pTxtCell.Append($@"                        </w:r>");
                pTxtCell.Append($@"                    </w:p>");
                pTxtCell.Append($@"                </w:tc>");
                pTxtCell.Append($@"                <w:tc>");
                pTxtCell.Append($@"                    <w:tcPr>");
                pTxtCell.Append($@"                        <w:tcW w:w=""3543"" w:type=""dxa"" />");
                pTxtCell.Append($@"                        <w:tcMar>");
                pTxtCell.Append($@"                            <w:top w:w=""57"" w:type=""dxa"" />");
                pTxtCell.Append($@"                            <w:left w:w=""108"" w:type=""dxa"" />");
                pTxtCell.Append($@"                            <w:bottom w:w=""57"" w:type=""dxa"" />");
                pTxtCell.Append($@"                            <w:right w:w=""108"" w:type=""dxa"" />");
                pTxtCell.Append($@"                        </w:tcMar>");
                pTxtCell.Append($@"                        <w:hideMark />");
                pTxtCell.Append($@"                    </w:tcPr>");
                pTxtCell.Append($@"                    <w:p w:rsidR=""00D07E5B"" w:rsidRPr=""00315DC1"" w:rsidRDefault=""00D07E5B"" w:rsidP=""001857B2"">");
                pTxtCell.Append($@"                        <w:pPr>");
                pTxtCell.Append($@"                            <w:pStyle w:val=""61TabText"" />");
                pTxtCell.Append($@"                        </w:pPr>");
                pTxtCell.Append($@"                        <w:r w:rsidRPr=""00243FE4"">");
                pTxtCell.Append($@"                            <w:t> " + DocxBodyElements.XMLConv(wesentlichkeitskriterium.WesetlichkeitskriteriumImErgDok) + " </w:t>");
                pTxtCell.Append($@"                        </w:r>");
                pTxtCell.Append($@"                    </w:p>");
                pTxtCell.Append($@"                </w:tc>");
                pTxtCell.Append($@"                <w:tc>");
                pTxtCell.Append($@"                    <w:tcPr>");
                pTxtCell.Append($@"                        <w:tcW w:w=""8931"" w:type=""dxa"" />");
                pTxtCell.Append($@"                        <w:tcMar>");
                pTxtCell.Append($@"                            <w:top w:w=""57"" w:type=""dxa"" />");
                pTxtCell.Append($@"                            <w:left w:w=""108"" w:type=""dxa"" />");
                pTxtCell.Append($@"                            <w:bottom w:w=""57"" w:type=""dxa"" />");
                pTxtCell.Append($@"                            <w:right w:w=""108"" w:type=""dxa"" />");
                pTxtCell.Append($@"                        </w:tcMar>");
                pTxtCell.Append($@"                        <w:hideMark />");
                pTxtCell.Append($@"                    </w:tcPr>");
                // Each remark becomes its own paragraph in the third cell, in catalogue order.
                foreach (var zsf in wesentlichkeitskriterium.Anmerkung)
                {
                    // Lines starting with an en dash become bullet paragraphs: the dash is
                    // replaced by a hyphen run, a tab run, and then the rest of the line. Example:
                    // "–Zunahme der versiegelten Flächen um 25 ha pro Jahr" renders as "-", a tab,
                    // then "Zunahme der versiegelten Flächen um 25 ha pro Jahr".
                    if (zsf.StartsWith("–"))
                    {
                        pTxtCell.Append($@"                    <w:p w:rsidR=""00D07E5B"" w:rsidRPr=""00315DC1"" w:rsidRDefault=""00D07E5B"" w:rsidP=""001857B2"">");
                        pTxtCell.Append($@"                        <w:pPr>");
                        pTxtCell.Append($@"                            <w:pStyle w:val=""85ErlAufzaehlg"" />");
                        pTxtCell.Append($@"                        </w:pPr>");
                        pTxtCell.Append($@"            <w:r w:rsidRPr=""00D93F8E"">");
                        pTxtCell.Append($@"                <w:rPr>");
                        pTxtCell.Append($@"                  <w:rStyle w:val=""85ErlAufzaehlg""/>");
                        pTxtCell.Append($@"                </w:rPr>");
                        pTxtCell.Append($@"                <w:t xml:space=""preserve"">-</w:t>");
                        pTxtCell.Append($@"            </w:r>");
                        pTxtCell.Append($@"            <w:r w:rsidR=""001F51D1"">");
                        pTxtCell.Append($@"                <w:tab />");
                        pTxtCell.Append($@"            </w:r>");
                        pTxtCell.Append($@"            <w:r w:rsidRPr=""00D93F8E"">");
                        pTxtCell.Append($@"              <w:rPr>");
                        pTxtCell.Append($@"                <w:rStyle w:val=""85ErlAufzaehlg""/>");
                        pTxtCell.Append($@"              </w:rPr>");
                        // Substring(1) drops exactly the leading dash character, and xml:space
                        // preserve keeps the spacing of the remaining text.
                        pTxtCell.Append($@"              <w:t xml:space=""preserve"">" + zsf.Substring(1) + "</w:t>");
                        pTxtCell.Append($@"            </w:r>");
                        pTxtCell.Append($@"                    </w:p>");
                    }
                    else
                    {
                        // Lines without a leading en dash, such as single-threshold remarks,
                        // become plain table-text paragraphs.
                        pTxtCell.Append($@"                    <w:p w:rsidR=""00D07E5B"" w:rsidRPr=""00315DC1"" w:rsidRDefault=""00D07E5B"" w:rsidP=""001857B2"">");
                        pTxtCell.Append($@"                        <w:pPr>");
                        pTxtCell.Append($@"                            <w:pStyle w:val=""61TabText"" />");
                        pTxtCell.Append($@"                        </w:pPr>");
                        pTxtCell.Append($@"                        <w:r w:rsidRPr=""00243FE4"">");
                        pTxtCell.Append($@"                            <w:t> " + DocxBodyElements.XMLConv(zsf) + " </w:t>");
                        pTxtCell.Append($@"                        </w:r>");
                        pTxtCell.Append($@"                    </w:p>");
                    }

                }
                // Closes the third cell after all of its remark paragraphs, then the row.
                pTxtCell.Append($@"                </w:tc>");
                pTxtCell.Append($@"            </w:tr>");
            }

            
            // Setting InnerXml parses the whole accumulated string into the table's child
            // elements. The table is built even when it ends up unused.
            Table table = new Table();
            table.InnerXml = pTxtCell.ToString();

            // Heading, intro text and table are appended together, separated by spacing
            // paragraphs, and only when at least one row exists; otherwise b stays unchanged.
            if (writeTable)
            {
                b.Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Angaben zur Wesentlichkeit"));
                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                b.Add(DocxBodyElements.ErlText("Nach Einschätzung der einbringenden Stelle sind folgende Wirkungsdimensionen vom gegenständlichen Vorhaben nicht wesentlich betroffen im Sinne der Anlage 1 der WFA-Grundsatzverordnung."));
                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                b.Add(table);
                b.Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
            }
        }
    }
}
