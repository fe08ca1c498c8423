/*
 * Keeps two fixed SteuerVerteilungAnswer rows, labelled from resources, as the Answer of a
 * question and re-raises any row property change as an Answer change. The collection handler is
 * attached before the rows are added, so both rows are subscribed from the start.
 */
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Modules.Gleichstellung.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire
{
    public class SteuerVerteilungTable : Question<ObservableCollection<SteuerVerteilungAnswer>>
    {
  
        /// <summary>
        /// True when the collection has no rows or every row reports IsEmpty.
        /// </summary>
        public Boolean IsEmpty
        {
            get
            {
                bool back = true;
                foreach (var item in Answer)
                {
                    if (!item.IsEmpty)
                    {
                        back = false;
                        break;
                    }
                }
                return back;
            }
        }

        public SteuerVerteilungTable()
        {
            answer = new ObservableCollection<SteuerVerteilungAnswer>();
            answer.CollectionChanged += new NotifyCollectionChangedEventHandler(Answer_CollectionChanged);
            answer.Add(new SteuerVerteilungAnswer());
            // Bereich is a plain auto-property, so setting it after Add raises no row notification
            // and thus no Answer change.
            answer[0].Bereich = Resources.SteuernTabelleBereich1;
            answer.Add(new SteuerVerteilungAnswer());
            answer[1].Bereich = Resources.SteuernTabelleBereich2;
        }

        /// <summary>
        /// Subscribes each added row and unsubscribes each removed one, so detached rows stop
        /// raising Answer changes.
        /// </summary>
        void Answer_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
                foreach (SteuerVerteilungAnswer item in e.NewItems.OfType<SteuerVerteilungAnswer>())
                    item.PropertyChanged += SteuerVerteilungAnswer_Changed;
            if (e.OldItems != null)
                foreach (SteuerVerteilungAnswer item in e.OldItems.OfType<SteuerVerteilungAnswer>())
                    item.PropertyChanged -= SteuerVerteilungAnswer_Changed;
        }

        void SteuerVerteilungAnswer_Changed(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(() => Answer);
        }

    }
}
