/*
 * Builds a page of three questions, Vorhabensbezeichnung, Vorhabensart and Laufendes_Finanzjahr,
 * and keeps them in step with the base module's data. The constructor adds the questions as
 * children and subscribes through the Prism event aggregator to BaseDataChangedEvent. Each event
 * whose payload belongs to this page's base module is copied key by key into the matching
 * property. The public properties are thin wrappers, so reading or writing them reads or writes
 * the question's Answer directly.
 */
using System;
using System.Xml.Schema;
using Microsoft.Practices.ServiceLocation;

using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

using Lanvarex.Wfa.WfaModuleBase.Properties;
using Microsoft.Practices.Prism.Events;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using System.Xml.Serialization;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Pages
{
    public class AllgemeineDaten : Page
    {
        private TextQuestionShowDisabled VorhabensbezeichnungQuestion;
        private TextQuestionShowDisabled VorhabensartQuestion;
        private YearQuestionShowDisabled LaufendesFinanzjahrQuestion;
        /// <summary>
        /// The question IDs match the keys that HandleBaseDataChanged switches on; renaming one
        /// without the other stops that field from being updated.
        /// </summary>
        public AllgemeineDaten(WfaModuleModel model)
            : base(model)
        {
            ID = "AllgemeineDaten";
            UserFriendlyName = "Allgemeine Daten";
            VorhabensbezeichnungQuestion = new TextQuestionShowDisabled { ID = "Vorhabensbezeichnung", MaxLength = 5000, Query = Resources.AllgemeineDaten_Vorhabensbezeichnung, Rows = 2 };
            Children.Add(VorhabensbezeichnungQuestion);
            VorhabensartQuestion = new TextQuestionShowDisabled { ID = "Vorhabensart", MaxLength = 100, Query = Resources.AllgemeineDaten_Vorhabensart };
            Children.Add(VorhabensartQuestion);
            LaufendesFinanzjahrQuestion = new YearQuestionShowDisabled { ID = "Laufendes_Finanzjahr", Query = Resources.AllgemeineDaten_Laufendes_Finanzjahr };
            Children.Add(LaufendesFinanzjahrQuestion);
            // The subscription is made once per page instance and is not removed in this class, so
            // the handler sees every BaseDataChangedEvent published after construction.
            var eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            eventAggregator.GetEvent<BaseDataChangedEvent>().Subscribe(HandleBaseDataChanged);
        }
        private void HandleBaseDataChanged(IBaseDataChangedEventPayload payload)
        {
            // Ignores the event when no base module is linked or when the payload comes from
            // another module, compared by Guid; the cast requires WfaBaseModuleModel to be an
            // IWfaModuleModel.
            if (Model.BaseModule == null || ((IWfaModuleModel)payload.WfaBaseModuleModel).Guid != Model.BaseModule.Guid) return;
            foreach (var baseDataAnswer in payload.BaseDataAnswers)
            {
                // Keys other than these three are skipped without error, and a payload may update
                // any subset of the fields.
                switch (baseDataAnswer.Key)
                {
                    case("Vorhabensbezeichnung"):
                        Vorhabensbezeichnung = baseDataAnswer.Value.Text;
                        break;
                    case("Vorhabensart"):
                        Vorhabensart = baseDataAnswer.Value.Text;
                        break;
                    case("Laufendes_Finanzjahr"):
                        // Empty or non-numeric text is skipped; the year setter can still throw and
                        // stop the remaining keys in the payload.
                        short d;
                        if (Int16.TryParse(baseDataAnswer.Value.Text, out d))
                            LaufendesFinanzjahr = d;
                        break;
                } 
            } 
        }           

        public override string Name
        {
            get { return Resources.AllgemeineDaten; }
        }

        public string Vorhabensbezeichnung
        {
            set { VorhabensbezeichnungQuestion.Answer = value; }
            get { return VorhabensbezeichnungQuestion.Answer; }
        }
        public string Vorhabensart
        {
            set { VorhabensartQuestion.Answer = value; }
            get { return VorhabensartQuestion.Answer; }
        }
        public short LaufendesFinanzjahr
        {
            set { LaufendesFinanzjahrQuestion.Answer = value; }
            get { return LaufendesFinanzjahrQuestion.Answer; }
        }   
    }
}
