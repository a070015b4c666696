namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// spPr: the transform, geometry, fill and line of a shape or picture; each is null when the element leaves it out.
	/// </summary>
	internal class CT_ShapeProperties
	{
		public CT_Transform2D Xfrm { get; set; }
		public IEG_Geometry Geom { get; set; }
		public IEG_FillProperties Fill { get; set; }
		public CT_LineProperties Ln { get; set; }
	}
}
