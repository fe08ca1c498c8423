/*
 * Builds a per-year snapshot of a finance model for rendering: the constructor takes a year offset
 * and copies the matching figures out of two scopes, LaufendeAuswirkungen into the Lfd fields and
 * Projekt into the Proj fields. Each scope is read only when the offset lies inside that scope's
 * Dauer and its exists flag is set. Per-year categories (Transferaufwand, Werkleistungen,
 * Personalaufwand, BetrieblicherSachaufwand, EoVT) are picked by index from Jahre, and a
 * representative-year setting forces index 0. Investitionen and Sonstige are instead scanned
 * across all columns and matched to the calendar year, producing rows in DataTables for
 * Ergebnishaushalt and Finanzierungshaushalt. One set of local lists and working variables is
 * shared by both passes, so the order of reset and restore steps between them matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Lanvarex.Wfa.Modules.Finanzen.Rendering
{
    /// <summary>
    /// Every field is written only by the constructor and is public for reading; after construction
    /// the item arrays are never null, though they may be empty.
    /// </summary>
    public class Jahr
    {

        /// <summary>
        /// Calendar year of this snapshot, LaufendesFinanzjahr plus the offset passed to the
        /// constructor; Investitionen and Sonstige rows are kept only when a column caption parses
        /// to this value.
        /// </summary>
        public int Year;

        /// <summary>
        /// Stays 0 when the running scope is skipped, when Transferaufwand is not checked, or when
        /// no CurrencySumElement with the expected ID appears in the chosen year.
        /// </summary>
        public Double SummeTransferaufwandLfdEH = 0;
        /// <summary>
        /// Only children whose runtime type is exactly Transferaufwand are collected, because the
        /// comparison uses GetType() == typeof(...), not an is-check; subclasses would be left out.
        /// </summary>
        public Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand.Transferaufwand[] TransferaufwandLfd;

        /// <summary>
        /// Filled from SummePersonalaufwendungenEH of the Personalaufwand year, whereas
        /// SummePersonalaufwandLfdEH below comes from SummeErgebnisEH; the two names do not match
        /// their sources one to one.
        /// </summary>
        public Double SummePbbsaAufwendungenLfdEH = 0;
        public Double SummePersonalaufwandLfdEH = 0;
        /// <summary>
        /// These three arrays split the Personalaufwand year's AegItems by exact runtime type:
        /// Fallzahl items go here, Mitarbeiter items to PersonTaetigkeit1Lfd, and Vbae items to
        /// PersonTaetigkeit2Lfd.
        /// </summary>
        public Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl[] PersonLeistungLfd;
        public Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandMitarbeiter[] PersonTaetigkeit1Lfd;
        public Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandVbae[] PersonTaetigkeit2Lfd;

        public Double SummeWerkleistungLfdEH = 0;
        public Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen.Werkleistung[] WerkleistungLfd;

        public Double SummeBetrieblicherSachaufwandLfdEH = 0;
        public Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand.Aufwand[] BetrieblicherSachaufwandLfd;

        public Double SummeErtraegeLfdEH = 0;
        public Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.EoVT.Ertrag[] ErtragLfd;

        /// <summary>
        /// Eh tables have the columns Bezeichnung, Beschreibung, Korperschaft, Ertrag, Aufwand; Fh
        /// tables have the same first three columns followed by Einzahlung and Auszahlung. Rows are
        /// only added for the matching calendar year.
        /// </summary>
        public DataTable InvestitionenLfdEh;
        public DataTable InvestitionenLfdFh;
        public DataTable SonstigesLfdEh;
        public DataTable SonstigesLfdFh;

        /// <summary>
        /// The Proj sums have no initializer, but as fields they start at 0 and keep that value
        /// when the project pass is skipped or finds nothing.
        /// </summary>
        public Double SummeTransferaufwandProjEH;
        public Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand.Transferaufwand[] TransferaufwandProj;

        public Double SummePbbsaAufwendungenProjEH;
        public Double SummePersonalaufwandProjEH;
        public Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl[] PersonLeistungProj;
        public Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandMitarbeiter[] PersonTaetigkeit1Proj;
        public Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandVbae[] PersonTaetigkeit2Proj;

        public Double SummeWerkleistungProjEH;
        public Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen.Werkleistung[] WerkleistungProj;

        public Double SummeBetrieblicherSachaufwandProjEH;
        public Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand.Aufwand[] BetrieblicherSachaufwandProj;

        public Double SummeErtraegeProjEH;
        public Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.EoVT.Ertrag[] ErtragProj;

        public DataTable InvestitionenProjEh;
        public DataTable InvestitionenProjFh;
        public DataTable SonstigesProjEh;
        public DataTable SonstigesProjFh;

        /// <summary>
        /// nummer is an offset from LaufendesFinanzjahr and is used both to compute Year and to
        /// index the Jahre collections of each scope.
        /// </summary>
        public Jahr(int nummer, Lanvarex.Wfa.Modules.Finanzen.Models.FinanzenModel finanzModel)
        {
            // Kept because the running pass may overwrite nummer with 0 for a representative year;
            // the project pass must start again from the caller's offset.
            int originalNummer = nummer;
            // Example: LaufendesFinanzjahr 2024 and nummer 2 give Year 2026, regardless of any
            // representative-year reset applied later.
            this.Year = finanzModel.LaufendesFinanzjahr + nummer;

            // Schema for the Ergebnishaushalt tables is built once here and then cloned for the
            // other three Eh tables.
            InvestitionenLfdEh = new DataTable();
            InvestitionenLfdEh.Columns.Add("Bezeichnung", typeof(string));
            InvestitionenLfdEh.Columns.Add("Beschreibung", typeof(string));
            InvestitionenLfdEh.Columns.Add("Korperschaft", typeof(string));
            InvestitionenLfdEh.Columns.Add("Ertrag", typeof(double));
            InvestitionenLfdEh.Columns.Add("Aufwand", typeof(double));

            // Copy takes both schema and rows, but the source is still empty here, so each clone
            // is a separate, empty table with the same five columns. Adding rows to one does not
            // affect the others.
            SonstigesLfdEh = InvestitionenLfdEh.Copy();
            SonstigesProjEh = InvestitionenLfdEh.Copy();
            InvestitionenProjEh = InvestitionenLfdEh.Copy();

            // Finanzierungshaushalt schema differs from the Eh one only in the last two columns,
            // Einzahlung and Auszahlung, both typed as double.
            InvestitionenLfdFh = new DataTable();
            InvestitionenLfdFh.Columns.Add("Bezeichnung", typeof(string));
            InvestitionenLfdFh.Columns.Add("Beschreibung", typeof(string));
            InvestitionenLfdFh.Columns.Add("Korperschaft", typeof(string));
            InvestitionenLfdFh.Columns.Add("Einzahlung", typeof(double));
            InvestitionenLfdFh.Columns.Add("Auszahlung", typeof(double));

            // Cloned while InvestitionenLfdFh is still empty, so the three copies start with no
            // rows.
            SonstigesLfdFh = InvestitionenLfdFh.Copy();
            SonstigesProjFh = InvestitionenLfdFh.Copy();
            InvestitionenProjFh = InvestitionenLfdFh.Copy();

            // These local lists collect items during the running pass. They are then converted to
            // the Lfd arrays and replaced with new lists so that the project pass can reuse the
            // same variable names.
            List<Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand.Transferaufwand> transferaufwandLfd = new List<Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand.Transferaufwand>();
            List<Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl> personLeistungLfd = new List<Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl>();
            List<Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandMitarbeiter> personTaetigkeit1Lfd = new List<Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandMitarbeiter>();
            List<Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandVbae> personTaetigkeit2Lfd = new List<Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandVbae>();
            List<Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen.Werkleistung> werkleistungLfd = new List<Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen.Werkleistung>();
            List<Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand.Aufwand> betrieblicherSachaufwandLfd = new List<Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand.Aufwand>();
            List<Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.EoVT.Ertrag> ertragLfd = new List<Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.EoVT.Ertrag>();

            // Declared once and reused by every loop below; each use assigns them before reading,
            // so no value leaks from one element to the next.
            DataRow newRow;
            Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen.Investition investitionElement;
            int tmpAuswirkungsDauer;

            // The running scope is read only when the offset is smaller than its Dauer and the
            // scope exists. Example: Dauer 3 accepts offsets 0, 1 and 2, while offset 3 leaves
            // every Lfd field at its default.
            if (nummer < finanzModel.LaufendeAuswirkungen.Dauer
                && finanzModel.ProjektLaufendeAuswirkungenExist.LaufendeAuswirkungenExists)
            {

                // The value is compared after ToString and ToUpper, so any letter case of "yes"
                // matches. When it matches, every offset reads the data of Jahre[0], so all years
                // show the same per-year figures.
                if (finanzModel.LaufendeAuswirkungen.RepraesentativesJahr.ToString().ToUpper() == "YES")
                {
                    nummer = 0;
                }


                // Each category is read only if its checkbox in AegAuswahlListe is set; an
                // unchecked category leaves its list empty and its sum at 0.
                if (finanzModel.LaufendeAuswirkungen.AegAuswahlListe.TransferaufwandIsChecked)
                {
                    // Jahre[nummer] must exist for every offset below Dauer, or indexing will
                    // throw.
                    foreach (var element in finanzModel.LaufendeAuswirkungen.Transferaufwand.Jahre[nummer].Children)
                    {
                        if (element.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand.Transferaufwand))
                        {
                            transferaufwandLfd.Add((Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand.Transferaufwand)element);
                        }
                        // The total is taken from the CurrencySumElement with this ID. If several
                        // children carry the ID, the last one wins because each match overwrites
                        // the field.
                        if (element.GetType() == typeof(Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.CurrencySumElement))
                        {
                            if (element.ID == "SummeAufwendungenImErgebnishaushalt")
                            {
                                this.SummeTransferaufwandLfdEH = Lanvarex.Wfa.RenderDocx.DocxBodyElements.ObjToDouble(element.Value);
                            }
                        }
                    }


                }
                // Same pattern as Transferaufwand: exact-type items go to the list, and the sum
                // comes from the CurrencySumElement with the Ergebnishaushalt ID.
                if (finanzModel.LaufendeAuswirkungen.AegAuswahlListe.WerkleistungenIsChecked)
                {
                    foreach (var element in finanzModel.LaufendeAuswirkungen.Werkleistungen.Jahre[nummer].Children)
                    {
                        if (element.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen.Werkleistung))
                        {
                            werkleistungLfd.Add((Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen.Werkleistung)element);
                        }
                        if (element.GetType() == typeof(Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.CurrencySumElement))
                        {
                            if (element.ID == "SummeAufwendungenImErgebnishaushalt")
                            {
                                this.SummeWerkleistungLfdEH = Lanvarex.Wfa.RenderDocx.DocxBodyElements.ObjToDouble(element.Value);
                            }
                        }
                    }


                }
                // Personalaufwand years expose their entries through AegItems rather than
                // Children, and their totals are properties on the year object, not child
                // elements.
                if (finanzModel.LaufendeAuswirkungen.AegAuswahlListe.PersonalaufwandIsChecked)
                {
                    foreach (var element in finanzModel.LaufendeAuswirkungen.Personalaufwand.Jahre[nummer].AegItems)
                    {
                        // The three type checks are independent ifs; an item whose type matches
                        // none of them is silently ignored.
                        if (element.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl))
                        {
                            Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl item = (Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl)element;
                            personLeistungLfd.Add(item);
                        }
                        if (element.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandMitarbeiter))
                        {
                            personTaetigkeit1Lfd.Add((Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandMitarbeiter)element);
                        }
                        if (element.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandVbae))
                        {
                            personTaetigkeit2Lfd.Add((Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandVbae)element);
                        }
                    }
                    // The year entry is cast to PersonalaufwandNeu.Jahr to reach its totals; an
                    // entry of any other type would throw InvalidCastException here. The converted
                    // value is passed through ObjToDouble a second time before it is stored.
                    this.SummePersonalaufwandLfdEH = Lanvarex.Wfa.RenderDocx.DocxBodyElements.ObjToDouble(Lanvarex.Wfa.RenderDocx.DocxBodyElements.ObjToDouble(((Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.Jahr)finanzModel.LaufendeAuswirkungen.Personalaufwand.Jahre[nummer]).SummeErgebnisEH));

                    this.SummePbbsaAufwendungenLfdEH = Lanvarex.Wfa.RenderDocx.DocxBodyElements.ObjToDouble(((Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.Jahr)finanzModel.LaufendeAuswirkungen.Personalaufwand.Jahre[nummer]).SummePersonalaufwendungenEH);
                }
                // Unlike Transferaufwand and Werkleistungen, the sum below is matched by ID alone,
                // without a type check, so any child type that carries that ID supplies the total.
                if (finanzModel.LaufendeAuswirkungen.AegAuswahlListe.BetrieblicherSachaufwandIsChecked)
                {
                    foreach (var element in finanzModel.LaufendeAuswirkungen.BetrieblicherSachaufwand.Jahre[nummer].Children)
                    {
                        if (element.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand.Aufwand))
                        {
                            betrieblicherSachaufwandLfd.Add((Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand.Aufwand)element);
                        }
                        if (element.ID == "SummeAufwendungenImErgebnishaushalt")
                        {
                            this.SummeBetrieblicherSachaufwandLfdEH = Lanvarex.Wfa.RenderDocx.DocxBodyElements.ObjToDouble(element.Value);
                        }
                    }


                }
                // EoVT uses a different ID for its total, SummeErtraegeImErgebnishaushalt, and,
                // like the previous block, matches it without checking the element type.
                if (finanzModel.LaufendeAuswirkungen.AegAuswahlListe.EoVTIsChecked)
                {
                    foreach (var element in finanzModel.LaufendeAuswirkungen.EoVT.Jahre[nummer].Children)
                    {
                        if (element.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.EoVT.Ertrag))
                        {
                            ertragLfd.Add((Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.EoVT.Ertrag)element);
                        }
                        if (element.ID == "SummeErtraegeImErgebnishaushalt")
                        {
                            this.SummeErtraegeLfdEH = Lanvarex.Wfa.RenderDocx.DocxBodyElements.ObjToDouble(element.Value);
                        }
                    }


                }
                // Investitionen are not stored per year. Every Investition child is scanned, and
                // its rows are kept when a column caption equals Year, so the representative-year
                // reset of nummer has no effect here.
                if (finanzModel.LaufendeAuswirkungen.AegAuswahlListe.InvestitionenIsChecked)
                {
                    foreach (var element in finanzModel.LaufendeAuswirkungen.Investitionen.Children)
                    {
                        if (element.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen.Investition))
                        {
                            // Reset for each element so that a missing field yields an empty
                            // string instead of a value taken from the previous element.
                            string Bezeichnung = "";
                            string Beschreibung = "";
                            string Korperschaft = "";
                            // The scan length comes from the running scope's Dauer, not from the
                            // number of columns; each Investition must have at least Dauer columns
                            // and Data entries, or indexing will throw.
                            tmpAuswirkungsDauer = finanzModel.LaufendeAuswirkungen.Dauer;
                            investitionElement = (Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen.Investition)element;

                            // Picks out three text fields by ID. The organisational unit stored
                            // under Oe_Id ends up in the Korperschaft column, and if an ID
                            // repeats, the last value wins.
                            foreach (var item in investitionElement.Children)
                            {
                                if (item.ID == "Bezeichnung")
                                {
                                    Bezeichnung = item.Value;
                                }
                                if (item.ID == "Beschreibung")
                                {
                                    Beschreibung = item.Value;
                                }
                                if (item.ID == "Oe_Id")
                                {
                                    Korperschaft = item.Value;
                                }
                            }

                            // Example: captions "2024", "2025", "2026" with Dauer 3 and Year 2025
                            // match only at i = 1, giving one row. int.Parse throws
                            // FormatException if a caption is not a plain integer.
                            for (int i = 0; i < tmpAuswirkungsDauer; i++)
                            {
                                if (int.Parse(investitionElement.Ergebnishaushalt.Columns[i].Caption) == this.Year)
                                {
                                    // Values are set by position, so indices 0 to 4 must follow
                                    // the column order defined at the top of the constructor: the
                                    // three texts, then the increase amount, then the decrease
                                    // amount.
                                    newRow = InvestitionenLfdEh.NewRow();
                                    newRow[0] = Bezeichnung;
                                    newRow[1] = Beschreibung;
                                    newRow[2] = Korperschaft;
                                    newRow[3] = investitionElement.Ergebnishaushalt.Data[i].ErhoehungsBetrag;
                                    newRow[4] = investitionElement.Ergebnishaushalt.Data[i].VerringerungsBetrag;
                                    InvestitionenLfdEh.Rows.Add(newRow);
                                }
                            }

                            // The same year match is run separately against the
                            // Finanzierungshaushalt columns, so an element can add a row to the Eh
                            // table, the Fh table, both or neither.
                            for (int i = 0; i < tmpAuswirkungsDauer; i++)
                            {
                                if (int.Parse(investitionElement.Finanzierungshaushalt.Columns[i].Caption) == this.Year)
                                {
                                    newRow = InvestitionenLfdFh.NewRow();
                                    newRow[0] = Bezeichnung;
                                    newRow[1] = Beschreibung;
                                    newRow[2] = Korperschaft;
                                    newRow[3] = investitionElement.Finanzierungshaushalt.Data[i].ErhoehungsBetrag;
                                    newRow[4] = investitionElement.Finanzierungshaushalt.Data[i].VerringerungsBetrag;
                                    InvestitionenLfdFh.Rows.Add(newRow);
                                }
                            }


                        }
                    }


                }
                // Sonstige are handled exactly like Investitionen, but with
                // SonstigerAufwandOderErtrag elements and the Sonstiges tables as targets.
                if (finanzModel.LaufendeAuswirkungen.AegAuswahlListe.SonstigeIsChecked)
                {
                    foreach (var element in finanzModel.LaufendeAuswirkungen.Sonstige.Children)
                    {
                        if (element.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige.SonstigerAufwandOderErtrag))
                        {
                            string Bezeichnung = "";
                            string Beschreibung = "";
                            string Korperschaft = "";

                            Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige.SonstigerAufwandOderErtrag sonstigesElement = (Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige.SonstigerAufwandOderErtrag)element;
                            // The running Dauer again bounds the column scan, so each element's
                            // Ergebnishaushalt and Finanzierungshaushalt must hold at least that
                            // many columns and data entries.
                            tmpAuswirkungsDauer = finanzModel.LaufendeAuswirkungen.Dauer;
                            foreach (var item in sonstigesElement.Children)
                            {
                                if (item.ID == "Bezeichnung")
                                {
                                    Bezeichnung = item.Value;
                                }
                                if (item.ID == "Beschreibung")
                                {
                                    Beschreibung = item.Value;
                                }
                                if (item.ID == "Oe_Id")
                                {
                                    Korperschaft = item.Value;
                                }
                            }

                            // Rows are added only for the column whose caption parses to Year;
                            // Data[i] is read at the same index as Columns[i], so the two must
                            // stay aligned.
                            for (int i = 0; i < tmpAuswirkungsDauer; i++)
                            {
                                if (int.Parse(sonstigesElement.Ergebnishaushalt.Columns[i].Caption) == this.Year)
                                {
                                    newRow = SonstigesLfdEh.NewRow();
                                    newRow[0] = Bezeichnung;
                                    newRow[1] = Beschreibung;
                                    newRow[2] = Korperschaft;
                                    newRow[3] = sonstigesElement.Ergebnishaushalt.Data[i].ErhoehungsBetrag;
                                    newRow[4] = sonstigesElement.Ergebnishaushalt.Data[i].VerringerungsBetrag;
                                    SonstigesLfdEh.Rows.Add(newRow);
                                }
                            }

                            // The Finanzierungshaushalt scan fills SonstigesLfdFh independently of
                            // the Ergebnishaushalt scan above.
                            for (int i = 0; i < tmpAuswirkungsDauer; i++)
                            {
                                if (int.Parse(sonstigesElement.Finanzierungshaushalt.Columns[i].Caption) == this.Year)
                                {
                                    newRow = SonstigesLfdFh.NewRow();
                                    newRow[0] = Bezeichnung;
                                    newRow[1] = Beschreibung;
                                    newRow[2] = Korperschaft;
                                    newRow[3] = sonstigesElement.Finanzierungshaushalt.Data[i].ErhoehungsBetrag;
                                    newRow[4] = sonstigesElement.Finanzierungshaushalt.Data[i].VerringerungsBetrag;
                                    SonstigesLfdFh.Rows.Add(newRow);
                                }
                            }
                        }
                    }


                }

            }

            // Converted in every case, even when the pass was skipped, which is why the Lfd arrays
            // are empty rather than null afterwards.
            this.TransferaufwandLfd = transferaufwandLfd.ToArray();
            this.PersonLeistungLfd = personLeistungLfd.ToArray();
            this.PersonTaetigkeit1Lfd = personTaetigkeit1Lfd.ToArray();
            this.PersonTaetigkeit2Lfd = personTaetigkeit2Lfd.ToArray();
            this.WerkleistungLfd = werkleistungLfd.ToArray();
            this.BetrieblicherSachaufwandLfd = betrieblicherSachaufwandLfd.ToArray();
            this.ErtragLfd = ertragLfd.ToArray();

            // Fresh lists are needed because the project pass adds to these same variables;
            // without them the Proj arrays would also contain all the running-scope items.
            transferaufwandLfd = new List<Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand.Transferaufwand>();
            personLeistungLfd = new List<Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl>();
            personTaetigkeit1Lfd = new List<Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandMitarbeiter>();
            personTaetigkeit2Lfd = new List<Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandVbae>();
            werkleistungLfd = new List<Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen.Werkleistung>();
            betrieblicherSachaufwandLfd = new List<Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand.Aufwand>();
            ertragLfd = new List<Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.EoVT.Ertrag>();


            // Undoes a possible representative-year reset from the running pass, so the project
            // scope's own Dauer check and indexing see the caller's offset.
            nummer = originalNummer;
            // Same gate as the running pass, but using Projekt.Dauer and the ProjektExists flag;
            // the two scopes may have different durations, so a year can have only Lfd data, only
            // Proj data, both or neither.
            if (nummer < finanzModel.Projekt.Dauer
                && finanzModel.ProjektLaufendeAuswirkungenExist.ProjektExists)
            {
                // Evaluated independently of the running scope's setting: a representative year in
                // one scope does not force index 0 in the other.
                if (finanzModel.Projekt.RepraesentativesJahr.ToString().ToUpper() == "YES")
                {
                    nummer = 0;
                }


                // From here on the "Lfd"-named local lists hold project items; they end up only in
                // the Proj arrays.
                if (finanzModel.Projekt.AegAuswahlListe.TransferaufwandIsChecked)
                {
                    foreach (var element in finanzModel.Projekt.Transferaufwand.Jahre[nummer].Children)
                    {
                        if (element.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand.Transferaufwand))
                        {
                            transferaufwandLfd.Add((Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand.Transferaufwand)element);
                        }
                        if (element.GetType() == typeof(Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.CurrencySumElement))
                        {
                            if (element.ID == "SummeAufwendungenImErgebnishaushalt")
                            {
                                // Written to the Proj sum, with the last matching
                                // CurrencySumElement winning, as in the running pass.
                                this.SummeTransferaufwandProjEH = Lanvarex.Wfa.RenderDocx.DocxBodyElements.ObjToDouble(element.Value);
                            }
                        }
                    }


                }
                if (finanzModel.Projekt.AegAuswahlListe.WerkleistungenIsChecked)
                {
                    foreach (var element in finanzModel.Projekt.Werkleistungen.Jahre[nummer].Children)
                    {
                        if (element.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen.Werkleistung))
                        {
                            werkleistungLfd.Add((Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen.Werkleistung)element);
                        }
                        if (element.GetType() == typeof(Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire.CurrencySumElement))
                        {
                            if (element.ID == "SummeAufwendungenImErgebnishaushalt")
                            {
                                this.SummeWerkleistungProjEH = Lanvarex.Wfa.RenderDocx.DocxBodyElements.ObjToDouble(element.Value);
                            }
                        }
                    }


                }
                // Mirrors the running-pass Personalaufwand block, including the cast to
                // PersonalaufwandNeu.Jahr and the crossed naming of the two totals.
                if (finanzModel.Projekt.AegAuswahlListe.PersonalaufwandIsChecked)
                {
                    foreach (var element in finanzModel.Projekt.Personalaufwand.Jahre[nummer].AegItems)
                    {
                        if (element.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl))
                        {
                            Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl item = (Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandFallzahl)element;
                            personLeistungLfd.Add(item);
                        }
                        if (element.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandMitarbeiter))
                        {
                            personTaetigkeit1Lfd.Add((Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandMitarbeiter)element);
                        }
                        if (element.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandVbae))
                        {
                            personTaetigkeit2Lfd.Add((Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.PersonalaufwandVbae)element);
                        }
                    }
                    // SummeErgebnisEH of the project year feeds SummePersonalaufwandProjEH, passed
                    // through ObjToDouble twice as in the running pass.
                    this.SummePersonalaufwandProjEH = Lanvarex.Wfa.RenderDocx.DocxBodyElements.ObjToDouble(Lanvarex.Wfa.RenderDocx.DocxBodyElements.ObjToDouble(((Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.Jahr)finanzModel.Projekt.Personalaufwand.Jahre[nummer]).SummeErgebnisEH));

                    this.SummePbbsaAufwendungenProjEH = Lanvarex.Wfa.RenderDocx.DocxBodyElements.ObjToDouble(((Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu.Jahr)finanzModel.Projekt.Personalaufwand.Jahre[nummer]).SummePersonalaufwendungenEH);
                }
                // As in the running pass, the total is matched by ID without a type check.
                if (finanzModel.Projekt.AegAuswahlListe.BetrieblicherSachaufwandIsChecked)
                {
                    foreach (var element in finanzModel.Projekt.BetrieblicherSachaufwand.Jahre[nummer].Children)
                    {
                        if (element.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand.Aufwand))
                        {
                            betrieblicherSachaufwandLfd.Add((Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand.Aufwand)element);
                        }
                        if (element.ID == "SummeAufwendungenImErgebnishaushalt")
                        {
                            this.SummeBetrieblicherSachaufwandProjEH = Lanvarex.Wfa.RenderDocx.DocxBodyElements.ObjToDouble(element.Value);
                        }
                    }


                }
                // Project Ertrag items are collected by exact type, and the total uses the
                // Ertraege ID, not the Aufwendungen one.
                if (finanzModel.Projekt.AegAuswahlListe.EoVTIsChecked)
                {
                    foreach (var element in finanzModel.Projekt.EoVT.Jahre[nummer].Children)
                    {
                        if (element.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.EoVT.Ertrag))
                        {
                            ertragLfd.Add((Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.EoVT.Ertrag)element);
                        }
                        if (element.ID == "SummeErtraegeImErgebnishaushalt")
                        {
                            this.SummeErtraegeProjEH = Lanvarex.Wfa.RenderDocx.DocxBodyElements.ObjToDouble(element.Value);
                        }
                    }


                }
                // Project Investitionen are matched to Year through their column captions in the
                // same way, filling the Proj Eh and Fh tables.
                if (finanzModel.Projekt.AegAuswahlListe.InvestitionenIsChecked)
                {
                    foreach (var element in finanzModel.Projekt.Investitionen.Children)
                    {
                        if (element.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen.Investition))
                        {
                            string Bezeichnung = "";
                            string Beschreibung = "";
                            string Korperschaft = "";
                            investitionElement = (Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen.Investition)element;
                            // Here the column scan is bounded by Projekt.Dauer, so each project
                            // Investition must have at least that many columns and data entries.
                            tmpAuswirkungsDauer = finanzModel.Projekt.Dauer;
                            foreach (var item in investitionElement.Children)
                            {
                                if (item.ID == "Bezeichnung")
                                {
                                    Bezeichnung = item.Value;
                                }
                                if (item.ID == "Beschreibung")
                                {
                                    Beschreibung = item.Value;
                                }
                                if (item.ID == "Oe_Id")
                                {
                                    Korperschaft = item.Value;
                                }
                            }

                            // The same worked case applies: only a column whose caption parses to
                            // Year produces a row, and a non-numeric caption throws.
                            for (int i = 0; i < tmpAuswirkungsDauer; i++)
                            {
                                if (int.Parse(investitionElement.Ergebnishaushalt.Columns[i].Caption) == this.Year)
                                {
                                    newRow = InvestitionenProjEh.NewRow();
                                    newRow[0] = Bezeichnung;
                                    newRow[1] = Beschreibung;
                                    newRow[2] = Korperschaft;
                                    newRow[3] = investitionElement.Ergebnishaushalt.Data[i].ErhoehungsBetrag;
                                    newRow[4] = investitionElement.Ergebnishaushalt.Data[i].VerringerungsBetrag;
                                    InvestitionenProjEh.Rows.Add(newRow);
                                }
                            }

                            for (int i = 0; i < tmpAuswirkungsDauer; i++)
                            {
                                if (int.Parse(investitionElement.Finanzierungshaushalt.Columns[i].Caption) == this.Year)
                                {
                                    newRow = InvestitionenProjFh.NewRow();
                                    newRow[0] = Bezeichnung;
                                    newRow[1] = Beschreibung;
                                    newRow[2] = Korperschaft;
                                    newRow[3] = investitionElement.Finanzierungshaushalt.Data[i].ErhoehungsBetrag;
                                    newRow[4] = investitionElement.Finanzierungshaushalt.Data[i].VerringerungsBetrag;
                                    InvestitionenProjFh.Rows.Add(newRow);
                                }
                            }


                        }
                    }


                }
                // Project Sonstige follow the running-pass logic, writing to SonstigesProjEh and
                // SonstigesProjFh.
                if (finanzModel.Projekt.AegAuswahlListe.SonstigeIsChecked)
                {
                    foreach (var element in finanzModel.Projekt.Sonstige.Children)
                    {
                        if (element.GetType() == typeof(Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige.SonstigerAufwandOderErtrag))
                        {
                            string Bezeichnung = "";
                            string Beschreibung = "";
                            string Korperschaft = "";
                            // The project Dauer bounds both column scans below for this element.
                            tmpAuswirkungsDauer = finanzModel.Projekt.Dauer;
                            Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige.SonstigerAufwandOderErtrag sonstigesElement = (Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige.SonstigerAufwandOderErtrag)element;
                            foreach (var item in sonstigesElement.Children)
                            {
                                if (item.ID == "Bezeichnung")
                                {
                                    Bezeichnung = item.Value;
                                }
                                if (item.ID == "Beschreibung")
                                {
                                    Beschreibung = item.Value;
                                }
                                if (item.ID == "Oe_Id")
                                {
                                    Korperschaft = item.Value;
                                }
                            }

                            for (int i = 0; i < tmpAuswirkungsDauer; i++)
                            {
                                if (int.Parse(sonstigesElement.Ergebnishaushalt.Columns[i].Caption) == this.Year)
                                {
                                    newRow = SonstigesProjEh.NewRow();
                                    newRow[0] = Bezeichnung;
                                    newRow[1] = Beschreibung;
                                    newRow[2] = Korperschaft;
                                    newRow[3] = sonstigesElement.Ergebnishaushalt.Data[i].ErhoehungsBetrag;
                                    newRow[4] = sonstigesElement.Ergebnishaushalt.Data[i].VerringerungsBetrag;
                                    SonstigesProjEh.Rows.Add(newRow);
                                }
                            }

                            for (int i = 0; i < tmpAuswirkungsDauer; i++)
                            {
                                if (int.Parse(sonstigesElement.Finanzierungshaushalt.Columns[i].Caption) == this.Year)
                                {
                                    newRow = SonstigesProjFh.NewRow();
                                    newRow[0] = Bezeichnung;
                                    newRow[1] = Beschreibung;
                                    newRow[2] = Korperschaft;
                                    newRow[3] = sonstigesElement.Finanzierungshaushalt.Data[i].ErhoehungsBetrag;
                                    newRow[4] = sonstigesElement.Finanzierungshaushalt.Data[i].VerringerungsBetrag;
                                    SonstigesProjFh.Rows.Add(newRow);
                                }
                            }
                        }
                    }


                }

            }

            // Assigned unconditionally, like the Lfd arrays, so the Proj arrays are empty rather
            // than null when the project pass is skipped.
            this.TransferaufwandProj = transferaufwandLfd.ToArray();
            this.PersonLeistungProj = personLeistungLfd.ToArray();
            this.PersonTaetigkeit1Proj = personTaetigkeit1Lfd.ToArray();
            this.PersonTaetigkeit2Proj = personTaetigkeit2Lfd.ToArray();
            this.WerkleistungProj = werkleistungLfd.ToArray();
            this.BetrieblicherSachaufwandProj = betrieblicherSachaufwandLfd.ToArray();
            this.ErtragProj = ertragLfd.ToArray();
        }
    }
}
