/*
 * Defines a questionnaire section with ID "UA" at hierarchy level 1. It starts disabled and holds
 * two children, added in this order: a mandatory text question with a remark, then a distribution
 * table. Its consistency check goes through ModelHelper with the Model property, which the
 * constructor never sets.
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
    public class Arbeit : ParentElement
    {
        #region Header
        public override string Name
        {
            get { return Properties.Resources.Arbeit; }
        }
        public ArbeitVerteilungTable ArbeitVerteilung { get; set; }
        public TextQuestionTextTopWithXamlRemark ArbeitVerteilungErlaeuterung { get; set; }

        /// <summary>
        /// Not set in this class; it is handed to ModelHelper on every consistency check, so a
        /// caller must assign it before CheckConsistency runs.
        /// </summary>
        public GleichstellungModel Model { get; set; }

        /// <summary>
        /// Returns whatever ModelHelper yields for Model and the key "WES_UnbezahlteArbeit",
        /// passing the base check as a delegate rather than calling it here.
        /// </summary>
        public override string CheckConsistency()
        {
            return ModelHelper.CheckConsistency(Model, "WES_UnbezahlteArbeit", base.CheckConsistency);
        }

        #endregion

        public Arbeit()
        {
            ID = "UA";
            HierarchyLevel = 1;
            IsEnabled = false;
            // Name is read through the override above, so the display name comes from the Arbeit
            // resource.
            UserFriendlyName = Name;

            #region Query
            TextQuestionTextTopWithXamlRemark q = new TextQuestionTextTopWithXamlRemark();
            q.ID = "UA_VerteilungText";
            q.MaxLength = 50000;
            q.Rows = 8;
            q.Query = Properties.Resources.ArbeitVerteilungText;
            q.Remark = Properties.Resources.ArbeitVerteilungRemark;
            q.HelpText = Properties.Resources.ArbeitVerteilungInfo;
            q.ReadyToRaiseModelPropertyChangedEvent = true;
            q.IsMandatory = true;
            ArbeitVerteilungErlaeuterung = q;
            Children.Add(ArbeitVerteilungErlaeuterung);
            #endregion

            #region Tabellen

            ArbeitVerteilung = new ArbeitVerteilungTable();
            ArbeitVerteilung.ID = "UA_VerteilungTabelle";
            ArbeitVerteilung.UserFriendlyName = Properties.Resources.ArbeitVerteilungTabelleName;
            Children.Add(ArbeitVerteilung);

            #endregion
        }

    }
}
