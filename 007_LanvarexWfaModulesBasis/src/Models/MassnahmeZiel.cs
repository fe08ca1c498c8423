using Lanvarex.Wfa.DataStructures;

namespace Lanvarex.Wfa.Modules.Basis.Models
{
    /// <summary>
    /// Ziele mit Eigenschaft Bundesvoranschlag (checked) für die im Pop-up checkbox
    /// </summary>
    public class MassnahmeZiel 
    {
        /// <summary>
        /// Pairs a Ziel with the checkbox state shown for it in the pop-up.
        /// </summary>
        private Ziel _ziel;
        private bool _isChecked;

        /// <summary>
        /// Bundesvoranschlag Ischecked
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            // Plain fields without change notification, so a binding will not see changes made in
            // code after the view has read them.
            set { _isChecked = value; }
        }
    
        public Ziel Ziel
        {
            get { return _ziel; }
            set { _ziel = value;}
        }

        public MassnahmeZiel(Ziel ziel, bool isChecked)
        {
            this.Ziel = ziel;
            this.IsChecked = isChecked;
        }
    }
}
