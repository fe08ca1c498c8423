/*
 * Supplies the finance module's fixed value ranges as in-memory lists: asset type labels with
 * matching useful-life numbers, public body names, transfer types, several numeric series read by
 * position, and staff groups (Verwendungsgruppen) with matching salary and hour figures. Most
 * getters build a fresh collection from a literal array on every call, so a caller can change what
 * it receives without affecting anyone else. The three Verwendungsgruppe collections work
 * differently: each is built once, kept in a static field and handed out as the same shared
 * instance. AddVerwendungsgruppe inserts into all three at one index so that label i, salary i and
 * hours i stay together. A separate valorisation factor is computed from two constants of the
 * module base.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lanvarex.Wfa.WfaModuleBase.Util;

namespace Lanvarex.Wfa.Modules.Finanzen.Util
{
    /// <summary>
    /// Static holder with no instance state. The only mutable state is the three lazily filled
    /// Verwendungsgruppe caches and the public special string, and both are shared by every caller
    /// in the process.
    /// </summary>
    public static class Wertebereichslisten
    {
        /// <summary>
        /// Cache for the staff group labels. It stays null until GetVerwendungsgruppen first runs,
        /// either directly or through a property. After that, every caller gets this same instance,
        /// and AddVerwendungsgruppe grows it in place.
        /// </summary>
        private static ObservableCollection<string> verwendungsgruppe;

        /// <summary>
        /// Salary cache parallel to verwendungsgruppe: index i holds the figure for label i. Rows
        /// such as "Sonderverträge" and the closing special entry carry 0.
        /// </summary>
        private static ObservableCollection<decimal> verwendungsgruppeGehalt;

        /// <summary>
        /// Hour cache, parallel to the labels in the same way. The zero-salary rows and the special
        /// entry carry 0, and every other row carries either 1680 or 1720.
        /// </summary>
        private static ObservableCollection<int> verwendungsgruppeLeistungsstunden;
        
        /// <summary>
        /// This label is appended as the last staff group entry. It is read only when
        /// GetVerwendungsgruppen first builds the cache. Because the field is public and writable,
        /// assigning it later changes what comparisons against it see, but not the entry already
        /// stored in the list. AddVerwendungsgruppe relies on this entry staying at the end.
        /// </summary>
        public static string VerwendungsgruppeSpecialString = "sonstige...";


        /// <summary>
        /// Returns a new List copied from a freshly built collection on each access, so editing it
        /// changes no other caller's list. The entries keep their leading spaces, which mark three
        /// levels: no indent, two spaces and four spaces.
        /// </summary>
        public static List<string> Anschaffungstyp
        {
            get { return GetAnschaffungstypen().ToList(); }
        }

        /// <summary>
        /// Returns a fresh list each call, aligned by index with Anschaffungstyp: the number at
        /// index i belongs to the label at index i. The two literal arrays must therefore be edited
        /// together.
        /// </summary>
        public static List<int> AnschaffungstypNutzungsdauer
        {
            get { return GetAnschaffungstypenNutzungsdauer().ToList(); }
        }

        /// <summary>
        /// Builds the shared staff group collection on first access and returns that same instance
        /// afterwards. Code that binds to it or keeps a reference sees later inserts from
        /// AddVerwendungsgruppe, because ObservableCollection raises CollectionChanged on each
        /// insert.
        /// </summary>
        public static ObservableCollection<string> Verwendungsgruppe
        {
            get
            {
                if (verwendungsgruppe == null)
                {
                    verwendungsgruppe = GetVerwendungsgruppen();
                }

                return verwendungsgruppe;
            }
        }

        /// <summary>
        /// Returns a new collection holding the labels of the shared cache, filling the cache first
        /// if it is still null. Adding to or removing from the copy leaves the cache untouched, and
        /// so also the salary and hour lists aligned with it.
        /// </summary>
        public static ObservableCollection<string> VerwendungsgruppeCopy
        {
            get
            {
                try
                {
                    if (verwendungsgruppe == null)
                    {
                        verwendungsgruppe = GetVerwendungsgruppen();
                    }
                    // The copy is built element by element, so its order matches the cache at the
                    // moment of the call. Inserts made afterwards through AddVerwendungsgruppe do
                    // not reach it.
                    ObservableCollection<string> erg = new ObservableCollection<string>();
                    foreach (string c in verwendungsgruppe)
                    {
                        // string.Clone returns the same string instance, and strings are
                        // immutable, so each element is the original text. Only the collection
                        // itself is new.
                        erg.Add(c.Clone().ToString());
                    }
                    return erg;
                }
                catch (System.Exception)
                {
                    // Rethrows with the original stack, so an exception raised while building or
                    // copying the list reaches the caller unchanged.
                    throw;
                }
            }
        }

        /// <summary>
        /// Salary collection built once and then shared, aligned by index with Verwendungsgruppe.
        /// For example, index 1, "VD-Höherer Dienst 1 A1/7-A1/9; A: DK IX ", pairs with 188641.
        /// </summary>
        public static ObservableCollection<decimal> VerwendungsgruppeGehalt
        {
            get
            {
                if (verwendungsgruppeGehalt == null)
                {
                    verwendungsgruppeGehalt = GetVerwendungsgruppenGehaelter();
                }

                return verwendungsgruppeGehalt;
            }
        }

        /// <summary>
        /// Hour collection built once and then shared, aligned by index with Verwendungsgruppe.
        /// Index 1 pairs with 1680, and index 24, "RS-Höherer Dienst 1 R 3, ...", pairs with 1720.
        /// </summary>
        public static ObservableCollection<int> VerwendungsgruppeLeistungsstunden
        {
            get
            {
                if (verwendungsgruppeLeistungsstunden == null)
                {
                    verwendungsgruppeLeistungsstunden = GetVerwendungsgruppenLeistungsstunden();
                }

                return verwendungsgruppeLeistungsstunden;
            }
        }

        /// <summary>
        /// Builds a new list on every access and caches nothing. Its three salaries pair by index
        /// with the three labels of VerwendungsgruppeQuickScan, so "V1" goes with 81589.95 and "V3"
        /// with 41057.82.
        /// </summary>
        public static List<decimal> VerwendungsgruppeQuickScanGehalt
        {
            get { return GetVerwendungsgruppenQuickScanGehaelter(); }
        }

        /// <summary>
        /// Builds a new three-label list on every access, aligned with
        /// VerwendungsgruppeQuickScanGehalt.
        /// </summary>
        public static List<string> VerwendungsgruppeQuickScan
        {
            get { return GetVerwendungsgruppenQuickScan(); }
        }

        /// <summary>
        /// Copies the four body names into a new List on each access, so the caller gets a plain
        /// List rather than an ObservableCollection.
        /// </summary>
        public static List<string> Koerperschaft
        {
            get { return GetKoerperschaften().ToList(); }
        }

        /// <summary>
        /// Builds a new dictionary on each access. See GetValorierungsfaktoren for its fixed
        /// contents.
        /// </summary>
        public static Dictionary<int, decimal> Valorierungsfaktoren
        {
            get { return GetValorierungsfaktoren(); }
        }

        /// <summary>
        /// Adds a custom staff group to all three shared caches at the same position, just before
        /// the last entry. This keeps the special "sonstige..." entry at the end and keeps label i
        /// matched with salary i and hours i. Example: with n entries and the special string at
        /// index n-1, the new label, salary and hours all go to index n-1, and the special entry
        /// moves to index n in each list.
        /// </summary>
        public static void AddVerwendungsgruppe(string bezeichnung, decimal gehalt, int leistungsstunden)
        {
            // An empty name leaves all lists unchanged. Null is not equal to "", so null is
            // inserted like any other value, and whitespace-only names also pass this check.
            if (bezeichnung == "")
            {
                return;
            }

            // The index comes from the label list alone, so the salary and hour lists must have
            // the same length for the three inserts to land on matching rows. If the label list
            // were emptied, the index would be -1 and Insert would throw
            // ArgumentOutOfRangeException before any list changed.
            int index = Verwendungsgruppe.Count - 1;
            Verwendungsgruppe.Insert(index, bezeichnung);
            // Each property fills its own cache on first use, so these inserts also work when only
            // the labels had been read before.
            VerwendungsgruppeGehalt.Insert(index, gehalt);
            VerwendungsgruppeLeistungsstunden.Insert(index, leistungsstunden);
        }

        /// <summary>
        /// Builds the asset type labels as a three-level outline, marked only by leading spaces:
        /// top-level groups have no indent, subgroups two spaces and detailed types four. Group
        /// lines are ordinary entries, so they also take up positions in the useful-life list. Some
        /// labels end in a space, which exact string comparisons must include. Each call returns a
        /// new collection.
        /// </summary>
        public static ObservableCollection<string> GetAnschaffungstypen()
        {
            List<string> lstWertebereich = new List<string>();

            lstWertebereich.AddRange(new[]
                                         {
                                             "Grundstücke, Grundstückseinrichtungen, Gebäude",
                                             "  Unbebaute Grundstücke",
                                             "    Unbebaute Grundstücke",
                                             "    Sonstige unbebaute Grundstücke",
                                             "    Unbebaute Grundstücke mit Wertverlust durch Abbau",
                                             "  Bebaute Grundstücke",
                                             "    Bebaute Grundstücke",
                                             "    Zu Sonderanlagen gehörende Grundstücke",
                                             "    Bebaute Grundstücke mit Wertverlust durch Abbau",
                                             "    Grundstücke zu Grundstückseinrichtungen",
                                             "  Parks, Grünflächen, land- und forstwirtschaftliche Grundstücke",
                                             "    Landwirtschaftlich und gärtnerisch genutzte Grundstücke",
                                             "    Forstwirtschaftlich genutzte Grundstücke",
                                             "  Straßen,- Schienen-, Flug-, Hafenanlagen, Wege, Plätze, Brücken, Tunnel, Trogbauwerke",
                                             "    Straßen-, Schienen-, Flug-, Hafenanlagen, Wege, Plätze",
                                             "    Sonstige Straßen (unbefestigte Straßen, Schotterstraßen, etc.) ",
                                             "    Tunnel, Brücken, Trogbauwerke",
                                             "    Stahlbrücken",
                                             "    Gemauerte Zäune",
                                             "    Gitterzäune",
                                             "    Bretterzäune, sonstige Umzäunungen",
                                             "  Anlagen zur Wasserver- und -entsorgung, Wasserbauten",
                                             "    Brunnen, Entwässerungsanlagen, Sickergruben und sonstige Kanalisation",
                                             "    Wasserbauten",
                                             "    Hochwasserschutzbauten",
                                             "  Gebäude und Bauten",
                                             "    Massivbauten",
                                             "    Repräsentativbauten",
                                             "  Sonstige Gebäude und Bauten",
                                             "    Garagen, Glashäuser, Magazine",
                                             "    Hütten, ortsfeste Baracken, Stallungen",
                                             "    Sonstige Bauwerke, Grundstückseinrichtungen und Sonderanlagen ",
                                             "  Anlagen im Bau Grundstücke, Grundstückseinrichtungen",
                                             "    AiB Grundstücke und Grundstückseinrichtungen",
                                             "    AiB Sonderanlagen",
                                             "  Anlagen im Bau Gebäude",
                                             "    AiB Gebäude und Bauten in Eigenregie",
                                             "    AiB Gebäude und Bauten durch Dritte",
                                             "Einrichtungsgegenstände",
                                             "  Möbel",
                                             "    Möbel",
                                             "    Sitzmöbel",
                                             "    Stilmöbel",
                                             "  Sonstige Einrichtungsgegenstände",
                                             "    Bodenbelag und Wandverkleidungen",
                                             "    Einrichtungs- und Ausstattungsgegenstände",
                                             "    Kunstgegenstände",
                                             "  Heizungen",
                                             "    Heizungsanlagen ",
                                             "    Mobile Heizgeräte ",
                                             "  Sicherheitseinrichtungen",
                                             "    Feuerbekämpfungsanlagen und -geräte",
                                             "    Rettungseinrichtungen, -mittel, Schutz- und Sicherheitseinrichtungen, Einrichtungen für Schutzräume, Alarm- und Überwachungsanlagen",
                                             "    Wasseraufbereitungsanlagen",
                                             "  Sanitäre Anlagen",
                                             "    Sanitäre Anlagen",
                                             "Fahrzeuge",
                                             "  Kraftfahrzeuge",
                                             "    Personenkraftwagen",
                                             "    Autobusse, Mehrzweckfahrzeuge und Lieferwagen, Motorräder, Lastkraftwagen, Zugmaschinen und Traktoren, Lastkraftwagenanhänger, Tieflader",
                                             "    Sonstige Beförderungsmittel",
                                             "  Wasserfahrzeuge und schwimmende Anlagen",
                                             "    Wasserfahrzeuge, schwimmende Anlagen ",
                                             "  Luftfahrzeuge",
                                             "    Luftfahrzeuge",
                                             "  Schienenfahrzeuge",
                                             "    Schienenfahrzeuge",
                                             "Maschinen und maschinelle Anlagen",
                                             "  Elektronische Maschinen ",
                                             "    Großrechensysteme, Server-, Netzwerk- und Kommunikationssysteme einschließlich der erforderlichen Komponenten ",
                                             "    Langzeitspeichersysteme ",
                                             "    Arbeitsplatzausstattung ",
                                             "    Sonstige elektronische Maschinen und Büromaschinen, Postabfertigungsmaschinen",
                                             "  Motoren und Turbinen",
                                             "    Motoren, Generatoren, Turbinen",
                                             "    Dampfmaschinen",
                                             "  Kompressoren und Pumpen (ausgenommen Mess- und Verteilerpumpen)",
                                             "    Kompressoren und Pumpen ",
                                             "  Metallbearbeitungsmaschinen",
                                             "    Metallbearbeitungsmaschinen",
                                             "  Spezialmaschinen für industrielle Zwecke",
                                             "    Spezialmaschinen für industrielle Zwecke",
                                             "  Bau-, Bergbau-, Aushub- und ähnliche Maschinen",
                                             "    Bau-, Bergbau-, Aushub- und ähnliche Maschinen",
                                             "  Landwirtschaftliche Maschinen und maschinelle Einrichtungen",
                                             "    Landwirtschaftliche Maschinen und maschinelle Einrichtungen (ausgenommen Traktoren)",
                                             "  Sonstige Maschinen und maschinelle Einrichtungen",
                                             "    Sonstige Maschinen und maschinelle Einrichtungen",
                                             "  Ausrüstungen für die Übertragung mechanischer Kraft",
                                             "    Ausrüstungen für die Übertragung mechanischer Kraft",
                                             "Geräte, Instrumente, Apparate und Werkzeuge",
                                             "  Lüftungs- und Kühleinrichtungen",
                                             "    Lüftungs- und Kühleinrichtungen ",
                                             "  Verteilungs- und Kontrolleinrichtungen für elektrische und elektronische Anlagen",
                                             "    Transformatoren und Gleichrichter (mit und ohne Schaltgeräten)",
                                             "    Schaltgeräte, Elektrische und elektronische Steuereinrichtungen für die Industrie und sonstige elektrische Verteil- und Steuerapparate",
                                             "    Galvanische Stromquellen",
                                             "  Fördergeräte für Material, Hebezüge und Aufzüge",
                                             "    Fördergeräte, Krane mit festem und beweglichem Ausleger, sonstige Transportgeräte (ausgenommen Fahrzeuge)",
                                             "    Hebezüge, Bockwinden, Winden, Haspel",
                                             "  Werkzeuge und Geräte",
                                             "    Werkzeuge und Geräte",
                                             "  Mess-, Kontroll-, Laboratoriums-, optische und andere dazugehörige Instrumente, Apparate und Ausrüstungen",
                                             "    Messgeräte und Messeinrichtungen, Physikalische Versuchs- und Kontrolleinrichtungen, Technische Instrumente, Apparate und Ausrüstungen",
                                             "    Laboratoriumsinstrumente und Apparate, Optische Apparate und Instrumente, sonstige Instrumente, Apparate und Ausrüstungen",
                                             "  Medizinische und verwandte Instrumente, Apparate und Ausrüstungen",
                                             "    Medizinische und verwandte Instrumente, Apparate und Ausrüstungen",
                                             "  Fotografische Apparate, Geräte und Ausrüstungen",
                                             "    Filmtechnische Einrichtungen, Geräte zum Entwickeln und Fertigstellen, sonstige photographische Apparate, Geräte und Ausrüstungen",
                                             "    Einrichtungen für Bilder",
                                             "  Telekommunikationseinrichtungen",
                                             "    Telefonanlagen, Elektroakustische Anlagen, Rohrposteinrichtungen, drahtlose Übertragungseinrichtungen für Ton, Bild und Schrift",
                                             "    Ultra-Kurzwellenferntastung",
                                             "  Küchen- und Haushaltsgeräte",
                                             "    Kochgeräte, Kochgeschirr und Geschirr zur Essenszubereitung und Aufbewahrung von Lebensmitteln, Küchen- und Tischbestecke ",
                                             "    Küchengeräte, verschiedene Haushaltsgeräte",
                                             "  Sonstige Betriebseinrichtungen",
                                             "    Einrichtungen für Instandhaltung bzw. Reparatur von KFZ, Waagen, Schuhreparatureinrichtungen",
                                             "    Tankanlagen",
                                             "    Container, Sonstige Betriebseinrichtungen",
                                             "Bekleidung, Spezialausrüstung, Wäsche, Bettzeug",
                                             "  Bekleidung",
                                             "    Kopfbedeckung",
                                             "    Spezialbekleidung",
                                             "    Dienstkleidung, Arbeits- und Schutzkleidung, Fußbekleidung und sonstige Bekleidung",
                                             "  Spezialausrüstung",
                                             "    Spezialausrüstung",
                                             "  Wäsche und Bettzeug",
                                             "    Wäsche und Bettzeug ",
                                             "Tierhaltung",
                                             "  Tierhaltung",
                                             "    Tiere",
                                             "Sammlungen",
                                             "  Sammlungen",
                                             "    Archive, Sammlungen, Bibliotheken, Schulbücherei ",
                                             "    Lehrmittel",
                                             "Sonstiges Inventar",
                                             "  Sonstiges Inventar",
                                             "    Sonstiges Inventar (nicht zuordenbar)",
                                             "Immaterielle Anlagen",
                                             "  Rechte",
                                             "    Befristete dingliche Rechte",
                                             "    Unbefristete dingliche Rechte",
                                             "  Lizenzen",
                                             "    Lizenzen (ausgenommen Software-Lizenzen)",
                                             "  Software",
                                             "    Software (aus Kauf oder Lizenz)",
                                             "  LAGER",
                                             "    Lager Maschinen u. masch.Anl.",
                                             "    Lager Werkzeuge",
                                             "    Lager EDV-Anlagen",
                                             "    Lager Amtsausst. u. BGA",
                                             "Rüstungsgüter",
                                             "  Rüstungsgüter",
                                             "    Gepanzerte Personentransportfahrzeuge ",
                                             "    Sonstige gepanzerte Fahrzeuge",
                                             "    Militärische LKW und Sonderfahrzeuge und Zubehör",
                                             "    Militärische Wasserfahrzeuge",
                                             "    Militärische Luftfahrzeuge – Rotor",
                                             "    Militärische Luftfahrzeuge – Fläche",
                                             "    Militärische Werkzeuge und Geräte",
                                             "    Militärische medizinische Instrumente/Apparate/Ausrüstungen",
                                             "    Militärische Führungs- und Übertragungseinrichtungen",
                                             "    Militärische Radareinrichtungen",
                                             "    Militärische Container",
                                             "    Militärische Spezialausrüstung",
                                             "    Sonstiges militärisches Inventar"
                                         });




            // The ObservableCollection constructor copies the items of the list, so the temporary
            // list is not shared with the caller.
            return new ObservableCollection<string>(lstWertebereich);
        }

        /// <summary>
        /// Returns the useful-life numbers that pair by index with GetAnschaffungstypen. For
        /// example, index 4, "    Unbebaute Grundstücke mit Wertverlust durch Abbau", pairs with
        /// -1, and index 14, "    Straßen-, Schienen-, Flug-, Hafenanlagen, Wege, Plätze", pairs
        /// with 33. Adding, removing or reordering a label without the same change here shifts
        /// every later pairing.
        /// </summary>
        public static ObservableCollection<int> GetAnschaffungstypenNutzungsdauer()
        {
            List<int> lstWertebereich = new List<int>();

            // Group lines such as index 0 and index 5 carry 0, but so do some detailed types, such
            // as index 2, "    Unbebaute Grundstücke". A value alone therefore does not tell a
            // group line from a type; the label's indentation does.
            lstWertebereich.AddRange(new[]
                                         {
                                             0, 0, 0, 0, -1, 0, 0, 0, -1, 0, 0, 0, 0, 0, 33, 10, 70, 40, 33, 20, 10, 0,
                                             33, 80, 40, 0, 80, 99, 0, 40, 20, 33, 0, 0, 0, 0, 0, 0, 0, 0, 10, 5, 10, 0,
                                             5, 10, 0, 0, 15, 10, 0, 5, 10, 10, 0, 10, 0, 0, 8, 10, 10, 0, 15, 0, 15, 0,
                                             25, 0, 0, 7, 10, 4, 8, 0, 10, 15, 0, 10, 0, 10, 0, 10, 0, 10, 0, 10, 0, 10,
                                             0, 10, 0, 0, 10, 0, 20, 15, 13, 0, 15, 10, 0, 8, 0, 12, 10, 0, 10, 0, 6, 5,
                                             0, 5, 15, 0, 5, 10, 0, 10, 20, 10, 0, 0, 5, 10, 3, 0, 10, 0, 3, 0, 0, 0, 0,
                                             0, 0, 5, 0, 0, 5, 0, 0, -1, 0, 0, -1, 0, -1, 0, 0, 0, 0, 0, 0, 0, 20, 30,
                                             20, 30, 30, 30, 20, 20, 20, 30, 20, 20, 20
                                         });


            // A new collection is returned on each call, so callers may edit it without affecting
            // later calls.
            return new ObservableCollection<int>(lstWertebereich);
        }

        /// <summary>
        /// Returns a new list of double values on each call, which callers read by position.
        /// </summary>
        public static List<double> GetBIPListe()
        {
            List<double> lstWertebereich = new List<double>();

            // The literal mixes whole and fractional numbers, so new[] infers double[] and the
            // whole numbers are widened to double.
            lstWertebereich.AddRange(new[]
                                         {
                                             234710, 245243.406250000, 259034.484375000, 274019.781250000, 282744.250000000,
                                             276151, 286396.875000000, 300712.437500000, 309901, 319145, 330744, 343154,
                                             355037, 367566, 379801.835408143, 394550.554175274, 409642.395126733,
                                             424554.358220892, 438734.005091622, 452828.889315123, 467866.501404718,
                                             484482.483539772, 502558.936575273, 521308.995862857, 540060.000442663,
                                             558651.293156184, 577398.069800993, 596919.211004297, 617832.712555478,
                                             640461.036615983, 664694.858896895, 690188.994315723, 716725.269208736,
                                             744313.083949822, 773008.767709875, 802998.683496994, 834305.300179231,
                                             867025.873503636, 901288.621008335, 937067.354286072, 974200.934647908,
                                             1012646.53851448, 1052547.16677080, 1093936.60797295, 1136950.22093407,
                                             1181738.36136684, 1228318.04529349
                                         });

            return lstWertebereich;
        }

        /// <summary>
        /// Returns the four body names in a new collection on every call. Koerperschaft copies them
        /// once more into a List.
        /// </summary>
        public static ObservableCollection<string> GetKoerperschaften()
        {
            List<string> lstWertebereich = new List<string>();

            lstWertebereich.AddRange(new[] { "Bund", "Länder", "Gemeinden", "Sozialversicherungsträger" });

            return new ObservableCollection<string>(lstWertebereich);
        }

        /// <summary>
        /// Returns a new list of double values on each call, read by position. Its first two
        /// entries are 97.427789 and 100.
        /// </summary>
        public static List<double> GetPriceConsPriv()
        {
            List<double> lstWertebereich = new List<double>();

            lstWertebereich.AddRange(new[]
                                         {
                                             97.427789, 100, 102.123219321502, 104.560687529262, 106.88853115852,
                                             107.267177300072, 109.289859191852, 113.176548953901, 115.892786128795,
                                             118.442427423629, 120.811275972101, 122.904195627213, 124.955596514246,
                                             127.024029696946, 129.416544809087, 131.779540644936, 134.16792907274,
                                             136.662674775976, 139.304813470861, 142.055203279722, 144.902456719634,
                                             147.845726019665, 150.883189625736, 153.995800274222, 157.156862852837,
                                             160.35008100772, 163.578036053837, 166.853441126947, 170.193657655571,
                                             173.612821051554, 177.115985282454, 180.695109785051, 184.337741519268,
                                             188.044200621664, 191.81995919286, 195.665011813572, 199.586508117099,
                                             203.581785812809, 207.657803379116, 211.82071265288, 216.072291111326,
                                             220.40973581702, 224.838586221243, 229.374038964432, 234.021526574432,
                                             238.787094962747, 243.661021174194
                                         });

            return lstWertebereich;
        }

        /// <summary>
        /// Returns a new list on each call. The first seven values differ, and every entry from
        /// index 7 onward is 0.437.
        /// </summary>
        public static List<double> GetSteuerrueckfluesse()
        {
            List<double> lstWertebereich = new List<double>();

            lstWertebereich.AddRange(new[]
                                         {
                                             0.446, 0.436, 0.43, 0.432, 0.442, 0.441, 0.436, 0.437, 0.437, 0.437, 0.437,
                                             0.437, 0.437, 0.437, 0.437, 0.437, 0.437, 0.437, 0.437, 0.437, 0.437, 0.437,
                                             0.437, 0.437, 0.437, 0.437, 0.437, 0.437, 0.437, 0.437, 0.437, 0.437, 0.437,
                                             0.437, 0.437, 0.437, 0.437, 0.437, 0.437, 0.437, 0.437, 0.437, 0.437, 0.437,
                                             0.437, 0.437, 0.437
                                         });

            return lstWertebereich;
        }

        public static ObservableCollection<string> GetTransfertypen()
        {
            List<string> lstWertebereich = new List<string>();

            lstWertebereich.AddRange(new[]
                                         {
                                             "Transfers an öffentliche Körperschaften und Rechtsträger",
                                             "Aufwand für Transfers an ausländische Körperschaften und Rechtsträger",
                                             "Transfers an private Haushalte", "Transfers an Unternehmen",
                                             "Sonstige Transfers\u00A0"
                                         });

            return new ObservableCollection<string>(lstWertebereich);
        }

        /// <summary>
        /// Raises the constant factor from WfaModuleBase to the power of the distance between the
        /// given year and the constant base year. For example, a factor of 1.02 gives 1.02² =
        /// 1.0404 two years after the base year, 1 for the base year itself, and the reciprocal
        /// 1/1.02 ≈ 0.9804 one year before it. Math.Pow works in double, so the result carries
        /// double rounding before the cast.
        /// </summary>
        public static decimal GetValorisierungsfaktor(int jahrDerTaetigkeit)
        {
            // The explicit double-to-decimal cast throws OverflowException when Math.Pow returns
            // NaN, infinity or a value beyond decimal's range. Values too small for decimal's
            // precision become 0.
            return (decimal)System.Math.Pow(WfaModuleBase.Util.ConstantValues.Valorisierungsfaktor, jahrDerTaetigkeit - WfaModuleBase.Util.ConstantValues.Valorisierungsbasisjahr);
        }

        /// <summary>
        /// Builds a new dictionary with one entry per year from 2012 to 2040 inclusive, each with
        /// the value 1. It does not draw on GetValorisierungsfaktor or the module constants.
        /// Reading a year outside that range through the indexer throws KeyNotFoundException, which
        /// TryGetValue avoids.
        /// </summary>
        public static Dictionary<int, decimal> GetValorierungsfaktoren()
        {
            Dictionary<int, decimal> lstWertebereich = new Dictionary<int, decimal>();

            // The condition i < 2041 makes 2040 the last key, giving 29 entries.
            for (int i = 2012; i < 2041; i++)
            {
                lstWertebereich.Add(i, 1);
            }

            return lstWertebereich;
        }


        /// <summary>
        /// Returns a new list of double values on each call, read by position. Whole and fractional
        /// literals are mixed, so they are inferred as double.
        /// </summary>
        public static List<double> GetVerschuldungsliste()
        {
            List<double> lstWertebereich = new List<double>();

            lstWertebereich.AddRange(new[]
                                         {
                                             151870, 157428.542, 161392.825, 165023.731, 180475.176, 191069.327,
                                             206086.714, 217781.556, 227431, 234987, 241563, 244526, 246119, 246362,
                                             251563.769441248, 252008.524578677, 252014.188367267,
                                             252090.203766542, 253095.876190277, 255454.132827349,
                                             259235.778310990, 264051.397892690, 269685.830387224,
                                             276190.536998681, 283815.460385162, 292932.435576429,
                                             303744.414976917, 316483.861484666, 330818.953139763,
                                             346559.017467814, 363509.020933688, 381533.347186960,
                                             400349.839880764, 419974.196926471, 441011.448150369,
                                             462706.761674204, 485229.759537859, 508489.207032240,
                                             532370.851595048, 556586.691154541, 581410.761488301,
                                             606846.574490580, 633008.399632935, 659954.671121736,
                                             687739.911874447, 716319.137669073, 745595.741187709
                                         });

            return lstWertebereich;
        }

        /// <summary>
        /// Builds the staff group labels once and stores them in the shared field. Later calls
        /// return that same instance, including any entries inserted by AddVerwendungsgruppe,
        /// rather than a new list. The Verwendungsgruppe and VerwendungsgruppeCopy properties both
        /// go through here.
        /// </summary>
        public static ObservableCollection<string> GetVerwendungsgruppen()
        {
            // The early return stops a second call from replacing the cached instance. Replacing
            // it would drop inserted entries and leave views bound to the old collection out of
            // step with the salary and hour caches.
            if (verwendungsgruppe != null)
            {
                return verwendungsgruppe;
            }
            List<string> lstWertebereich = new List<string>();

            // Rows without codes, such as "Allgemeine Verwaltung", "Sonderverträge", "Lehrer" and
            // "Militärdienst", carry 0 in both the salary and the hour list. Any edit here must
            // therefore be made at the same index in all three arrays.
            // VerwendungsgruppeSpecialString is placed last, which AddVerwendungsgruppe depends
            // on.
            lstWertebereich.AddRange(new[]
                                         {
                                             "Allgemeine Verwaltung",
                                             "VD-Höherer Dienst 1 A1/7-A1/9; A: DK IX ",
                                             "VD-Höherer Dienst 2 A1/5-A1/6; A: DK VI-VIII; PF 1/S",
                                             "VD-Höherer Dienst 3 A1/GL-A1/4; A: DK III-V; PF 1",
                                             "VD-Gehob. Dienst 1 A2/7-A2/8; B: DK VII; PF 2/S",
                                             "VD-Gehob. Dienst 2 A2/5-A2/6; B: DK V-VI; PF 2/1-2",
                                             "VD-Gehob. Dienst 3 A2/GL-A2/4; B: DK III-IV; PF 2/3 und 3b; PF 3",
                                             "VD-Fachdienst A3; C; P1; PF 4-PF 5",
                                             "VD-Sonst.Dienste  A4-A7; D, E; P2-P5; PF 6",
                                             "VB-VD-Höh. Dienst 1 v1/5-v1/7",
                                             "VB-VD-Höh. Dienst 2 v1/4",
                                             "VB-VD-Höh. Dienst 3 v1/1-v1/3; a",
                                             "VB-VD-Gehob. Dienst 1 v2/5-v2/6",
                                             "VB-VD-Gehob. Dienst 2 v2/4",
                                             "VB-VD-Gehob. Dienst 3 v2/1-v2/3; b",
                                             "VB-VD-Fachdienst v3; c; h1, p1",
                                             "VB-VD-Sonst.Dienste v4-v5, d, e; h2-h5, p2-p5; ORGSTA",
                                             "Sonderverträge",
                                             "VB-A-Höh. Dienst 2 SV 1",
                                             "VB-A-Höh. Dienst 3 SV 2",
                                             "VB-A-Gehob. Dienst 1 SV 3",
                                             "VB-A-Gehob. Dienst 3 SV 4, SV 5",
                                             "VB-A-Fachdienst SV 6, SV 7",
                                             "Richter / Staatsanwälte",
                                             "RS-Höherer Dienst 1 R 3, St 3; R III, Sta III; Richter d.OGH; FG-RI, FG-STA",
                                             "RS-Höh. Dienst 2 R 2, St 2; R II, Sta II; Richter d.OLG; Oberstaatsanw.",
                                             "RS-Höh. Dienst 3 R 1a, R 1b, St 1; Ri I, Sta I; Richter d.BG/GH1; Staatsanw.",
                                             "S-RS-Höh. Dienst 3 Richteramtsanw",
                                             "Lehrer",
                                             "LS-Höh. Dienst 1 FI1, L1-§71, SI1, S1, ",
                                             "LS-Höh. Dienst 2 LPA, L1-Direktor",
                                             "LS-Höh. Dienst 3 L1/übrige",
                                             "LS-Gehob. Dienst 1 SI2, FI2, S2, L2A2-§71, L2B1-§71, L2A2/Direktor, FI2-L1, FI2-L2A2, FI2-L2A1",
                                             "LS-Gehob. Dienst 2 L2A1, L2A2/übrige",
                                             "LS-Gehob. Dienst 3 L2B1, L2B2",
                                             "VB-LS-Höh. Dienst 1 FI1, l1-§71, SI1",
                                             "VB-LS-Höh. Dienst 2 lpa, l1-Direktor",
                                             "VB-LS-Höh. Dienst 3 l1/übrige, LP/PD",
                                             "VB-LS-Gehob.Dienst 2 l2a1, l2a2",
                                             "VB-LS-Gehob. Dienst 3 l2b1, l2b2",
                                             "VB-LS-Fachdienst l3",
                                             "Exekutivdienst",
                                             "ED-Gehob. Dienst 1 E1/7-E1/11; W 1",
                                             "ED-Gehob. Dienst 2 E1/3-E1/6",
                                             "ED-Gehob. Dienst 3 E1/GL-E1/2",
                                             "ED-Fachdienst E2a; W 2",
                                             "ED-Sonst.Dienste  E2b, E2c",
                                             "VB-ED-Sonst.Dienste  VB-Wachdienst, SV/Aspirant",
                                             "Militärdienst",
                                             "MD-Höh. Dienst 1 M BO 1/7-M BO 1/9; H1: DK IX",
                                             "MD-Höh. Dienst 2 M BO 1/5-M BO 1/6; M ZO 1/5-M ZO 1/6; H1: DK V-VIII",
                                             "MD-Höh. Dienst 3 M BO 1/GL- M BO 1/4; M ZO 1/GL-M ZO 1/4; H1: DK III-IV",
                                             "MD-Gehob. Dienst 1 M BO 2/7-M BO 2/9; M ZO 2/7-M ZO 2/9; H2: DK VII-VIII",
                                             "MD-Gehob. Dienst 2 M BO 2/5-M BO 2/6; M ZO 2/5-M ZO 2/6; H2: DK V-VI",
                                             "MD-Gehob. Dienst 3 M BO 2/GL-M BO 2/4; M ZO 2/GL-M ZO 2/4; H2: DK III-IV",
                                             "MD-Fachdienst M BUO; M ZUO; UO-C; UO-P1",
                                             "MD-Sonst.Dienste M ZCh; UO-D; UO-P2 bis UO-P3",
                                             "VB-MD-Höh. Dienst 2 MD/MP/GL - MD/MP/2",
                                             "VB-MD-Fachdienst VB I/UO-c, VB II/UO-p1, KIOP",
                                             "VB-MD-Sonst.Dienste VB I/UO-d u. e, VB II/UO p2-p5",
                                             "VB-MD-Militärarzt 1 SV/MilArzt/Facharzt",
                                             "VB-MD-Militärarzt 2 SV/MilArzt/prakt. Arzt",
                                             "Krankenpflegedienst",
                                             "KD-Gehob. Dienst 3 K 1, K 2",
                                             "KD-Fachdienst K 3, K 4, K 5",
                                             "KD-Sonst.Dienste  K 6",
                                             "VB-KD-Gehob. Dienst 3 k 1, k 2",
                                             "VB-KD-Fachdienst k 3, k 4, k 5",
                                             "VB-KD-Sonst. Dienst k 6",VerwendungsgruppeSpecialString
                                         });

            // The field is assigned only after the whole list is built, so the cache never holds a
            // partial list.
            verwendungsgruppe = new ObservableCollection<string>(lstWertebereich);
            return verwendungsgruppe;
        }

        /// <summary>
        /// Uses the same build-once pattern as GetVerwendungsgruppen for the salaries, aligned by
        /// index with the labels. For example, index 25, "RS-Höh. Dienst 2 R 2, ...", pairs with
        /// 140964, and index 23, "Richter / Staatsanwälte", pairs with 0.
        /// </summary>
        public static ObservableCollection<decimal> GetVerwendungsgruppenGehaelter()
        {
            // Returning the existing instance keeps salaries inserted by AddVerwendungsgruppe and
            // keeps this list the same length as the label cache.
            if (verwendungsgruppeGehalt != null)
            {
                return verwendungsgruppeGehalt;
            }

            List<decimal> lstWertebereich = new List<decimal>();

            // The type is named explicitly because the literals are whole numbers. A bare new[]
            // would infer int[], which AddRange on List<decimal> does not accept; stating decimal
            // converts each literal when the code compiles.
            lstWertebereich.AddRange(new decimal[]
                                         {
                                             0, 188641, 143307, 117522, 99760, 90088, 79833, 58995, 45118, 155296, 108706,
                                             78649, 74245, 65117, 55143, 46459, 38387, 0, 124895, 103934, 83201, 73101,
                                             55494, 0, 177714, 140964, 114779, 45631, 0, 126957, 121932, 103543, 113084,
                                             89047, 68467, 100484, 93047, 77757, 74092, 52425, 41894, 0, 121044, 112302,
                                             79946, 77389, 63101, 39196, 0, 182452, 149604, 126008, 109379, 97214, 75927,
                                             60040, 42852, 140488, 51899, 73177, 172061, 144651, 0, 76596, 68572, 49087,
                                             64475, 61362, 48666, 0
                                         });
            // The field is assigned only after the list is complete, matching the label cache's
            // first fill.
            verwendungsgruppeGehalt = new ObservableCollection<decimal>(lstWertebereich);
            return verwendungsgruppeGehalt;
        }

        /// <summary>
        /// Uses the same build-once pattern for the hour figures, aligned by index with the labels
        /// and salaries.
        /// </summary>
        public static ObservableCollection<int> GetVerwendungsgruppenLeistungsstunden()
        {
            if (verwendungsgruppeLeistungsstunden != null)
            {
                return verwendungsgruppeLeistungsstunden;
            }
            List<int> lstWertebereich = new List<int>();

            // For example, index 49, "MD-Höh. Dienst 1 ...", pairs with 1720, while index 48,
            // "Militärdienst", pairs with 0, just as its salary does.
            lstWertebereich.AddRange(new[]
                                         {
                                             0, 1680, 1680, 1680, 1680, 1680, 1680, 1680, 1680, 1680, 1680, 1680, 1680,
                                             1680, 1680, 1680, 1680, 0, 1680, 1680, 1680, 1680, 1680, 0, 1720, 1720, 1720,
                                             1680, 0, 1680, 1680, 1680, 1680, 1680, 1680, 1680, 1680, 1680, 1680, 1680,
                                             1680, 0, 1680, 1680, 1680, 1680, 1680, 1680, 0, 1720, 1720, 1720, 1720, 1720,
                                             1720, 1720, 1720, 1720, 1720, 1720, 1720, 1720, 0, 1680, 1680, 1680, 1680,
                                             1680, 1680, 0
                                         });



            // The field is assigned only after the full list is built. Later calls return this
            // instance with any inserted rows.
            verwendungsgruppeLeistungsstunden = new ObservableCollection<int>(lstWertebereich);
            return verwendungsgruppeLeistungsstunden;
        }

        /// <summary>
        /// Returns three short labels in a new list on each call, read together with
        /// GetVerwendungsgruppenQuickScanGehaelter by position.
        /// </summary>
        public static List<string> GetVerwendungsgruppenQuickScan()
        {
            List<string> lstWertebereich = new List<string>();

            lstWertebereich.AddRange(new[] { "V1", "V2", "V3" });

            return lstWertebereich;
        }

        /// <summary>
        /// Returns three salaries in a new list on each call. Index i belongs to the label at index
        /// i of GetVerwendungsgruppenQuickScan.
        /// </summary>
        public static List<decimal> GetVerwendungsgruppenQuickScanGehaelter()
        {
            List<decimal> lstWertebereich = new List<decimal>();

            // The m suffix makes these decimal literals, so new[] infers decimal[] without naming
            // the type.
            lstWertebereich.AddRange(new[] { 81589.95m, 58217.98m, 41057.82m });

            return lstWertebereich;
        }

        /// <summary>
        /// Returns a new list of fractional double values on each call, read by position like the
        /// other numeric series here.
        /// </summary>
        public static List<double> GetZinssatzliste()
        {
            List<double> lstWertebereich = new List<double>();

            lstWertebereich.AddRange(new[]
                                         {
                                             0.02470, 0.02973333, 0.036375, 0.04273334, 0.04099167, 0.03280,
                                             0.02474167, 0.02632500, 0.02882500, 0.031325000, 0.033825000,
                                             0.036325000, 0.038825000, 0.041325000, 0.0433745653036632,
                                             0.0450774276126224, 0.0453174705825698, 0.0441463851789263,
                                             0.0418043731936952, 0.0397371382226523, 0.0396448416662546,
                                             0.0412834753239195, 0.0432649589781044, 0.044130835613682,
                                             0.0434836627720318, 0.0420912627792444, 0.0409258394958704,
                                             0.0406281527529983, 0.0413429024239213, 0.0427032537200211,
                                             0.0440551736949943, 0.0448885890835783, 0.0451822617765953,
                                             0.0452481465927705, 0.0452988954342436, 0.045445658193772,
                                             0.0456545058828356, 0.0458578722176479, 0.0461130688306032,
                                             0.0463431718321618, 0.0463960201887949, 0.0462836776705441,
                                             0.0461753989070048, 0.0461077591087526, 0.0460681665725297,
                                             0.0461018924297593, 0.0461481789904876
                                         });

            return lstWertebereich;
        }
    }
}
