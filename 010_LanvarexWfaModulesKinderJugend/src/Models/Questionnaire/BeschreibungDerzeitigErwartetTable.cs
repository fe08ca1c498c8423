/*
 * Models a table question whose rows each hold three strings (Beschreibung, Derzeitig, Erwartet)
 * in the ObservableCollection Answer. Rows are added and removed through IExtendableCollection,
 * and a new table starts with one blank row. Column headers are read lazily from resources.
 * HasDefaultValue treats a table whose cells are all blank as unanswered. The Ddl subclass adds a
 * list of selectable options built from numbered resources.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel.Composition;
using Lanvarex.Wfa.DataStructures;
using Microsoft.Practices.ServiceLocation;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.KinderJugend.Models.Questionnaire
{


    public class BeschreibungDerzeitigErwartetTable : CollectionQuestion<BeschreibungDerzeitigErwartetAnswer>, IExtendableCollection
    {

        public string BeschreibungHeader
        {

            get
            {
                // The resource is fetched on the first read and kept; assigning null through the
                // setter makes the next read fetch it again.
                if (beschreibungHeader == null)
                    beschreibungHeader = GetResource("BeschreibungHeader");

                return beschreibungHeader;
            }

            set { beschreibungHeader = value; }
        }
        private string beschreibungHeader;

    public string DerzeitigHeader
    {

        get
        {
            if (derzeitigHeader == null)
                derzeitigHeader = GetResource("DerzeitigHeader");

            return derzeitigHeader;
        }

        set { derzeitigHeader = value; }
    }
    private string derzeitigHeader;

    public string ErwartetHeader
    {

        get
        {
            if (erwartetHeader == null)
                erwartetHeader = GetResource("ErwartetHeader");

            return erwartetHeader;
        }

        set { erwartetHeader = value; }
    }
    private string erwartetHeader;

        /// <summary>
        /// Is this question empty (unanswered - not set to a valid answer/value) or has it a default value?
        /// </summary>
        public override bool HasDefaultValue
    {
        get
        {
            // The table counts as blank when it has no rows or when every cell in every row is
            // null or empty; one row with only Erwartet = "x" gives false.
            var HasDefaultValue = Answer.Count == 0 || Answer.All(row => string.IsNullOrEmpty(row.Beschreibung) && string.IsNullOrEmpty(row.Derzeitig) && string.IsNullOrEmpty(row.Erwartet));
        
            // This getter has a side effect: a mandatory table with content is marked consistent,
            // and IsConsistent is never set to false here.
            if (IsMandatory && !HasDefaultValue)
                IsConsistent = true;

            return HasDefaultValue;
        }
    }

    public BeschreibungDerzeitigErwartetTable()
    {
        // Because one blank row is added right away, a new table has Count 1 yet still reports
        // HasDefaultValue true through the All check.
        Answer = new ObservableCollection<BeschreibungDerzeitigErwartetAnswer>();

        // add one row initialy
        AddElement();
    }

    public object AddElement()
    {
        BeschreibungDerzeitigErwartetAnswer o = new BeschreibungDerzeitigErwartetAnswer();
        Answer.Add(o);
        return o;
    }

    public int DeleteElement(object row)
    {
        // The method returns the row's index before removal, or -1 when the argument is not a row
        // of this type or is not in Answer.
        int elementPosition = -1;
        BeschreibungDerzeitigErwartetAnswer a = row as BeschreibungDerzeitigErwartetAnswer;
        if (a != null)
        {
            elementPosition = Answer.IndexOf(a);
            Answer.Remove(a);
        }

        return elementPosition;
    }
}

    public class BeschreibungDerzeitigErwartetAnswer : Microsoft.Practices.Prism.ViewModel.NotificationObject
{

    public string Beschreibung
    {
        get { return beschreibung; }
        set
        {
            // Assigning null is ignored, so Beschreibung keeps its old value, while Derzeitig and
            // Erwartet do accept null.
            if ((beschreibung != value) && (value != null))
            {
                beschreibung = value;
                RaisePropertyChanged(() => Beschreibung);
            }
        }
    }
    private string beschreibung;

    public string Derzeitig
    {
        get { return derzeitig; }
        set
        {
            if (derzeitig != value)
            {
                derzeitig = value;
                RaisePropertyChanged(() => Derzeitig);
            }
        }
    }
    private string derzeitig;

    public string Erwartet
    {
        get { return erwartet; }
        set
        {
            if (erwartet != value)
            {
                erwartet = value;
                RaisePropertyChanged(() => Erwartet);
            }
        }
    }
    private string erwartet;

}

    public class BeschreibungDdlDerzeitigErwartetTable : BeschreibungDerzeitigErwartetTable
    {

        public ArrayList PossibleAnswers
        {
            get
            {
                // The list is rebuilt when it is unset or empty; once it is filled, it is cached.
                if (possibleAnswers == null || possibleAnswers.Count == 0)
                {
                    var answers = new ArrayList();
                    var i = 0;
                    var text = GetResource("Option_0", null);
                    // Option_0, Option_1 and so on are read until a lookup gives null; with
                    // Option_0 and Option_1 present and Option_2 absent, the list gets two
                    // entries.
                    while (text != null)
                    {
                        string value = GetResource("Option_" + i + "_Value", text);
                        // Each entry is an anonymous object, so bindings must use the property
                        // names Text and Value.
                        answers.Add(new {Text = text, Value = value});
                        i++;
                        text = GetResource("Option_" + i, null);
                    }
                    PossibleAnswers = answers;
                }
                return possibleAnswers;
            }
            set { possibleAnswers = value; }
        }
        private ArrayList possibleAnswers;
    }

}
