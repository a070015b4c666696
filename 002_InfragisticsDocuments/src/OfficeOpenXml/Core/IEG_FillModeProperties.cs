namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// How a DrawingML picture fills its area.
	/// </summary>
	internal interface IEG_FillModeProperties
	{
		TResult Accept<TArg, TResult>(IEG_FillModePropertiesVisitor<TArg, TResult> visitor, TArg argument);
	}
}
