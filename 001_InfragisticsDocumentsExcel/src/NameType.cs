namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// What a named reference stands for.
	/// </summary>
	internal enum NameType
	{
		Normal,
		AddInFunctionName,
		OleObject,
	}
}
