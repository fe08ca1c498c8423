/*
 * Builds the module's cover-sheet text from the shared obligations list. The text is a standard
 * sentence that states how many obligations are new or changed and the resulting burden or relief
 * rounded to thousands. It is followed by any text the user entered.
 */
using System;
using System.Linq;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Properties;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models
{
    /// <summary>
    /// Definiert die <see cref="Vorblatt"/> Klasse.
    /// </summary>
    public class Vorblatt : Lanvarex.Wfa.WfaModuleBase.Models.Pages.Vorblatt
    {
        private Informationsverpflichtungen informationsverpflichtungen;
        public string Standardsatz
        {
            get
            {
                if (informationsverpflichtungen.AnzahlIVPs == 0) return string.Empty;

                var format = Resources.Standardsatz_Format;
                string neuGeaendertStr = GetNeuGeaendertString(
                    informationsverpflichtungen.SubPages.OfType<Informationsverpflichtung>());
                string belastungEntlastung = "Belastung";
                // A negative total is reported as relief with its absolute value: −12,499 becomes
                // Entlastung with 12,000, while 12,500 rounds away from zero to 13,000.
                decimal compError = informationsverpflichtungen.VerwaltungslastenGesamt;
                if (compError < 0)
                {
                    belastungEntlastung = "Entlastung";
                    compError = -compError;
                }

                return string.Format(format, neuGeaendertStr, belastungEntlastung, RundeAuf1000(compError));
            }
        }
        
        private string GetNeuGeaendertString(System.Collections.Generic.IEnumerable<Informationsverpflichtung> ivps)
        {
            // Art 0 counts as new and 1 as changed; other values are not counted. Example: two new
            // and one changed give "2 neue sowie 1 geänderte ".
            var neu = ivps.Count(ivp => ivp.Art == 0);
            var geaendert = ivps.Count(ivp => ivp.Art == 1);
            string ret = string.Empty;
            if (neu > 0)
            {
                ret = string.Format("{0} neue ", neu);
            }
            if (geaendert > 0)
            {
                if (neu > 0) ret += "sowie ";
                ret += string.Format("{0} geänderte ", geaendert);
            }
            return ret;
        }

        public override string TextQuestion_Answer
        {
            get
            {
                string txt = Standardsatz;

                string txt2 = base.TextQuestion_Answer;
                // The user's text is appended after a blank line only when present. With no
                // obligations, the result then starts with that blank line.
                if (!string.IsNullOrEmpty(txt2))
                    txt += "\n\n" + base.TextQuestion_Answer;

                return txt;
            }
        }

        public Vorblatt(WfaModuleModel model, Informationsverpflichtungen ivps)
            : base(model)
        {
            informationsverpflichtungen = ivps;
            // Replaces the question text with this module's resource text.
            Vorblatt_Txt.Query = Resources.Vorblatt_Txt_Query;
        }

        private decimal RundeAuf10000(decimal num)
        {
            return Math.Round(num / 10000M, MidpointRounding.AwayFromZero) * 10000M;
        }

        private decimal RundeAuf1000(decimal num)
        {
            return Math.Round(num / 1000M, MidpointRounding.AwayFromZero) * 1000M;
        }
    }
}
