/*
 * Table question whose answer holds the number of people affected, an amount per case, and a list
 * of detail rows. Each total is the product of count and amount and is computed on read, never
 * stored. The top-level setters write into the Answer object and raise notifications for the
 * changed field and for SummeGesamt only once ReadyToRaiseModelPropertyChangedEvent is set.
 * AddElement and DeleteElement edit the Details list for the IExtendableCollection contract.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;

namespace Lanvarex.Wfa.Modules.Konsumentenschutz.Models.Questionnaire
{
    public class FinanzielleAuswirkungenTable : Question<FinanzielleAuswirkungenAnswer>, IExtendableCollection
    {
        public int AnzahlBetroffene
        {
            get
            {
                return Answer.AnzahlBetroffene;
            }
            set 
            {
                // Assigning the same value stores nothing and raises no notification.
                if (Answer.AnzahlBetroffene != value)
                {
                    Answer.AnzahlBetroffene = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => AnzahlBetroffene);
                        // SummeGesamt has no setter, so it is announced here, or a bound total
                        // would show a stale product.
                        RaisePropertyChanged(() => SummeGesamt); 
                    }
                }
            }
        }
        public int SummeEinzelfall
        {
            get
            {
                return Answer.SummeEinzelfall;
            }
            set
            {
                if (Answer.SummeEinzelfall != value)
                {
                    Answer.SummeEinzelfall = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => SummeEinzelfall);
                        // Same reason as for AnzahlBetroffene: the derived total must refresh
                        // whenever either factor changes.
                        RaisePropertyChanged(() => SummeGesamt);
                    }
                }
            }
        }
        public ObservableCollection<FinanzielleAuswirkungenDetailAnswer> Details
        {
            get
            {
                // A missing list is created on first read through the setter, which stores it in
                // Answer, so callers always get a live collection.
                if (Answer.Details == null)
                    Details = new ObservableCollection<FinanzielleAuswirkungenDetailAnswer>();
                return Answer.Details;
            }
            set
            {
                if (Answer.Details != value)
                {
                    Answer.Details = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Details); 
                    }
                }
            }
        }
        public int SummeGesamt
        {
            get
            {
                // For example, 12 affected at 150 each gives 1800.
                return AnzahlBetroffene * SummeEinzelfall;
            }
        }

        public override bool HasDefaultValue
        {
            get
            {
                // Counts as default when both top-level numbers are zero and the details are null,
                // empty, or contain only rows with an empty Gruppe and zero numbers. A single
                // blank row therefore still leaves the table at its default.
                return Answer.AnzahlBetroffene == 0 && Answer.SummeEinzelfall == 0 && (Answer.Details == null || Answer.Details.Count == 0 || Answer.Details.All(row => string.IsNullOrEmpty(row.Gruppe) && row.AnzahlBetroffene == 0 && row.SummeEinzelfall == 0));
            }
        }

        public FinanzielleAuswirkungenTable()
        {
            // Creating the answer here keeps every accessor from meeting a null Answer.
            Answer = new FinanzielleAuswirkungenAnswer();
        }

        public object AddElement()
        {
            var element = new FinanzielleAuswirkungenDetailAnswer();
            // Reading Details ensures the list exists before the row is appended.
            Details.Add(element);
            return element;
        }

        public int DeleteElement(object row)
        {
            // Returns the row's index before removal. It returns -1 when the argument is not a
            // detail row or is not in the list, and in that case nothing is removed.
            var rowIndex = -1;
            var entry = row as FinanzielleAuswirkungenDetailAnswer;
            if (entry != null)
            {
                rowIndex = Details.IndexOf(entry);
                Details.Remove(entry);
            }
            return rowIndex;
        }
    }

    /// <summary>
    /// Plain data holder for the answer; change notifications are raised by the table, not by these
    /// fields.
    /// </summary>
    public class FinanzielleAuswirkungenAnswer
    {
        public int AnzahlBetroffene;
        public int SummeEinzelfall;
        public ObservableCollection<FinanzielleAuswirkungenDetailAnswer> Details;
    }

    /// <summary>
    /// One detail row. Unlike the table, it raises its notifications without waiting for any ready
    /// flag, and it also announces its own derived SummeGesamt.
    /// </summary>
    public class FinanzielleAuswirkungenDetailAnswer : NotificationObject
    {
        private string gruppe;
        public string Gruppe
        {
            get
            {
                return gruppe;
            }
            set
            {
                if (gruppe != value)
                {
                    gruppe = value;
                    RaisePropertyChanged(() => Gruppe);
                }
            }
        }
        private int anzahlBetroffene;
        public int AnzahlBetroffene
        {
            get
            {
                return anzahlBetroffene;
            }
            set
            {
                if (anzahlBetroffene != value)
                {
                    anzahlBetroffene = value;
                    RaisePropertyChanged(() => AnzahlBetroffene);
                    RaisePropertyChanged(() => SummeGesamt);
                }
            }
        }
        private int summeEinzelfall;
        public int SummeEinzelfall
        {
            get
            {
                return summeEinzelfall;
            }
            set
            {
                if (summeEinzelfall != value)
                {
                    summeEinzelfall = value;
                    RaisePropertyChanged(() => SummeEinzelfall);
                    RaisePropertyChanged(() => SummeGesamt);
                }
            }
        }
        public int SummeGesamt
        {
            get
            {
                // Same rule as the table total: count times amount per case, e.g. 3 × 40 = 120.
                return AnzahlBetroffene * SummeEinzelfall;
            }
        }
    }
}
