// Stand-in for the worksheet members that only the .xlsx worksheet part uses. They keep what they are given. Shapes by id
// are not kept (GetShapeById finds nothing); pivot tables are kept as loaded.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using Infragistics.Documents.Core;
using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX;
using Infragistics.Documents.OfficeOpenXml.Core;

namespace Infragistics.Documents.Excel
{
	public partial class Worksheet
	{
		private List<UnknownStructure> _conditionalFormattingRoundTripData;
		private DataValidationRuleCollection _dataValidationRules;
		private List<BinaryData> _slicers;
		private List<PivotTableInfo> _pivotTables;

		internal bool hasExplicitlyLoadedDefaultColumnWidth;

		internal List<UnknownStructure> ConditionalFormattingRoundTripData
		{
			get
			{
				if (_conditionalFormattingRoundTripData == null)
					_conditionalFormattingRoundTripData = new List<UnknownStructure>();

				return _conditionalFormattingRoundTripData;
			}
		}

		internal bool HasConditionalFormattingRoundTripData
		{
			get { return _conditionalFormattingRoundTripData != null && _conditionalFormattingRoundTripData.Count != 0; }
		}

		internal DataValidationRuleCollection DataValidationRules
		{
			get
			{
				if (_dataValidationRules == null)
					_dataValidationRules = new DataValidationRuleCollection();

				return _dataValidationRules;
			}
		}

		internal bool DefaultRowHasThickBottom { get; set; }

		internal bool DefaultRowHasThickTop { get; set; }

		internal bool HasCustomDefaultRowHeight
		{
			get { return this.DefaultRowHeight != Worksheet.DefaultRowHeightInTwips; }
		}

		internal bool HasHyperlinks
		{
			get { return this.hyperlinks != null && this.hyperlinks.Count != 0; }
		}

		internal bool HasLoadedSheetView { get; set; }

		internal bool HasSlicers
		{
			get { return _slicers != null && _slicers.Count != 0; }
		}

		internal Bitmap ImageBackground { get; set; }

		internal LegacyDrawingHFInfo LegacyDrawingHFInfo { get; set; }

		internal ImageFormat PreferredImageBackgroundFormat { get; set; }

		internal bool ShouldSaveDefaultColumnWidths256th { get; set; }

		internal bool ShowExpansionIndicatorBelowGroup { get; set; }

		internal string VBAObjectName { get; set; }

		internal void AddSlicer(BinaryData slicer)
		{
			if (_slicers == null)
				_slicers = new List<BinaryData>();

			_slicers.Add(slicer);
		}

		internal void AddPivotTable(PivotTableInfo pivotTable)
		{
			if (_pivotTables == null)
				_pivotTables = new List<PivotTableInfo>();

			_pivotTables.Add(pivotTable);
		}

		internal IEnumerable<PivotTableInfo> GetPivotTables()
		{
			return _pivotTables ?? Enumerable.Empty<PivotTableInfo>();
		}

		internal WorksheetShape GetShapeById(uint shapeId, out WorksheetShapeCollection parentCollection)
		{
			parentCollection = null;
			return null;
		}

		internal IEnumerable<BinaryData> GetSlicers()
		{
			return _slicers ?? Enumerable.Empty<BinaryData>();
		}
	}
}
