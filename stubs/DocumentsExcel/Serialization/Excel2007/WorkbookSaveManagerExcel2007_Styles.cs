// Stand-in for the cell format indexing of the .xlsx save manager: it assigns no cell or style format indexes (0).
namespace Infragistics.Documents.Excel.Serialization.Excel2007
{
	internal partial class WorkbookSaveManagerExcel2007
	{
		public override ushort GetCellFormatIndex( WorksheetCellFormatData cellFormat ) { return 0; }

		public override ushort GetStyleFormatIndex( WorkbookStyle style ) { return 0; }

		public override void InitializeCellFormats() { }
	}
}
