/*
 * Static Prism command that deletes a Beitrag text question after a yes/no confirmation, removing
 * it from the BeitraegeZurWirkungsziel collection of the ProfilDesVorhabens model that owns it.
 */
using Microsoft.Practices.Prism.Commands;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Basis.Models;
using Microsoft.Practices.ServiceLocation;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Lanvarex.Wfa.Modules.Basis.Properties;

namespace Lanvarex.Wfa.Modules.Basis.ViewModels
{
    public static class BeitraegeZuWirkungszielCommands
    {
        public static DelegateCommand<TextQuestion> DeleteBeitrag { get; set; }

        static BeitraegeZuWirkungszielCommands()
        {
            DeleteBeitrag = new DelegateCommand<TextQuestion>(ExecuteDeleteBeitrag);
        }

        public static void ExecuteDeleteBeitrag(TextQuestion textQuestion)
        {
            // The model is looked up one level above the question's parent element: that element's
            // parent is either the ProfilDesVorhabens model itself or a page whose Model is that
            // model.
            var parentElement = textQuestion.Parent as ParentElement;
            Models.ProfilDesVorhabens profilDesVorhabens = parentElement.Parent as Models.ProfilDesVorhabens;
            if (profilDesVorhabens == null)
                profilDesVorhabens = (parentElement.Parent as QuestionnairePage).Model as Models.ProfilDesVorhabens;

            bool yesNo = ServiceLocator.Current.GetInstance<IDialogService>().ShowYesNoDialog(Resources.ZeilenLoeschenBestätigen, "Aktion bestätigen", "_Nein", "_Ja");

            if (yesNo)
            {
                profilDesVorhabens.BeitraegeZurWirkungsziel.RemoveBeitrag(textQuestion);
            }
            
        }


    }


}
