using System;
using System.Data;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Util
{
	public static class TableSupport
	{
		/// <summary>
		/// prevent un-catched exception of Convert.Int, when db value is null
		/// </summary>
		public static long GetIntegerCellValue(DataRow row, string column)
		{
			// A null cell yields 0, so it cannot be told apart from a stored zero.
			return row[column] == DBNull.Value ? 0 : Convert.ToInt64(row[column]);
		}

		/// <summary>
		/// prevent un-catched exception of Convert.Int, when db value is null
		/// </summary>
		public static long GetIntegerCellValue(DataRow row, int index)
		{
			return row[index] == DBNull.Value ? 0 : Convert.ToInt64(row[index]);
		}

		/// <summary>
		/// prevent un-catched exception of Convert.Decimal, when db value is null
		/// </summary>
		public static decimal GetDecimalCellValue(DataRow row, string column)
		{
			// A null cell yields decimal zero, so it cannot be told apart from a stored zero.
			return row[column] == DBNull.Value ? decimal.Zero : Convert.ToDecimal(row[column]);
		}

		/// <summary>
		/// prevent un-catched exception of Convert.Decimal, when db value is null
		/// </summary>
		public static decimal GetDecimalCellValue(DataRow row, int index)
		{
			return row[index] == DBNull.Value ? decimal.Zero : Convert.ToDecimal(row[index]);
		}
	}
}
