namespace Infragistics.Documents.Excel.CalcEngine
{
	/// <summary>
	/// The kinds of error value a formula or function can give.
	/// </summary>
	public enum ExcelCalcErrorCode
	{
		/// <summary>#REF!: a reference is not valid.</summary>
		Reference,

		/// <summary>#VALUE!: an argument is of the wrong kind.</summary>
		Value,

		/// <summary>#DIV/0!: a division by zero.</summary>
		Div,

		/// <summary>#NULL!: two ranges do not intersect.</summary>
		Null,

		/// <summary>#N/A: no value is available.</summary>
		NA,

		/// <summary>#NUM!: a number is not valid or out of range.</summary>
		Num,

		/// <summary>#NAME?: a name is not recognised.</summary>
		Name,
	}
}
