namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// a:xfrm: rotation, flips, offset and size of a shape; Offset and Extents are null when left out.
	/// </summary>
	internal class CT_Transform2D
	{
		public ST_Angle Rotation { get; set; }
		public bool HorizontalFlip { get; set; }
		public bool VerticalFlip { get; set; }
		public CT_Point2D Offset { get; set; }
		public CT_PositiveSize2D Extents { get; set; }
	}
}
