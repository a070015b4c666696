namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A DrawingML colour transform.
	/// </summary>
	internal interface IEG_ColorTransform
	{
		TResult Accept<TArg, TResult>(IEG_ColorTransformVisitor<TArg, TResult> visitor, TArg argument);
	}
}
