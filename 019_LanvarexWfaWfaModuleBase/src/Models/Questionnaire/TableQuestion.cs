/*
 * Question whose answer is the DataTable given at construction, with an empty query.
 */
using System;
using System.Data;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    [Serializable]
    public class TableQuestion : Question<DataTable>
    {
        public TableQuestion(DataTable table)
        {
            Answer = table;
            Query = string.Empty;
        }
    }
}
