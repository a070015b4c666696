namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// An object whose changes are tracked through <see cref="ChangeInfo"/>.
	/// </summary>
	internal interface IChangeInfoContext
	{
		Workbook Workbook { get; }

		Worksheet Worksheet { get; }

		object Source { get; }
	}
}
