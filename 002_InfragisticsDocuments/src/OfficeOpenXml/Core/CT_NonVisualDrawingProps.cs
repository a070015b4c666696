namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// cNvPr: the id, name, description and visibility of a drawing object.
	/// </summary>
	internal class CT_NonVisualDrawingProps
	{
		public ST_DrawingElementId Id { get; set; }
		public string Name { get; set; }
		public string Descr { get; set; }
		public bool Hidden { get; set; }
	}
}
