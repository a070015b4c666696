using System;

namespace Infragistics.Documents.Excel.CalcEngine
{
	/// <summary>
	/// Thrown by the conversions of <see cref="ExcelCalcValue"/> when a value cannot be converted; it carries the error value the
	/// evaluation gives instead.
	/// </summary>
	public class UltraCalcErrorException : Exception
	{
		private readonly ExcelCalcErrorValue _value;

		/// <summary>
		/// Creates the exception for an error value.
		/// </summary>
		public UltraCalcErrorException(ExcelCalcErrorValue value)
			: base(value.Message ?? value.ToString())
		{
			_value = value;
		}

		/// <summary>
		/// Gets the error value.
		/// </summary>
		public ExcelCalcErrorValue Value
		{
			get { return _value; }
		}
	}
}
