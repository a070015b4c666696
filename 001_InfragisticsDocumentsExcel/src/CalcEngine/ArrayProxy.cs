using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel.CalcEngine
{
	/// <summary>
	/// A two-dimensional array of values (rows, columns) used as a function argument or result.
	/// </summary>
	internal class ArrayProxy : IEnumerable<ExcelCalcValue>
	{
		private readonly ExcelCalcValue[,] _values;

		internal ArrayProxy(Array values)
		{
			int rows = values.GetLength(0);
			int columns = values.GetLength(1);
			_values = new ExcelCalcValue[rows, columns];

			for (int row = 0; row < rows; row++)
			{
				for (int column = 0; column < columns; column++)
				{
					object value = values.GetValue(values.GetLowerBound(0) + row, values.GetLowerBound(1) + column);
					_values[row, column] = value as ExcelCalcValue ?? new ExcelCalcValue(value);
				}
			}
		}

		/// <summary>
		/// Gets the number of rows (dimension 0) or columns (dimension 1).
		/// </summary>
		public int GetLength(int dimension)
		{
			return _values.GetLength(dimension);
		}

		/// <summary>
		/// Gets the value at a row and column.
		/// </summary>
		public ExcelCalcValue this[int row, int column]
		{
			get { return _values[row, column]; }
		}

		/// <summary>
		/// Enumerates the values row by row.
		/// </summary>
		public IEnumerator<ExcelCalcValue> GetEnumerator()
		{
			for (int row = 0; row < _values.GetLength(0); row++)
			{
				for (int column = 0; column < _values.GetLength(1); column++)
					yield return _values[row, column];
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
