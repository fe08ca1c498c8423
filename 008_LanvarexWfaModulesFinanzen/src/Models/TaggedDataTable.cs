/*
 * A DataTable that carries one arbitrary object, set at construction and changeable later.
 */
using System.Data;

namespace Lanvarex.Wfa.Modules.Finanzen.Models
{
    public class TaggedDataTable : DataTable
    {
        public object Tag { get; set; }

        public TaggedDataTable(object tag)
        {
            Tag = tag;
        }
    }
}
