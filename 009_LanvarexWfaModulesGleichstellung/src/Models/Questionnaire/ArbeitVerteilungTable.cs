/*
 * Models a table of how work is split between women and men by area. The table has a title, an
 * area, a source and a list of detail rows. ArbeitVerteilungTable wraps an ArbeitVerteilungAnswer
 * and reads and writes its fields, storing resource defaults on first read and adding a blank row
 * when the row list is empty. Each ArbeitVerteilungDetailAnswer keeps its own counts and
 * recomputes the total and both percentages whenever the women's or men's count changes.
 * Validation, AddElement and DeleteElement all work on whatever list Answer.Details holds at the
 * time they run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Modules.Gleichstellung.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;
using Translate = Lanvarex.Wfa.Modules.Gleichstellung.Properties.Resources;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire
{
    public class ArbeitVerteilungTable : Question<ArbeitVerteilungAnswer>, IExtendableCollection
    {
        #region Dropdown

        private ObservableCollection<string> auswahlWerteBereich;
        /// <summary>
        /// Options for the table-level area dropdown, taken from one resource string split at '~';
        /// a value "X~Y~Z" gives three entries in that order. The list is built on first read and
        /// cached. If the resource is null or empty, the cached list stays empty, so every later
        /// read builds it again.
        /// </summary>
        public ObservableCollection<string> AuswahlWerteBereich
        {
            get
            {
                if (auswahlWerteBereich == null || auswahlWerteBereich.Count == 0)
                {
                    var ovm = new ObservableCollection<string>();
                    var value = Translate.ArbeitVerteilungBereichHeaderOptionen;
                    if (string.IsNullOrEmpty(value) == false)
                    {
                        var optionen = value.Split('~');
                        foreach (var option in optionen)
                        {
                            ovm.Add(option);
                        }
                    }

                    auswahlWerteBereich = ovm;
                }

                return auswahlWerteBereich;
            }
        }
        /// <summary>
        /// These defaults are used by the getters below and compared again in HasDefaultValue, so a
        /// field counts as default only while it equals the current resource text.
        /// </summary>
        private string BereichDefault { get { return Translate.ArbeitVerteilungBereichOptionDefault; } }
        private string QuelleDefault { get { return Translate.ArbeitVerteilungQuelleDefault; } }
        private string TitelDefault { get { return Translate.ArbeitVerteilungTabelleName; } }

        #endregion

        #region Persistence
        public string Titel
        {
            get
            {
                // Reading Titel writes the default into the answer while it is still null, so a
                // first read also changes what the answer holds; Bereich and Quelle do the same
                // with their own defaults.
                if (Answer.Titel == null) Answer.Titel = TitelDefault;
                return Answer.Titel;
            }
            set
            {
                if (Answer.Titel != value)
                {
                    Answer.Titel = value;
                    // The value is stored either way; PropertyChanged is raised only when
                    // ReadyToRaiseModelPropertyChangedEvent is true, and the other setters in this
                    // class follow the same rule.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Titel);
                    }
                }
            }
        }

        public string Bereich
        {
            get
            {
                if (Answer.Bereich == null) Answer.Bereich = BereichDefault;
                return Answer.Bereich;
            }
            set
            {
                if (Answer.Bereich != value)
                {
                    Answer.Bereich = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Bereich);
                    }
                }
            }
        }

        public string Quelle
        {
            get
            {
                if (Answer.Quelle == null) Answer.Quelle = QuelleDefault;
                return Answer.Quelle;
            }
            set
            {
                if (Answer.Quelle != value)
                {
                    Answer.Quelle = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Quelle);
                    }
                }
            }
        }

        public ObservableCollection<ArbeitVerteilungDetailAnswer> Details
        {
            get
            {
                // Reading Details never returns null or an empty list: a table without rows gets
                // one blank ArbeitVerteilungDetailAnswer, which is written into the answer so the
                // view always has a row to edit.
                if (Answer.Details == null) Answer.Details = new ObservableCollection<ArbeitVerteilungDetailAnswer>();
                if (Answer.Details.Count == 0) Answer.Details.Add(new ArbeitVerteilungDetailAnswer());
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

        #region Validation
        public override bool HasDefaultValue
        {
            get
            {
                // True only when title, area and source match their resource defaults and no row
                // has content. Reading the three properties here may first store their defaults,
                // so a null field counts as default. Answer.Details is used instead of Details so
                // that this check adds no blank row.
                return Titel == TitelDefault
                    && Bereich == BereichDefault
                    && Quelle == QuelleDefault
                    && (Answer.Details.Count == 0 || Answer.Details.All(row => row.IsEmpty));
            }
        }

        public override bool IsConsistent
        {
            get
            {
                var contentExists = false;
                // Walks the raw rows in order and stops at the first half-filled one. A row that
                // is neither empty nor filled has counts or a source but no area, and it fails
                // with the area-required message; for example, FrauenAnzahl 5 with Bereich null
                // fails even if other rows are complete.
                foreach (var row in Answer.Details)
                {
                    if (row.IsEmpty != true && row.IsFilled != true)
                    {
                        ErrorText = Translate.TabellePflichtfeldBereich;
                        base.IsConsistent = false;
                        return base.IsConsistent;
                    }

                    // The flag is tracked only for mandatory questions, because for optional ones
                    // it does not affect the result.
                    if (contentExists == false && IsMandatory == true && row.IsFilled == true)
                        contentExists = true;
                }
                // Passes when the question is optional or at least one row has an area, so an
                // all-empty table passes when optional and fails with the required-table message
                // when mandatory.
                base.IsConsistent = (IsMandatory != true) || contentExists;
                if (base.IsConsistent != true)
                {
                    ErrorText = Translate.TabellePflichtfeld;
                }

                return base.IsConsistent;
            }
            set
            {
                base.IsConsistent = value;
            }
        }
        #endregion

        #region public methods
        public ArbeitVerteilungTable()
        {
            // The new answer has null title, area and source until they are first read, and its
            // row list stays empty until Details is read.
            Answer = new ArbeitVerteilungAnswer();
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Appends a blank row to the answer's list and returns it so the caller can bind or select
        /// it. Only the collection's own CollectionChanged reports the addition; no PropertyChanged
        /// is raised here.
        /// </summary>
        public object AddElement()
        {
            var bvdEntry = new ArbeitVerteilungDetailAnswer();
            Answer.Details.Add(bvdEntry);
            return bvdEntry;
        }

        /// <summary>
        /// Returns the row's position before removal. It returns -1 when the object is not an
        /// ArbeitVerteilungDetailAnswer or is not in the list, and the list is unchanged in both
        /// cases. Deleting the second of three rows returns 1.
        /// </summary>
        public int DeleteElement(object row)
        {
            var index = -1;
            var tcAnswer = row as ArbeitVerteilungDetailAnswer;
            if (tcAnswer != null)
            {
                index = Answer.Details.IndexOf(tcAnswer);
                Answer.Details.Remove(tcAnswer);
            }

            return index;
        }
        #endregion
    }

    /// <summary>
    /// Holds the state of one table in plain public fields, which raise no notifications
    /// themselves; Details starts as an empty list.
    /// </summary>
    public class ArbeitVerteilungAnswer : NotificationObject
    {
        #region Persistence

        public string Titel;
        public string Bereich;
        public string Quelle;
        public ObservableCollection<ArbeitVerteilungDetailAnswer> Details = new ObservableCollection<ArbeitVerteilungDetailAnswer>();
        #endregion
    }

    /// <summary>
    /// One table row. Only FrauenAnzahl and MaennerAnzahl feed the arithmetic: setting either one
    /// recomputes GesamtAnzahl, FrauenProzent and MaennerProzent.
    /// </summary>
    public class ArbeitVerteilungDetailAnswer : NotificationObject
    {
        #region Memory

        private ObservableCollection<string> auswahlWerteBereich;
        /// <summary>
        /// Row-level area options, built the same way as the table's list but from a separate
        /// resource and cached per row.
        /// </summary>
        public ObservableCollection<string> AuswahlWerteBereich
        {
            get
            {
                if (auswahlWerteBereich == null || auswahlWerteBereich.Count == 0)
                {
                    var ovm = new ObservableCollection<string>();
                    var value = Translate.ArbeitVerteilungBereichEntryOptionen;
                    if (string.IsNullOrEmpty(value) == false)
                    {
                        var optionen = value.Split('~');
                        foreach (var option in optionen)
                        {
                            ovm.Add(option);
                        }
                    }

                    auswahlWerteBereich = ovm;
                }

                return auswahlWerteBereich;
            }
        }

        private string bereich;
        public string Bereich
        {
            get
            {
                return bereich;
            }
            set
            {
                if (bereich != value)
                {
                    bereich = value;
                    RaisePropertyChanged(() => Bereich);
                }
            }
        }

        private long gesamtAnzahl;
        /// <summary>
        /// Normally derived by the two count setters; assigning it directly changes only the total
        /// and leaves the percentages as they were.
        /// </summary>
        public long GesamtAnzahl
        {
            get
            {
                return gesamtAnzahl;
            }
            set
            {
                if (gesamtAnzahl != value)
                {
                    gesamtAnzahl = value;
                    RaisePropertyChanged(() => GesamtAnzahl);
                }
            }
        }

        private long frauenAnzahl;
        public long FrauenAnzahl
        {
            get
            {
                return frauenAnzahl;
            }
            set
            {
                if (frauenAnzahl != value)
                {
                    frauenAnzahl = value;
                    // Percentages use Math.Round, which rounds halves to even. With 1 woman and 7
                    // men the total is 8, so 12.5 becomes 12 for women and 87.5 becomes 88 for
                    // men. A zero total yields 0 for both instead of dividing by zero.
                    GesamtAnzahl = frauenAnzahl + MaennerAnzahl;
                    FrauenProzent = (GesamtAnzahl == 0)
                                  ? 0 : (long)Math.Round(((double)frauenAnzahl * 100 / GesamtAnzahl), 0);
                    MaennerProzent = (GesamtAnzahl == 0)
                                   ? 0 : (long)Math.Round(((double)MaennerAnzahl * 100 / GesamtAnzahl), 0);
                    // All four events are raised even though the setters above already raise
                    // theirs when a value changes, so bindings refresh even when a derived value
                    // stayed the same.
                    RaisePropertyChanged(() => FrauenAnzahl);
                    RaisePropertyChanged(() => GesamtAnzahl);
                    RaisePropertyChanged(() => FrauenProzent);
                    RaisePropertyChanged(() => MaennerProzent);
                }
            }
        }

        private long frauenProzent;
        public long FrauenProzent
        {
            get
            {
                return frauenProzent;
            }
            set
            {
                if (frauenProzent != value)
                {
                    frauenProzent = value;
                    RaisePropertyChanged(() => FrauenProzent);
                }
            }
        }

        /// <summary>
        /// This backing field is public, and writing to it directly skips the total and percentage
        /// update done by the MaennerAnzahl setter.
        /// </summary>
        public long maennerAnzahl;
        public long MaennerAnzahl
        {
            get
            {
                return maennerAnzahl;
            }
            set
            {
                if (maennerAnzahl != value)
                {
                    maennerAnzahl = value;
                    // Mirrors the FrauenAnzahl setter with the roles swapped. With 3 women and 4
                    // men the total is 7, MaennerProzent is round(57.14) = 57 and FrauenProzent is
                    // round(42.86) = 43.
                    GesamtAnzahl = FrauenAnzahl + maennerAnzahl;
                    MaennerProzent = (GesamtAnzahl == 0)
                                   ? 0 : (long)Math.Round(((double)maennerAnzahl * 100 / GesamtAnzahl), 0);
                    FrauenProzent = (GesamtAnzahl == 0)
                                  ? 0 : (long)Math.Round(((double)FrauenAnzahl * 100 / GesamtAnzahl), 0);
                    RaisePropertyChanged(() => MaennerAnzahl);
                    RaisePropertyChanged(() => GesamtAnzahl);
                    RaisePropertyChanged(() => MaennerProzent);
                    RaisePropertyChanged(() => FrauenProzent);
                }
            }
        }

        private long maennerProzent;
        public long MaennerProzent
        {
            get
            {
                return maennerProzent;
            }
            set
            {
                if (maennerProzent != value)
                {
                    maennerProzent = value;
                    RaisePropertyChanged(() => MaennerProzent);
                }
            }
        }

        private string quelle;
        public string Quelle
        {
            get
            {
                return quelle;
            }
            set
            {
                if (quelle != value)
                {
                    quelle = value;
                    RaisePropertyChanged(() => Quelle);
                }
            }
        }

        #endregion
        
        public bool IsEmpty
        {
            get
            {
                // Only the input values are checked here; the total and the percentages are not.
                return string.IsNullOrEmpty(Bereich)
                   && FrauenAnzahl == 0
                   && MaennerAnzahl == 0
                   && string.IsNullOrEmpty(Quelle);
            }
        }

        public bool IsFilled
        {
            get
            {
                // A row counts as filled as soon as it has an area, with counts and source
                // optional. IsConsistent combines this with IsEmpty to find rows that have data
                // but no area.
                return string.IsNullOrEmpty(Bereich) == false;
            }
        }
    }
}
