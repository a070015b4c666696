// Stand-in for a comment read by the comments part of the XLSX part framework.
// It only keeps the cell position and comment it is given; nothing fills it, since the comments part is not read.
namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX
{
	internal sealed class WorksheetCellCommentData
	{
		public int RowIndex;
		public short ColumnIndex;
		public WorksheetCellComment Comment;
	}
}
