/*
 * Models one Maßnahme in a numbered questionnaire tree. It builds two mandatory text questions,
 * exposes their answers, holds the assigned Ziel items and lists its MassnahmeErfolg children as
 * indicators. CheckChildrenConsistency reports a Maßnahme that has no indicator or no Ziel, and
 * flags the missing Ziel for display. The element can be dragged and dropped within a Massnahmen
 * parent: a drop reorders the parent's Children, renumbers all Maßnahmen and then raises
 * MassnahmeIndexChangedEvent, which Massnahmen subscribes to for each Massnahme child. Changes to
 * the Bezeichnung answer are republished through BezeichnungChangedEvent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Basis.ClassicEvents;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Views.Behaviours.DragAndDrop;

namespace Lanvarex.Wfa.Modules.Basis.Models
{
    [DefaultAddableElement(typeof(MassnahmeErfolg), DisplayName = "Indikator")]
    public class Massnahme : NumberedParentElement, IDragable, IDropable
    {
        private bool _DisplayConsistencyError;
        public bool DisplayConsistencyError
        {
            get { return _DisplayConsistencyError; }
            set
            {
                // Change notification fires only on an actual change, so setting the same value
                // twice raises nothing.
                if (value != _DisplayConsistencyError)
                {
                    _DisplayConsistencyError = value;
                    RaisePropertyChanged(() => DisplayConsistencyError);
                }
            }
        }

        /// <summary>
        /// A disabled Maßnahme returns an empty string without checking its children. Otherwise the
        /// result is the base result plus one line per failed rule, each prefixed with the
        /// breadcrumb and UserFriendlyName and ended by Environment.NewLine. Only the missing-Ziel
        /// rule sets DisplayConsistencyError, and this method does not clear it.
        /// </summary>
        public override string CheckChildrenConsistency()
        {
            string returnValue = "";

            if (this.IsEnabled)
            {
                returnValue = base.CheckChildrenConsistency();

                if (Erfolge.Count == 0) //Mindestens 1 Erfolg bzw. Indikator je Maßnahme
                {
                    returnValue += GetBreadCrumb() + UserFriendlyName + " > Eine Maßnahme muss mindestens einen Indikator haben." + System.Environment.NewLine;
                }

                if (ListeDerZiele.Count == 0) //Jeder Maßnahme muss mindestens ein Ziel zugewiesen sein.
                {
                    returnValue += GetBreadCrumb() + UserFriendlyName + " > Jedes Ziel muss zumindest einer Massnahme zugewiesen sein." + System.Environment.NewLine;
                    DisplayConsistencyError = true;
                }

                return returnValue;
            }
            else
            {
                return "";
            }
        }

        public override string Name
        {
            get { return Properties.Resources.Massnahme; }
        }
        
        #region Mandatory Questions

        private TextQuestion bezeichnungQuestion { get; set; }
        public string Bezeichnung
        {
            get { return GetQuestionNonRecursive(() => Bezeichnung).Value; }
            set 
            {
                GetQuestionNonRecursive(() => Bezeichnung).SetAnswer(value);
                RaisePropertyChanged(() => Bezeichnung);
            }
        }

        public string Beschreibung
        {
            get { return GetQuestionNonRecursive(() => Beschreibung).Value; }
        }

        #endregion
       
        #region Optional Questions
        
        public ObservableCollection<Ziel> ListeDerZiele { get; set; }
        
        #endregion

        #region Result Exportable Escriptions
        
        public List<MassnahmeErfolg> Erfolge
        {
            // This matches the exact type, so subclasses of MassnahmeErfolg are not counted. A new
            // list is built on every read, so adding to it does not change the children.
            get { return this.ChildIParentElements.Where(item => item.GetType() == typeof(MassnahmeErfolg)).Cast<MassnahmeErfolg>().ToList(); }
        }

        #endregion
                
        #region Change Events

        public delegate void BezeichnungChangedEventHandler(object sender, BezeichnungChangedEventArgs e);
        public event BezeichnungChangedEventHandler BezeichnungChangedEvent;
        
        void bezeichnungQuestion_AnswerChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Subscribers get the question's current Answer, not the sender.
            OnBezeichnungChanged(new BezeichnungChangedEventArgs(bezeichnungQuestion.Answer));
        }

        protected virtual void OnBezeichnungChanged(BezeichnungChangedEventArgs e)
        {
            // Copying the delegate to a local first keeps the null check and the call on the same
            // instance if a subscriber is removed in between.
            BezeichnungChangedEventHandler handler = BezeichnungChangedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        public Massnahme(string parentId, int number)
            : base(number)
        {
            ListeDerZiele = new ObservableCollection<Ziel>();
            
            // For number 3 this yields the ID "Massnahme3" and the display name "Maßnahme 3".
            this.ID = "Massnahme" + number.ToString();
            this.UserFriendlyName = "Maßnahme " + number.ToString();
            
            // question  1
            bezeichnungQuestion = new TextQuestionTextTop 
            { 
                Category = ModelCategory.UserInput,
                ID = "Bezeichnung", 
                IsMandatory = true,
                MaxLength = 5000,
                Query = Properties.Resources.Massnahme_Bezeichnung,
                HelpText = Properties.Resources.Massnahme_Bezeichnung_HelpText,
                Rows = 2, 
            };
            bezeichnungQuestion.AnswerChanged += new System.ComponentModel.PropertyChangedEventHandler(bezeichnungQuestion_AnswerChanged);
            
            this.Children.Add(bezeichnungQuestion);

            // The question IDs match the property names that the Bezeichnung and Beschreibung
            // getters pass to GetQuestionNonRecursive.
            this.Children.Add(
                new TextQuestionTextTopWithXamlRemark
                {
                    Category = ModelCategory.UserInput,
                    ID = "Beschreibung",
                    IsMandatory = true,
                    MaxLength = 50000,
                    Query = Properties.Resources.Massnahme_Beschreibung,
                    Remark = Properties.Resources.Massnahme_Beschreibung_Remark,
                    Rows = 8,
                });

            this.UserMayAddChildIParentElements = true;
            this.UserMayDeleteThisElement = true;
                       
        }

        #region Mass Unit Events

        public delegate void MassnahmeIndexChangedEventHandler(Massnahme massnahme, MassnahmeIndexChangedEventArgs e);
        public event MassnahmeIndexChangedEventHandler MassnahmeIndexChangedEvent;
        
        #endregion
                
        #region IDragable  / IDropable

        Type IDragable.DataType
        {
            get { return typeof(Massnahme); }
        }

        void IDragable.Remove(object data)
        {
            //Not used
        }

        Type IDropable.DataType
        {
            get { return typeof(Massnahme); }
        }

        void IDropable.Drop(object data, int index)
        {
            // If data is not a Massnahme, massnahmeToMove is null and the next line throws a
            // NullReferenceException. The parent is taken from the dragged item, not from this
            // drop target.
            Massnahme massnahmeToMove = data as Massnahme;
            Massnahmen parent = massnahmeToMove.Parent as Massnahmen;
                       
            // For -1 the dragged item's current position is used instead; either way the index is
            // the source position of the move.
            if (index == -1)
            {
                index = parent.Children.IndexOf(massnahmeToMove);
            }

            // This moves the dragged item onto the position of this target. For example, with
            // Children [A, B, C], dropping A on C gives Move(0, 2) and [B, C, A].
            parent.Children.Move(index, parent.Children.IndexOf(this));

            // Renumbering follows the new order, so the example gives B number 1, C number 2 and A
            // number 3 before any subscriber sees the event.
            parent.UpdateMassnahmeNumbers();
            
            if (MassnahmeIndexChangedEvent != null)
            {
                // The event belongs to this target but is raised with the dragged item as first
                // argument and the target in the event args.
                MassnahmeIndexChangedEvent.Invoke(massnahmeToMove, new MassnahmeIndexChangedEventArgs(this));
            }
           
        }
        
        #endregion
    }
}
