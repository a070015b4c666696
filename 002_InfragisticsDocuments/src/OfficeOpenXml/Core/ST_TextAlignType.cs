namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// The DrawingML paragraph alignment.
	/// </summary>
	internal enum ST_TextAlignType
	{
		l,
		ctr,
		r,
		just,
		justLow,
		dist,
		thaiDist,
	}
}
