/*
 * Checks whether a value meets a condition string given by the caller. Int, long, short and
 * decimal values are checked with a per-type DataTable: the value is written into its one row, the
 * computed column holds the condition as an ADO.NET DataColumn expression, and that column is read
 * back as a boolean. Date values do not use a table: the condition must be two dates joined by a
 * hyphen, and the value is compared against them. A null or empty condition throws
 * ArgumentException in every method.
 */
using System;
using System.Data;
using System.Linq;
using DataTable = System.Data.DataTable;
using DataColumn = System.Data.DataColumn;

namespace Lanvarex.Wfa.WfaModuleBase.Util
{
    public static class QuestionValidator
    {
        #region Variables

        /// <summary>
        /// There is one table per value type, built once in the static constructor and shared by
        /// all calls. Each call overwrites that table's expression and value before it reads the
        /// result.
        /// </summary>
        private static DataTable dateTable;
        private static DataTable decimalTable;
        private static DataTable integerTable;
        private static DataTable longIntegerTable;
        private static DataTable shortIntegerTable;

        #endregion

        static QuestionValidator()
        {
            // Create date indicator table
            dateTable = new DataTable();
            dateTable.Columns.Add(new DataColumn("x", typeof(DateTime)));
            // This is a computed column. Each numeric validation replaces its Expression with the
            // caller's condition, and "x" is the column name that the condition must use.
            dateTable.Columns.Add(new DataColumn("Ausdruck", typeof(string), "x"));
            // Each table has exactly one row, so the validators can use Rows[0] directly.
            dateTable.Rows.Add(dateTable.NewRow());

            // Create decimal indicator table
            decimalTable = new DataTable();
            decimalTable.Columns.Add(new DataColumn("x", typeof(decimal)));
            decimalTable.Columns.Add(new DataColumn("Ausdruck", typeof(string), "x"));
            decimalTable.Rows.Add(decimalTable.NewRow());

            // Create integer indicator table
            integerTable = new DataTable();
            integerTable.Columns.Add(new DataColumn("x", typeof(int)));
            integerTable.Columns.Add(new DataColumn("Ausdruck", typeof(string), "x"));
            integerTable.Rows.Add(integerTable.NewRow());

            // Create long integer indicator table
            longIntegerTable = new DataTable();
            longIntegerTable.Columns.Add(new DataColumn("x", typeof(long)));
            longIntegerTable.Columns.Add(new DataColumn("Ausdruck", typeof(string), "x"));
            longIntegerTable.Rows.Add(longIntegerTable.NewRow());

            // Create short integer indicator table
            shortIntegerTable = new DataTable();
            shortIntegerTable.Columns.Add(new DataColumn("x", typeof(short)));
            shortIntegerTable.Columns.Add(new DataColumn("Ausdruck", typeof(string), "x"));
            shortIntegerTable.Rows.Add(shortIntegerTable.NewRow());
        }

        /// <summary>
        /// The only accepted format is "begin-end". The trimmed condition is split on every hyphen
        /// and must give exactly two parts, each parsed with DateTime.TryParse. So a condition with
        /// no hyphen, or with bounds that are themselves written with hyphens, returns false and
        /// does not throw.
        /// </summary>
        public static bool GetDateIsValid(DateTime value, string sqlExpression)
        {
            if (!string.IsNullOrEmpty(sqlExpression))
            {
                if (sqlExpression.Contains("-"))
                {
                    string[] split = sqlExpression.Trim().Split('-');
                    if (split.Length==2)
                    {
                        DateTime beginn;
                        if (!DateTime.TryParse(split[0], out beginn))
                        {
                            return false;
                        }
                        DateTime ende;
                        if (!DateTime.TryParse(split[1], out ende))
                        {
                            return false;   
                        }
                        // Both ends are inclusive, so a value equal to beginn or ende passes.
                        if (value < beginn || value > ende)
                        {
                            return false;   
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // A null or empty condition throws, while a malformed date range only returns
                // false.
                throw new ArgumentException("sqlExpression ist leer!");   
            }
        }

        /// <summary>
        /// Example: with condition "x &gt;= 1 AND x &lt;= 10" and value 7, the computed column
        /// gives True, and its string "True" parses to true; with value 12 the result is false. If
        /// the condition does not give a boolean, such as "x + 1", value 7 produces "8" and
        /// Boolean.Parse throws FormatException.
        /// </summary>
        public static bool GetDecimalIsValid(decimal value, string sqlExpression)
        {
            if (!string.IsNullOrEmpty(sqlExpression))
            {
                try
                {
                    // If the DataTable cannot parse the expression, the exception is thrown here
                    // when it is assigned, before the value is written.
                    decimalTable.Columns[1].Expression = sqlExpression;
                    decimalTable.Rows[0][0] = value;
                    return Boolean.Parse(decimalTable.Rows[0][1].ToString());
                }
                catch (Exception)
                {
                    // The exception is rethrown unchanged, so parse and evaluation errors reach
                    // the caller with their original stack trace.
                    throw;
                }
            }
            else
            {
                throw new ArgumentException("sqlExpression ist leer!");
            }
        }

        /// <summary>
        /// Uses the same table technique as GetDecimalIsValid, but the column is int, so the
        /// condition sees x as an integer.
        /// </summary>
        public static bool GetIntegerIsValid(int value, string sqlExpression)
        {
            if (!String.IsNullOrEmpty(sqlExpression))
            {
                try
                {
                    integerTable.Columns[1].Expression = sqlExpression;
                    integerTable.Rows[0][0] = value;
                    return Boolean.Parse(integerTable.Rows[0][1].ToString());
                }
                catch (Exception)
                {
                    throw;
                }
            }
            else
            {
                throw new ArgumentException("sqlExpression ist leer!");
            }
        }

        /// <summary>
        /// Uses the same technique with a long column.
        /// </summary>
        public static bool GetLongIntegerIsValid(long value, string sqlExpression)
        {
            if (!String.IsNullOrEmpty(sqlExpression))
            {
                try
                {
                    longIntegerTable.Columns[1].Expression = sqlExpression;
                    longIntegerTable.Rows[0][0] = value;
                    return Boolean.Parse(longIntegerTable.Rows[0][1].ToString());
                }
                catch (Exception)
                {
                    throw;
                }
            }
            else
            {
                throw new ArgumentException("sqlExpression ist leer!");
            }
        }

        /// <summary>
        /// Uses the same technique with a short column.
        /// </summary>
        public static bool GetShortIntegerIsValid(short value, string sqlExpression)
        {
            if (!String.IsNullOrEmpty(sqlExpression))
            {
                try
                {
                    shortIntegerTable.Columns[1].Expression = sqlExpression;
                    shortIntegerTable.Rows[0][0] = value;
                    return Boolean.Parse(shortIntegerTable.Rows[0][1].ToString());
                }
                catch (Exception)
                {
                    throw;
                }
            }
            else
            {
                throw new ArgumentException("sqlExpression ist leer!");
            }
        }
    }
}
