/*
 * Models a table of employment rows, each row tied to an OenaceViewModel entry chosen from a
 * grouped list and holding counts of women and men with a derived total. UnselbstaendigeTable
 * keeps an observable collection of UnselbstaendigeAnswer rows and hooks each row's
 * PropertyChanged through the collection's CollectionChanged event. It answers row changes with
 * notifications for the sum properties, which are computed on each read. A row's SelectedItem
 * setter copies the display name and a derived current female share from the chosen entry. Its
 * count setters keep GesamtAnzahl equal to women plus men.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

using Lanvarex.Wfa.Interfaces.Models;
using System;
using System.Linq;
using Lanvarex.Wfa.Modules.Gleichstellung.ViewModels;
using Lanvarex.Wfa.Modules.Gleichstellung.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire
{
    public class UnselbstaendigeTable : Question<ObservableCollection<UnselbstaendigeAnswer>>, IExtendableCollection
    {
        /// <summary>
        /// Sums are not stored; each read totals the current rows, so listeners learn of changes
        /// only through the notifications raised in CalculateSumRow.
        /// </summary>
        public long SummeGesamtAnzahl
        {
            get { return Answer.Sum(a => a.GesamtAnzahl); }
        }
        public long SummeFrauenAnzahl
        {
            get { return Answer.Sum(a => a.FrauenAnzahl); }
        }
        public long SummeMaennerAnzahl
        {
            get { return Answer.Sum(a => a.MaennerAnzahl); }
        }

        /// <summary>
        /// True when there are no rows or every row reports IsEmpty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                bool isEmpty = true;
                if (this.Answer != null && this.Answer.Count > 0)
                {
                    foreach (UnselbstaendigeAnswer row in this.Answer)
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

        /// <summary>
        /// Seeds one blank row. The row is added before CollectionChanged is subscribed, so its
        /// PropertyChanged must be hooked by hand here, while later rows are hooked in
        /// Answer_CollectionChanged. Both subscriptions belong to the collection instance created
        /// here.
        /// </summary>
        public UnselbstaendigeTable()
        {
            this.answer = new ObservableCollection<UnselbstaendigeAnswer>();
            this.answer.Add(new UnselbstaendigeAnswer());
            this.answer[0].PropertyChanged += UnselbstaendigeAnswer_Changed;
            this.answer.CollectionChanged += Answer_CollectionChanged;
        }

        /// <summary>
        /// Appending triggers Answer_CollectionChanged, which hooks the new row and re-announces
        /// the sums before the Answer notification follows.
        /// </summary>
        public object AddElement()
        {
            UnselbstaendigeAnswer newElement = new UnselbstaendigeAnswer();
            Answer.Add(newElement);
            RaisePropertyChanged(() => Answer);
            return newElement;
        }

        /// <summary>
        /// Returns the row's former index, or -1 when the argument is not an UnselbstaendigeAnswer
        /// or is not in the list. Removal unhooks the row through Answer_CollectionChanged.
        /// </summary>
        public int DeleteElement(object row)
        {
            int index = -1;
            UnselbstaendigeAnswer newRow = row as UnselbstaendigeAnswer;
            if (newRow != null)
            {
                index = Answer.IndexOf(newRow);
                Answer.Remove(newRow);
                RaisePropertyChanged(() => Answer);
            }
            return index;
        }

        /// <summary>
        /// Keeps row subscriptions in step with the collection: added rows are hooked and removed
        /// rows unhooked, so a deleted row's later edits no longer reach this table. The sums are
        /// re-announced after every collection change.
        /// </summary>
        private void Answer_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (UnselbstaendigeAnswer item in e.NewItems.OfType<UnselbstaendigeAnswer>())
                {
                    item.PropertyChanged += UnselbstaendigeAnswer_Changed;
                }
            }
            if (e.OldItems != null)
            {
                foreach (UnselbstaendigeAnswer item in e.OldItems.OfType<UnselbstaendigeAnswer>())
                {
                    item.PropertyChanged -= UnselbstaendigeAnswer_Changed;
                }
            }
            CalculateSumRow();
        }

        private void UnselbstaendigeAnswer_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only these property names re-announce the sums, but any row change, listed or not,
            // still raises a change of Answer.
            if (e.PropertyName == "FrauenAnzahl" || e.PropertyName == "MaennerAnzahl" || e.PropertyName == "FrauenAnteilBeschDerzeit" ||
                e.PropertyName == "FrauenAnteilBeschErwartet" || e.PropertyName == "FrauenAnteilLeitungDerzeit" || e.PropertyName == "FrauenAnteilLeitungErwartet" ||
                e.PropertyName == "GesamtAnzahl")
            {
                CalculateSumRow();
            }
            RaisePropertyChanged(() => Answer);
        }

        /// <summary>
        /// Computes nothing itself; it raises notifications so listeners re-read the sum
        /// properties, which total the rows when read.
        /// </summary>
        private void CalculateSumRow()
        {

            RaisePropertyChanged(() => SummeFrauenAnzahl);
            RaisePropertyChanged(() => SummeMaennerAnzahl);
            RaisePropertyChanged(() => SummeGesamtAnzahl);

        }


    }

    /// <summary>
    /// One employment row. The base class supplies the selected entry, DisplayName, Quelle and the
    /// option list that the constructor fills.
    /// </summary>
    public class UnselbstaendigeAnswer : OenaceTableRowBase
    {
        private long _GesamtAnzahl;
        private long _FrauenAnzahl;
        public long _MaennerAnzahl;

        private long _FrauenAnteilBeschDerzeit;
        private long _FrauenAnteilBeschErwartet;
         

        public override OenaceViewModel SelectedItem
        {
            get { return _SelectedItem; }

            set
            {
                
                if (value != _SelectedItem)
                {
                    _SelectedItem = value;
                    if (SelectedItem != null)
                    {
                        DisplayName = SelectedItem.DisplayName;
                        double frauenAnteilBeschDerzeit = 0;

                       
                        // The share is computed only when both counts are positive and otherwise
                        // stays 0. The formula rounds to one decimal, then Convert.ToInt64 rounds
                        // that to a whole number, halves to even. Example: 1 woman and 2 men give
                        // 0.3333, then 333.33 + 0.5 floored to 333, so 33.3 and finally 33; 1
                        // woman and 7 men give 12.5 and then 12.
                        if (_SelectedItem.AnzahlFrauen > 0 && _SelectedItem.AnzahlMaenner > 0)
                        {
                            try
                            {
                                frauenAnteilBeschDerzeit = Math.Floor((_SelectedItem.AnzahlFrauen / ((double)_SelectedItem.AnzahlFrauen + (double)_SelectedItem.AnzahlMaenner))*1000 + 0.5)/10.0;

                            }
                            catch { }

                        }
                        FrauenAnteilBeschDerzeit = System.Convert.ToInt64(frauenAnteilBeschDerzeit);

                    }
                    else
                    {
                        DisplayName = string.Empty;
                        FrauenAnteilBeschDerzeit = 0;
                    }
                    // Also notifies the base-class properties BeschaeftigungIsEnabled and
                    // BereichJahr, so listeners re-read them after a selection change.
                    RaisePropertyChanged(() => SelectedItem);
                    RaisePropertyChanged(() => BeschaeftigungIsEnabled);
                    RaisePropertyChanged(() => BereichJahr);

                }
            }
        }
        /// <summary>
        /// Builds the option list from the Oenace entries whose Bereich starts with
        /// "Unselbständig". A header entry carrying only a DisplayName is inserted whenever the
        /// Bereich differs from the previous entry's. Example: entries with Bereich A, A, B give
        /// [A, a1, a2, B, b1]. The grouping relies on equal Bereich values being adjacent in the
        /// source order.
        /// </summary>
        public UnselbstaendigeAnswer()
        {
            AuswahlWerteBereich = new ObservableCollection<OenaceViewModel>();
            string lastBereich = string.Empty;
            foreach (Lanvarex.Wfa.DataStructures.Wertebereichslisten.Oenace oenace in Wertebereichslisten.Oenaces.Where(x => x.Bereich.StartsWith("Unselbständig")))
            {
                OenaceViewModel view = new OenaceViewModel(oenace);
                if (lastBereich == string.Empty || lastBereich != oenace.Bereich)
                {
                    lastBereich = oenace.Bereich;
                    AuswahlWerteBereich.Add(new OenaceViewModel { DisplayName = lastBereich});
                }
                AuswahlWerteBereich.Add(view);
            }

        }
        
        /// <summary>
        /// Normally set through updateGesamtanzahl; a direct assignment holds only until the next
        /// count change.
        /// </summary>
        public long GesamtAnzahl
        {
            get { return _GesamtAnzahl; }
            set { if (_GesamtAnzahl != value) { _GesamtAnzahl = value; RaisePropertyChanged(() => GesamtAnzahl); } }
        }

        public long FrauenAnzahl
        {
            get { return _FrauenAnzahl; }
            set
            {
                if (_FrauenAnzahl != value)
                {
                    _FrauenAnzahl = value;
                    RaisePropertyChanged(() => FrauenAnzahl);

                    // update Gesamtanzahl:
                    this.updateGesamtanzahl();
                }
            }
        }

        public long MaennerAnzahl
        {
            get { return _MaennerAnzahl; }

            set
            {
                if (_MaennerAnzahl != value)
                {
                    _MaennerAnzahl = value;
                    RaisePropertyChanged(() => MaennerAnzahl);

                    // update Gesamtanzahl:
                    this.updateGesamtanzahl();
                }
            }
        }

        public long FrauenAnteilBeschDerzeit
        {
            get
            {
                return _FrauenAnteilBeschDerzeit;
            }
            set
            {
                if (_FrauenAnteilBeschDerzeit != value)
                {
                    _FrauenAnteilBeschDerzeit = value;
                    RaisePropertyChanged(() => FrauenAnteilBeschDerzeit);
                }
            }
        }

        public long FrauenAnteilBeschErwartet
        {
            get { return _FrauenAnteilBeschErwartet; }
            set { if (_FrauenAnteilBeschErwartet != value) { _FrauenAnteilBeschErwartet = value; RaisePropertyChanged(() => FrauenAnteilBeschErwartet); } }
        }

       /// <summary>
       /// Sets the total to women plus men. The setter notifies only when the total changes, and
       /// the extra raise afterwards notifies even when it stays the same.
       /// </summary>
       public void updateGesamtanzahl()
        {
            GesamtAnzahl = _FrauenAnzahl + MaennerAnzahl;
            RaisePropertyChanged(() => GesamtAnzahl);
        }

        /// <summary>
        /// A row is empty when it has no DisplayName, zero counts, both shares at zero and no
        /// Quelle. GesamtAnzahl is left out since it follows from the counts. Choosing a
        /// SelectedItem sets DisplayName and so makes the row non-empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (!string.IsNullOrEmpty(DisplayName) ||
                FrauenAnzahl != 0 ||
                MaennerAnzahl != 0
                || FrauenAnteilBeschDerzeit != 0 ||
                FrauenAnteilBeschErwartet != 0 ||
                !string.IsNullOrEmpty(Quelle) )
                    return false;
                return true;
            }
        }
    }
}
