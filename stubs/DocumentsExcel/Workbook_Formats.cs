// Stand-in for the workbook's shared tables of the cell format system (cell formats, fonts, number formats, shared
// strings): each keeps what is added to it; equal entries are not merged, counted or compressed when saving.
using Infragistics.Shared;

namespace Infragistics.Documents.Excel
{
	public partial class Workbook
	{
		private GenericCachedCollectionEx<WorksheetCellFormatData> _cellFormats;
		private GenericCachedCollectionEx<WorkbookFontData> _fonts;
		private WorkbookNumberFormatCollection _formats;
		private SharedStringTable _sharedStringTable;

		internal GenericCachedCollectionEx<WorksheetCellFormatData> CellFormats
		{
			get
			{
				if (_cellFormats == null)
					_cellFormats = new GenericCachedCollectionEx<WorksheetCellFormatData> { DefaultElement = new WorksheetCellFormatData(this, WorksheetCellFormatType.CellFormat) };

				return _cellFormats;
			}
		}

		internal GenericCachedCollectionEx<WorkbookFontData> Fonts
		{
			get
			{
				if (_fonts == null)
					_fonts = new GenericCachedCollectionEx<WorkbookFontData> { DefaultElement = new WorkbookFontData() };

				return _fonts;
			}
		}

		internal WorkbookNumberFormatCollection Formats
		{
			get
			{
				if (_formats == null)
					_formats = new WorkbookNumberFormatCollection();

				return _formats;
			}
		}

		internal SharedStringTable SharedStringTable
		{
			get
			{
				if (_sharedStringTable == null)
					_sharedStringTable = new SharedStringTable(this);

				return _sharedStringTable;
			}
		}

		internal WorkbookFontData CreateNewWorkbookFont()
		{
			return new WorkbookFontData();
		}

		internal WorksheetCellFormatData CreateNewWorksheetCellFormatInternal(WorksheetCellFormatType type)
		{
			return new WorksheetCellFormatData(this, type);
		}
	}
}
