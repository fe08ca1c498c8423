/*
 * Defines a level-1 questionnaire section with ID "GE" that starts disabled and holds three
 * children in this order: two mandatory text questions and an area table. Only the table is kept
 * in a property; the two questions are reachable only through Children. Consistency is checked
 * through ModelHelper with the Model property and the key "WES_Gesundheit".
 */
using System.Windows;
using Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Gleichstellung.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using Lanvarex.Wfa.Interfaces.Models;
namespace Lanvarex.Wfa.Modules.Gleichstellung.Models
{
    public class Gesundheit : ParentElement
    {
        #region Header

        public override string Name
        {
            get { return Properties.Resources.GesundheitVertiefend; }
        }
        public GesundheitBereichTable GesundheitBereiche { get; set; }

        /// <summary>
        /// The constructor leaves this unset, so it must be assigned from outside before
        /// CheckConsistency.
        /// </summary>
        public GleichstellungModel Model { get; set; }

        /// <summary>
        /// The base check is passed as a delegate, so whether it runs is up to ModelHelper.
        /// </summary>
        public override string CheckConsistency()
        {
            return ModelHelper.CheckConsistency(Model, "WES_Gesundheit", base.CheckConsistency);
        }

        #endregion

        public Gesundheit()
        {
            ID = "GE";
            HierarchyLevel = 1;
            IsEnabled = false;
            UserFriendlyName = Name;

            #region Query
            // Both questions accept up to 50000 characters in 8 rows, and both are mandatory.
            TextQuestionTextTop anzahlQuestion = new TextQuestionTextTop();
            anzahlQuestion.ID = "GE_Anzahl";
            anzahlQuestion.MaxLength = 50000;
            anzahlQuestion.Rows = 8;
            anzahlQuestion.Query = Properties.Resources.GesundheitAnzahlText;
            anzahlQuestion.HelpText = Properties.Resources.GesundheitAnzahlInfo;
            anzahlQuestion.ReadyToRaiseModelPropertyChangedEvent = true;
            anzahlQuestion.IsMandatory = true;           

            Children.Add(anzahlQuestion);

            TextQuestionTextTop bereichQuestion = new TextQuestionTextTop();
            bereichQuestion.ID = "GE_Bereich";
            bereichQuestion.MaxLength = 50000;
            bereichQuestion.Rows = 8;
            bereichQuestion.Query = Properties.Resources.GesundheitBereichText;
            bereichQuestion.HelpText = Properties.Resources.GesundheitBereichInfo;
            bereichQuestion.ReadyToRaiseModelPropertyChangedEvent = true;
            bereichQuestion.IsMandatory = true;
           
            Children.Add(bereichQuestion);
            #endregion

            #region Tabelle

            // Added last, so it follows the two questions in Children.
            GesundheitBereiche = new GesundheitBereichTable();
            GesundheitBereiche.ID = "GE_BereichTabelle";
            GesundheitBereiche.UserFriendlyName = Properties.Resources.GesundheitBereichTabelleName;
            Children.Add(GesundheitBereiche);
            #endregion
        }

    }
}
