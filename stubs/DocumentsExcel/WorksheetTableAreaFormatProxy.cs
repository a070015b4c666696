// Stand-in for the format of one area of a table or table style: it keeps the area and its format data.
namespace Infragistics.Documents.Excel
{
	internal sealed class WorksheetTableAreaFormatProxy<TArea>
	{
		internal WorksheetTableAreaFormatProxy(TArea area, WorksheetCellFormatData element)
		{
			this.Area = area;
			this.Element = element;
		}

		internal TArea Area { get; private set; }

		internal WorksheetCellFormatData Element { get; private set; }
	}
}
