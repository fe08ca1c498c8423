/*
 * Provides the code-behind for a MEF-exported resource dictionary whose four checkbox handlers
 * fold a pair of checkboxes into one ArtWfa value on the ProfilDesVorhabens model. Each handler
 * takes its partner checkbox from the sender's Tag and combines the sender's new state with the
 * partner's. It then stores the result and calls OnArtWfaChanged with it. A sender whose Tag is
 * not a CheckBox leaves the model untouched.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace Lanvarex.Wfa.Modules.Basis.Views
{
    [Export("ApplicationResources", typeof (ResourceDictionary))]
    public partial class BasisDataTemplates : ResourceDictionary
    {
        /// <summary>
        /// MEF builds the dictionary through this constructor when the ApplicationResources export
        /// is imported, and InitializeComponent loads its XAML content.
        /// </summary>
        [ImportingConstructor]
        public BasisDataTemplates()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wfa is now on, so a checked partner gives Both and an unchecked one gives Wfa alone.
        /// </summary>
        private void HandleArtfWfaIsWfaChecked(object sender, System.EventArgs e)
        {
            var checkBox = sender as CheckBox;
            var partnerCheckBox = checkBox.Tag as CheckBox;
            if (partnerCheckBox == null) return;
            // The model is reached through the checkbox's DataContext, which must be a
            // ProfilDesVorhabens view model whose Model is the matching model.
            var model =
                (checkBox.DataContext as Lanvarex.Wfa.Modules.Basis.ViewModels.ProfilDesVorhabens).Model as
                Lanvarex.Wfa.Modules.Basis.Models.ProfilDesVorhabens;
            if (partnerCheckBox.IsChecked == true)
            {
                model.ArtWfa = Lanvarex.Wfa.Modules.Basis.Util.ArtWfa.Both;
                // The value is assigned before OnArtWfaChanged is called, so the event args carry
                // the value just stored.
                model.OnArtWfaChanged(new Lanvarex.Wfa.Modules.Basis.Events.ArtWfaChangedEventArgs(model.ArtWfa));
            }
            else
            {
                model.ArtWfa = Lanvarex.Wfa.Modules.Basis.Util.ArtWfa.Wfa;
                model.OnArtWfaChanged(new Lanvarex.Wfa.Modules.Basis.Events.ArtWfaChangedEventArgs(model.ArtWfa));

            }

        }

        /// <summary>
        /// Wfa is now off, so a checked partner leaves WfaLight and an unchecked one leaves
        /// NotDefined.
        /// </summary>
        private void HandleArtfWfaIsWfaUnchecked(object sender, System.EventArgs e)
        {
            var checkBox = sender as CheckBox;
            var partnerCheckBox = checkBox.Tag as CheckBox;
            if (partnerCheckBox == null) return;
            var model =
                (checkBox.DataContext as Lanvarex.Wfa.Modules.Basis.ViewModels.ProfilDesVorhabens).Model as
                Lanvarex.Wfa.Modules.Basis.Models.ProfilDesVorhabens;
            if (partnerCheckBox.IsChecked == true)
            {
                model.ArtWfa = Lanvarex.Wfa.Modules.Basis.Util.ArtWfa.WfaLight;
                model.OnArtWfaChanged(new Lanvarex.Wfa.Modules.Basis.Events.ArtWfaChangedEventArgs(model.ArtWfa));
            }
            else
            {
                model.ArtWfa = Lanvarex.Wfa.Modules.Basis.Util.ArtWfa.NotDefined;
                model.OnArtWfaChanged(new Lanvarex.Wfa.Modules.Basis.Events.ArtWfaChangedEventArgs(model.ArtWfa));

            }

        }
        /// <summary>
        /// This mirrors the Wfa handler for the other box: with the partner checked the result is
        /// Both, otherwise WfaLight.
        /// </summary>
        private void HandleArtfWfaIsWfaLightChecked(object sender, System.EventArgs e)
        {
            var checkBox = sender as CheckBox;
            var partnerCheckBox = checkBox.Tag as CheckBox;
            if (partnerCheckBox == null) return;
            var model =
                (checkBox.DataContext as Lanvarex.Wfa.Modules.Basis.ViewModels.ProfilDesVorhabens).Model as
                Lanvarex.Wfa.Modules.Basis.Models.ProfilDesVorhabens;
            if (partnerCheckBox.IsChecked == true)
            {
                model.ArtWfa = Lanvarex.Wfa.Modules.Basis.Util.ArtWfa.Both;
                model.OnArtWfaChanged(new Lanvarex.Wfa.Modules.Basis.Events.ArtWfaChangedEventArgs(model.ArtWfa));
            }
            else
            {
                model.ArtWfa = Lanvarex.Wfa.Modules.Basis.Util.ArtWfa.WfaLight;
                model.OnArtWfaChanged(new Lanvarex.Wfa.Modules.Basis.Events.ArtWfaChangedEventArgs(model.ArtWfa));

            }

        }

        /// <summary>
        /// WfaLight is now off, so a checked partner leaves Wfa and otherwise the result is
        /// NotDefined.
        /// </summary>
        private void HandleArtfWfaIsWfaLightUnchecked(object sender, System.EventArgs e)
        {
            var checkBox = sender as CheckBox;
            var partnerCheckBox = checkBox.Tag as CheckBox;
            if (partnerCheckBox == null) return;
            var model =
                (checkBox.DataContext as Lanvarex.Wfa.Modules.Basis.ViewModels.ProfilDesVorhabens).Model as
                Lanvarex.Wfa.Modules.Basis.Models.ProfilDesVorhabens;
            if (partnerCheckBox.IsChecked == true)
            {
                model.ArtWfa = Lanvarex.Wfa.Modules.Basis.Util.ArtWfa.Wfa;
                model.OnArtWfaChanged(new Lanvarex.Wfa.Modules.Basis.Events.ArtWfaChangedEventArgs(model.ArtWfa));
            }
            else
            {
                model.ArtWfa = Lanvarex.Wfa.Modules.Basis.Util.ArtWfa.NotDefined;
                model.OnArtWfaChanged(new Lanvarex.Wfa.Modules.Basis.Events.ArtWfaChangedEventArgs(model.ArtWfa));

            }

        }
    }
}
