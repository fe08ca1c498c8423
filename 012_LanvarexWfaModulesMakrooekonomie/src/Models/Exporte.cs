/*
 * Builds the questionnaire section for exports, a parent element with three children in a fixed
 * order: a mandatory yes/no/unknown decision at index 0, a free-text question at index 1, and a
 * yearly extent table at index 2. The last two start disabled. The decision's PropertyChanged
 * handler asks ModelHelper to enable or disable the children, starting at index 1. IsRelevant
 * reads the enabled state of index 1, so reordering Children breaks both the handler and
 * IsRelevant.
 */
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Makrooekonomie.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Makrooekonomie.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using Prop = Lanvarex.Wfa.Modules.Makrooekonomie.Properties;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Models
{
    public class Exporte : ParentElement
    {
        public override string Name => Prop.Resources.Exporte;
        
        /// <summary>
        /// Kept as its own property so callers can reach the table directly; the same instance is
        /// also the third entry of Children.
        /// </summary>
        public AusmassJahreTable Ausmass { get; set; }

        /// <summary>
        /// True only when the section is enabled, has at least two children and the text question
        /// at index 1 is enabled.
        /// </summary>
        public bool IsRelevant
        {
            get
            {
                var result = false;

                // The Count > 1 check stops Children[1] from going out of range when there are
                // fewer than two children.
                if (IsEnabled && Children.Count > 1 && Children[1].IsEnabled)
                {
                    result = true;
                }

                return result;
            }
        }

        public Exporte(short basisJahr)
        {
            ID = "EX";
            IsEnabled = false;
            HierarchyLevel = 1;
            UserFriendlyName = Name;

            var exporteEntscheidung = new YesNoUnknownQuestionMaximumWidth
            {
                ID = "EX_Entscheidung",
                Query = Prop.Resources.ExporteEntscheidung,
                ReadyToRaiseModelPropertyChangedEvent = true,  // toggle for binding
                IsMandatory = true // pflichtfeld
            };
            // The handler does not filter on e.PropertyName, so any property change on the
            // decision triggers it.
            exporteEntscheidung.PropertyChanged += ExporteEntscheidung_PropertyChanged;
            Children.Add(exporteEntscheidung);

            var exporteBeeinflussungText = new TextQuestionTextTopWithXamlRemark
            {
                ID = "EX_Beeinflussung",
                IsEnabled = false,
                MaxLength = 50000, 
                Rows = 8,
                Query = Prop.Resources.ExporteBeeinflussungText,
                Remark = Prop.Resources.ExporteBeeinflussungRemark,
                HelpText = Prop.Resources.ExporteBeeinflussungTextInfo,
                ReadyToRaiseModelPropertyChangedEvent = true,  // toggle for binding
                IsMandatory = true // pflichtfeld
            };

            Children.Add(exporteBeeinflussungText);

            Ausmass = new AusmassJahreTable(basisJahr, Prop.Resources.ExporteAusmassTabelleName)
            {
                ID = "EX_Ausmass",
                Query = Prop.Resources.ExporteAusmassText,
                HelpText = Prop.Resources.ExporteAusmassInfo,
                IsEnabled = false
            };
            Children.Add(Ausmass);

        }

        public void ExporteEntscheidung_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The 1 is the index of the text question, the first child after the decision.
            ModelHelper.SetChildrenEnabled(sender as YesNoUnknownQuestion, Children, 1);
        }
    }
}
