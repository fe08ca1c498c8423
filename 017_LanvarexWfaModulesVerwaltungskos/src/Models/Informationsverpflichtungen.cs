/*
 * Keeps the list of Informationsverpflichtung subpages that a user can add and remove. It numbers
 * them by position and exposes their count and the sum of their Verwaltungslasten. AddElement and
 * DeleteElement are the IExtendableCollection entry points, and they raise notifications for the
 * derived totals so bindings re-read them.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Data;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models
{
    public class Informationsverpflichtungen : Page, IExtendableCollection
    {
        public int AnzahlIVPs
        {
            get
            {
                return SubPages.OfType<Informationsverpflichtung>().Count();
            }
        }

        public decimal VerwaltungslastenGesamt
        {
            get
            {
                return SubPages.OfType<Informationsverpflichtung>().Sum(i => i.VerwaltungslastenIVP);
            }
        }

        public Informationsverpflichtungen()
        {
            ID = "Informationsverpflichtungen";
            IsEnabled = false;
            UserMayAddChildIParentElements = true;
            DefaultAddableElementDisplayName = "Informationsverpflichtung";

            Children.Add(new TextQuestionTextTop { ID = "Erlaeuterung_Ergebnisdokument_Txt", IsMandatory = true, Rows = 8, MaxLength = 50000 });
            Children.Add(new TextQuestionTextTopWithRemark { ID = "Ivp_Erlaeuterung", Rows = 8, MaxLength = 50000 });
        }

        #region IExtendableCollection impl
        public object AddElement()
        {
            // The new entry is numbered one past the current subpage count, so with three entries
            // it gets number 4. Copying the readiness flag lets it raise change events exactly
            // when its parent does.
            var ivp = new Informationsverpflichtung(SubPages.Count + 1);
            ivp.ReadyToRaiseModelPropertyChangedEvent = ReadyToRaiseModelPropertyChangedEvent;
            SubPages.Add(ivp);

            RaisePropertyChanged(() => AnzahlIVPs);

            return ivp;
        }

        public int DeleteElement(object element)
        {
            // Every subpage is cast to Informationsverpflichtung, so an element of another type
            // throws InvalidCastException. If the element isn't in the list, idx is -1, nothing
            // changes and -1 is returned.
            var ivp = (Informationsverpflichtung)element;

            int idx = SubPages.IndexOf(ivp);
            if (idx > -1)
            {
                // After removal, the entries from idx on shift down one place and are renumbered:
                // deleting number 2 of 4 turns the former 3 and 4 into 2 and 3.
                SubPages.Remove(ivp);

                // Ensure correct Nummer and UserFriendlyName
                for (int i = idx; i < SubPages.Count; i++)
                {
                    ((Informationsverpflichtung)SubPages[i]).Number = i + 1;
                    ((Informationsverpflichtung)SubPages[i]).UpdateUserFriendlyName(i + 1);
                }

                RaisePropertyChanged(() => AnzahlIVPs);
                RaisePropertyChanged(() => VerwaltungslastenGesamt);
            }

            return idx;
        }
        #endregion
    }
}
