/*
 * Models a school-type table with a title and detail rows. Each row holds a designation, a
 * qualification, and counts of new entrants and graduates with separate women's and men's shares.
 * SchultypenTable wraps a SchultypenAnswer and fills the title from a resource on first read. It
 * adds a blank row when the row list is empty. AddElement and DeleteElement edit the same list and
 * raise a change for Answer. Unlike the work-distribution rows, these rows derive nothing: every
 * count and share is stored as entered.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Lanvarex.Wfa.Interfaces;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Modules.Gleichstellung.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire
{
    public class SchultypenTable : Question<SchultypenAnswer>, IExtendableCollection
    {
        /// <summary>
        /// True when the answer is null, has no row list, has no rows, or holds only empty rows;
        /// the first row with content ends the loop.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                var isEmpty = true;
                if (Answer != null && Answer.Details != null && Answer.Details.Count > 0)
                {
                    foreach (var row in Answer.Details)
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
        #region Validation

        public string Titel
        {
            get
            {
                // Reading the title stores the resource default into the answer while it is still
                // null, so the default becomes part of the answer.
                if (Answer.Titel == null) Answer.Titel = Properties.Resources.BildungSchultypTabelleName;
                return Answer.Titel;
            }
            set
            {
                if (Answer.Titel != value)
                {
                    Answer.Titel = value;
                    // The value is stored either way; the event is raised only when
                    // ReadyToRaiseModelPropertyChangedEvent is true.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Titel);
                    }
                }
            }
        }

        public ObservableCollection<SchultypenDetailAnswer> Details
        {
            get
            {
                // Never returns null or an empty list. A table without rows gets one blank
                // SchultypenDetailAnswer, which is written into the answer so there is always a
                // row to edit.
                if (Answer.Details == null) Answer.Details = new ObservableCollection<SchultypenDetailAnswer>();
                if (Answer.Details.Count == 0) Answer.Details.Add(new SchultypenDetailAnswer());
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

        #endregion
        #region public methods

        public SchultypenTable()
        {
            // The new answer has a null title and an empty row list until Titel or Details is
            // first read.
            Answer = new SchultypenAnswer();
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Appends to the answer's list directly and raises a change for Answer as a whole, on top
        /// of the collection's own CollectionChanged.
        /// </summary>
        public object AddElement()
        {
            var newRow = new SchultypenDetailAnswer();
            Answer.Details.Add(newRow);
            RaisePropertyChanged(() => Answer);

            return newRow;
        }

        public int DeleteElement(object row)
        {
            var _index = -1;
            var _row = row as SchultypenDetailAnswer;
            // Objects of another type are ignored. A row of the right type that is not in the list
            // leaves it unchanged but still raises the Answer change.
            if (_row != null)
            {
                Answer.Details.Remove(_row);
                RaisePropertyChanged(() => Answer);
            }

            return _index;
        }
        #endregion
    }

    /// <summary>
    /// Holds the state of one table: an auto-property for the title and a row list field that
    /// starts empty.
    /// </summary>
    public class SchultypenAnswer : NotificationObject
    {
        #region Persistence

        public string Titel { get; set; }
        public ObservableCollection<SchultypenDetailAnswer> Details = new ObservableCollection<SchultypenDetailAnswer>();
        #endregion
    }

    /// <summary>
    /// One row of the table; each property raises PropertyChanged only when its value actually
    /// changes.
    /// </summary>
    public class SchultypenDetailAnswer : NotificationObject
    {
        #region Memory

        private string bezeichnung;
        public string Bezeichnung
        {
            get
            {
                return bezeichnung;
            }
            set
            {
                if (bezeichnung != value)
                {
                    bezeichnung = value;
                    RaisePropertyChanged(() => Bezeichnung);
                }
            }
        }

        private string abschluss;
        public string Abschluss
        {
            get
            {
                return abschluss;
            }
            set
            {
                if (abschluss != value)
                {
                    abschluss = value;
                    RaisePropertyChanged(() => Abschluss);
                }
            }
        }

        /// <summary>
        /// The count and share backing fields are public, and assigning them directly changes the
        /// value without any PropertyChanged event.
        /// </summary>
        public long neuanfaengeAnzahl;
        public long NeuanfaengeAnzahl
        {
            get
            {
                return neuanfaengeAnzahl;
            }
            set
            {
                if (neuanfaengeAnzahl != value)
                {
                    neuanfaengeAnzahl = value;
                    RaisePropertyChanged(() => NeuanfaengeAnzahl);
                }
            }
        }

        /// <summary>
        /// Shares are stored independently; no code here relates them to the counts or to each
        /// other.
        /// </summary>
        public long neuanfaengeFrauenAnteil;
        public long NeuanfaengeFrauenAnteil
        {
            get
            {
                return neuanfaengeFrauenAnteil;
            }
            set
            {
                if (neuanfaengeFrauenAnteil != value)
                {
                    neuanfaengeFrauenAnteil = value;
                    RaisePropertyChanged(() => NeuanfaengeFrauenAnteil);
                }
            }
        }

        public long neuanfaengeMaennerAnteil;
        public long NeuanfaengeMaennerAnteil
        {
            get
            {
                return neuanfaengeMaennerAnteil;
            }
            set
            {
                if (neuanfaengeMaennerAnteil != value)
                {
                    neuanfaengeMaennerAnteil = value;
                    RaisePropertyChanged(() => NeuanfaengeMaennerAnteil);
                }
            }
        }
        public long abschluesseAnzahl;
        public long AbschluesseAnzahl
        {
            get
            {
                return abschluesseAnzahl;
            }
            set
            {
                if (abschluesseAnzahl != value)
                {
                    abschluesseAnzahl = value;
                    RaisePropertyChanged(() => AbschluesseAnzahl);
                }
            }
        }

        public long abschluesseFrauenAnteil;
        public long AbschluesseFrauenAnteil
        {
            get
            {
                return abschluesseFrauenAnteil;
            }
            set
            {
                if (abschluesseFrauenAnteil != value)
                {
                    abschluesseFrauenAnteil = value;
                    RaisePropertyChanged(() => AbschluesseFrauenAnteil);
                }
            }
        }

        public long abschluesseMaennerAnteil;
        public long AbschluesseMaennerAnteil
        {
            get
            {
                return abschluesseMaennerAnteil;
            }
            set
            {
                if (abschluesseMaennerAnteil != value)
                {
                    abschluesseMaennerAnteil = value;
                    RaisePropertyChanged(() => AbschluesseMaennerAnteil);
                }
            }
        }

        #endregion

        #region public methods

        public SchultypenDetailAnswer()
        {
        }

        #endregion

        public bool IsEmpty
        {
            get
            {
                // A row is empty only when both texts are null or empty and all six numbers are
                // zero. A single non-zero count makes SchultypenTable.IsEmpty return false.
                return string.IsNullOrEmpty(Bezeichnung)
                       && string.IsNullOrEmpty(Abschluss)
                       && NeuanfaengeAnzahl == 0
                       && NeuanfaengeFrauenAnteil == 0
                       && NeuanfaengeMaennerAnteil == 0
                       && AbschluesseAnzahl == 0
                       && AbschluesseFrauenAnteil == 0
                       && AbschluesseMaennerAnteil == 0;
            }
        }
    }
}
