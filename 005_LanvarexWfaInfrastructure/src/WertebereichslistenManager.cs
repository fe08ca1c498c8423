/*
 * Parses one XML document embedded in the assembly into cached lookup lists: coverage entries, a
 * four-level hierarchy of ressort, sub-division, impact goal and measure, salary groups, an
 * average hourly rate, administrative activities, GDP values, areas with yearly multipliers, and
 * ÖNACE rows. Every getter calls EnsureXmlFileIsLoaded first, so the document is read at most once
 * and all sections share the same XDocument. Each section is then parsed on its first request and
 * stored in a static field, and later calls return that same instance. The flat Bedeckungen and
 * Wirkungsorientierung lists are the source for the derived ObservableCollections, which take one
 * level each and drop duplicates with EntryBaseComparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using Lanvarex.Wfa.DataStructures.Wertebereichslisten;
using System.Reflection;
using System.IO;
using System.Globalization;

namespace Lanvarex.Wfa.Infrastructure
{
    /// <summary>
    /// All state is static and is filled lazily by a null check (or the -1 sentinel), so nothing is
    /// parsed until a getter is first called. Because the cached objects are handed out directly, a
    /// caller that edits a returned list or collection changes what every later caller sees.
    /// </summary>
    public static class WertebereichslistenManager
    {
        #region Bedeckung

        /// <summary>
        /// Backing cache for Bedeckungen, and the source for bedeckungenDB and bedeckungenUG below,
        /// which are built from it on their own first access.
        /// </summary>
        private static List<Bedeckung> bedeckungen;
        private static ObservableCollection<BedeckungDB> bedeckungenDB;
        private static ObservableCollection<BedeckungUG> bedeckungenUG;

        /// <summary>
        /// Reads every "zeile" under "ug_db" and puts a blank entry with all ids 0 in front, so
        /// index 0 is always the empty choice.
        /// </summary>
        public static List<Bedeckung> Bedeckungen
        {
            get
            {
                if (bedeckungen == null)
                {
                    EnsureXmlFileIsLoaded();

                    var potpourriGroups = from grp in xmlContent.Descendants("ug_db").Descendants("zeile")
                                          select new Bedeckung()
                                          {
                                              // Source ids are shifted by 10, so an XML id of 1
                                              // becomes 11; for non-negative source ids this keeps
                                              // 0 free for the blank row inserted below. UG_Id and
                                              // DB_Id are not shifted.
                                              Id = Convert.ToInt32(grp.Element("id").Value) + 10,
                                              UG_Id = Convert.ToInt32(grp.Element("ug_id").Value),
                                              UG = grp.Element("ug").Value,
                                              DB_Id = Convert.ToInt32(grp.Element("db_id").Value),
                                              Bezeichnung = grp.Element("db").Value,
                                          };

                    // Materialising the query runs it exactly once; a missing child element makes
                    // .Value throw a NullReferenceException here, and a non-numeric id makes
                    // Convert.ToInt32 throw a FormatException.
                    bedeckungen = new List<Bedeckung>(potpourriGroups);
                    bedeckungen.Insert(0, new Bedeckung { DB_Id = 0, Id = 0, UG = string.Empty, UG_Id = 0, Bezeichnung = string.Empty });
                }

                return bedeckungen;
            }
        }

        /// <summary>
        /// Projects each coverage row onto its DB part; the blank row at index 0 also yields an
        /// entry with Id 0 and UG_Id 0.
        /// </summary>
        public static ObservableCollection<BedeckungDB> BedeckungenDB
        {
            get
            {
                if (bedeckungenDB == null)
                {
                    // CompareId joins the UG and DB ids, for example UG_Id 3 and DB_Id 7 give
                    // "3_7", so equal DB ids under different UGs get different keys.
                    bedeckungenDB = new ObservableCollection<BedeckungDB>(
                        Bedeckungen.Select(item => new BedeckungDB
                        {
                            Bezeichnung = item.DB,
                            Id = item.DB_Id,
                            UG_Id = item.UG_Id,
                            CompareId = String.Format("{0}_{1}", item.UG_Id, item.DB_Id)
                        }).Distinct<BedeckungDB>(new EntryBaseComparer()));
                }

                return bedeckungenDB;
            }
        }

        /// <summary>
        /// Projects each coverage row onto its UG part; many rows share one UG, and the comparer
        /// collapses them so each UG can appear once.
        /// </summary>
        public static ObservableCollection<BedeckungUG> BedeckungenUG
        {
            get
            {
                if (bedeckungenUG == null)
                {
                    // CompareId here is the UG id alone, for example "3", because a UG stands by
                    // itself in this projection.
                    bedeckungenUG = new ObservableCollection<BedeckungUG>(
                        Bedeckungen.Select(item => new BedeckungUG
                        {
                            Bezeichnung = item.UG,
                            Id = item.UG_Id,
                            CompareId = item.UG_Id.ToString()
                        }).Distinct<BedeckungUG>(new EntryBaseComparer()));
                }

                return bedeckungenUG;
            }
        }

        #endregion

        #region Wirkungsorientierung

        /// <summary>
        /// Flat list of all hierarchy rows; the four collections below are derived from it.
        /// </summary>
        private static List<Wirkungsorientierung> wirkungsorientierung;
        private static ObservableCollection<Ressort> ressorts;
        private static ObservableCollection<Untergliederung> untergliederungen;
        private static ObservableCollection<Wirkungsziel> wirkungsziele;
        private static ObservableCollection<Massnahme> massnahmen;

        /// <summary>
        /// Reads every "zeile" under "res_unt_wz_mas" and then inserts two fixed rows: an empty one
        /// at index 0 and a "Kein Beitrag" row at index 1.
        /// </summary>
        public static List<Wirkungsorientierung> Wirkungsorientierung
        {
            get
            {
                if (wirkungsorientierung == null)
                {
                    EnsureXmlFileIsLoaded();
                    var cxgrgroups = from grp in xmlContent.Descendants("res_unt_wz_mas").Descendants("zeile")
                                     select new Wirkungsorientierung()
                                     {
                                         // All five ids are shifted by 10, so source id 1 becomes
                                         // 11; for non-negative source ids this keeps ids 0 and 1
                                         // free for the two fixed rows inserted below.
                                         Id = Convert.ToInt32(grp.Element("id").Value) + 10,
                                         Res_Id = Convert.ToInt32(grp.Element("res_id").Value) + 10,
                                         Ressort = grp.Element("ressort").Value,
                                         Unt_Id = Convert.ToInt32(grp.Element("unt_id").Value) + 10,
                                         Untergliederung = grp.Element("untergliederung").Value,
                                         Wz_Id = Convert.ToInt32(grp.Element("wz_id").Value) + 10,
                                         Wirkungsziel = grp.Element("wirkungsziel").Value.Trim(),
                                         Mas_Id = Convert.ToInt32(grp.Element("mas_id").Value) + 10,
                                         Massnahme = grp.Element("massnahme").Value.Trim(),
                                         Bezeichnung = "wird nicht verwendet"
                                     };

                    // The fixed rows are inserted after materialising, so they always sit at
                    // positions 0 and 1 ahead of every row from the XML.
                    wirkungsorientierung = new List<Wirkungsorientierung>(cxgrgroups);
                    // Empty placeholder at index 0 with all ids 0, carried into each derived
                    // collection as its first entry.
                    wirkungsorientierung.Insert(0, new Wirkungsorientierung { Id = 0, Res_Id = 0, Ressort = string.Empty, Unt_Id = 0, Untergliederung = string.Empty, Wz_Id = 0, Wirkungsziel = string.Empty, Mas_Id = 0, Massnahme = string.Empty, Bezeichnung = "wird nicht verwendet" });
                    // "Kein Beitrag" row with all ids 1; every derived level therefore also offers
                    // a "Kein Beitrag" entry with Id 1.
                    wirkungsorientierung.Insert(1, new Wirkungsorientierung { Id = 1, Res_Id = 1, Ressort = "Kein Beitrag", Unt_Id = 1, Untergliederung = "Kein Beitrag", Wz_Id = 1, Wirkungsziel = "Kein Beitrag", Mas_Id = 1, Massnahme = "Kein Beitrag", Bezeichnung = "wird nicht verwendet" });
                }

                return wirkungsorientierung;
            }
        }

        /// <summary>
        /// Takes the ressort level of each hierarchy row; with many rows per ressort, the comparer
        /// removes the repeats.
        /// </summary>
        public static ObservableCollection<Ressort> Ressorts
        {
            get
            {
                if (ressorts == null)
                {
                    // CompareId is the ressort id alone, for example Res_Id 12 gives "12".
                    ressorts = new ObservableCollection<Ressort>(
                        Wirkungsorientierung.Select(item => new Ressort
                        {
                            Bezeichnung = item.Ressort,
                            Id = item.Res_Id,
                            CompareId = item.Res_Id.ToString()
                        }).Distinct<Ressort>(new EntryBaseComparer()));
                }

                return ressorts;
            }
        }

        /// <summary>
        /// Takes the sub-division level and keeps its parent ressort id in Res_Id, so a consumer
        /// can filter sub-divisions by the chosen ressort.
        /// </summary>
        public static ObservableCollection<Untergliederung> Untergliederungen
        {
            get
            {
                if (untergliederungen == null)
                {
                    // CompareId joins parent and own id, for example Res_Id 12 and Unt_Id 15 give
                    // "12_15".
                    untergliederungen = new ObservableCollection<Untergliederung>(
                        Wirkungsorientierung.Select(item => new Untergliederung
                        {
                            Bezeichnung = item.Untergliederung,
                            Id = item.Unt_Id,
                            Res_Id = item.Res_Id,
                            CompareId = string.Format("{0}_{1}", item.Res_Id, item.Unt_Id)
                        }).Distinct<Untergliederung>(new EntryBaseComparer()));
                }

                return untergliederungen;
            }
        }

        /// <summary>
        /// Takes the impact-goal level, keeping both ancestor ids for filtering by ressort and
        /// sub-division.
        /// </summary>
        public static ObservableCollection<Wirkungsziel> Wirkungsziele
        {
            get
            {
                if (wirkungsziele == null)
                {
                    // CompareId joins three ids, for example 12, 15 and 20 give "12_15_20"; the
                    // text was trimmed when the flat list was built.
                    wirkungsziele = new ObservableCollection<Wirkungsziel>(
                        Wirkungsorientierung.Select(item => new Wirkungsziel
                        {
                            Bezeichnung = item.Wirkungsziel,
                            Id = item.Wz_Id,
                            Untergliederung_Id = item.Unt_Id,
                            Res_id = item.Res_Id,
                            CompareId = string.Format("{0}_{1}_{2}", item.Res_Id, item.Unt_Id, item.Wz_Id)
                        }).Distinct<Wirkungsziel>(new EntryBaseComparer()));
                }

                return wirkungsziele;
            }
        }

        /// <summary>
        /// Takes the measure level, the bottom of the hierarchy, keeping all three ancestor ids.
        /// </summary>
        public static ObservableCollection<Massnahme> Massnahmen
        {
            get
            {
                if (massnahmen == null)
                {
                    // CompareId joins all four ids, for example 12, 15, 20 and 31 give
                    // "12_15_20_31".
                    massnahmen = new ObservableCollection<Massnahme>(
                        Wirkungsorientierung.Select(item => new Massnahme
                        {
                            Bezeichnung = item.Massnahme,
                            Id = item.Mas_Id,
                            Wirkungsziel_Id = item.Wz_Id,
                            Untergliederung_Id = item.Unt_Id,
                            Res_id = item.Res_Id,
                            CompareId = string.Format("{0}_{1}_{2}_{3}", item.Res_Id, item.Unt_Id, item.Wz_Id, item.Mas_Id)
                        }).Distinct<Massnahme>(new EntryBaseComparer()));
                }

                return massnahmen;
            }
        }
        #endregion

        #region Gehaltsgruppe

        /// <summary>
        /// Null means the section has not been read yet; after the first call it holds a
        /// materialised list.
        /// </summary>
        static IEnumerable<Gehaltsgruppe> gehaltsgruppe = null;
        /// <summary>
        /// Reads the "gehaltsgruppe_u" rows once and returns the cached list on later calls.
        /// </summary>
        public static IEnumerable<Gehaltsgruppe> GetGehaltsgruppe()
        {
            if (gehaltsgruppe == null)
            {
                EnsureXmlFileIsLoaded();

                var cxgrgroups = from grp in xmlContent.Descendants("gehaltsgruppe_u").Descendants("zeile")
                                 select new Gehaltsgruppe()
                                 {
                                     // Ids are taken as stored, without the +10 shift used for the
                                     // hierarchy lists.
                                     Id = Convert.ToInt32(grp.Element("id").Value),
                                     Bezeichnung = grp.Element("bezeichnung").Value,
                                     Stundensatz = Convert.ToDecimal(grp.Element("stundensatz").Value),
                                 };
                // ToList runs the query once; without it each enumeration would parse the XML
                // again and create new objects.
                gehaltsgruppe = cxgrgroups.ToList();
            }
            return gehaltsgruppe;
        }
        #endregion

        #region BuergerUnternehmensdurchschnitt

        /// <summary>
        /// -1 marks "not yet read"; if the stored rate were itself -1, the XML would be read again
        /// on every call.
        /// </summary>
        static decimal durchschnittsstundensatz = -1;
        /// <summary>
        /// Returns the hourly rate from the first row of the "durchschnittsstundensatz" section,
        /// read once and cached.
        /// </summary>
        public static decimal GetDurchschnittsstundensatz()
        {
            if (durchschnittsstundensatz == -1)
            {
                EnsureXmlFileIsLoaded();

                // First throws InvalidOperationException when the section has no "zeile" row; any
                // further rows are ignored.
                var result = xmlContent.Descendants("durchschnittsstundensatz").Descendants("zeile").First().Element("stundensatz").Value;

                // Convert.ToDecimal without a culture uses the current thread culture, so whether
                // "12,5" or "12.5" parses as 12.5 depends on the machine settings.
                durchschnittsstundensatz = Convert.ToDecimal(result);
            }

            return durchschnittsstundensatz;
        }

        #endregion

        #region Verwaltungstaetigkeit

        /// <summary>
        /// Two separate caches, because the citizen and company lists come from different XML
        /// sections.
        /// </summary>
        static IEnumerable<Verwaltungstaetigkeit> verwaltungstaetigkeitBuerger = null;
        static IEnumerable<Verwaltungstaetigkeit> verwaltungstaetigkeitUnternehmen = null;

        /// <summary>
        /// Reads id and label pairs from "verwaltungstaetigkeit_b" once and caches them.
        /// </summary>
        public static IEnumerable<Verwaltungstaetigkeit> GetVerwaltungstaetigkeitBuerger()
        {
            if (verwaltungstaetigkeitBuerger == null)
            {
                EnsureXmlFileIsLoaded();

                var groupsBuerger = from grp in xmlContent.Descendants("verwaltungstaetigkeit_b").Descendants("zeile")
                                    select new Verwaltungstaetigkeit()
                                    {
                                        Id = Convert.ToInt32(grp.Element("id").Value),
                                        Bezeichnung = grp.Element("bezeichnung").Value,
                                    };

                verwaltungstaetigkeitBuerger = groupsBuerger.ToList();
            }

            return verwaltungstaetigkeitBuerger;
        }
        /// <summary>
        /// Same parsing as the citizen variant, but from the "verwaltungstaetigkeit_u" section with
        /// its own cache.
        /// </summary>
        public static IEnumerable<Verwaltungstaetigkeit> GetVerwaltungstaetigkeitUnternehmen()
        {
            if (verwaltungstaetigkeitUnternehmen == null)
            {
                EnsureXmlFileIsLoaded();

                var groupsUnternehmen = from grp in xmlContent.Descendants("verwaltungstaetigkeit_u").Descendants("zeile")
                                        select new Verwaltungstaetigkeit()
                                        {
                                            Id = Convert.ToInt32(grp.Element("id").Value),
                                            Bezeichnung = grp.Element("bezeichnung").Value,
                                        };

                verwaltungstaetigkeitUnternehmen = groupsUnternehmen.ToList();
            }

            return verwaltungstaetigkeitUnternehmen;
        }
        #endregion

        #region BruttoInlandsProdukt

        /// <summary>
        /// Null until GetBruttoInlandsProdukt first runs.
        /// </summary>
        static IEnumerable<BruttoInlandsProdukt> bruttoInlandsProdukt = null;
        /// <summary>
        /// Reads id, year and amount rows from "bruttoinlandsprodukt" once; the amount goes through
        /// GetDecimalValue.
        /// </summary>
        public static IEnumerable<BruttoInlandsProdukt> GetBruttoInlandsProdukt()
        {
            if (bruttoInlandsProdukt == null)
            {
                EnsureXmlFileIsLoaded();

                var cxgrgroups = from grp in xmlContent.Descendants("bruttoinlandsprodukt").Descendants("zeile")
                                 select new BruttoInlandsProdukt()
                                 {
                                     // The amount uses invariant-culture parsing in
                                     // GetDecimalValue, whereas the id and year use
                                     // Convert.ToInt32 with the current culture.
                                     Id = Convert.ToInt32(grp.Element("id").Value),
                                     Jahr = Convert.ToInt32(grp.Element("jahr").Value),
                                     Betrag = GetDecimalValue(grp.Element("betrag").Value),
                                 };
                bruttoInlandsProdukt = cxgrgroups.ToList();
            }
            return bruttoInlandsProdukt;
        }
        #endregion

        #region Bereich

        /// <summary>
        /// Null until GetBereich first runs.
        /// </summary>
        static IEnumerable<Bereich> bereich = null;
        /// <summary>
        /// Reads id and label pairs from the "bereich" section once and caches them.
        /// </summary>
        public static IEnumerable<Bereich> GetBereich()
        {
            if (bereich == null)
            {
                EnsureXmlFileIsLoaded();

                var cxgrgroups = from grp in xmlContent.Descendants("bereich").Descendants("zeile")
                                 select new Bereich()
                                 {
                                     Id = Convert.ToInt32(grp.Element("id").Value),
                                     Bezeichnung = grp.Element("bezeichnung").Value,
                                 };
                bereich = cxgrgroups.ToList();
            }
            return bereich;
        }
        #endregion

        #region Bereich_Jahr_Multiplikator

        /// <summary>
        /// Null until GetBereichJahrMultiplikator first runs.
        /// </summary>
        static IEnumerable<BereichJahrMultiplikator> bereichJahrMultiplikator = null;
        /// <summary>
        /// Reads one row per fiscal year, area and year with the multipliers; BereichId matches the
        /// ids returned by GetBereich.
        /// </summary>
        public static IEnumerable<BereichJahrMultiplikator> GetBereichJahrMultiplikator()
        {
            if (bereichJahrMultiplikator == null)
            {
                EnsureXmlFileIsLoaded();

                var cxgrgroups = from grp in xmlContent.Descendants("bereich_jahr_multiplikator").Descendants("zeile")
                                 select new BereichJahrMultiplikator()
                                 {
                                     // Each decimal field has its commas turned into points and is
                                     // then parsed with the invariant culture, so "1,25" and
                                     // "1.25" both give 1.25; a value with both marks, such as
                                     // "1.234,5", becomes "1.234.5" and throws.
                                     Id = Convert.ToInt32(grp.Element("id").Value),
                                     LaufendesFinanzjahr = Convert.ToInt32(grp.Element("laufendes_finanzjahr").Value),
                                     BereichId = Convert.ToInt32(grp.Element("bereich_id").Value),
                                     Jahr = Convert.ToInt32(grp.Element("jahr").Value),
                                     Wertschoepfung = Convert.ToDecimal(grp.Element("wertschoepfung").Value.Replace(",", "."), CultureInfo.InvariantCulture),
                                     Beschaeftigung = Convert.ToDecimal(grp.Element("beschaeftigung").Value.Replace(",", "."), CultureInfo.InvariantCulture),
                                     Import = Convert.ToDecimal(grp.Element("import").Value.Replace(",", "."), CultureInfo.InvariantCulture),
                                     UnselbstaendigeBeschaeftigung = Convert.ToDecimal(grp.Element("unselbst_beschaeftigung").Value.Replace(",", "."), CultureInfo.InvariantCulture),
                                     UnselbstaendigeBeschaeftigungFrauen = Convert.ToDecimal(grp.Element("unselbst_beschaeftigung_f").Value.Replace(",", "."), CultureInfo.InvariantCulture),
                                     UnselbstaendigeBeschaeftigungMaenner = Convert.ToDecimal(grp.Element("unselbst_beschaeftigung_m").Value.Replace(",", "."), CultureInfo.InvariantCulture),
                                     UnselbstaendigeBeschaeftigung1524 = Convert.ToDecimal(grp.Element("unselbst_beschaeftigung_15_24").Value.Replace(",", "."), CultureInfo.InvariantCulture),
                                     UnselbstaendigeBeschaeftigung2549 = Convert.ToDecimal(grp.Element("unselbst_beschaeftigung_25_49").Value.Replace(",", "."), CultureInfo.InvariantCulture),
                                     UnselbstaendigeBeschaeftigung50plus = Convert.ToDecimal(grp.Element("unselbst_beschaeftigung_50").Value.Replace(",", "."), CultureInfo.InvariantCulture),
                                 };
                bereichJahrMultiplikator = cxgrgroups.ToList();
            }
            return bereichJahrMultiplikator;
        }
        #endregion

        #region oenace
        
        /// <summary>
        /// Null until GetOenace first runs.
        /// </summary>
        static IEnumerable<Oenace> oenace = null;
        /// <summary>
        /// Reads the ÖNACE rows once, with optional counts and averages per gender and a sort key.
        /// </summary>
        public static IEnumerable<Oenace> GetOenace()
        {
            if (oenace == null)
            {
                EnsureXmlFileIsLoaded();

                var cxgrgroups = from grp in xmlContent.Descendants("oenace").Descendants("zeile")
                                 select new Oenace()
                                 {
                                     // Code is trimmed; only a trimmed "Unbekannt" in a row whose
                                     // bezeichnung_jahr is 2008 keeps a trailing space, so that
                                     // row's code differs from the "Unbekannt" code of other
                                     // years.
                                     Id = Convert.ToInt32(grp.Element("id").Value),
                                     LaufendesFinanzjahr = Convert.ToInt32(grp.Element("laufendes_finanzjahr").Value),
                                     Bereich = grp.Element("bezeichnung").Value,
                                     BereichJahr = Convert.ToInt32(grp.Element("bezeichnung_jahr").Value),
                                     ReferenzJahr = Convert.ToInt32(grp.Element("referenziertes_jahr").Value),
                                     Code = grp.Element("code").Value.Trim().Equals("Unbekannt") && Convert.ToInt32(grp.Element("bezeichnung_jahr").Value) == 2008
                                         ? "Unbekannt "
                                         : grp.Element("code").Value.Trim(),
                                     Bezeichnung = grp.Element("elemente").Value,
                                     AnzahlFrauen = grp.Element("anzahl_frauen").Value == string.Empty ? 0L : Convert.ToInt64(grp.Element("anzahl_frauen").Value),
                                     DurchschnittFrauen = grp.Element("durchschnitt_frauen").Value == string.Empty ? 0d : Convert.ToDouble(grp.Element("durchschnitt_frauen").Value.Replace(",", "."), CultureInfo.InvariantCulture),
                                     AnzahlMaenner = grp.Element("anzahl_maenner").Value == string.Empty ? 0L : Convert.ToInt64(grp.Element("anzahl_maenner").Value),
                                     DurchschnittMaenner = grp.Element("durchschnitt_maenner").Value == string.Empty ? 0d : Convert.ToDouble(grp.Element("durchschnitt_maenner").Value.Replace(",", "."), CultureInfo.InvariantCulture),
                                     Sortierung = Convert.ToInt32(grp.Element("sortierung").Value),
                                 };
                oenace = cxgrgroups.ToList();
            }
            return oenace;
        }

        #endregion
        
        /// <summary>
        /// The name of the embedded manifest resource; GetManifestResourceStream returns null if no
        /// resource has this exact name, and XDocument.Load then fails.
        /// </summary>
        const string xmlFilename = "Lanvarex.Wfa.Infrastructure.Resourcefiles.Wertebereichslisten.xml";
        /// <summary>
        /// Shared by every getter; it is set once and never reset, so a changed resource is only
        /// seen after a restart.
        /// </summary>
        static XDocument xmlContent = null;

        /// <summary>
        /// Each getter calls this before touching xmlContent; skipping the call would leave the
        /// field null on the first access.
        /// </summary>
        private static void EnsureXmlFileIsLoaded()
        {
            if (xmlContent == null)
            {
                // The stream is only needed while loading, because XDocument.Load reads the whole
                // document into memory, so it is disposed right after.
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(xmlFilename))
                {
                    xmlContent = XDocument.Load(stream);
                }
            }
        }

        /// <summary>
        /// With only the flags passed below, spaces around the number are rejected, so " 12.5"
        /// throws a FormatException, and a comma decimal such as "12,5" also throws, unlike the
        /// comma replacement in GetBereichJahrMultiplikator.
        /// </summary>
        private static Decimal GetDecimalValue(String text)
        {
            // GDP amounts are read with the invariant culture, so
            // "12.5" means twelve point five on every machine. Thousands separators are not
            // allowed and make Parse throw; a negative can be written with a sign or in
            // parentheses, for example "(3.5)" parses as -3.5.
            return Decimal.Parse(text, NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | NumberStyles.AllowLeadingSign | NumberStyles.AllowParentheses, CultureInfo.InvariantCulture);
        }
    }
}
