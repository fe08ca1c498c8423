/*
 * Models one numbered year row holding Auszahlungen and Einzahlungen for four groups (Bund,
 * Länder, Gemeinden, Sozialversicherungsträger) plus the two totals derived from them. Every value
 * setter calls UpdateGesamtZahlungen, which reads the parent's "Show…" questions to decide which
 * groups count toward GesamtAuszahlungen and GesamtEinzahlungen. The total setters raise their own
 * changed events before PropertyChanged. The Show* flags are stored and announced separately and
 * play no part in the totals. Parent must already be a LangfristigeFinanzielleAuswirkungen with
 * those questions before any value is set, because each value change triggers that lookup.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.LFinA
{
    public class LangfristigeFinanzielleAuswirkungenJahr : NumberedParentElement
    {
        /// <summary>
        /// Per-group values; each is written only through its property setter, so every change
        /// passes through UpdateGesamtZahlungen.
        /// </summary>
        decimal bundAuszahlungen;
        decimal bundEinzahlungen;
        decimal gemeindenAuszahlungen;
        decimal gemeindenEinzahlungen;
        /// <summary>
        /// Derived totals, recomputed by UpdateGesamtZahlungen; the public setters also let callers
        /// overwrite them directly.
        /// </summary>
        decimal gesamtAuszahlungen;
        decimal gesamtEinzahlungen;
        bool isReadOnly;
        decimal laenderAuszahlungen;
        decimal laenderEinzahlungen;
        /// <summary>
        /// Row visibility flags; the totals ignore them and follow the parent's question answers
        /// instead.
        /// </summary>
        bool _showBund;
        bool _showGemeinden;
        bool _showLaender;
        bool _showSozialversicherungstraeger;
        decimal sozialversicherungstraegerAuszahlungen;
        decimal sozialversicherungstraegerEinzahlungen;
        public override string Name
        {
            // Formats Resources.Jahr with Number, so the text follows any renumbering by
            // UpdateLaufendesFinanzjahr.
            get { return String.Format(Resources.Jahr, Number); }
        }

        public decimal BundAuszahlungen
        {
            get { return bundAuszahlungen; }
            set
            {
                // Assigning the current value again skips both the recalculation and the
                // notification.
                if (bundAuszahlungen != value)
                {
                    bundAuszahlungen = value;
                    // Totals are recomputed before this property's own notice, so listeners to the
                    // totals hear about the new sums first.
                    UpdateGesamtZahlungen();
                    RaisePropertyChanged(() => this.BundAuszahlungen);
                }
            }
        }

        public decimal BundEinzahlungen
        {
            get { return bundEinzahlungen; }
            set
            {
                if (bundEinzahlungen != value)
                {
                    bundEinzahlungen = value;
                    UpdateGesamtZahlungen();
                    RaisePropertyChanged(() => this.BundEinzahlungen);
                }
            }
        }

        public decimal GemeindenAuszahlungen
        {
            get { return gemeindenAuszahlungen; }
            set
            {
                if (gemeindenAuszahlungen != value)
                {
                    gemeindenAuszahlungen = value;
                    UpdateGesamtZahlungen();
                    RaisePropertyChanged(() => this.GemeindenAuszahlungen);
                }
            }
        }

        public decimal GemeindenEinzahlungen
        {
            get { return gemeindenEinzahlungen; }
            set
            {
                if (gemeindenEinzahlungen != value)
                {
                    gemeindenEinzahlungen = value;
                    UpdateGesamtZahlungen();
                    RaisePropertyChanged(() => this.GemeindenEinzahlungen);
                }
            }
        }

        public decimal GesamtAuszahlungen
        {
            get { return gesamtAuszahlungen; }
            set
            {
                if (gesamtAuszahlungen != value)
                {
                    gesamtAuszahlungen = value;
                    // The custom event fires before PropertyChanged and only on a real change;
                    // editing a hidden group leaves the sum equal and raises neither.
                    OnGesamtAuszahlungenChanged(new EventArgs());
                    RaisePropertyChanged(() => this.GesamtAuszahlungen);
                }
            }
        }

        public decimal GesamtEinzahlungen
        {
            get { return gesamtEinzahlungen; }
            set
            {
                if (gesamtEinzahlungen != value)
                {
                    gesamtEinzahlungen = value;
                    OnGesamtEinzahlungenChanged(new EventArgs());
                    RaisePropertyChanged(() => this.GesamtEinzahlungen);
                }
            }
        }

        public bool IsEmpty
        {
            get
            {
                // Checks all eight raw values regardless of Show flags or question answers, so a
                // hidden group with a non-zero value makes the year non-empty.
                return BundAuszahlungen == Decimal.Zero &&
                       BundEinzahlungen == Decimal.Zero &&
                       LaenderAuszahlungen == Decimal.Zero &&
                       LaenderEinzahlungen == Decimal.Zero &&
                       GemeindenAuszahlungen == Decimal.Zero &&
                       GemeindenEinzahlungen == Decimal.Zero &&
                       SozialversicherungstraegerAuszahlungen == Decimal.Zero &&
                       SozialversicherungstraegerEinzahlungen == Decimal.Zero;
            }
        }

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            // The value setters do not consult this flag; it is only stored and announced.
            set
            {
                if (isReadOnly != value)
                {
                    isReadOnly = value;
                    RaisePropertyChanged(() => this.IsReadOnly);
                }
            }
        }

        public decimal LaenderAuszahlungen
        {
            get { return laenderAuszahlungen; }
            set
            {
                if (laenderAuszahlungen != value)
                {
                    laenderAuszahlungen = value;
                    UpdateGesamtZahlungen();
                    RaisePropertyChanged(() => this.LaenderAuszahlungen);
                }
            }
        }

        public decimal LaenderEinzahlungen
        {
            get { return laenderEinzahlungen; }
            set
            {
                if (laenderEinzahlungen != value)
                {
                    laenderEinzahlungen = value;
                    UpdateGesamtZahlungen();
                    RaisePropertyChanged(() => this.LaenderEinzahlungen);
                }
            }
        }

        /// <summary>
        /// Flag, ob die Zeile für den Bund angezeigt wird oder nicht.
        /// </summary>
        /// <value><c>true</c> wenn die Bundeszeile sichtbar ist; ansonsten <c>false</c>.</value>
        public virtual bool ShowBund
        {
            get { return _showBund; }
            set
            {
                if (value != _showBund)
                {
                    _showBund = value;

                    // The field is updated even when the base class's
                    // ReadyToRaiseModelPropertyChangedEvent suppresses the notice, so readers can
                    // see a new value they were never told about.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => this.ShowBund);
                    }
                }
            }
        }

        /// <summary>
        /// Flag, ob die Zeile für die Gemeinden angezeigt wird oder nicht.
        /// </summary>
        /// <value><c>true</c> wenn die Gemeindenzeile sichtbar ist; ansonsten <c>false</c>.</value>
        public virtual bool ShowGemeinden
        {
            get { return _showGemeinden; }
            set
            {
                if (value != _showGemeinden)
                {
                    _showGemeinden = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => this.ShowGemeinden);
                    }
                }
            }
        }

        /// <summary>
        /// Flag, ob die Zeile für die Länder angezeigt wird oder nicht.
        /// </summary>
        /// <value><c>true</c> wenn die Länderzeile sichtbar ist; ansonsten <c>false</c>.</value>
        public virtual bool ShowLaender
        {
            get { return _showLaender; }
            set
            {
                if (value != _showLaender)
                {
                    _showLaender = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => this.ShowLaender);
                    }
                }
            }
        }

        /// <summary>
        /// Flag, ob die Zeile für die Sozialversicherungsträger angezeigt wird oder nicht.
        /// </summary>
        /// <value><c>true</c> wenn die Sozialversicherungsträgerzeile sichtbar ist; ansonsten <c>false</c>.</value>
        public virtual bool ShowSozialversicherungstraeger
        {
            get { return _showSozialversicherungstraeger; }
            set
            {
                if (value != _showSozialversicherungstraeger)
                {
                    _showSozialversicherungstraeger = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => this.ShowSozialversicherungstraeger);
                    }
                }
            }
        }

        public decimal SozialversicherungstraegerAuszahlungen
        {
            get { return sozialversicherungstraegerAuszahlungen; }
            set
            {
                if (sozialversicherungstraegerAuszahlungen != value)
                {
                    sozialversicherungstraegerAuszahlungen = value;
                    UpdateGesamtZahlungen();
                    RaisePropertyChanged(() => this.SozialversicherungstraegerAuszahlungen);
                }
            }
        }

        public decimal SozialversicherungstraegerEinzahlungen
        {
            get { return sozialversicherungstraegerEinzahlungen; }
            set
            {
                if (sozialversicherungstraegerEinzahlungen != value)
                {
                    sozialversicherungstraegerEinzahlungen = value;
                    UpdateGesamtZahlungen();
                    RaisePropertyChanged(() => this.SozialversicherungstraegerEinzahlungen);
                }
            }
        }

        public event EventHandler GesamtAuszahlungenChanged;
        public event EventHandler GesamtEinzahlungenChanged;

        /// <summary>
        /// The base constructor receives jahr, which becomes Number and therefore Name; the totals
        /// start at zero because no value setter has run yet.
        /// </summary>
        public LangfristigeFinanzielleAuswirkungenJahr(ParentElement parent, int jahr, bool isReadOnly, bool showBund, bool showGemeinden, bool showLaender, bool showSozialversicherungstraeger)
            : base(jahr)
        {
            Parent = parent;
            IsReadOnly = isReadOnly;
            // Whether these assignments notify depends on ReadyToRaiseModelPropertyChangedEvent at
            // construction time.
            ShowBund = showBund;
            ShowGemeinden = showGemeinden;
            ShowLaender = showLaender;
            ShowSozialversicherungstraeger = showSozialversicherungstraeger;
        }

        void OnGesamtAuszahlungenChanged(EventArgs e)
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot make the call fail.
            EventHandler handler = GesamtAuszahlungenChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        void OnGesamtEinzahlungenChanged(EventArgs e)
        {
            EventHandler handler = GesamtEinzahlungenChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Renumbers the row, which also changes Name; the stored values and totals stay as they
        /// are.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            Number = neuesFinanzjahr;
        }

        /// <summary>
        /// Throws if Parent is not a LangfristigeFinanzielleAuswirkungen (failed cast) or if its
        /// Questions do not hold exactly one entry for each ID used below (Single).
        /// </summary>
        internal void UpdateGesamtZahlungen()
        {
            // Both start at zero, so with no group shown the totals become zero.
            decimal auszahlungen = new Decimal();
            decimal einzahlungen = new Decimal();

            var lfa = (LangfristigeFinanzielleAuswirkungen)Parent;

            // A group counts only when the answer's text equals Boolean.TrueString. Bund assigns
            // and the later groups add. Example: Bund shown with Auszahlungen 10, Länder shown
            // with 5 and Gemeinden hidden with 3 gives GesamtAuszahlungen 15.
            if (lfa.Questions.Single(q => q.ID == "ShowBund").GetAnswer().ToString() == Boolean.TrueString)
            {
                auszahlungen = BundAuszahlungen;
                einzahlungen = BundEinzahlungen;
            }

            if (lfa.Questions.Single(q => q.ID == "ShowLaender").GetAnswer().ToString() == Boolean.TrueString)
            {
                auszahlungen += LaenderAuszahlungen;
                einzahlungen += LaenderEinzahlungen;
            }

            if (lfa.Questions.Single(q => q.ID == "ShowGemeinden").GetAnswer().ToString() == Boolean.TrueString)
            {
                auszahlungen += GemeindenAuszahlungen;
                einzahlungen += GemeindenEinzahlungen;
            }

            if (lfa.Questions.Single(q => q.ID == "ShowSozialversicherungstraeger").GetAnswer().ToString() == Boolean.TrueString)
            {
                auszahlungen += SozialversicherungstraegerAuszahlungen;
                einzahlungen += SozialversicherungstraegerEinzahlungen;
            }

            // Assigning through the properties raises the total events only for a total that
            // actually changed.
            GesamtAuszahlungen = auszahlungen;
            GesamtEinzahlungen = einzahlungen;
        }
    }
}
