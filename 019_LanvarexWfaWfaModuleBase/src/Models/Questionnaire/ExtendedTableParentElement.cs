using System;
using System.Collections.Generic;
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using System.Data;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System.Xml.Serialization;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Interfaces;
using Lanvarex.Wfa.Interfaces;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Util;
using Lanvarex.Wfa.WfaModuleBase.Properties;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    /// <summary>
    /// Diese Klasse ist ein Wrapper für TableQuestion mit dem man auf die Erzeugung von Meta-DataColumns 
    /// und Zeilenlabeln verzichten kann. Es bietet Zugriff auf die Eigenschaft ":DataColumns:" und
    /// "MergeColumns:" um Strukturen anzulegen
    //
    // Soll eine Tabelle erzeugt werden die auf der linken Seite statische Zeilenlabel braucht,
    // dann können diese als TextElements in ein PageElement einer Folgeseite eingefügt werden
    // und mit der DisplayControl DynamicInputTable verbunden werden.
    // So ist keine zu optische Kontaminierung der Datentabelle notwendig.
    /// </summary>
    public class ExtendedTableParentElement : TableParentElement
    {
        public IList<DataColumnDescription> DataColumns;
        public IList<MergeColumnDescription> MergeColumns;
        
        /// <summary>
        /// The wrapped table question is always the first child; null while there are no children.
        /// </summary>
        public TableQuestion Question
        {
            get { return Children.Count > 0 ? (TableQuestion)Children[0] : null; }
        }
        
        public int QuestionHeight
        {
            // Reserves 23 units of height only when a query text is shown above the table.
            get { return this.Question != null && !String.IsNullOrEmpty(this.Question.Query) ? 23 : 0; }
        }

        /// <summary>
        /// Die eigentliche Datentabelle die angezeigt wird
        /// </summary>
        public System.Data.DataTable Data { get; set; }

        /// <summary>
        /// Datentabelle mit zwei oder mehr Zeilen.
        /// Die erste Zeile stellt zusammengefasste Spaltentitel dar
        /// Die zweite bis n-te Zeile stellen die einzelnen Spaltenbezeichnungen dar
        /// </summary>
        public System.Data.DataTable Header{ get; set; }
        /// <summary>
        /// Text of the Legend shown above the table
        /// </summary>
        public string Legende { get; set; }
        /// <summary>
        /// After deleting a row, this verkaufstelle Id is temporarily stored so the system knows what units are to be removed
        /// </summary>
        public Guid RowToBeDeleted { get; set; }
        
        #region Row deletion logic

        /// <summary>
        /// Gets or sets a value indicating whether rows can be added or removed by the user
        /// </summary>
        public bool CanUserAddDeleteRows { get; set; }

        /// <summary>
        /// Gets or Sets a value indicating if the table has more rows of the same type under it
        /// </summary>
        public bool HasSiblingRows { get; set; }

        /// <summary>
        /// Number of rows to keep from deletion. 
        /// </summary>
        public int TopRowsNotDeletableCount { get; set; }
        
        /// <summary>
        /// Number of rows to block editing funcitonality. This prevents the system from having two same units in one assortment.
        /// </summary>
        public int TopRowsNotEditableCount { get; set; }

        /// <summary>
        /// Number of columns to block editing functionality. Needed when checking against verkaufstellen and sortimentsgruppen to
        /// prohibit code generated assortments.
        /// </summary>
        public int TopColumnsNotEditableCount { get; set; }

        #endregion
        /// <summary>
        /// New tables allow adding and deleting rows by default, with no protected top rows.
        /// </summary>
        public ExtendedTableParentElement()
        {
            this.CanUserAddDeleteRows = true;
            HasSiblingRows = false;
            TopRowsNotDeletableCount = 0;
            TopRowsNotEditableCount = 0;
            DataColumns = new List<DataColumnDescription>();
            MergeColumns = new List<MergeColumnDescription>();
        }


        /// <summary>
        /// Die Datatable wird beim ersten Aufruf generiert und sobald die DataColumns verändert werden
        /// </summary>
        public void GenerateDataTable(string id)
        {
            // Replaces any earlier table, so existing rows are lost; call again after DataColumns
            // change.
            Data = new System.Data.DataTable(id);

            foreach (var d in DataColumns)
            {
                // Date and text-selection columns are stored as strings; unknown types also fall
                // back to string.
                var column =
                     new System.Data.DataColumn(d.ID, (d.Type == DataColumnDescription.EnumType.DateTime || d.Type == DataColumnDescription.EnumType.TextSelection) ? typeof(string) :
                    (d.Type == DataColumnDescription.EnumType.Currency) ? typeof(decimal) :
                    (d.Type == DataColumnDescription.EnumType.Integer) ? typeof(int) :
                    (d.Type == DataColumnDescription.EnumType.Guid) ? typeof(Guid) :
                    typeof(string)
                    );
                Data.Columns.Add(column);
            }
        }

        /// <summary>
        /// Header columns are all strings and follow MergeColumns in order; earlier header rows are
        /// discarded.
        /// </summary>
        public void GenerateMergeTable()
        {
            Header = new DataTable();
            foreach (var d in MergeColumns)
            {
                var column = new DataColumn(d.ID, typeof(string));
                Header.Columns.Add(column);
            }
        }
        
        /// <summary>
        /// Setzt Default-Werte für neue Zeilen
        /// </summary>
        /// <param name="row"></param>
        public virtual void SetRowDefaultValues(DataRow row)
        {            
        }
    }
}
