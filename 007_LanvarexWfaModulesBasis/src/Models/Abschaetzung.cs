/*
 * Builds a parent element holding twelve module choice questions, each tied to zero or more module
 * type IDs. The constructor fixes their order and wires the NatuerlichePersonen question to show
 * or hide every choice question added after it. Callers use a module model's TypeId to find the
 * questions that belong to it. Locking the model disables those questions. Unlocking re-enables
 * them unless the other models sharing a question block it. The children's consistency check is
 * skipped when the Vorhabensart of the shared BasisModel is exclusive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lanvarex.Wfa.DataStructures.Interfaces;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Basis.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Basis.Models
{
    public class Abschaetzung : ParentElement
    {
        /// <summary>
        /// Shared model whose ProfilDesVorhabens.Vorhabensart decides in CheckChildrenConsistency
        /// whether the children are checked at all; it is set once in the constructor.
        /// </summary>
        private BasisModel BasisModel;

        /// <summary>
        /// Returns an empty string without checking the children when Vorhabensart is set and
        /// IsExclusiveVorhaben accepts it. With a null, empty or non-exclusive Vorhabensart, the
        /// base class check runs and its result is returned.
        /// </summary>
        public override string CheckChildrenConsistency()
        {
            if (!string.IsNullOrEmpty(BasisModel.ProfilDesVorhabens.Vorhabensart) && ProfilDesVorhabens.IsExclusiveVorhaben(BasisModel.ProfilDesVorhabens.Vorhabensart))
                return "";
            else
                return base.CheckChildrenConsistency();
        }

        public override string Name
        {
            get { return Resources.Abschaetzung; }
        }

        internal bool HasNoFinanzielleAuswirkungen
        {
            get
            {
                // First throws if no child has this ID, so the finance question must stay in
                // Children; the result is that question's NoIsChecked value.
                return (Children.First(child => child.ID == "Abschaetzung_ModulFinanz") as WfaModuleChoiceQuestion).NoIsChecked.Value;
            }
        }


        public Abschaetzung(BasisModel basisModel)
        {
            LogService.LogMessageMethodExecutionHasStarted(ClassTypeName, MethodBase.GetCurrentMethod().Name, "");
            BasisModel = basisModel;
            ID = "Abschaetzung";
            UserFriendlyName = "Abschätzung";

            // The order of the Add calls matters: the NatuerlichePersonen handler below treats
            // every choice question added after that question as its follow-up. Questions from
            // Konsumenten onward start hidden.
            WfaModuleChoiceQuestion ModulFinanz = new WfaModuleChoiceQuestion { ID = "Abschaetzung_ModulFinanz", ModuleTypeIds = new List<string>{"2000", "4000"}, Query = Resources.Abschaetzung_ModulFinanz_Query, HelpText = Properties.Hilfe.Abschaetzung_ModulFinanz_HelpText, IsMandatory = true };
            Children.Add(ModulFinanz);
            WfaModuleChoiceQuestion ModulMakrooekonomie = new WfaModuleChoiceQuestion { ID = "Abschaetzung_ModulMakrooekonomie", ModuleTypeIds = new List<string> { "6000" }, Query = Resources.Abschaetzung_ModulMakrooekonomie_Query, HelpText = Resources.Abschaetzung_ModulMakrooekonomie_HelpText, IsMandatory = true };
            Children.Add(ModulMakrooekonomie);
            WfaModuleChoiceQuestion ModulMikrooekonomie = new WfaModuleChoiceQuestion { ID = "Abschaetzung_ModulMikrooekonomie", ModuleTypeIds = new List<string> { "5000", "3500" }, Query = Resources.Abschaetzung_ModulMikrooekonomie_Query, HelpText = Resources.Abschaetzung_ModulMikrooekonomie_HelpText, IsMandatory = true };
            Children.Add(ModulMikrooekonomie);
            WfaModuleChoiceQuestion Umwelt = new WfaModuleChoiceQuestion { ID = "Abschaetzung_Umwelt", ModuleTypeIds = new List<string> { "6500" }, Query = Resources.Abschaetzung_Umwelt_Query, HelpText = Resources.Abschaetzung_Umwelt_HelpText, IsMandatory = true };
            Children.Add(Umwelt);
            // Unlike the other questions, this one is given no ModuleTypeIds here.
            WfaModuleChoiceQuestion NatuerlichePersonen = new WfaModuleChoiceQuestion { ID = "Abschaetzung_NatuerlichePersonen", Query = Resources.Abschaetzung_NatuerlichePersonen_Query, HelpText = Resources.Abschaetzung_NatuerlichePersonen_HelpText, IsMandatory = true};
            Children.Add(NatuerlichePersonen);
            WfaModuleChoiceQuestion Konsumenten = new WfaModuleChoiceQuestion { ID = "Abschaetzung_Konsumenten", ModuleTypeIds = new List<string> { "9000" }, IsVisible = false, Query = Resources.Abschaetzung_Konsumenten_Query, HelpText = Resources.Abschaetzung_Konsumenten_HelpText, IsMandatory = true };
            Children.Add(Konsumenten);
            WfaModuleChoiceQuestion ModulVerwaltungskostenBuerger = new WfaModuleChoiceQuestion { ID = "Abschaetzung_ModulVerwaltungskostenBuerger", ModuleTypeIds = new List<string> { "3000" }, IsVisible = false, Query = Resources.Abschaetzung_ModulVerwaltungskostenBuerger_Query, HelpText = Resources.Abschaetzung_ModulVerwaltungskostenBuerger_HelpText, IsMandatory = true };
            Children.Add(ModulVerwaltungskostenBuerger);
            WfaModuleChoiceQuestion Arbeitnehmer = new WfaModuleChoiceQuestion { ID = "Abschaetzung_Arbeitnehmer", ModuleTypeIds = new List<string> { "4000", "7000" }, IsVisible = false, Query = Resources.Abschaetzung_Arbeitnehmer_Query, HelpText = Resources.Abschaetzung_Arbeitnehmer_HelpText, IsMandatory = true };
            Children.Add(Arbeitnehmer);
            WfaModuleChoiceQuestion EU2020 = new WfaModuleChoiceQuestion { ID = "Abschaetzung_EU2020Sozialzielgruppe", ModuleTypeIds = new List<string> { "7000" }, IsVisible = false, Query = Resources.Abschaetzung_EU2020Sozialzielgruppe_Query, HelpText = Resources.Abschaetzung_EU2020Sozialzielgruppe_HelpText, IsMandatory = true };
            Children.Add(EU2020);
            WfaModuleChoiceQuestion Arme = new WfaModuleChoiceQuestion { ID = "Abschaetzung_Arme", ModuleTypeIds = new List<string> { "7000" }, IsVisible = false, Query = Resources.Abschaetzung_Arme_Query, HelpText = Resources.Abschaetzung_Arme_HelpText, IsMandatory = true };
            Children.Add(Arme);
            WfaModuleChoiceQuestion KinderJugend = new WfaModuleChoiceQuestion { ID = "Abschaetzung_KinderJugend", ModuleTypeIds = new List<string> { "8000" }, IsVisible = false, Query = Resources.Abschaetzung_KinderJugend_Query, HelpText = Resources.Abschaetzung_KinderJugend_HelpText, IsMandatory = true };
            Children.Add(KinderJugend);
            WfaModuleChoiceQuestion ModulGleichstellung = new WfaModuleChoiceQuestion { ID = "Abschaetzung_ModulGleichstellung2", IsVisible = false, ModuleTypeIds = new List<string> { "4000" }, Query = Resources.Abschaetzung_ModulGleichstellung2_Query, HelpText = Resources.Abschaetzung_ModulGleichstellung2_HelpText, IsMandatory = true };
            Children.Add(ModulGleichstellung);

            // Answering NatuerlichePersonen sets the visibility of every later choice question to
            // its answer. With the constructor's order, the seven questions from Konsumenten to
            // ModulGleichstellung2 appear on true and hide on false; questions before it keep
            // their visibility.
            NatuerlichePersonen.AnswerChanged += (s, e) =>
                {
                    int index = Questions.IndexOf(NatuerlichePersonen);
                    var beantwortet = NatuerlichePersonen.Answer.Value;
                    foreach (var q in Questions.Skip(index + 1).OfType<WfaModuleChoiceQuestion>())
                        (q as YesNoUnknownQuestion).IsVisible = beantwortet;
                };
        }


        public List<WfaModuleChoiceQuestion> GetModuleChoiceQuestions(IWfaModuleModel model)
        {
            // Matches by checking whether model.TypeId is in each question's ModuleTypeIds. For
            // example, TypeId "4000" yields ModulFinanz, Arbeitnehmer and ModulGleichstellung2,
            // and "7000" yields Arbeitnehmer, EU2020Sozialzielgruppe and Arme.
            return Questions.OfType<WfaModuleChoiceQuestion>().Where(q => q.ModuleTypeIds.Contains(model.TypeId)).ToList();
        }


        public void LockModuleChoiceQuestions(IWfaModuleModel model)
        {
            // Disables every question that lists the model's type ID, including questions shared
            // with other modules, so one lock can disable a question another module also uses.
            foreach (var q in GetModuleChoiceQuestions(model))
                q.IsEnabled = false;
        }


        /// <summary>
        /// Re-enables the model's questions after a lock. A shared question stays disabled while
        /// every other module listed on it has a model in otherModels with a non-empty ExportId.
        /// Example: unlocking a "2000" model re-enables ModulFinanz unless otherModels holds a
        /// "4000" model whose ExportId is set.
        /// </summary>
        public void UnlockModuleChoiceQuestions(IWfaModuleModel model, List<IWfaModuleModel> otherModels)
        {
            foreach (var q in GetModuleChoiceQuestions(model))
            {
                var typeIds = q.ModuleTypeIds;
                if (typeIds.Count > 1)
                    foreach (var typeId in typeIds)
                    {
                        // A question tied to several modules is enabled as soon as one of its other
                        // type IDs has no entry in otherModels, or has one whose ExportId is still
                        // Guid.Empty. The unlocked model's own type, and types whose model already
                        // has an ExportId, are skipped and leave IsEnabled unchanged.
                        if (typeId == model.TypeId) continue;
                        // Only the first model in otherModels with this TypeId is consulted.
                        var other = otherModels.FirstOrDefault(item => item.TypeId == typeId);
                        if (other != null)
                        {
                            if (other.ExportId != Guid.Empty) continue;
                            q.IsEnabled = true;
                        }
                        else q.IsEnabled = true;
                    }
                else
                {
                    // A question with a single type ID belongs to this module alone, so it is
                    // enabled once that ID matches the unlocked model.
                    if (typeIds[0] == model.TypeId)
                        q.IsEnabled = true;
                }
            }
        }
    }
}
