// Stand-in for the style tables of the XLSX load manager: it only holds the lists that the styles part fills when a
// workbook is loaded.
using System.Collections.Generic;
using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX;

namespace Infragistics.Documents.Excel.Serialization.Excel2007
{
	internal class WorkbookSerializationDataExcel2007
	{
		private readonly List<BorderInfo> borders = new List<BorderInfo>();
		private readonly List<StyleInfo> cellStyles = new List<StyleInfo>();
		private readonly List<FormatInfo> cellStyleXfs = new List<FormatInfo>();
		private readonly List<FormatInfo> cellXfs = new List<FormatInfo>();
		private readonly ObjectModelExcelDocumentManager documentManager;
		private readonly List<FillInfo> fills = new List<FillInfo>();

		public WorkbookSerializationDataExcel2007( ObjectModelExcelDocumentManager documentManager )
		{
			this.documentManager = documentManager;
		}

		public List<BorderInfo> Borders { get { return this.borders; } }
		public List<StyleInfo> CellStyles { get { return this.cellStyles; } }
		public List<FormatInfo> CellStyleXfs { get { return this.cellStyleXfs; } }
		public List<FormatInfo> CellXfs { get { return this.cellXfs; } }
		public ObjectModelExcelDocumentManager DocumentManager { get { return this.documentManager; } }
		public List<FillInfo> Fills { get { return this.fills; } }
	}
}
