/*
 * Holds old contribution entries as read-only text questions for loaded data; the user can neither
 * add entries nor delete the section. Any entry present makes CheckChildrenConsistency report an
 * error asking the user to move the data to the Wirkungsorientierung table and delete the old
 * entries, so the section is consistent only when empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;
using Lanvarex.Wfa.DataStructures.Wertebereichslisten;
using Lanvarex.Wfa.Infrastructure;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Basis.Properties;

namespace Lanvarex.Wfa.Modules.Basis.Models
{
    /// <summary>
    /// !!! NUR ZUM EINLESEN DER DATEN!!!
    /// Diese ParentElement modeliert die Beiträge zum Wirkungsziel
    /// </summary>
    public class BeitraegeZuWirkungsziel : ParentElement
    {

        /// <summary>
        /// Prüft ParentElement auf Konsistenz.
        /// </summary>
        public override string CheckChildrenConsistency()
        {
            // An empty string means consistent; the problem is returned as text, not thrown.
            string auflistungUngueltigerFelder = "";

            // One entry is enough to fail the check; the contents are not inspected.
            if (HasChildren)
            {
                auflistungUngueltigerFelder += GetBreadCrumb() + UserFriendlyName + " > Die Angaben in der Tabelle 'Beitrag zu Wirkungsziel oder Maßnahme im Bundesvoranschlag (falls vorhanden)' müssen in die Tabelle 'Angaben zur Wirkungsorientierung' übertragen werden. " +
                            "Bitte löschen Sie die alten Einträge!" + Environment.NewLine;

            }

            return auflistungUngueltigerFelder;
        }

        /// <summary>
        /// Bezeichung dieses Bereichs
        /// </summary>
        public override string Name
        {
            get { return Resources.BeitraegeZuWirkungsziel; }
        }

        public BeitraegeZuWirkungsziel()
        {
            ID = "BeitraegeZuWirkungsziel";
            UserFriendlyName = Resources.BeitraegeZuWirkungsziel;
            UserMayAddChildIParentElements = false;
            UserMayAddChildren = false;
            UserMayDeleteThisElement = false;
        }
        public void AddBeitrag(string answer = "")
        {

            // IDs are numbered from the child count: with two children the new one is
            // BeitragZuWirkungsziel3. IsReadOnly keeps the loaded text from being edited.
            this.Children.Add(new TextQuestion()
            {
                Answer = answer,
                IsReadOnly = true,
                ID = "BeitragZuWirkungsziel" + (Children.Count + 1).ToString()
            });
        }
        public void RemoveBeitrag(TextQuestion textQuestion)
        {
            // Removing a question that is not a child does nothing.
            if (this.Children.Contains(textQuestion))
            {
                this.Children.Remove(textQuestion);
            }
            // Raised even when nothing was removed, so bindings on HasChildren re-read it after
            // every call.
            RaisePropertyChanged(() => HasChildren);
        }
    }
}
