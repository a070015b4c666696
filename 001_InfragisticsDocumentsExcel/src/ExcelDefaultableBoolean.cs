namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// A boolean value that can also be left to its default.
	/// </summary>
	public enum ExcelDefaultableBoolean
	{
		/// <summary>
		/// The value is resolved from its default.
		/// </summary>
		Default = 0,

		/// <summary>
		/// True.
		/// </summary>
		True = 1,

		/// <summary>
		/// False.
		/// </summary>
		False = 2,
	}
}
