/*
 * Builds three questionnaire sections of the macroeconomic module as ParentElement trees, with all
 * children fixed in each constructor. GesamtwirtschaftlicheEffekte holds a mandatory free-text
 * question followed by a table tied to the owning MakrooekonomieModel. StandortEffekte and
 * Produktivitaetsfaktoren each pair a mandatory yes/no/unknown decision with a mandatory text
 * question that starts disabled. Each decision question's PropertyChanged is wired to a handler on
 * the same section, which hands the question and the section's Children to
 * ModelHelper.SetChildrenEnabled. All three sections start disabled, and MakrooekonomieModel
 * switches their IsEnabled from outside.
 */
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Makrooekonomie.Models.Questionnaire;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models;
using System.Xml.Serialization;
using System.ComponentModel;
using Lanvarex.Wfa.Modules.Makrooekonomie.Events;
using Lanvarex.Wfa.Modules.Makrooekonomie.Util;
using Lanvarex.Wfa.DataStructures.ClassicEvents;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml;
using Lanvarex.Wfa.Modules.Makrooekonomie.Rendering;
using Lanvarex.Wfa.Modules.Makrooekonomie.Models.Xml;
using Lanvarex.Wfa.Modules.Makrooekonomie.Views;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Models
{
    public class GesamtwirtschaftlicheEffekte : ParentElement
    {

        #region Public Properties
        
        public override string Name
        {
            get { return Properties.Resources.GesamtwirtschaftlicheEffekte; }
        }

        /// <summary>
        /// Exposed as a property so the owning model can reach the table's Answer directly, as
        /// SetLaufendesJahr does when it writes Jahr0.
        /// </summary>
        public GesamtwirtschaftlicheEffekteTable Ausmass { get; set; }
         #endregion

        #region Constructor

        /// <summary>
        /// The model is only passed on to the table. The section itself keeps no reference to it.
        /// </summary>
        public GesamtwirtschaftlicheEffekte(MakrooekonomieModel model)
        {           
            this.ID = "GE";
            // Starts disabled. MakrooekonomieModel sets IsEnabled from the Nachfrage criterion
            // together with Investitionen, Konsum and Exporte.
            this.IsEnabled = false;
            this.HierarchyLevel = 1;
            this.UserFriendlyName = this.Name;

            TextQuestionTextTop auswirkungen = new TextQuestionTextTop();

            auswirkungen.ID = "GE_Auswirkungen";
            auswirkungen.IsEnabled = true;
            // Up to 50000 characters, shown in an 8-row box. The same limits are used for every
            // free-text question in this file.
            auswirkungen.MaxLength = 50000;
            auswirkungen.Rows = 8;
            auswirkungen.Query = Properties.Resources.GesamtwirtschaftlicheEffekteAuswirkungenText;
            // With this flag set, the question is allowed to raise model property change events.
            auswirkungen.ReadyToRaiseModelPropertyChangedEvent = true;
            auswirkungen.IsMandatory = true;

            // Order in Children matters to callers: the text question is the first child and the
            // table is the second.
            Children.Add(auswirkungen);

            Ausmass = new GesamtwirtschaftlicheEffekteTable(model);
            Ausmass.ID = "EX_Ausmass";
            Ausmass.TableTitle = Properties.Resources.GesamtwirtschaftlicheEffekteTabelleName;
            Ausmass.IsEnabled = true;
            Children.Add(Ausmass);
        }

        #endregion

    }

    public class StandortEffekte : ParentElement
    {

        #region Public Properties
        
        public override string Name
        {
            get { return Properties.Resources.StandortEffekte; }
        }


        #endregion

        #region Constructor

        public StandortEffekte()
        {
            this.ID = "SE";
            this.IsEnabled = false;
            // This section sits on hierarchy level 0, while the other two sections in this file
            // use level 1.
            HierarchyLevel = 0;
            this.UserFriendlyName = Name;

            // Declared as the base question type but created as the maximum-width variant. The
            // handler below casts the sender back to YesNoUnknownQuestion.
            YesNoUnknownQuestion auswirkungenExists = new YesNoUnknownQuestionMaximumWidth();
            auswirkungenExists.ID = "SE_Entscheidung";
            auswirkungenExists.Query = Properties.Resources.StandortEffekteEntscheidung;
            auswirkungenExists.HelpText = Properties.Resources.StandortEffekteEntscheidungInfo;
            auswirkungenExists.ReadyToRaiseModelPropertyChangedEvent = true;
            auswirkungenExists.IsMandatory = true;
            // The handler runs on every property change of the decision question, not only on
            // answer changes, because it does not look at e.PropertyName.
            auswirkungenExists.PropertyChanged += new PropertyChangedEventHandler(StandortEffekteEntscheidung_PropertyChanged);
            Children.Add(auswirkungenExists);

            TextQuestionTextTopWithXamlRemark auswirkungen = new TextQuestionTextTopWithXamlRemark();
            auswirkungen.ID = "SE_Beeinflussung";
            // Starts disabled. Within this class, its state only changes through the
            // SetChildrenEnabled call in the handler below.
            auswirkungen.IsEnabled = false;
            auswirkungen.MaxLength = 50000;
            auswirkungen.Rows = 8;
            auswirkungen.Query = Properties.Resources.StandortEffekteBeeinflussungText;
            auswirkungen.Remark = Properties.Resources.StandortEffekteBeeinflussungRemark;
            auswirkungen.HelpText = Properties.Resources.StandortEffekteBeeinflussungInfo;
            auswirkungen.IsMandatory = true;
            auswirkungen.ReadyToRaiseModelPropertyChangedEvent = true;
            Children.Add(auswirkungen);
        }

        /// <summary>
        /// Called for any property change on the decision. If sender is not a YesNoUnknownQuestion,
        /// the `as` cast yields null and null is passed on. The constant 1 is forwarded unchanged.
        /// </summary>
        public void StandortEffekteEntscheidung_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ModelHelper.SetChildrenEnabled(sender as YesNoUnknownQuestion, Children, 1);
        }

        #endregion

    }

    public class Produktivitaetsfaktoren : ParentElement
    {

        #region Public Properties
        
        public override string Name
        {
            get { return Properties.Resources.Produktivitaetsfaktoren; }
        }
         #endregion

        #region Constructor

        public Produktivitaetsfaktoren()
        {
            this.ID = "PF";
            this.IsEnabled = false;
            HierarchyLevel = 1;
            this.UserFriendlyName = Name;

            // The same decision-plus-text layout as StandortEffekte, but on hierarchy level 1 and
            // with PF_ IDs.
            YesNoUnknownQuestion auswirkungenExists = new YesNoUnknownQuestionMaximumWidth();
            auswirkungenExists.ID = "PF_Entscheidung";
            auswirkungenExists.Query = Properties.Resources.ProduktivitaetsfaktorenEntscheidung;
            auswirkungenExists.HelpText = Properties.Resources.ProduktivitaetsfaktorenEntscheidungInfo;
            auswirkungenExists.ReadyToRaiseModelPropertyChangedEvent = true;
            auswirkungenExists.IsMandatory = true;
            auswirkungenExists.PropertyChanged += new PropertyChangedEventHandler(ProduktivitaetsfaktorenEntscheidung_PropertyChanged);
            Children.Add(auswirkungenExists);

            TextQuestionTextTopWithXamlRemark auswirkungen = new TextQuestionTextTopWithXamlRemark();
            auswirkungen.ID = "PF_BeeinflussungText";
            auswirkungen.IsEnabled = false;
            auswirkungen.MaxLength = 50000;
            auswirkungen.Rows = 8;
            auswirkungen.Query = Properties.Resources.ProduktivitaetsfaktorenBeeinflussungText;
            auswirkungen.Remark = Properties.Resources.ProduktivitaetsfaktorenBeeinflussungRemark;
            auswirkungen.HelpText = Properties.Resources.ProduktivitaetsfaktorenBeeinflussungInfo;
            auswirkungen.ReadyToRaiseModelPropertyChangedEvent = true;
            auswirkungen.IsMandatory = true;
            Children.Add(auswirkungen);
        }

        /// <summary>
        /// The same routine as in StandortEffekte: any property change of PF_Entscheidung forwards
        /// the question, Children and 1 to ModelHelper.
        /// </summary>
        public void ProduktivitaetsfaktorenEntscheidung_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ModelHelper.SetChildrenEnabled(sender as YesNoUnknownQuestion, Children, 1);
        }

        #endregion

    }
}
