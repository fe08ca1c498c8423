/*
 * Keeps an editable list of SteuerAusnahmenAnswer rows as the Answer of a question and exposes
 * captions for the table view, falling back to defaults when no caption was set. The constructor
 * attaches a collection handler before adding the first blank row. That handler subscribes to each
 * added row and unsubscribes each removed one, so any row edit is re-raised as an Answer change.
 * AddElement and DeleteElement change the rows and raise Answer and AnzahlSteuern notifications.
 */
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Modules.Gleichstellung.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire
{
    public class SteuerAusnahmenTable : Question<ObservableCollection<SteuerAusnahmenAnswer>>, IExtendableCollection
    {

        /// <summary>
        /// True when there are no rows or every row reports IsEmpty; stops at the first row with
        /// content.
        /// </summary>
        public Boolean IsEmpty
        {
            get
            {
                bool back = true;
                if (Answer != null && Answer.Count > 0)
                {

                    foreach (var item in Answer)
                    {
                        if (!item.IsEmpty)
                        {
                            back = false;
                            break;
                        }
                    }
                }
                return back;
            }
        }

        string auswirkungenSteuerBeguenstigteBetroffene = null;
        public string AuswirkungenSteuerBeguenstigteBetroffene
        {
            get
            {
                // Null or empty text falls back to the first caption passed to the constructor.
                if (auswirkungenSteuerBeguenstigteBetroffene == null || auswirkungenSteuerBeguenstigteBetroffene == "")
                    return tab1Caption;
                else
                    return auswirkungenSteuerBeguenstigteBetroffene;
            }
            set
            {
                auswirkungenSteuerBeguenstigteBetroffene = value;
                // Raises the change as Answer, so observers of the question see caption edits as
                // answer edits.
                RaisePropertyChanged(() => Answer);
            }
        }

        string auswirkungenSteuerBeguenstigteBetrag = null;
        public string AuswirkungenSteuerBeguenstigteBetrag
        {
            get
            {
                if (auswirkungenSteuerBeguenstigteBetrag == null || auswirkungenSteuerBeguenstigteBetrag == "")
                    return tab2Caption;
                else
                    return auswirkungenSteuerBeguenstigteBetrag;
            }
            set
            {
                auswirkungenSteuerBeguenstigteBetrag = value;
                RaisePropertyChanged(() => Answer);
            }
        }
        /// <summary>
        /// Builds a new collection on every read, so changes to a returned instance do not persist.
        /// </summary>
        public ObservableCollection<string> AuswahlWerteBereich
        {
            get
            {
                List<string> strings = new List<string>();
                strings.AddRange(new string[] { "Betroffene Steuern", "Betroffene Gruppe", "Betroffene Maßnahme" });
                return new ObservableCollection<string>(strings);
            }
        }
        string steuerTabCapt = null;
        public string SteuerTabCapt
        {
            get
            {
                // Falls back to the first selectable area, "Betroffene Steuern".
                if (steuerTabCapt == null || steuerTabCapt == "")
                    return (AuswahlWerteBereich.ToArray())[0];
                else
                    return steuerTabCapt;
            }
            set
            {
                steuerTabCapt = value;
                RaisePropertyChanged(() => Answer);
                RaisePropertyChanged(() => SteuerTabCapt);
            }
        }

        string tab1Caption;
        string tab2Caption;



        /// <summary>
        /// Always empty, though AddElement and DeleteElement raise change notifications for it.
        /// </summary>
        public string AnzahlSteuern
        {
            get
            {
                return string.Empty;
            }
        }

        public SteuerAusnahmenTable(string Tab1Caption, string Tab2Caption)
        {
            tab1Caption = Tab1Caption;
            tab2Caption = Tab2Caption;
            // The single blank row is added after the CollectionChanged handler is attached, so
            // its property changes are forwarded to Answer.
            answer = new ObservableCollection<SteuerAusnahmenAnswer>();
            answer.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Answer_CollectionChanged);
            answer.Add(new SteuerAusnahmenAnswer());
        }




        /// <summary>
        /// Appends a blank row, which the collection handler subscribes to, and returns it to the
        /// caller.
        /// </summary>
        public object AddElement()
        {
            SteuerAusnahmenAnswer nRow = new SteuerAusnahmenAnswer();
            Answer.Add(nRow);
            RaisePropertyChanged(() => Answer);
            RaisePropertyChanged(() => AnzahlSteuern);
            return nRow;
        }

        /// <summary>
        /// Returns the row's index before removal, or -1 when the argument is not a
        /// SteuerAusnahmenAnswer or is not in the list; notifications are raised for any
        /// SteuerAusnahmenAnswer argument.
        /// </summary>
        public int DeleteElement(object row)
        {
            int back = -1;
            SteuerAusnahmenAnswer dRow = row as SteuerAusnahmenAnswer;
            if (dRow != null)
            {
                back = Answer.IndexOf(dRow);
                Answer.Remove(dRow);
                RaisePropertyChanged(() => Answer);
                RaisePropertyChanged(() => AnzahlSteuern);
            }
            return back;
        }

        /// <summary>
        /// Unsubscribing removed rows keeps deleted rows from raising Answer changes for the table.
        /// </summary>
        void Answer_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
                foreach (SteuerAusnahmenAnswer item in e.NewItems.OfType<SteuerAusnahmenAnswer>())
                    item.PropertyChanged += SteuerAusnahmenAnswer_Changed;
            if (e.OldItems != null)
                foreach (SteuerAusnahmenAnswer item in e.OldItems.OfType<SteuerAusnahmenAnswer>())
                    item.PropertyChanged -= SteuerAusnahmenAnswer_Changed;
        }

        /// <summary>
        /// Any property change on any row, whatever its name, is forwarded as a single Answer
        /// change.
        /// </summary>
        void SteuerAusnahmenAnswer_Changed(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(() => Answer);
        }
    }
}
