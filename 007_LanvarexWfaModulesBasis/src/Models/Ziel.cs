/*
 * Models one numbered goal inside the Ziele list: it owns four text questions plus indicator
 * children, reports missing indicators during consistency checks, and supports reordering by drag
 * and drop. Several properties climb to the grandparent element, take its single child with ID
 * Massnahmen and scan each measure's ListeDerZiele for this exact instance. A drop moves the
 * dragged goal within the parent Ziele, renumbers the goals and then raises ZielIndexChangedEvent.
 * Ziele subscribes to that event on each child so it can rebuild its element list and pass the
 * event on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Basis.Converter;
using Lanvarex.Wfa.Modules.Basis.ClassicEvents;
using Lanvarex.Wfa.Modules.Basis.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Views.Behaviours.DragAndDrop;

using Lanvarex.Wfa.DataStructures.CustomAttributes;

namespace Lanvarex.Wfa.Modules.Basis.Models
{
    [DefaultAddableElement(typeof(Erfolg), DisplayName = "Indikator")]
    public class Ziel : NumberedParentElement, IDragable, IDropable
    {
        /// <summary>
        /// A disabled goal returns an empty string without asking its children. An enabled one
        /// returns the base result, with one extra line built from the breadcrumb and display name
        /// when it has no Erfolg child.
        /// </summary>
        public override string CheckChildrenConsistency()
        {
            string result = "";
            if (IsEnabled)
            {
                result = base.CheckChildrenConsistency();
                // Beim Ziel muss mindestens ein Erfolg vorhanden sein
                if (Erfolge.Count == 0)
                {
                    result = result + GetBreadCrumb() + UserFriendlyName + " > Ein Ziel muss mindestens einen Indikator haben." + Environment.NewLine;
                }
                return result;
            }
            else
            return "";
        }



        // Ein Ziel hat Maßnahmen
        public bool HasMassnahmen
        {
            get
            {
                // Requires that Parent.Parent is an IParentElement with exactly one child whose ID
                // is Massnahmen, since Single throws on none or several. Every child of that
                // element must be a Massnahme, or the typed foreach throws an
                // InvalidCastException. Matching is by reference, so an equal-looking copy of this
                // goal does not count.
                IParentElement VorhabensDetails = Parent.Parent as IParentElement;
                ObservableCollection<IParentElement> ListeDerMassnahmen = VorhabensDetails.ChildIParentElements.Single(item => item.ID == "Massnahmen").ChildIParentElements;
                foreach (Massnahme massnahme in ListeDerMassnahmen)
                {
                    foreach (Ziel ziel in massnahme.ListeDerZiele)
                    {
                        if (ziel == this)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }




        // Der Kontext für die Maßnahme, wenn sie aufgerufen wird. Prüfung, ob die Maßnahme ein bestimmtes Ziel hat
        public List<Massnahme> GetListOfMassnahmen
        {
            get
            {
                List<Massnahme> listOfMassnahmen = new List<Massnahme>();
                IParentElement VorhabensDetails = Parent.Parent as IParentElement;
                // Same walk as HasMassnahmen, but a measure is added once for every entry of this
                // goal in its ListeDerZiele, so a goal listed twice yields the measure twice.
                ObservableCollection<IParentElement> ListeDerMassnahmen = VorhabensDetails.ChildIParentElements.Single(item => item.ID == "Massnahmen").ChildIParentElements;
                foreach (Massnahme massnahme in ListeDerMassnahmen)
                {
                    foreach (Ziel ziel in massnahme.ListeDerZiele)
                    {
                        if (ziel == this)
                        {
                            listOfMassnahmen.Add(massnahme);
                        }
                    }
                }
                return listOfMassnahmen;
            }
        }



        // Nur die Namen der Maßnahmen als Liste
        public List<string> GetListOfMassnahmenNames
        {
            get
            {
                List<string> listOfMassnahmenNames = new List<string>();
                IParentElement VorhabensDetails = Parent.Parent as IParentElement;
                ObservableCollection<IParentElement> ListeDerMassnahmen = VorhabensDetails.ChildIParentElements.Single(item => item.ID == "Massnahmen").ChildIParentElements;
                foreach (Massnahme massnahme in ListeDerMassnahmen)
                {
                    foreach (Ziel ziel in massnahme.ListeDerZiele)
                    {
                        if (ziel == this)
                        {
                            // A new TitleConverter is made for each match and given the measure's
                            // display name and Bezeichnung, in that order; its result is turned
                            // into text with ToString.
                            TitleConverter converter = new TitleConverter();
                            listOfMassnahmenNames.Add(converter.Convert(new object[] {massnahme.UserFriendlyName, massnahme.Bezeichnung}, massnahme.GetType(), null, System.Globalization.CultureInfo.CurrentCulture).ToString());
                        }
                    }
                }
                return listOfMassnahmenNames;
            }
        }






        public override string Name
        {
            get { return Resources.Ziel; }
        }

        public string Bezeichnung
        {
            // The getter and setter act on the child question that GetQuestionNonRecursive finds
            // for this property. The setter's RaisePropertyChanged covers Bezeichnung itself;
            // BezeichnungChangedEvent comes separately, through the AnswerChanged subscription
            // made in the constructor.
            get { return GetQuestionNonRecursive(() => Bezeichnung).Value; }
            set
            {
                GetQuestionNonRecursive(() => Bezeichnung).SetAnswer(value);
                RaisePropertyChanged(() => Bezeichnung);
            }
        }

        /// <summary>
        /// Kept so the AnswerChanged handler can read the current answer when it builds
        /// BezeichnungChangedEventArgs.
        /// </summary>
        private TextQuestion bezeichnungQuestion { get; set; }
        public delegate void BezeichnungChangedEventHandler(object sender, BezeichnungChangedEventArgs e);
        public event BezeichnungChangedEventHandler BezeichnungChangedEvent;

        void bezeichnungQuestion_AnswerChanged(object sender, PropertyChangedEventArgs e)
        {
            OnBezeichnungChanged(new BezeichnungChangedEventArgs(bezeichnungQuestion.Answer));
        }
        protected virtual void OnBezeichnungChanged(BezeichnungChangedEventArgs e)
        {
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot leave a null to invoke.
            BezeichnungChangedEventHandler handler = BezeichnungChangedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public string BeitragZuWirkungsziel
        {
            // Reads the question stored under the same ID that the constructor gives the third
            // child question.
            get { return GetQuestionNonRecursive("Beitrag_Zu_Wirkungsziel").Value; }
        }
        public List<Erfolg> Erfolge
        {
            get
            {
                // Built anew on each call from ChildIParentElements. The exact type test skips any
                // subclass of Erfolg, and CheckChildrenConsistency relies on this count.
                return (from item in ChildIParentElements
                        where item.GetType() == typeof(Erfolg)
                        select item).Cast<Erfolg>().ToList();
            }
        }
        public string Zielverfolgung
        {
            get { return GetQuestionNonRecursive(() => Zielverfolgung).Value; }
        }

        public Ziel(string parentId, int number)
            : base(number)
        {
            // For number 3 the ID becomes Ziel3 and the display name Ziel 3;
            // Ziele.UpdateZielNumbers later resets Number and calls UpdateUserFriendlyName when
            // goals are reordered.
            ID = "Ziel" + number;
            UserFriendlyName = "Ziel " + number;
            bezeichnungQuestion = new TextQuestionTextTop()
            {
                Category = ModelCategory.Basic,
                ID = "Bezeichnung",
                IsMandatory = true,
                MaxLength = 5000, 
                Query = Resources.Ziel_Bezeichnung,
                HelpText = Hilfe.Ziel_Bezeichnung_HelpText,
                Rows = 2
            };
            // The subscription is made before the question joins Children, so later answer changes
            // reach OnBezeichnungChanged.
            bezeichnungQuestion.AnswerChanged += bezeichnungQuestion_AnswerChanged;
            Children.Add(bezeichnungQuestion);

            Children.Add(new TextQuestionTextTop
            {
                Category = ModelCategory.Basic,
                ID = "Zielverfolgung",
                MaxLength = 2000,
                Query = Resources.Ziel_Zielverfolgung,
                HelpText = Hilfe.ZIEL_ZIELVERFOLGUNG,
                Rows = 3
            });

            Children.Add(new TextQuestionTextTop
            {
                Category = ModelCategory.Basic,
                ID = "Beitrag_Zu_Wirkungsziel",
                Query = Resources.Ziel_Beitrag_Zu_Wirkungsziel,
                HelpText = Hilfe.Beitrag_Zu_Wirkungsziel_HelpText,
                MaxLength = 5000,
                Rows = 2
            });

            Children.Add(new TextQuestionTextTop
            {
                Category = ModelCategory.Basic,
                ID = "Beschreibung",
                MaxLength = 50000,
                Query = Resources.Ziel_Beschreibung,
                Rows = 8
            });

            UserMayAddChildIParentElements = true;
            UserMayDeleteThisElement = true;
        }

        Type IDragable.DataType
        { 
            get { return typeof(Ziel); }
        }


        /// <summary>
        /// Occurs when index has changed
        /// </summary>
        public event ZielIndexChangedEventHandler ZielIndexChangedEvent;
        /// <summary>
        /// Represents the method that handles the ZielIndexChanged event
        /// </summary>
        public delegate void ZielIndexChangedEventHandler(Ziel ziel, ZielIndexChangedEventArgs e);


        void IDragable.Remove(object data)
        {
            
        }

        Type IDropable.DataType
        {
            get { return typeof(Ziel); }
        }

        void IDropable.Drop(object data, int index)
        {
            // The data must be a Ziel whose Parent is a Ziele; otherwise the calls on parent below
            // throw a NullReferenceException.
            Ziel dataZiel = data as Ziel;
            Ziele parent = dataZiel.Parent as Ziele;

            // update the index of the drop target
            if (index == -1) // if it was no item, use its old index
                index = parent.Children.IndexOf(dataZiel);
            
            // Moves the item at index to the position of this target goal. For example, with
            // children A, B, C, dropping C on A with index -1 gives index 2 and target 0. Move(2,
            // 0) then yields C, A, B, and renumbering makes them 1, 2, 3.
            parent.Children.Move(index, parent.Children.IndexOf(this));
            parent.UpdateZielNumbers();
            // The event is raised on the target goal, with the dragged goal passed as the first
            // argument; Ziele subscribes to each child, so its handler runs here.
            if (ZielIndexChangedEvent != null)
            {
                ZielIndexChangedEvent(dataZiel, new ZielIndexChangedEventArgs(this));
            }      
        }
    }
}
