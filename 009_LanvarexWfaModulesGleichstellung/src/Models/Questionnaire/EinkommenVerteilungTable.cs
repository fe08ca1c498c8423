/*
 * Models an income comparison table. Each row picks an OENACE sector, takes that sector's average
 * incomes for women and men, and derives women's income as a percentage of men's.
 * EinkommenVerteilungTable keeps the rows in an ObservableCollection that serves as the question's
 * answer. It forwards each row's PropertyChanged as a change of Answer, so bindings on Answer
 * notice edits inside rows. Each EinkommenVerteilungAnswer builds its own grouped sector list in
 * its constructor and relies on OenaceTableRowBase for name and selection handling.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Lanvarex.Wfa.DataStructures.Wertebereichslisten;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Modules.Gleichstellung.Util;
using Lanvarex.Wfa.Modules.Gleichstellung.ViewModels;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire
{
    public class EinkommenVerteilungTable : Question<ObservableCollection<EinkommenVerteilungAnswer>>, IExtendableCollection
    {
        /// <summary>
        /// True when there are no rows or every row is empty; the loop stops at the first row with
        /// content.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                var isEmpty = true;
                if (Answer != null && Answer.Count > 0)
                {
                    foreach (var row in Answer)
                    {
                        if (row.IsEmpty != true)
                        {
                            isEmpty = false;
                            break;
                        }
                    }
                }

                return isEmpty;
            }
        }

        #region public methods

        public EinkommenVerteilungTable()
        {
            // The backing field is set directly, and the handler is attached before the first row
            // is added, so that row gets its PropertyChanged subscription from it too.
            answer = new ObservableCollection<EinkommenVerteilungAnswer>();
            answer.CollectionChanged += Answer_CollectionChanged;
            answer.Add(new EinkommenVerteilungAnswer());
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Answer.Add runs the CollectionChanged handler at once, so the new row is already
        /// subscribed to change forwarding before the explicit Answer notification below.
        /// </summary>
        public object AddElement()
        {
            var newRow = new EinkommenVerteilungAnswer();

            Answer.Add(newRow);
            RaisePropertyChanged(() => Answer);

            return newRow;
        }

        /// <summary>
        /// Returns the row's index before removal, or -1 for an object that is not an
        /// EinkommenVerteilungAnswer. Removal also unsubscribes the row through the
        /// CollectionChanged handler. A row of the right type that is not in the list also gives
        /// -1, but the Answer change is still raised.
        /// </summary>
        public int DeleteElement(object row)
        {
            var _index = -1;
            var _row = row as EinkommenVerteilungAnswer;
            if (_row != null)
            {
                _index = Answer.IndexOf(_row);
                Answer.Remove(_row);
                RaisePropertyChanged(() => Answer);
            }

            return _index;
        }

        //Da die Answer-Collection nicht den Type EinkommenVerteilungAnswer und damit kein PropertyChanged-Event hat, muss auf
        //CollectionChanged reagiert und PropertyChanged on/off geschalten werden. Außerdem muss PropertyChanged im PropertyChanged-Eventhandler
        //genutzt werden, da sonst der TabControl.SelectedItem nicht richtig funktioniert, weil das Object im tatsächlichen Binding 
        //ausgewechselt wird
        void Answer_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // NewItems and OldItems are null for changes that carry no items, hence the null
            // checks before subscribing or unsubscribing.
            if (e.NewItems != null)
                foreach (var item in e.NewItems.OfType<EinkommenVerteilungAnswer>()) item.PropertyChanged += EinkommenVerteilungAnswer_Changed;

            if (e.OldItems != null)
                foreach (var item in e.OldItems.OfType<EinkommenVerteilungAnswer>()) item.PropertyChanged -= EinkommenVerteilungAnswer_Changed;
        }
        private void EinkommenVerteilungAnswer_Changed(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(() => Answer);
        }

        #endregion
    }

    public class EinkommenVerteilungAnswer : OenaceTableRowBase
    {
        #region OENACE

        /// <summary>
        /// The backing field is set before DisplayName is assigned. The base DisplayName setter
        /// therefore compares against the new item, finds the names equal and keeps the selection.
        /// Selecting a sector overwrites both current incomes with its averages, which recomputes
        /// the difference. Clearing the selection sets the name to empty and both incomes to 0.
        /// </summary>
        public override OenaceViewModel SelectedItem
        {
            get
            {
                return _SelectedItem;
            }
            set
            {
                if (value != _SelectedItem)
                {
                    _SelectedItem = value;
                    if (SelectedItem != null)
                    {
                        DisplayName = SelectedItem.DisplayName;
                        EinkommenFrauenDerzeit = Convert.ToInt64(SelectedItem.DurchschnittFrauen);
                        EinkommenMaennerDerzeit = Convert.ToInt64(SelectedItem.DurchschnittMaenner);
                    }
                    else
                    {
                        DisplayName = string.Empty;
                        EinkommenFrauenDerzeit = 0;
                        EinkommenMaennerDerzeit = 0;
                    }
                    RaisePropertyChanged(() => SelectedItem);
                    // Raised here because both values are computed from SelectedItem in the base
                    // class and have no setter that stores and notifies.
                    RaisePropertyChanged(() => BeschaeftigungIsEnabled);
                    RaisePropertyChanged(() => BereichJahr);
                }
            }
        }
        /// <summary>
        /// Builds this row's sector list from the shared Oenaces list and inserts a name-only
        /// header entry whenever an item's Bereich differs from the previous one's. Areas A, A, B
        /// give: header A, item, item, header B, item. An area's items share a single header only
        /// when they are adjacent in the source. An empty Bereich also matches the "no header yet"
        /// marker, so each such item gets its own header.
        /// </summary>
        public EinkommenVerteilungAnswer()
        {
            AuswahlWerteBereich = new ObservableCollection<OenaceViewModel>();
            var tmpHeaderOption = string.Empty;
            foreach (var item in Wertebereichslisten.Oenaces)
            {
                var ovm = new OenaceViewModel(item);
                if (tmpHeaderOption == string.Empty || tmpHeaderOption != item.Bereich)
                {
                    tmpHeaderOption = item.Bereich;
                    var ovmHeader = new OenaceViewModel()
                    {
                        DisplayName = tmpHeaderOption
                    };

                    AuswahlWerteBereich.Add(ovmHeader);
                }
                AuswahlWerteBereich.Add(ovm);
            }
        }

        private long _EinkommenFrauenDerzeit;
        public long EinkommenFrauenDerzeit
        {
            get
            {
                return _EinkommenFrauenDerzeit;
            }
            set
            {
                if (_EinkommenFrauenDerzeit != value)
                {
                    _EinkommenFrauenDerzeit = value;
                    RaisePropertyChanged(() => EinkommenFrauenDerzeit);
                    // Every change of a current income recomputes the difference, whether it comes
                    // from a sector selection or from direct input.
                    updateEinkommenDifferenz();
                }
            }
        }

        /// <summary>
        /// Expected incomes are free text and play no part in the difference calculation.
        /// </summary>
        private string _EinkommenFrauenErwartet;
        public string EinkommenFrauenErwartet
        {
            get
            {
                return _EinkommenFrauenErwartet;
            }
            set
            {
                if (_EinkommenFrauenErwartet != value)
                {
                    _EinkommenFrauenErwartet = value;
                    RaisePropertyChanged(() => EinkommenFrauenErwartet);
                }
            }
        }

        private long _EinkommenMaennerDerzeit;
        public long EinkommenMaennerDerzeit
        {
            get
            {
                return _EinkommenMaennerDerzeit;
            }
            set
            {
                if (_EinkommenMaennerDerzeit != value)
                {
                    _EinkommenMaennerDerzeit = value;
                    RaisePropertyChanged(() => EinkommenMaennerDerzeit);
                    updateEinkommenDifferenz();
                }
            }
        }

        private string _EinkommenMaennerErwartet;
        public string EinkommenMaennerErwartet
        {
            get
            {
                return _EinkommenMaennerErwartet;
            }
            set
            {
                if (_EinkommenMaennerErwartet != value)
                {
                    _EinkommenMaennerErwartet = value;
                    RaisePropertyChanged(() => EinkommenMaennerErwartet);
                }
            }
        }

        private long _EinkommenDifferenzDerzeit;
        public long EinkommenDifferenzDerzeit
        {
            get
            {
                // The getter ignores the stored field and recomputes the ratio on each read.
                // Floor(x * 1000 + 0.5) / 10 rounds the ratio to one decimal percent, and
                // Convert.ToInt64 then rounds to a whole number. For example, 2500 and 3000 give
                // 833.33 + 0.5, floored to 833, then 83.3, then 83. A men's income of 0 returns 0.
                var einkommenDifferenz = 0.0;
                var frauenValue = Convert.ToDouble(EinkommenFrauenDerzeit);
                var maennerValue = Convert.ToDouble(EinkommenMaennerDerzeit);
                if (maennerValue == 0) return 0;
                try
                {
                    einkommenDifferenz = Math.Floor((frauenValue / maennerValue * 1000) + 0.5) / 10;
                }
                catch
                {
                }
                return Convert.ToInt64(einkommenDifferenz);
            }
            set
            {
                if (_EinkommenDifferenzDerzeit != value)
                {
                    _EinkommenDifferenzDerzeit = value;
                    RaisePropertyChanged(() => EinkommenDifferenzDerzeit);
                }
            }
        }

        private string _EinkommenDifferenzErwartet;
        public string EinkommenDifferenzErwartet
        {
            get
            {
                return _EinkommenDifferenzErwartet;
            }
            set
            {
                if (_EinkommenDifferenzErwartet != value)
                {
                    _EinkommenDifferenzErwartet = value;
                    RaisePropertyChanged(() => EinkommenDifferenzErwartet);
                }
            }
        }

        /// <summary>
        /// Assigns the rounded percentage through the setter, then raises the event again
        /// unconditionally, because the setter raises it only when the stored value changes.
        /// Example: 2500 / 3000 * 100 = 83.33, rounded to 83.
        /// </summary>
        public void updateEinkommenDifferenz()
        {
            EinkommenDifferenzDerzeit = (EinkommenMaennerDerzeit == 0) ? 0 : (long)Math.Round(Convert.ToDouble(_EinkommenFrauenDerzeit) / Convert.ToDouble(EinkommenMaennerDerzeit) * 100, 0);
            RaisePropertyChanged(() => EinkommenDifferenzDerzeit);
        }
        public bool IsEmpty
        {
            get
            {
                // A row is empty only when it has no display name and no current or expected
                // income. A name taken from a selected sector counts as content, and the
                // difference values are not checked.
                if (string.IsNullOrEmpty(DisplayName) == false || EinkommenFrauenDerzeit != 0 || string.IsNullOrEmpty(EinkommenFrauenErwartet) == false ||
                    EinkommenMaennerDerzeit != 0 || string.IsNullOrEmpty(EinkommenMaennerErwartet) == false)
                    return false;
                else
                    return true;
            }
        }
        #endregion
    }
}
