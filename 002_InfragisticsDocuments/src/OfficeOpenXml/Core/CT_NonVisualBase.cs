namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// The non-visual properties element of a drawing object (nvPicPr and its kin), holding its cNvPr.
	/// </summary>
	internal abstract class CT_NonVisualBase
	{
		public CT_NonVisualDrawingProps CNvPr { get; set; }
	}
}
