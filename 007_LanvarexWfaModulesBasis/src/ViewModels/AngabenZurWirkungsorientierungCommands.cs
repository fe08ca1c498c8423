/*
 * Static Prism commands for the Angaben rows. Adding hands the call straight to the collection
 * model. Deleting first finds the owning collection from the row's parent, then asks for
 * confirmation through the dialog service taken from the service locator, and removes the row only
 * when the dialog returns true.
 */
using Microsoft.Practices.Prism.Commands;
using Lanvarex.Wfa.Modules.Basis.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.ServiceLocation;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Basis.Properties;

namespace Lanvarex.Wfa.Modules.Basis.ViewModels
{
    public static class AngabenZurWirkungsorientierungCommands
    {
        public static DelegateCommand<AngabenZurWirkungsorientierung> AddAngabe { get; set; }

        public static DelegateCommand<AngabeZurWirkungsorientierung> DeleteAngabe { get; set; }


        static AngabenZurWirkungsorientierungCommands()
        {
            AddAngabe = new DelegateCommand<AngabenZurWirkungsorientierung>(ExecuteAddAngabe);

            DeleteAngabe = new DelegateCommand<AngabeZurWirkungsorientierung>(ExecuteDeleteAngabe);
        }

        public static void ExecuteAddAngabe(AngabenZurWirkungsorientierung angaben)
        {
            angaben.AddAngabe();
        }

        public static void ExecuteDeleteAngabe(AngabeZurWirkungsorientierung angabe)
        {
            // The row's parent is either the collection itself or a questionnaire page whose Model
            // is the collection; the second cast handles the page case.
            var parentElement = angabe.Parent as ParentElement;
            AngabenZurWirkungsorientierung angabenZWO = parentElement as AngabenZurWirkungsorientierung;
            if (angabenZWO == null)
                angabenZWO = (parentElement as QuestionnairePage).Model as AngabenZurWirkungsorientierung;

            bool yesNo = ServiceLocator.Current.GetInstance<IDialogService>().ShowYesNoDialog(Resources.ZeilenLoeschenBestätigen, "Aktion bestätigen", "_Nein", "_Ja");

            // A false answer leaves the collection unchanged.
            if (yesNo)
            {
                angabenZWO.RemoveAngabe(angabe);
            }

        }


    }
}
