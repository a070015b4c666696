namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// How a data validation rule reacts to an invalid value.
	/// </summary>
	public enum DataValidationErrorStyle
	{
		/// <summary>The value is rejected.</summary>
		Stop,

		/// <summary>The user is warned and may keep the value.</summary>
		Warning,

		/// <summary>The user is informed and the value is kept.</summary>
		Information,
	}
}
