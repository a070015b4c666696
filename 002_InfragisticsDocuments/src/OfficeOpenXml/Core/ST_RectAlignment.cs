namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// The DrawingML alignment of a rectangle.
	/// </summary>
	internal enum ST_RectAlignment
	{
		tl,
		t,
		tr,
		l,
		ctr,
		r,
		bl,
		b,
		br,
	}
}
