/*
 * Holds the editable administrative-cost rows for one Gruppierung and keeps the parent's summary
 * current. Each row in the collection is subscribed to. Adding or removing a row, replacing the
 * collection, or changing a row's cost values therefore calls the parent Gruppierung's
 * UpdateSummary. The constructor also loads the selectable activities and salary groups from the
 * value-range lists, and XML output leaves out empty rows.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using Lanvarex.Wfa.Infrastructure;
using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Converter;
using Lanvarex.Wfa.DataStructures.Wertebereichslisten;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Util;
using Microsoft.Practices.Prism.ViewModel;
using System;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using System.Xml.Serialization;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models.Questionnaire
{
    public class VerwaltungskostenTable : CollectionQuestion<VerwaltungskostenAnswer>, IExtendableCollection
    {
        public override ObservableCollection<VerwaltungskostenAnswer> Answer
        {
            get
            {
                // Created on first read if none is set. The constructor assigns through the setter
                // so that the collection gets its handlers.
                if (base.Answer == null) base.Answer = new ObservableCollection<VerwaltungskostenAnswer>();
                return base.Answer;
            }
            set
            {
                if (value != base.Answer)
                {
                    // Handlers move from the old collection and its rows to the new one, so rows
                    // of a replaced collection no longer update the summary.
                    if (base.Answer != null)
                    {
                        base.Answer.CollectionChanged -= Answer_CollectionChanged;
                        foreach (var item in base.Answer) item.PropertyChanged -= VerwaltungskostenAnswer_Changed;
                    }
                    base.Answer = value;
                    base.Answer.CollectionChanged += Answer_CollectionChanged;
                    foreach (var item in base.Answer)
                    {
                        item.PropertyChanged += VerwaltungskostenAnswer_Changed;
                    }

                    UpdateSummary();
                }
            }
        }

        public override bool HasDefaultValue
        {
            get
            {
                return Answer.Count == 0;
            }
        }

        public IEnumerable<string> PossibleTaetigkeiten { get; private set; }

        public IEnumerable<Gehaltsgruppe> Gehaltsgruppen { get; private set; }

        public VerwaltungskostenTable()
        {
            Answer = new ObservableCollection<VerwaltungskostenAnswer>();

            // Activity names are copied into an array once, at construction.
            PossibleTaetigkeiten = WertebereichslistenManager.GetVerwaltungstaetigkeitUnternehmen()
                .Select(t => t.Bezeichnung)
                .ToArray();

            Gehaltsgruppen = WertebereichslistenManager.GetGehaltsgruppe();
        }

        #region IExtendableCollection members
        public object AddElement()
        {
            var varwaltungskostenAnswer = new VerwaltungskostenAnswer();
            // Adding fires CollectionChanged, which subscribes the row and updates the summary.
            Answer.Add(varwaltungskostenAnswer);
            return varwaltungskostenAnswer;
        }

        public int DeleteElement(object row)
        {
            // Returns the row's former position. It returns -1 when the object isn't a row or
            // isn't in the table; in both cases nothing is removed.
            var index = -1;
            var vkAnswer = row as VerwaltungskostenAnswer;
            if (vkAnswer != null)
            {
                index = Answer.IndexOf(vkAnswer);
                Answer.Remove(vkAnswer);
            }
            return index;
        }
        #endregion

        private void Answer_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems.OfType<VerwaltungskostenAnswer>())
                {
                    item.PropertyChanged += VerwaltungskostenAnswer_Changed;

                    // Migration old to new Gehaltsgruppen
                    if (item.GehaltsgruppenId != 0)
                    {
                        // Rows loaded from XML carry only a group id. Setting Gehaltsgruppe
                        // overwrites the rate with the group's rate, so a saved nonzero rate is
                        // put back: a saved rate of 52 with a group rate of 48 ends at 52.
                        var stundensatz = item.Stundensatz;
                        item.Gehaltsgruppe = Gehaltsgruppen.FirstOrDefault(g => g.Id == item.GehaltsgruppenId);
                        if (stundensatz != 0) item.Stundensatz = stundensatz;
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems.OfType<VerwaltungskostenAnswer>()) item.PropertyChanged -= VerwaltungskostenAnswer_Changed;
            }
            UpdateSummary();
        }

        private void VerwaltungskostenAnswer_Changed(object sender, PropertyChangedEventArgs e)
        {
            // Only cost-relevant names trigger an update. Zeitaufwand and Stundensatz changes
            // arrive here as Personalkosten, while Taetigkeit changes are ignored.
            var proprtiesToChange = new[] { "Personalkosten", "ExterneKosten", "Anschaffungskosten" };
            if (proprtiesToChange.Contains(e.PropertyName))
            {
                UpdateSummary();
            }
        }

        private void UpdateSummary()
        {
            // Does nothing while the table has no parent.
            if (Parent != null) ((Gruppierung)Parent).UpdateSummary();
        }

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(ID);
            foreach (var item in Answer)
            {
                // Empty rows are dropped, so a blank row added in the editor isn't saved.
                if (!item.IsEmpty)
                {
                    XmlSerializeHelper.SerializeObject(writer, item);
                }
            }
            writer.WriteEndElement();
        }
    }
}
