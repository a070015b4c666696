using System;

namespace Infragistics.Documents.Excel.CalcEngine
{
	/// <summary>
	/// An error value, such as #DIV/0! or #N/A, with an optional message telling how it came about.
	/// </summary>
	public class ExcelCalcErrorValue
	{
		#region Member Variables

		private readonly ExcelCalcErrorCode _code;
		private readonly string _message;

		#endregion //Member Variables

		#region Constructors

		/// <summary>
		/// Creates an error value of the given kind.
		/// </summary>
		public ExcelCalcErrorValue(ExcelCalcErrorCode code) : this(code, null) { }

		/// <summary>
		/// Creates an error value of the given kind with a message.
		/// </summary>
		public ExcelCalcErrorValue(ExcelCalcErrorCode code, string message)
		{
			_code = code;
			_message = message;
		}

		#endregion //Constructors

		#region Properties

		/// <summary>
		/// Gets the kind of error.
		/// </summary>
		public ExcelCalcErrorCode Code
		{
			get { return _code; }
		}

		/// <summary>
		/// Gets the message telling how the error came about, or null.
		/// </summary>
		public string Message
		{
			get { return _message; }
		}

		#endregion //Properties

		#region ToString

		/// <summary>
		/// Returns the error as Excel shows it, for example #DIV/0!.
		/// </summary>
		public override string ToString()
		{
			switch (_code)
			{
				case ExcelCalcErrorCode.Reference: return "#REF!";
				case ExcelCalcErrorCode.Value: return "#VALUE!";
				case ExcelCalcErrorCode.Div: return "#DIV/0!";
				case ExcelCalcErrorCode.Null: return "#NULL!";
				case ExcelCalcErrorCode.NA: return "#N/A";
				case ExcelCalcErrorCode.Num: return "#NUM!";
				case ExcelCalcErrorCode.Name: return "#NAME?";
				default: throw new InvalidOperationException();
			}
		}

		#endregion //ToString
	}
}
