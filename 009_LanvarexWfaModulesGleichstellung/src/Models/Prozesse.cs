/*
 * Defines a level-1 questionnaire section with ID "EP" that starts disabled. It holds a mandatory
 * participation text question followed by a participation table. Consistency goes through
 * ModelHelper with the Model property and the key "WES_Entscheidungsprozesse".
 */
using System.Windows;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Gleichstellung.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models
{
    public class Prozesse : ParentElement
    {
        #region Header
        public override string Name
        {
            get { return Properties.Resources.Prozesse; }
        }
        public BeteiligungTable Beteiligung { get; set; }

        /// <summary>
        /// The constructor leaves this unset; assign it before calling CheckConsistency.
        /// </summary>
        public GleichstellungModel Model { get; set; }

        public override string CheckConsistency()
        {
            return ModelHelper.CheckConsistency(Model, "WES_Entscheidungsprozesse", base.CheckConsistency);
        }

        #endregion

        public Prozesse()
        {
            ID = "EP";
            HierarchyLevel = 1;
            IsEnabled = false;
            UserFriendlyName = Name;

            #region Query
            // Unlike the table, this question is not stored in a property and is reachable only
            // through Children.
            TextQuestionTextTop q = new TextQuestionTextTop();
            q.ID = "EP_Beteiligung";
            q.MaxLength = 50000;
            q.Rows = 8;
            q.Query = Properties.Resources.ProzesseBeteiligungText;
            q.HelpText = Properties.Resources.ProzesseBeteiligungInfo;
            q.ReadyToRaiseModelPropertyChangedEvent = true;
            q.IsMandatory = true;
            
            Children.Add(q);
            #endregion

            #region Tabellen

            // Only an ID is assigned to the table here.
            Beteiligung = new BeteiligungTable();
            Beteiligung.ID = "EP_BeteiligungTabelle";
            Children.Add(Beteiligung);

            #endregion
        }

    }
}
