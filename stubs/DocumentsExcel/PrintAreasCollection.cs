// Stand-in for the print areas of a worksheet: it keeps no print areas, so a page break never belongs to one.
namespace Infragistics.Documents.Excel
{
	internal sealed class PrintAreasCollection
	{
		internal int Count
		{
			get { return 0; }
		}

		internal WorksheetRegion GetPrintArea( int id, int? min, int? max, bool isVertical )
		{
			return null;
		}
	}
}
