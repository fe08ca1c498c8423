/*
 * Keeps an average-income questionnaire table as an observable list of rows, plus the row type
 * that holds counts and average incomes of women and men for one category. The table hooks each
 * row as it joins the list, so a change to any row property is raised again as a change of Answer,
 * which the consistency and emptiness checks read. A row's figures are either set directly or
 * copied from a selected OenaceViewModel, and every figure change also announces the derived
 * income ratio again. AddElement and DeleteElement are the IExtendableCollection hooks that grow
 * and shrink the row list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.ComponentModel;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Modules.Gleichstellung.Util;
using Lanvarex.Wfa.Modules.Gleichstellung.ViewModels;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;
using Lanvarex.Wfa.Modules.Gleichstellung.Properties;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire
{
    public class DurchschnittsEinkommenTable : Question<ObservableCollection<DurchschnittsEinkommenAnswer>>, IExtendableCollection
    {
        private ObservableCollection<string> _AuswahlWerteBereich;

        private string bereich = "";

        private string durchschnittTabCaption = "";

        public ObservableCollection<string> AuswahlWerteBereich
        {
            get
            {
                return this._AuswahlWerteBereich;
            }
            set
            {
                // The check compares the collection instance, so changing items inside the current
                // list raises nothing here.
                if (this._AuswahlWerteBereich != value)
                {
                    this._AuswahlWerteBereich = value;
                    RaisePropertyChanged(() => this.AuswahlWerteBereich);
                }
            }
        }

        public override bool IsConsistent
        {
            get
            {
                // The loop stops at the first row that has data but a blank DisplayName. Past that
                // check, a mandatory table needs at least one row with a non-blank DisplayName,
                // and an optional table is always consistent. Example: a mandatory table whose
                // only row is blank leaves hasData false, so the result is false with
                // TabellePflichtfeld.
                bool hasData = false;
                // Zeilen mit Daten, aber ohne Bereich, sind inkonsistent
                foreach (var row in Answer)
                {
                    // The row's own IsEmpty tests the name with IsNullOrEmpty. A name made only of
                    // spaces therefore makes the row non-empty but still blank here, and it fails
                    // this check.
                    if (!row.IsEmpty && String.IsNullOrWhiteSpace(row.DisplayName))
                    {
                        ErrorText = Resources.TabellePflichtfeldBereich;
                        base.IsConsistent = false;
                        return base.IsConsistent;
                    }

                    // hasData is tracked only for mandatory questions, because for optional ones
                    // the result below ignores it.
                    if (!hasData && IsMandatory && !String.IsNullOrWhiteSpace(row.DisplayName))
                        hasData = true;
                }

                base.IsConsistent = IsMandatory ? hasData : true;

                if (!base.IsConsistent)
                {
                    ErrorText = Resources.TabellePflichtfeld;
                }

                return base.IsConsistent;
            }
            set
            {
                base.IsConsistent = value;
            }
        }

        public string Bereich
        {
            get
            {
                // An unset or empty value falls back to the first entry of
                // DurchschnittseinkommenCaption. That list must hold at least one entry, or the
                // indexing throws.
                if (this.bereich == null || this.bereich == "")
                {
                    this.bereich = Wertebereichslisten.DurchschnittseinkommenCaption.ToArray()[0];
                }
                return this.bereich;
            }
            set
            {
                // Listeners are told that Answer changed before the new value is stored, so a
                // handler reading Bereich during that event still sees the previous value.
                // DurchschnittTabCaption below follows the same order.
                this.RaisePropertyChanged(() => this.Answer);
                this.bereich = value;
            }
        }

        public string DurchschnittTabCaption
        {
            get
            {
                if (this.durchschnittTabCaption == null || this.durchschnittTabCaption == "")
                {
                    this.durchschnittTabCaption = Resources.JP_EinkommenTabelle_Query;
                }
                return this.durchschnittTabCaption;
            }
            set
            {
                this.RaisePropertyChanged(() => this.Answer);
                this.durchschnittTabCaption = value;
            }
        }

        public bool IsEmpty
        {
            get
            {
                // True when Answer is null, has no rows, or every row reports IsEmpty; the loop
                // stops at the first row with data.
                bool isEmpty = true;
                if (this.Answer != null && this.Answer.Count > 0)
                {
                    foreach (var row in this.Answer)
                    {
                        if (!row.IsEmpty)
                        {
                            isEmpty = false;
                            break;
                        }
                    }
                }
                return isEmpty;
            }
        }

        public DurchschnittsEinkommenTable()
        {
            // Starts with one blank row. The row handler is attached before that first row is
            // added, so changes inside the first row are forwarded as Answer changes too.
            this.answer = new ObservableCollection<DurchschnittsEinkommenAnswer>();
            this.answer.CollectionChanged += Answer_CollectionChanged;
            this.answer.Add(new DurchschnittsEinkommenAnswer());
            this.AuswahlWerteBereich = Wertebereichslisten.DurchschnittseinkommenCaption;
        }

        public object AddElement()
        {
            // Adding the row makes Answer_CollectionChanged hook its PropertyChanged. The row is
            // returned as object so the caller can work with it.
            DurchschnittsEinkommenAnswer answer = new DurchschnittsEinkommenAnswer();
            this.Answer.Add(answer);

            this.RaisePropertyChanged(() => this.Answer);
            return answer;
        }

        public int DeleteElement(object row)
        {
            // The result is the row's position before removal. It is -1 when the argument is not a
            // DurchschnittsEinkommenAnswer or is not in the list. Example: deleting the second of
            // three rows returns 1.
            int indexRow = -1;

            DurchschnittsEinkommenAnswer answer = row as DurchschnittsEinkommenAnswer;
            if (answer != null)
            {
                indexRow = this.Answer.IndexOf(answer);
                this.Answer.Remove(answer);

                this.RaisePropertyChanged(() => this.Answer);
            }
            return indexRow;
        }

        private void Answer_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // OfType limits hooking and unhooking to DurchschnittsEinkommenAnswer rows. Unhooking
            // removed rows stops them from raising Answer on this table after deletion.
            if (e.NewItems != null)
            {
                foreach (DurchschnittsEinkommenAnswer answer in e.NewItems.OfType<DurchschnittsEinkommenAnswer>())
                    answer.PropertyChanged += new PropertyChangedEventHandler(DurchschnittsEinkommenAnswer_Changed);
            }
            if (e.OldItems != null)
            {
                foreach (DurchschnittsEinkommenAnswer answer in e.OldItems.OfType<DurchschnittsEinkommenAnswer>())
                    answer.PropertyChanged -= DurchschnittsEinkommenAnswer_Changed;
            }
        }

        private void DurchschnittsEinkommenAnswer_Changed(object sender, PropertyChangedEventArgs e)
        {
            this.RaisePropertyChanged(() => this.Answer);
        }

    }

    /// <summary>
    /// Model für die DurchschnittsEinkommenTable
    /// </summary>
    public class DurchschnittsEinkommenAnswer : OenaceTableRowBase
    {
        /// <summary>
        /// DisplayAnzahlFrauen
        /// </summary>
        private long _DisplayAnzahlFrauen;

        /// <summary>
        /// DisplayAnzahlMaenner
        /// </summary>
        private long _DisplayAnzahlMaenner;

        /// <summary>
        /// DisplayDurchschnittFrauen
        /// </summary>
        private double _DisplayDurchschnittFrauen;

        /// <summary>
        /// DisplayDurchschnittMaenner
        /// </summary>
        private double _DisplayDurchschnittMaenner;

        /// <summary>
        /// Gets or sets SelectedItem
        /// </summary>
        public override OenaceViewModel SelectedItem
        {
            get
            {
                return _SelectedItem;
            }
            set
            {
                // A new selection copies all five display values from the chosen entry, and
                // clearing it resets them to empty and zero. Each Display setter also raises
                // EinkommenDifferenz, so the ratio refreshes during the copy.
                if (_SelectedItem != value)
                {
                    _SelectedItem = value;
                    if (SelectedItem != null)
                    {
                        this.DisplayName = SelectedItem.DisplayName;
                        this.DisplayAnzahlFrauen = SelectedItem.AnzahlFrauen;
                        this.DisplayAnzahlMaenner = SelectedItem.AnzahlMaenner;
                        this.DisplayDurchschnittFrauen = SelectedItem.DurchschnittFrauen;
                        this.DisplayDurchschnittMaenner = SelectedItem.DurchschnittMaenner;
                    }
                    else
                    {
                        this.DisplayName = string.Empty;
                        this.DisplayAnzahlFrauen = 0;
                        this.DisplayAnzahlMaenner = 0;
                        this.DisplayDurchschnittFrauen = 0;
                        this.DisplayDurchschnittMaenner = 0;
                    }
                    RaisePropertyChanged(() => SelectedItem);
                    RaisePropertyChanged(() => BeschaeftigungIsEnabled);
                    RaisePropertyChanged(() => BereichJahr);
                }
            }
        }

        public string EinkommenDifferenz
        {
            get
            {
                long maenner = 0;
                long frauen = 0;
                // Both averages are cut to whole numbers before the ratio. A men's average below 1
                // therefore becomes 0 and yields an empty result.
                maenner = (long)DisplayDurchschnittMaenner;
                frauen = (long)DisplayDurchschnittFrauen;
                string ergebnis = "";
                if (maenner > 0)
                {
                    double d = 0;
                    // This is the women's average as a percentage of the men's, rounded half up to
                    // one decimal. Example: 2450 / 3000 = 0.81667; times 1000 plus 0.5 gives
                    // 817.17, floored to 817, divided by 10 gives 81.7.
                    try { d = Math.Floor(Convert.ToDouble(frauen) / Convert.ToDouble(maenner) * 1000 + 0.5) / 10; }
                    catch { }
                    // A ratio of exactly 0, which happens when the women's average is below 1, is
                    // shown as an empty string rather than 0.0. Other values use the current
                    // culture's separators.
                    if (d != 0)
                    {
                        ergebnis = String.Format("{0:#,##0.0}", d);
                    }
                }
                return ergebnis;
            }
            set
            {
            }
        }

        public DurchschnittsEinkommenAnswer()
            : base()
        {
            // Builds this row's own option list from Wertebereichslisten.Oenaces. Each time the
            // Bereich differs from the previous entry, a header entry carrying only that
            // DisplayName goes in first. Example: Bereich A, A, B becomes header A, a1, a2, header
            // B, b1. Grouping follows the source order, so an A entry after B gets a second A
            // header.
            this.AuswahlWerteBereich = new ObservableCollection<OenaceViewModel>();
            string oenBereich = string.Empty;
            foreach (Lanvarex.Wfa.DataStructures.Wertebereichslisten.Oenace oenace in Wertebereichslisten.Oenaces)
            {
                var viewModelAuswahlDaten = new OenaceViewModel(oenace);
                if (oenBereich == string.Empty || oenBereich != oenace.Bereich)
                {
                    oenBereich = oenace.Bereich;
                    this.AuswahlWerteBereich.Add(new OenaceViewModel()
                    {
                        DisplayName = oenBereich
                    });
                }
                this.AuswahlWerteBereich.Add(viewModelAuswahlDaten);
            }
        }

        #region "Business logic"

        public long DisplayAnzahlFrauen
        {
            get
            {
                return _DisplayAnzahlFrauen;
            }

            set
            {
                if (value != _DisplayAnzahlFrauen)
                {
                    _DisplayAnzahlFrauen = value;
                    RaisePropertyChanged(() => DisplayAnzahlFrauen);
                    RaisePropertyChanged(() => EinkommenDifferenz);
                }
            }
        }

        public long DisplayAnzahlMaenner
        {
            get
            {
                return _DisplayAnzahlMaenner;
            }

            set
            {
                if (value != _DisplayAnzahlMaenner)
                {
                    _DisplayAnzahlMaenner = value;
                    RaisePropertyChanged(() => DisplayAnzahlMaenner);
                    RaisePropertyChanged(() => EinkommenDifferenz);
                }
            }
        }

        public double DisplayDurchschnittFrauen
        {
            get
            {
                return _DisplayDurchschnittFrauen;
            }

            set
            {
                if (value != _DisplayDurchschnittFrauen)
                {
                    _DisplayDurchschnittFrauen = value;
                    RaisePropertyChanged(() => DisplayDurchschnittFrauen);
                    RaisePropertyChanged(() => EinkommenDifferenz);
                }
            }
        }

        public double DisplayDurchschnittMaenner
        {
            get
            {
                return _DisplayDurchschnittMaenner;
            }

            set
            {
                if (value != _DisplayDurchschnittMaenner)
                {
                    _DisplayDurchschnittMaenner = value;
                    RaisePropertyChanged(() => DisplayDurchschnittMaenner);
                    RaisePropertyChanged(() => EinkommenDifferenz);
                }
            }
        }

        public bool IsEmpty
        {
            get
            {
                // The row is empty only when the name is null or empty, all four figures are zero
                // and Quelle is null or empty. Any one of them set makes the row count as data for
                // the table's checks.
                if (
                    !(string.IsNullOrEmpty(DisplayName) && 
                    DisplayAnzahlFrauen == 0 && 
                    DisplayAnzahlMaenner == 0 &&
                    DisplayDurchschnittFrauen == 0 &&
                    DisplayDurchschnittMaenner == 0)
                    || !string.IsNullOrEmpty(Quelle)
                    )
                    return false;
                else
                    return true;
            }
        }

        #endregion
    }
}
