namespace Infragistics.Documents.Excel.CalcEngine.ValueFormatter
{
	/// <summary>
	/// The kind of a number format's section a value was formatted with.
	/// </summary>
	internal enum SectionType
	{
		/// <summary>A text section.</summary>
		Text,

		/// <summary>A date or time section.</summary>
		Date,
	}
}
