/*
 * Shared base for table rows that hold an OENACE sector chosen from a picklist. It keeps the
 * picklist, the selected entry and a display name together. Id, BereichJahr and
 * BeschaeftigungIsEnabled are read from the selection. Typing a display name that differs from the
 * selected entry's name drops the selection. The base SelectedItem setter discards its value, so a
 * selection is stored only by a subclass that overrides it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using Lanvarex.Wfa.Interfaces;
using Microsoft.Practices.Prism.ViewModel;
using Lanvarex.Wfa.Modules.Gleichstellung.ViewModels;
using Lanvarex.Wfa.DataStructures.Wertebereichslisten;
namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire
{
    /// <summary>
    /// Basisclass für alle Enieheiten die ein OENACE Feld haben.
    /// </summary>
    public abstract class OenaceTableRowBase : NotificationObject
    {
        #region OENACE Properties

        protected ObservableCollection<OenaceViewModel> _AuswahlWerteBereich;
        public ObservableCollection<OenaceViewModel> AuswahlWerteBereich
        {
            get
            {
                return _AuswahlWerteBereich;
            }
            set
            {
                if (value != _AuswahlWerteBereich)
                {
                    _AuswahlWerteBereich = value;
                    RaisePropertyChanged(() => AuswahlWerteBereich);
                }
            }
        }

        protected OenaceViewModel _SelectedItem;
        public virtual OenaceViewModel SelectedItem
        {
            get
            {
                return _SelectedItem;
            }
            set
            {
            }
        }

        public void setSelectedItem(Oenace oenace)
        {
            // Matches by Id only. When no entry in this row's list has that Id, FirstOrDefault
            // yields null and SelectedItem is set to null.
            SelectedItem = AuswahlWerteBereich.Where(x => x.Id == oenace.Id).FirstOrDefault();
        }

        public string BereichJahr
        {
            get
            {
                if (SelectedItem == null) return null;

                return SelectedItem.BereichJahr.ToString();
            }
        }
       
        public bool BeschaeftigungIsEnabled
        {
            get
            {
                // Enabled while nothing is selected or the selection's Id is negative; the setter
                // ignores assigned values.
                if (SelectedItem == null || SelectedItem.Id < 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            { }
        }

        protected string _DisplayName;
        public string DisplayName
        {
            get
            {
                return _DisplayName;
            }
            set
            {
                if (value == _DisplayName) return;
                _DisplayName = value;
                // Free text that differs from the selected entry's name sets SelectedItem to null,
                // so the name and the selection never disagree.
                if (SelectedItem != null && _DisplayName != SelectedItem.DisplayName)
                {
                    SelectedItem = null;
                }

                RaisePropertyChanged(() => DisplayName);
            }
        }

        /// <summary>
        /// Plain property without change notification; it starts as the empty string from the field
        /// initializer below.
        /// </summary>
        public string Quelle
        {
            get
            {
                return quelle;
            }
            set
            {
                quelle = value;
            }
        }
       
        #endregion

        #region Type determination

        protected string quelle = "";

        #endregion

        #region Persistence Properties
       
        public int Id
        {
            get
            {
                // -1 means no selection.
                if (SelectedItem != null) return SelectedItem.Id;
                else return -1;
            }
           
        }
        
        #endregion
        #region public methods
        public OenaceTableRowBase()
        {
        }

        #endregion
    }
}
