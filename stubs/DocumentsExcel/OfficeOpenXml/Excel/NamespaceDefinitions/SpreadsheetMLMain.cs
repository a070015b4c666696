// Stand-in for the SpreadsheetML main namespace reader/writer of the XLSX part framework.
// It does not read or write XML: every Read* member returns empty values (nulls, zeros, false)
// and every Write* member writes nothing.
using System.Collections.Generic;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions
{
	internal sealed partial class SpreadsheetMLMain : XmlNamespaceDefinitionBase
	{
		public static readonly SpreadsheetMLMain Instance = new SpreadsheetMLMain();

		private SpreadsheetMLMain() { }

		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			return conformance == ST_ConformanceClass.strict
				? "http://purl.oclc.org/ooxml/spreadsheetml/main"
				: "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
		}

		public override string NamespacePrefix
		{
			get { return "x"; }
		}

		#region Element Names (external links and pivot tables)

		private const string StrictUri = "http://purl.oclc.org/ooxml/spreadsheetml/main/";
		public const string CellTag = StrictUri + "cell";
		public const string ExternalBookTag = StrictUri + "externalBook";
		public const string ExternalLinkTag = StrictUri + "externalLink";
		public const string FormatTag = StrictUri + "format";
		public const string FormatsTag = StrictUri + "formats";
		public const string OleItemTag = StrictUri + "oleItem";
		public const string OleItemsTag = StrictUri + "oleItems";
		public const string OleLinkTag = StrictUri + "oleLink";
		public const string PivotTableDefinitionTag = StrictUri + "pivotTableDefinition";
		public const string RowTag = StrictUri + "row";
		public const string SheetDataTag = StrictUri + "sheetData";
		public const string SheetDataSetTag = StrictUri + "sheetDataSet";
		public const string SheetNameTag = StrictUri + "sheetName";
		public const string SheetNamesTag = StrictUri + "sheetNames";
		public const string VTag = StrictUri + "v";

		#endregion // Element Names (external links and pivot tables)

		#region Read

		public static void ReadBrkElement(XmlPartManagerBase pm, out uint id, out uint min, out uint max, out bool man, out bool pt)
		{
			id = min = max = 0; man = pt = false;
		}

		public static void ReadCElement(XmlPartManagerBase pm, out string r, out uint s, out ST_CellType t, out uint cm, out uint vm, out bool ph)
		{
			r = null; s = cm = vm = 0; t = default(ST_CellType); ph = false;
		}

		public static void ReadColBreaksElement(XmlPartManagerBase pm, out uint count, out uint manualBreakCount)
		{
			count = manualBreakCount = 0;
		}

		public static void ReadColElement(XmlPartManagerBase pm, out uint min, out uint max, out double? width, out uint style, out bool hidden, out bool bestFit, out bool customWidth, out bool phonetic, out byte outlineLevel, out bool collapsed)
		{
			min = max = style = 0; width = null; hidden = bestFit = customWidth = phonetic = collapsed = false; outlineLevel = 0;
		}

		public static void ReadControlElement(XmlPartManagerBase pm, out uint shapeId, out string id, out string name)
		{
			shapeId = 0; id = name = null;
		}

		public static void ReadControlPrElement(XmlPartManagerBase pm, out bool autoFill, out bool autoLine, out bool autoPict, out bool defaultSize, out bool disabled, out bool locked, out bool print, out bool recalcAlways, out bool uiObject,
			out string linkedCell, out string listFillRange, out string macro, out string pict, out string drawHatch, out string objectType)
		{
			autoFill = autoLine = autoPict = defaultSize = disabled = locked = print = recalcAlways = uiObject = false;
			linkedCell = listFillRange = macro = pict = drawHatch = objectType = null;
		}

		public static void ReadCustomSheetViewElement(XmlPartManagerBase pm, out ST_Guid guid, out uint scale, out uint colorId,
			out bool showPageBreaks, out bool showFormulas, out bool showGridLines, out bool showRowCol, out bool outlineSymbols, out bool zeroValues,
			out bool fitToPage, out bool printArea, out bool filter, out bool showAutoFilter, out bool hiddenRows, out bool hiddenColumns,
			out ST_SheetState state, out bool filterUnique, out ST_SheetViewType view, out bool showRuler, out string topLeftCell)
		{
			guid = default(ST_Guid); scale = colorId = 0;
			showPageBreaks = showFormulas = showGridLines = showRowCol = outlineSymbols = zeroValues = false;
			fitToPage = printArea = filter = showAutoFilter = hiddenRows = hiddenColumns = filterUnique = showRuler = false;
			state = default(ST_SheetState); view = default(ST_SheetViewType); topLeftCell = null;
		}

		public static void ReadDataValidationElement(XmlPartManagerBase pm, out string sqref, out ST_DataValidationType type, out ST_DataValidationErrorStyle errorStyle, out ST_DataValidationImeMode imeMode, out ST_DataValidationOperator @operator,
			out bool allowBlank, out bool showDropDown, out bool showInputMessage, out bool showErrorMessage, out string errorTitle, out string error, out string promptTitle, out string prompt)
		{
			sqref = null;
			SpreadsheetML2009Main.ReadDataValidationElement(pm, out type, out errorStyle, out imeMode, out @operator, out allowBlank, out showDropDown, out showInputMessage, out showErrorMessage, out errorTitle, out error, out promptTitle, out prompt);
		}

		public static void ReadDataValidationsElement(XmlPartManagerBase pm, out bool disablePrompts, out uint? xWindow, out uint? yWindow, out uint? count)
		{
			disablePrompts = false; xWindow = yWindow = count = null;
		}

		public static void ReadDimensionElement(XmlPartManagerBase pm, out string @ref)
		{
			@ref = null;
		}

		public static void ReadDrawingElement(XmlPartManagerBase pm, out string id)
		{
			id = null;
		}

		public static void ReadExtElement(XmlPartManagerBase pm, out string uri)
		{
			uri = null;
		}

		public static void ReadFElement(XmlPartManagerBase pm, ref ST_CellFormulaType t, out bool aca, out string @ref, out bool dt2D, out bool dtr, out bool del1, out bool del2, out string r1, out string r2, out bool ca, out uint? si, out bool bx, out string value)
		{
			aca = dt2D = dtr = del1 = del2 = ca = bx = false; @ref = r1 = r2 = value = null; si = null;
		}

		public static void ReadFormula1Element(XmlPartManagerBase pm, out string value)
		{
			value = null;
		}

		public static void ReadFormula2Element(XmlPartManagerBase pm, out string value)
		{
			value = null;
		}

		public static void ReadHeaderFooterElement(XmlPartManagerBase pm, out bool differentOddEven, out bool differentFirst, out bool scaleWithDoc, out bool alignWithMargins)
		{
			differentOddEven = differentFirst = scaleWithDoc = alignWithMargins = false;
		}

		public static void ReadHyperlinkElement(XmlPartManagerBase pm, out string @ref, out string id, out string location, out string tooltip, out string display)
		{
			@ref = id = location = tooltip = display = null;
		}

		public static void ReadLegacyDrawingElement(XmlPartManagerBase pm, out string id)
		{
			id = null;
		}

		public static void ReadLegacyDrawingHFElement(XmlPartManagerBase pm, out string id)
		{
			id = null;
		}

		public static void ReadMergeCellElement(XmlPartManagerBase pm, out string @ref)
		{
			@ref = null;
		}

		public static void ReadMergeCellsElement(XmlPartManagerBase pm, out uint? count)
		{
			count = null;
		}

		public static void ReadOddFooterElement(XmlPartManagerBase pm, out string value)
		{
			value = null;
		}

		public static void ReadOddHeaderElement(XmlPartManagerBase pm, out string value)
		{
			value = null;
		}

		public static void ReadOutlinePrElement(XmlPartManagerBase pm, out bool applyStyles, out bool summaryBelow, out bool summaryRight, out bool showOutlineSymbols)
		{
			applyStyles = summaryBelow = summaryRight = showOutlineSymbols = false;
		}

		public static void ReadPageMarginsElement(XmlPartManagerBase pm, out double left, out double right, out double top, out double bottom, out double header, out double footer)
		{
			left = right = top = bottom = header = footer = 0;
		}

		public static void ReadPageSetupElement(XmlPartManagerBase pm, out uint paperSize, out string paperHeight, out string paperWidth, out uint scale, out uint firstPageNumber, out uint fitToWidth, out uint fitToHeight,
			out ST_PageOrder pageOrder, out ST_Orientation orientation, out bool usePrinterDefaults, out bool blackAndWhite, out bool draft, out ST_CellComments cellComments, out bool useFirstPageNumber,
			out ST_PrintError errors, out uint horizontalDpi, out uint verticalDpi, out uint copies, out string id)
		{
			paperSize = scale = firstPageNumber = fitToWidth = fitToHeight = horizontalDpi = verticalDpi = copies = 0;
			paperHeight = paperWidth = id = null;
			pageOrder = default(ST_PageOrder); orientation = default(ST_Orientation); cellComments = default(ST_CellComments); errors = default(ST_PrintError);
			usePrinterDefaults = blackAndWhite = draft = useFirstPageNumber = false;
		}

		public static void ReadPageSetUpPrElement(XmlPartManagerBase pm, out bool autoPageBreaks, out bool fitToPage)
		{
			autoPageBreaks = fitToPage = false;
		}

		public static void ReadPaneElement(XmlPartManagerBase pm, out double xSplit, out double ySplit, out string topLeftCell, out ST_Pane activePane, out ST_PaneState state)
		{
			xSplit = ySplit = 0; topLeftCell = null; activePane = default(ST_Pane); state = default(ST_PaneState);
		}

		public static void ReadPictureElement(XmlPartManagerBase pm, out string id)
		{
			id = null;
		}

		public static void ReadPrintOptionsElement(XmlPartManagerBase pm, out bool horizontalCentered, out bool verticalCentered, out bool headings, out bool gridLines, out bool gridLinesSet)
		{
			horizontalCentered = verticalCentered = headings = gridLines = gridLinesSet = false;
		}

		public static void ReadProtectedRangeElement(XmlPartManagerBase pm, out string securityDescriptor, out string sqref, out string name, out string algorithmName, out string hashValue, out string saltValue, out uint? spinCount)
		{
			securityDescriptor = sqref = name = algorithmName = hashValue = saltValue = null; spinCount = null;
		}

		public static void ReadProtectedRangeElement(XmlPartManagerBase pm, out string securityDescriptor, out string sqref, out string name, out ST_UnsignedShortHex? password)
		{
			securityDescriptor = sqref = name = null; password = null;
		}

		public static void ReadRowBreaksElement(XmlPartManagerBase pm, out uint count, out uint manualBreakCount)
		{
			count = manualBreakCount = 0;
		}

		public static void ReadRowElement(XmlPartManagerBase pm, out uint? r, out List<string> spans, out uint s, out bool customFormat, out double? ht, out bool hidden, out bool customHeight,
			out byte outlineLevel, out bool collapsed, out bool thickTop, out bool thickBot, out bool ph, bool readSpans)
		{
			r = null; spans = null; s = 0; ht = null; outlineLevel = 0;
			customFormat = hidden = customHeight = collapsed = thickTop = thickBot = ph = false;
		}

		public static void ReadSelectionElement(XmlPartManagerBase pm, out ST_Pane pane, out string activeCell, out uint activeCellId, out List<string> sqref)
		{
			pane = default(ST_Pane); activeCell = null; activeCellId = 0; sqref = null;
		}

		public static void ReadSheetCalcPrElement(XmlPartManagerBase pm, out bool fullCalcOnLoad)
		{
			fullCalcOnLoad = false;
		}

		public static void ReadSheetFormatPrElement(XmlPartManagerBase pm, out double defaultRowHeight, out uint baseColWidth, out double? defaultColWidth, out bool customHeight, out bool zeroHeight,
			out bool thickTop, out bool thickBottom, out byte outlineLevelRow, out byte outlineLevelCol)
		{
			defaultRowHeight = 0; baseColWidth = 0; defaultColWidth = null;
			customHeight = zeroHeight = thickTop = thickBottom = false; outlineLevelRow = outlineLevelCol = 0;
		}

		public static void ReadSheetPrElement(XmlPartManagerBase pm, out bool syncHorizontal, out bool syncVertical, out string syncRef, out bool transitionEvaluation, out bool transitionEntry, out bool published,
			out string codeName, out bool filterMode, out bool enableFormatConditionsCalculation)
		{
			syncHorizontal = syncVertical = transitionEvaluation = transitionEntry = published = filterMode = enableFormatConditionsCalculation = false;
			syncRef = codeName = null;
		}

		public static bool ShouldReadStrictSheetProtectionElement(XmlPartManagerBase pm)
		{
			return false;
		}

		public static void ReadSheetProtectionElement(XmlPartManagerBase pm, out string algorithmName, out string hashValue, out string saltValue, out uint? spinCount, out bool sheet,
			out bool objects, out bool scenarios, out bool formatCells, out bool formatColumns, out bool formatRows, out bool insertColumns, out bool insertRows, out bool insertHyperlinks,
			out bool deleteColumns, out bool deleteRows, out bool selectLockedCells, out bool sort, out bool autoFilter, out bool pivotTables, out bool selectUnlockedCells)
		{
			algorithmName = hashValue = saltValue = null; spinCount = null;
			ST_UnsignedShortHex? password;
			ReadSheetProtectionElement(pm, out password, out sheet, out objects, out scenarios, out formatCells, out formatColumns, out formatRows, out insertColumns, out insertRows,
				out insertHyperlinks, out deleteColumns, out deleteRows, out selectLockedCells, out sort, out autoFilter, out pivotTables, out selectUnlockedCells);
		}

		public static void ReadSheetProtectionElement(XmlPartManagerBase pm, out ST_UnsignedShortHex? password, out bool sheet,
			out bool objects, out bool scenarios, out bool formatCells, out bool formatColumns, out bool formatRows, out bool insertColumns, out bool insertRows, out bool insertHyperlinks,
			out bool deleteColumns, out bool deleteRows, out bool selectLockedCells, out bool sort, out bool autoFilter, out bool pivotTables, out bool selectUnlockedCells)
		{
			password = null;
			sheet = objects = scenarios = formatCells = formatColumns = formatRows = insertColumns = insertRows = insertHyperlinks = false;
			deleteColumns = deleteRows = selectLockedCells = sort = autoFilter = pivotTables = selectUnlockedCells = false;
		}

		public static void ReadSheetViewElement(XmlPartManagerBase pm, out uint workbookViewId, out bool windowProtection, out bool showFormulas, out bool showGridLines, out bool showRowColHeaders,
			out bool showZeros, out bool rightToLeft, out bool tabSelected, out bool showRuler, out bool showOutlineSymbols, out bool defaultGridColor, out bool showWhiteSpace,
			out ST_SheetViewType view, out string topLeftCell, out uint colorId, out uint zoomScale, out uint zoomScaleNormal, out uint zoomScalePageBreakView, out uint zoomScalePageLayoutView)
		{
			workbookViewId = colorId = zoomScale = zoomScaleNormal = zoomScalePageBreakView = zoomScalePageLayoutView = 0;
			windowProtection = showFormulas = showGridLines = showRowColHeaders = showZeros = rightToLeft = tabSelected = showRuler = showOutlineSymbols = defaultGridColor = showWhiteSpace = false;
			view = default(ST_SheetViewType); topLeftCell = null;
		}

		public static void ReadTabColorElement(XmlPartManagerBase pm, out bool? auto, out uint? indexed, out string rgb, out uint? theme, out double tint)
		{
			auto = null; indexed = theme = null; rgb = null; tint = 0;
		}

		public static void ReadTablePartElement(XmlPartManagerBase pm, out string id)
		{
			id = null;
		}

		public static void ReadTablePartsElement(XmlPartManagerBase pm, out uint? count)
		{
			count = null;
		}

		#endregion // Read

		#region Read (external links)

		public static void ReadCellElement(XmlPartManagerBase pm, out string r, out ST_CellType t, out uint? s)
		{
			r = null; t = default(ST_CellType); s = null;
		}

		public static void ReadExternalBookElement(XmlPartManagerBase pm, out string id)
		{
			id = null;
		}

		public static void ReadOleItemElement(XmlPartManagerBase pm, out string name, out bool icon, out bool advise, out bool preferPic)
		{
			name = null; icon = advise = preferPic = false;
		}

		public static void ReadOleLinkElement(XmlPartManagerBase pm, out string id, out string progId)
		{
			id = progId = null;
		}

		public static void ReadRowElement(XmlPartManagerBase pm, out uint r)
		{
			r = 0;
		}

		public static void ReadSheetDataElement(XmlPartManagerBase pm, out uint sheetId, out bool refreshError)
		{
			sheetId = 0; refreshError = false;
		}

		public static void ReadSheetNameElement(XmlPartManagerBase pm, out string val)
		{
			val = null;
		}

		#endregion // Read (external links)

		#region Write

		public static void WriteBrkElement(XmlPartManagerBase pm, uint id, uint min, uint max, bool man, bool pt) { }

		public static void WriteCElement(XmlPartManagerBase pm, string r, uint s, ST_CellType t, uint cm, uint vm, bool ph) { }

		public static void WriteColBreaksElement(XmlPartManagerBase pm, uint count, uint manualBreakCount) { }

		public static void WriteColElement(XmlPartManagerBase pm, uint min, uint max, double width, uint style, bool hidden, bool bestFit, bool customWidth, bool phonetic, int outlineLevel, bool collapsed) { }

		public static void WriteColsElement(XmlPartManagerBase pm) { }

		public static void WriteControlElement(XmlPartManagerBase pm, uint shapeId, string id, string name) { }

		public static void WriteControlsElement(XmlPartManagerBase pm) { }

		public static void WriteCustomSheetViewElement(XmlPartManagerBase pm, ST_Guid guid, uint scale, uint colorId,
			bool showPageBreaks, bool showFormulas, bool showGridLines, bool showRowCol, bool outlineSymbols, bool zeroValues,
			bool fitToPage, bool printArea, bool filter, bool showAutoFilter, bool hiddenRows, bool hiddenColumns,
			ST_SheetState state, bool filterUnique, ST_SheetViewType view, bool showRuler, string topLeftCell) { }

		public static void WriteCustomSheetViewsElement(XmlPartManagerBase pm) { }

		public static void WriteDataValidationElement(XmlPartManagerBase pm, string sqref, ST_DataValidationType type, ST_DataValidationErrorStyle errorStyle, ST_DataValidationImeMode imeMode, ST_DataValidationOperator @operator,
			bool allowBlank, bool showDropDown, bool showInputMessage, bool showErrorMessage, string errorTitle, string error, string promptTitle, string prompt) { }

		public static void WriteDataValidationsElement(XmlPartManagerBase pm, bool disablePrompts, uint? xWindow, uint? yWindow, uint? count) { }

		public static void WriteDimensionElement(XmlPartManagerBase pm, string @ref) { }

		public static void WriteDrawingElement(XmlPartManagerBase pm, string id) { }

		public static void WriteExtElement(XmlPartManagerBase pm, string uri) { }

		public static void WriteExtLstElement(XmlPartManagerBase pm) { }

		public static void WriteFElement(XmlPartManagerBase pm, string value, ST_CellFormulaType t, bool aca, string @ref, bool dt2D, bool dtr, bool del1, bool del2, string r1, string r2, bool ca, uint? si, bool bx) { }

		public static void WriteFormula1Element(XmlPartManagerBase pm, string value) { }

		public static void WriteFormula2Element(XmlPartManagerBase pm, string value) { }

		public static void WriteHeaderFooterElement(XmlPartManagerBase pm, bool differentOddEven, bool differentFirst, bool scaleWithDoc, bool alignWithMargins) { }

		public static void WriteHyperlinkElement(XmlPartManagerBase pm, string @ref, string id, string location, string tooltip, string display) { }

		public static void WriteHyperlinksElement(XmlPartManagerBase pm) { }

		public static void WriteLegacyDrawingElement(XmlPartManagerBase pm, string id) { }

		public static void WriteLegacyDrawingHFElement(XmlPartManagerBase pm, string id) { }

		public static void WriteMergeCellElement(XmlPartManagerBase pm, string @ref) { }

		public static void WriteMergeCellsElement(XmlPartManagerBase pm, uint count) { }

		public static void WriteOddFooterElement(XmlPartManagerBase pm, string value) { }

		public static void WriteOddHeaderElement(XmlPartManagerBase pm, string value) { }

		public static void WriteOutlinePrElement(XmlPartManagerBase pm, bool applyStyles, bool summaryBelow, bool summaryRight, bool showOutlineSymbols) { }

		public static void WritePageMarginsElement(XmlPartManagerBase pm, double left, double right, double top, double bottom, double header, double footer) { }

		public static void WritePageSetupElement(XmlPartManagerBase pm, uint paperSize, string paperHeight, string paperWidth, uint scale, uint firstPageNumber, uint fitToWidth, uint fitToHeight,
			ST_PageOrder pageOrder, ST_Orientation orientation, bool usePrinterDefaults, bool blackAndWhite, bool draft, ST_CellComments cellComments, bool useFirstPageNumber,
			ST_PrintError errors, uint horizontalDpi, uint verticalDpi, uint copies, string id) { }

		public static void WritePageSetUpPrElement(XmlPartManagerBase pm, bool autoPageBreaks, bool fitToPage) { }

		public static void WritePaneElement(XmlPartManagerBase pm, double xSplit, double ySplit, string topLeftCell, ST_Pane activePane, ST_PaneState state) { }

		public static void WritePictureElement(XmlPartManagerBase pm, string id) { }

		public static void WritePrintOptionsElement(XmlPartManagerBase pm, bool horizontalCentered, bool verticalCentered, bool headings, bool gridLines, bool gridLinesSet) { }

		public static void WriteProtectedRangeElement(XmlPartManagerBase pm, string securityDescriptor, string sqref, string name, string algorithmName, string hashValue, string saltValue, uint? spinCount) { }

		public static void WriteProtectedRangeElement(XmlPartManagerBase pm, string securityDescriptor, string sqref, string name, ST_UnsignedShortHex? password) { }

		public static void WriteProtectedRangesElement(XmlPartManagerBase pm) { }

		public static void WriteRowBreaksElement(XmlPartManagerBase pm, uint count, uint manualBreakCount) { }

		public static void WriteRowElement(XmlPartManagerBase pm, uint r, List<string> spans, uint s, bool customFormat, double? ht, bool hidden, bool customHeight,
			byte outlineLevel, bool collapsed, bool thickTop, bool thickBot, bool ph) { }

		public static void WriteSelectionElement(XmlPartManagerBase pm, ST_Pane pane, string activeCell, uint activeCellId, List<string> sqref) { }

		public static void WriteSheetCalcPrElement(XmlPartManagerBase pm, bool fullCalcOnLoad) { }

		public static void WriteSheetDataElement(XmlPartManagerBase pm) { }

		public static void WriteSheetFormatPrElement(XmlPartManagerBase pm, double defaultRowHeight, uint baseColWidth, double? defaultColWidth, bool customHeight, bool zeroHeight,
			bool thickTop, bool thickBottom, byte outlineLevelRow, byte outlineLevelCol) { }

		public static void WriteSheetPrElement(XmlPartManagerBase pm, bool syncHorizontal, bool syncVertical, string syncRef, bool transitionEvaluation, bool transitionEntry, bool published,
			string codeName, bool filterMode, bool enableFormatConditionsCalculation) { }

		public static void WriteSheetProtectionElement(XmlPartManagerBase pm, string algorithmName, string hashValue, string saltValue, uint? spinCount, bool sheet,
			bool objects, bool scenarios, bool formatCells, bool formatColumns, bool formatRows, bool insertColumns, bool insertRows, bool insertHyperlinks,
			bool deleteColumns, bool deleteRows, bool selectLockedCells, bool sort, bool autoFilter, bool pivotTables, bool selectUnlockedCells) { }

		public static void WriteSheetProtectionElement(XmlPartManagerBase pm, ST_UnsignedShortHex? password, bool sheet,
			bool objects, bool scenarios, bool formatCells, bool formatColumns, bool formatRows, bool insertColumns, bool insertRows, bool insertHyperlinks,
			bool deleteColumns, bool deleteRows, bool selectLockedCells, bool sort, bool autoFilter, bool pivotTables, bool selectUnlockedCells) { }

		public static void WriteSheetViewElement(XmlPartManagerBase pm, uint workbookViewId, bool windowProtection, bool showFormulas, bool showGridLines, bool showRowColHeaders,
			bool showZeros, bool rightToLeft, bool tabSelected, bool showRuler, bool showOutlineSymbols, bool defaultGridColor, bool showWhiteSpace,
			ST_SheetViewType view, string topLeftCell, uint colorId, uint zoomScale, uint zoomScaleNormal, uint zoomScalePageBreakView, uint zoomScalePageLayoutView) { }

		public static void WriteSheetViewsElement(XmlPartManagerBase pm) { }

		public static void WriteTabColorElement(XmlPartManagerBase pm, bool? auto, uint? indexed, string rgb, uint? theme, double tint) { }

		public static void WriteTablePartElement(XmlPartManagerBase pm, string id) { }

		public static void WriteTablePartsElement(XmlPartManagerBase pm, uint count) { }

		public static void WriteVElementFast(XmlPartManagerBase pm, string value) { }

		public static void WriteWorksheetElement(XmlPartManagerBase pm) { }

		#endregion // Write

		#region Write (external links)

		public static void WriteCellElement(XmlPartManagerBase pm, string r, ST_CellType t, int s) { }

		public static void WriteExternalBookElement(XmlPartManagerBase pm, string id) { }

		public static void WriteExternalLinkElement(XmlPartManagerBase pm) { }

		public static void WriteOleItemElement(XmlPartManagerBase pm, string name, bool icon, bool advise, bool preferPic) { }

		public static void WriteOleItemsElement(XmlPartManagerBase pm) { }

		public static void WriteOleLinkElement(XmlPartManagerBase pm, string id, string progId) { }

		public static void WriteRowElement(XmlPartManagerBase pm, uint r) { }

		public static void WriteSheetDataElement(XmlPartManagerBase pm, uint sheetId, bool refreshError) { }

		public static void WriteSheetDataSetElement(XmlPartManagerBase pm) { }

		public static void WriteSheetNameElement(XmlPartManagerBase pm, string val) { }

		public static void WriteSheetNamesElement(XmlPartManagerBase pm) { }

		public static void WriteVElement(XmlPartManagerBase pm, string value) { }

		#endregion // Write (external links)
	}
}
