/*
 * Prepares a workbook for writing. It walks the saved worksheets, rows, cells, shapes, strings,
 * table styles and formulas, and builds the lookup tables a concrete writer reads while it writes.
 * Save is the entry point. It verifies row thicknesses and tells the shared string table and cell
 * formats that a save is starting. Then, inside Async.Try, it runs these steps in order:
 * cell-format setup, string fonts, custom table style dxfs, per-worksheet caches, shape ids and
 * references. Last it calls SaveCore, and the second callback calls OnSaved on both collections.
 * Derived classes supply format indexes, InitializeCellFormats, SaveCore and the comment-only
 * shape id rule. Two nested visitors collect fonts and record the references that formulas use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Infragistics.Documents.Excel.Serialization;
using Infragistics.Documents.Excel.Serialization.BIFF8.EscherRecords;
using System.Drawing;

using Infragistics.Documents.Excel.Filtering;
using Infragistics.Documents.Excel.Serialization.Serializers;
using Infragistics.Documents.Excel.FormulaUtilities.Tokens;
using System.Globalization;
using Infragistics.Documents.Excel.Sorting;
using Infragistics.Documents.Core;

namespace Infragistics.Documents.Excel.Serialization
{
    /// <summary>
    /// The class is its own visitor for color filters and color sort conditions, so each of those
    /// becomes a differential format (dxf) through the explicit interface methods below.
    /// </summary>
    internal abstract class WorkbookSaveManager : WorkbookSerializationManager, IColorFilterVisitor<bool, WorksheetCellFormatData>, IColorSortConditionVisitor<WorksheetTableColumn, bool>
    {
        /// <summary>
        /// Column blocks that need a collapse indicator. InitWorksheetColumnBlock fills this set
        /// and DoesColumnBlockHaveCollapseIndicator answers from it.
        /// </summary>
        private readonly HashSet<WorksheetColumnBlock> _columnBlocksWithCollapseIndicators;
        /// <summary>
        /// The dxf id for each table column whose sort condition is color-based. It is filled while
        /// worksheet tables are initialized and read through GetColumnSortConditionDxfIds.
        /// </summary>
        private readonly Dictionary<WorksheetTableColumn, uint> _columnSortConditionDxfIds;
        /// <summary>
        /// Maps resolved font data to its position in Fonts, so runs that resolve to equal font
        /// data share one saved index.
        /// </summary>
        private readonly Dictionary<WorkbookFontData, ushort> _fontIndexHash;
        private readonly WorkbookSaveFilter _saveFilter;
        /// <summary>
        /// Set by InitShapes to the next unused shape id after the last worksheet has been
        /// numbered.
        /// </summary>
        private uint _maxShapeId;
        /// <summary>
        /// Maps each original shape to the shape that will actually be written after
        /// PrepareShapeForSerialization. Shapes that resolve to null get no entry.
        /// </summary>
        private readonly Dictionary<WorksheetShape, WorksheetShape> _resolvedShapeMap;
        /// <summary>
        /// Holds an entry only for rows that will be written: rows with content, plus rows whose
        /// hidden state differs from the chosen default.
        /// </summary>
        private readonly Dictionary<WorksheetRow, WorksheetRowSerializationCache> _rowSerializationCaches;
        /// <summary>
        /// Maps each StringBuilder cell value to the shared string index it is written with. A
        /// builder is looked up only the first time it is seen.
        /// </summary>
        private readonly Dictionary<StringBuilder, int> _stringBuilderToSharedStringIndexMap;
        private readonly Dictionary<WorkbookStyle, ushort> _styleFormatXfIds;
        /// <summary>
        /// Strings taken from StringBuilder cell values that have no match in the workbook's table.
        /// Their indexes continue after the workbook table's count.
        /// </summary>
        private readonly List<StringElement> _supplementalSharedStringTable;
        /// <summary>
        /// For each table style, maps the style's areas to dxf ids. The list is kept sorted by
        /// area.
        /// </summary>
        private readonly Dictionary<WorksheetTableStyle, SortedList<WorksheetTableStyleArea, uint>> _tableStyleAreaDxfIds;
        /// <summary>
        /// Counts shared string uses: the reference count of each workbook string, plus one for
        /// each StringBuilder cell.
        /// </summary>
        private uint _totalStringsUsedInDocument;
        private bool _workbookHasCharts;
        private bool _workbookHasShapes;
        /// <summary>
        /// The worksheets chosen by the save filter. Worksheet, shape and reference initialization
        /// iterate this list.
        /// </summary>
        private readonly IList<Worksheet> _worksheets;
        private readonly Dictionary<Worksheet, WorksheetSerializationCache> _worksheetSerializationCaches;

        protected WorkbookSaveManager(Workbook workbook, String filePath, WorkbookSaveOptions saveOptions = null)
            : base(workbook, filePath)
        {
            _columnBlocksWithCollapseIndicators = new HashSet<WorksheetColumnBlock>();
            _columnSortConditionDxfIds = new Dictionary<WorksheetTableColumn, uint>();
            _fontIndexHash = new Dictionary<WorkbookFontData, ushort>();
            _resolvedShapeMap = new Dictionary<WorksheetShape, WorksheetShape>();
            _rowSerializationCaches = new Dictionary<WorksheetRow, WorksheetRowSerializationCache>();
            _stringBuilderToSharedStringIndexMap = new Dictionary<StringBuilder, int>();
            _styleFormatXfIds = new Dictionary<WorkbookStyle, ushort>();
            _supplementalSharedStringTable = new List<StringElement>();
            _tableStyleAreaDxfIds = new Dictionary<WorksheetTableStyle, SortedList<WorksheetTableStyleArea, uint>>();
            _worksheetSerializationCaches = new Dictionary<Worksheet, WorksheetSerializationCache>();

            // The filter decides which worksheets, rows and merged regions are saved. Every later
            // query for those goes through it.
            _saveFilter = WorkbookSaveOptions.GetFilter(saveOptions);
            _worksheets = _saveFilter.GetWorksheets(workbook);
        }

        #region IColorFilterVisitor<bool,WorksheetCellFormatData> Members

        /// <summary>
        /// A fill filter becomes a new dxf whose fill is the filter's fill, resolved against this
        /// workbook. The dxf is returned and not added to Dxfs.
        /// </summary>
        WorksheetCellFormatData IColorFilterVisitor<bool, WorksheetCellFormatData>.VisitFillFilter(Filtering.FillFilter value, bool argument)
        {
            WorksheetCellFormatData dxf = this.Workbook.CreateNewWorksheetCellFormatInternal(WorksheetCellFormatType.DifferentialFormat);
            dxf.IsForFillOrSortCondition = true;
            dxf.Fill = value.Fill.ToResolvedColorFill(this.Workbook);

            return dxf;
        }

        /// <summary>
        /// A font color filter is stored as a fill, not as a font color. The resolved font color
        /// becomes a solid pattern over white.
        /// </summary>
        WorksheetCellFormatData IColorFilterVisitor<bool, WorksheetCellFormatData>.VisitFontColorFilter(Filtering.FontColorFilter value, bool argument)
        {
            WorksheetCellFormatData dxf = this.Workbook.CreateNewWorksheetCellFormatInternal(WorksheetCellFormatType.DifferentialFormat);
            dxf.IsForFillOrSortCondition = true;

            Color color = value.FontColorInfo.GetResolvedColorInternal(this.Workbook, true, false);
            dxf.Fill = new CellFillPattern(new WorkbookColorInfo(color), new WorkbookColorInfo(ColorsInternal.White),
                FillPatternStyle.Solid, null, true);

            return dxf;
        }

        #endregion


        #region IColorSortConditionVisitor<WorksheetTableColumn,bool> Members

        /// <summary>
        /// The fill is copied as it is, without the resolving the filter visitor does. The dxf is
        /// appended, and its id replaces any earlier id stored for the same column.
        /// </summary>
        bool IColorSortConditionVisitor<WorksheetTableColumn, bool>.VisitFillSortCondition(Sorting.FillSortCondition value, WorksheetTableColumn column)
        {
            WorksheetCellFormatData dxf = this.Workbook.CreateNewWorksheetCellFormatInternal(WorksheetCellFormatType.DifferentialFormat);
            dxf.IsForFillOrSortCondition = true;
            dxf.Fill = value.Fill;
            _columnSortConditionDxfIds[column] = this.AddDxf(dxf);

            return true;
        }

        /// <summary>
        /// Unlike the font color filter, this dxf carries the color as a font color and has no
        /// fill. Its id is recorded for the column in the same way.
        /// </summary>
        bool IColorSortConditionVisitor<WorksheetTableColumn, bool>.VisitFontColorSortCondition(Sorting.FontColorSortCondition value, WorksheetTableColumn column)
        {
            WorksheetCellFormatData dxf = this.Workbook.CreateNewWorksheetCellFormatInternal(WorksheetCellFormatType.DifferentialFormat);
            dxf.IsForFillOrSortCondition = true;
            dxf.Font.ColorInfo = value.FontColorInfo;
            _columnSortConditionDxfIds[column] = this.AddDxf(dxf);

            return true;
        }
        #endregion



        /// <summary>
        /// Supplied by the concrete writer. It maps a cell format to the index the writer saves for
        /// it.
        /// </summary>
        public
            abstract ushort GetCellFormatIndex(WorksheetCellFormatData cellFormat);

        public
            abstract ushort GetStyleFormatIndex(WorkbookStyle style);

        public
            abstract void InitializeCellFormats();

        /// <summary>
        /// The new id is the count before the add. For example, with three dxfs already listed the
        /// new one gets id 3. No duplicate check is made, so each call appends.
        /// </summary>
        public 
            uint AddDxf(WorksheetCellFormatData dxf)
        {
            uint dxfId = ((uint)(this.Dxfs.Count));
            this.Dxfs.Add(dxf);
            return dxfId;
        }

        /// <summary>
        /// The font is resolved against the given defaults and then looked up by value. For
        /// example, two runs that both resolve to bold 10pt share the first index handed out. The
        /// index is stored on the proxy so the writer can read it later.
        /// </summary>
        public void AddFont(WorkbookFontProxy fontProxy, IWorkbookFontDefaultsResolver defaultsResolver)
        {
            WorkbookFontData fontData = fontProxy.Element.ResolvedFontData(defaultsResolver);
            ushort index;
            if (!_fontIndexHash.TryGetValue(fontData, out index))
            {
                index = (ushort)this.Fonts.Count;
                this.Fonts.Add(fontData);
                _fontIndexHash.Add(fontData, index);
            }
            fontProxy.SaveIndex = index;
        }

        /// <summary>
        /// Dispatches to VisitFillFilter or VisitFontColorFilter. The returned dxf is not added to
        /// Dxfs; the caller decides that.
        /// </summary>
        public WorksheetCellFormatData CreateDxf(IColorFilter colorFilter)
        {
            return colorFilter.Accept<bool, WorksheetCellFormatData>(this, false);
        }

        public bool DoesColumnBlockHaveCollapseIndicator(WorksheetColumnBlock columnBlock)
        {
            return _columnBlocksWithCollapseIndicators.Contains(columnBlock);
        }

        /// <summary>
        /// Passes no border values, so the border split in the full overload is skipped and
        /// borderDxf is discarded.
        /// </summary>
        public void GetAreaFormatInfo<T>(WorksheetTableAreaFormatsCollection<T> areaFormats, T area, out WorkbookStyle style, out WorksheetCellFormatData dxf)
        {
            WorksheetCellFormatData borderDxf;
            this.GetAreaFormatInfo(areaFormats, area, out style, out dxf, out borderDxf);
        }

        /// <summary>
        /// Returns the area's style and its dxf. Any listed border values are moved into a separate
        /// borderDxf. For example, with two border values both are copied into borderDxf and reset
        /// on the cloned area format. If no border property is left, the CellBorders option is
        /// cleared. A dxf that ends up empty is returned as null.
        /// </summary>
        public void GetAreaFormatInfo<T>(WorksheetTableAreaFormatsCollection<T> areaFormats, T area, out WorkbookStyle style, out WorksheetCellFormatData dxf, out WorksheetCellFormatData borderDxf, params CellFormatValue[] borderValues)
        {
            style = null;
            dxf = null;
            borderDxf = null;

            // An area with no format proxy leaves all three outputs null.
            WorksheetTableAreaFormatProxy<T> tableAreaProxy = areaFormats.TryGetFormatProxy(area);
            if (tableAreaProxy == null)
                return;

            WorksheetCellFormatData tableAreaFormat = tableAreaProxy.Element;
            style = tableAreaFormat.Style;

            if (borderValues.Length > 0)
            {
                // Cloning keeps the ResetValue calls below from changing the format stored on the
                // table.
                tableAreaFormat = tableAreaFormat.CloneInternal();

                borderDxf = this.Workbook.CreateNewWorksheetCellFormatInternal(WorksheetCellFormatType.DifferentialFormat);
                for (int i = 0; i < borderValues.Length; i++)
                {
                    CellFormatValue formatValue = borderValues[i];

                    Utilities.CopyCellFormatValue(tableAreaFormat, borderDxf, formatValue);

                    tableAreaFormat.ResetValue(formatValue);
                }

                if (borderDxf.IsEmpty)
                    borderDxf = null;

                // Without this, the remaining dxf would still be flagged as carrying borders after
                // all of them moved to borderDxf.
                if (!tableAreaFormat.IsAnyBorderPropertySet())
                    tableAreaFormat.FormatOptions &= (~WorksheetCellFormatOptions.CellBorders);

            }

            if (!tableAreaFormat.IsEmpty)
                dxf = tableAreaFormat;
        }

        /// <summary>
        /// Null means the column got no color sort condition dxf during initialization.
        /// </summary>
        public uint? GetColumnSortConditionDxfIds(WorksheetTableColumn column)
        {
            uint dxfId;
            if (_columnSortConditionDxfIds.TryGetValue(column, out dxfId))
                return dxfId;

            return null;
        }

        public IEnumerable<WorksheetMergedCellsRegion> GetMergedCellRegions(Worksheet worksheet)
        {
            return _saveFilter.GetMergedCells(worksheet);
        }

        /// <summary>
        /// Returns null for shapes that resolved to nothing or were never initialized.
        /// </summary>
        public WorksheetShape GetResolvedShape(WorksheetShape shape)
        {
            WorksheetShape resolvedShape;
            _resolvedShapeMap.TryGetValue(shape, out resolvedShape);
            return resolvedShape;
        }
        internal IEnumerable<WorksheetRow> GetRowsToSave(Worksheet worksheet, bool forceRowAllocation = false)
        {
            return _saveFilter.GetRows(worksheet, forceRowAllocation);
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a worksheet that InitWorksheet
        /// did not process.
        /// </summary>
        public WorksheetSerializationCache GetSerializationCache(Worksheet worksheet)
        {
            return _worksheetSerializationCaches[worksheet];
        }

        /// <summary>
        /// Returns null for rows that InitWorksheet did not mark for writing.
        /// </summary>
        public WorksheetRowSerializationCache GetSerializationCache(WorksheetRow row)
        {
            WorksheetRowSerializationCache serializationCacheData;
            _rowSerializationCaches.TryGetValue(row, out serializationCacheData);
            return serializationCacheData;
        }

        /// <summary>
        /// Returns null for cells covered by a merged region but not at its top-left, and for cells
        /// with no block. Otherwise it returns either the calculated or the raw value.
        /// </summary>
        public object GetSerializableCellValue(WorksheetRow row, CellDataContext cellDataContext, bool getCalculatedFormulaValues = false)
        {
            short columnIndex = cellDataContext.ColumnIndex;

            // If cell is associated with a Merged Cell Region, but is not the 
            // top left cell of that region, then no information will be serialized for the cell.
            WorksheetMergedCellsRegion associatedRegion = row.GetCellAssociatedMergedCellsRegionInternal(columnIndex);
            if (associatedRegion != null)
            {
                if (row.Index != associatedRegion.FirstRow || columnIndex != associatedRegion.FirstColumnInternal)
                    return null;
            }

            WorksheetCellBlock cellBlock = cellDataContext.CellBlock;

            if (cellBlock == null)
                return null;

            // When calculated values are requested, a cell whose block reports that it uses
            // calculations yields its calculated result. Any other cell yields its raw value.
            if (getCalculatedFormulaValues && cellBlock.DoesCellUseCalculations(cellDataContext.DataType, cellDataContext.CellValue))
                return GetSerializableCellValue(cellBlock.GetCalculatedValue(row, columnIndex, true));

            return GetSerializableCellValue(cellBlock.GetCellValueRaw(row, columnIndex, this, cellDataContext.DataType, cellDataContext.CellValue));
        }

        /// <summary>
        /// A circularity error is written as 0.0. Every other value, including other error values,
        /// passes through unchanged.
        /// </summary>
        private static object GetSerializableCellValue(object cellValue)
        {
            ErrorValue errorValue = cellValue as ErrorValue;
            if (errorValue == ErrorValue.Circularity)
                return 0.0;

            return cellValue;
        }

        /// <summary>
        /// The workbook table comes first and the supplemental strings follow. This matches the
        /// indexes InitWorksheetCell assigns from TotalSharedStringCount.
        /// </summary>
        public IEnumerable<StringElement> GetSharedStrings()
        {
            foreach (StringElement s in this.Workbook.SharedStringTable)
                yield return s;

            foreach (StringElement s in _supplementalSharedStringTable)
                yield return s;
        }

        /// <summary>
        /// Creates and stores an empty list on first request, so callers never get null.
        /// </summary>
        public SortedList<WorksheetTableStyleArea, uint> GetTableStyleDxfIds(WorksheetTableStyle tableStyle)
        {
            SortedList<WorksheetTableStyleArea, uint> dxfIdsForTableStyleArea;
            if (!_tableStyleAreaDxfIds.TryGetValue(tableStyle, out dxfIdsForTableStyleArea))
            {
                dxfIdsForTableStyleArea = new SortedList<WorksheetTableStyleArea, uint>();
                _tableStyleAreaDxfIds[tableStyle] = dxfIdsForTableStyleArea;
            }
            return dxfIdsForTableStyleArea;
        }

        /// <summary>
        /// The worksheet flag is checked first, so the filter query runs only when the sheet has
        /// merged regions at all.
        /// </summary>
        public bool HasMergedCellRegions(Worksheet worksheet)
        {
            return worksheet.HasMergedCellRegions &&
                _saveFilter.GetMergedCells(worksheet).Any();
        }

        /// <summary>
        /// Some steps set up tables that later steps read, so the order matters. In particular,
        /// GetSerializationCache throws for a worksheet that InitWorksheet has not yet processed.
        /// </summary>
        public WorkItem Save()
        {
            Workbook wb = this.Workbook;
            // This loop walks every worksheet in the workbook, not just the filtered list, and
            // verifies row thicknesses before any initialization.
            foreach (Worksheet ws in wb.Worksheets)
                foreach (WorksheetRow row in this.GetRowsToSave(ws))
                    row.VerifyThicknesses();

            // Both collections are told a save is starting before the async work begins. The
            // second callback passed to Async.Try calls OnSaved on both.
            wb.SharedStringTable.OnSaving(hasLargeStringCount: false);
            wb.CellFormats.OnSaving(recompress: true);
            return Async.Try(() =>
                {
                    // Recalculation runs before any cell is inspected, so calculated values read
                    // later are current.
                    if (wb.CalculationMode == CalculationMode.Manual && wb.RecalculateBeforeSave)
                        wb.Recalculate();

                    this.InitializeCellFormats();

                    // Adds the fonts of formatted shared strings and starts the string usage count
                    // that cell initialization continues.
                    this.InitStrings();

                    // Custom table style dxfs are appended before any table column sort dxf, so
                    // their ids are lower.
                    Utilities.ForEach(wb.CustomTableStyles, InitWorksheetTableStyle);

                    // Builds the per-worksheet caches that InitShapes reads through
                    // GetSerializationCache.
                    Utilities.ForEach(this.Worksheets, InitWorksheet);

                    // InitShapes finds out whether the workbook has charts.
                    this.InitShapes();

                    // The return value of GetWorksheetReference is not used. The call is made for
                    // each saved worksheet name only when a chart was found.
                    if (_workbookHasCharts)
                    {
                        foreach (Worksheet ws in this.Worksheets)
                        {
                            wb.CurrentWorkbookReference.GetWorksheetReference(ws.Name);
                        }
                    }

                    // References are gathered last, after shapes have added their macro names.
                    // SaveCore's work item becomes Save's result.
                    this.InitReferences();
                    return SaveCore();
                }, () =>
                {
                    wb.SharedStringTable.OnSaved();
                    wb.CellFormats.OnSaved();
                });
        }

        protected abstract WorkItem SaveCore();

        /// <summary>
        /// Display text falls back to the source cell's text, or to the text of the region's
        /// top-left cell. For a string target, the address is split at the first '#'. For example,
        /// "book.xlsx#Sheet1!A1" gives "book.xlsx" and "Sheet1!A1". A location that fails to parse
        /// as a formula keeps the whole address as the target. Other targets, and invalid string
        /// targets, give a null target address and the whole address as the location.
        /// </summary>
        public static void SeparateHyperlinkInfo(WorksheetHyperlink hyperlink, out string targetAddress, out string location, out string displayValue)
        {
            displayValue = hyperlink.DisplayText;
            if (displayValue == null)
            {
                if (hyperlink.SourceCell != null)
                {
                    displayValue = hyperlink.SourceCell.GetText(TextFormatMode.IgnoreCellWidth);
                }
                else
                {
                    displayValue = hyperlink.SourceRegion.TopRow.GetCellTextInternal(hyperlink.SourceRegion.FirstColumnInternal, TextFormatMode.IgnoreCellWidth);
                }
            }

            string ta = hyperlink.TargetAddress;
            if (hyperlink.Target is string && !hyperlink.IsInvalidTargetLocation)
            {
                // Only the first '#' splits the address. For example, "a#b#c" gives "a" and "b#c".
                int iHash = ta.IndexOf('#');
                if (0 <= iHash)
                {
                    targetAddress = ta.Substring(0, iHash);
                    location = ta.Substring(iHash + 1);

                    Workbook wb = hyperlink.Worksheet != null ? hyperlink.Worksheet.Workbook : null;
                    Formula parsedLocationFormula;
                    // The parse check runs only when a workbook is reachable and the location is
                    // not empty. Otherwise the split result stands.
                    if (wb != null && !string.IsNullOrEmpty(location) && 
                        !Formula.TryParse("=" + location, CellReferenceMode.A1, wb.CurrentFormat, wb.CultureResolved, out parsedLocationFormula))
                    {
                        targetAddress = ta;
                        location = null;
                    }
                }
                else
                {
                    targetAddress = ta;
                    location = null;
                }
            }
            else
            {
                targetAddress = null;
                location = ta;
            }
        }

        /// <summary>
        /// Does nothing here. InitImagesFromShapes calls it for each image shape, including shapes
        /// nested in groups.
        /// </summary>
        protected virtual void InitImageShape(IWorksheetImage imageShape)
        {

        }

        /// <summary>
        /// A group with no surviving child becomes null, and a group with exactly one becomes that
        /// child. For example, a group holding a group holding one rectangle resolves to the
        /// rectangle. Counting stops at the second surviving child, so later children are not
        /// visited by this call.
        /// </summary>
        protected virtual void PrepareShapeForSerialization(ref WorksheetShape shape)
        {
            WorksheetShapeGroup shapeGroup = shape as WorksheetShapeGroup;
            if (shapeGroup == null)
                return;

            int subShapesCount = 0;
            WorksheetShape possibleShape = null;
            for (int i = 0; i < shapeGroup.Shapes.Count; i++)
            {
                WorksheetShape subShape = shapeGroup.Shapes[i];
                this.PrepareShapeForSerialization(ref subShape);
                if (subShape != null)
                {
                    subShapesCount++;

                    if (possibleShape == null)
                        possibleShape = subShape;

                    if (subShapesCount > 1)
                        break;
                }
            }


            if (subShapesCount == 0)
                shape = null;

            if (subShapesCount == 1)
                shape = possibleShape;
        }

        /// <summary>
        /// Shapes without a Cmo and OLE unknown shapes are skipped and do not advance the counter.
        /// Other shapes take the current object id, and the same number goes into their BLIP
        /// picture id property if they have one.
        /// </summary>
        private void AssignObjId(WorksheetShape shape, ref ushort nextObjId)
        {
            shape.PopulateObjRecords();
            if (shape.Obj.Cmo == null)
                return;


            UnknownShape unknownShape = shape as UnknownShape;
            if (unknownShape != null && unknownShape.IsOleShape)
                return;

            shape.Obj.Cmo.Id = nextObjId;

            if (shape.DrawingProperties1 != null)
            {
                for (int i = 0; i < shape.DrawingProperties1.Count; i++)
                {
                    PropertyTableBase.PropertyValue v = shape.DrawingProperties1[i];
                    if (v.PropertyType == PropertyType.BLIPPictureId)
                    {
                        v.Value = ((uint)nextObjId);
                        break;
                    }
                }
            }

            // Advances the counter through the workbook before the next shape uses it.
            this.Workbook.GetNextObjId(ref nextObjId);
        }

        /// <summary>
        /// Each run's font is resolved against the shape's own defaults before it is added.
        /// </summary>
        private void InitFormattedText(FormattedText formattedText, IWorkbookFontDefaultsResolver fontDefaultsResolver)
        {
            Workbook wb = this.Workbook;
            foreach (FormattedTextParagraph paragraph in formattedText.Paragraphs)
            {
                foreach (FormattingRunBase formattingRun in paragraph.GetFormattingRuns(wb))
                {
                    this.AddFont(formattingRun.GetFontInternal(wb), fontDefaultsResolver);
                }
            }
        }

        /// <summary>
        /// Recurses into groups, so images at any depth reach InitImageShape.
        /// </summary>
        private void InitImagesFromShapes(WorksheetShapeCollection shapes)
        {
            if (shapes == null)
                return;

            foreach (WorksheetShape shape in shapes)
            {
                var shapeGroup = shape as WorksheetShapeGroup;
                if (shapeGroup != null)
                    InitImagesFromShapes(shapeGroup.Shapes);
                else
                {
                    IWorksheetImage imageShape = shape as IWorksheetImage;
                    if (imageShape != null)
                        InitImageShape(imageShape);
                }
            }
        }

        /// <summary>
        /// Clearing first means the list holds only what this pass adds: shape macro names, then
        /// visible names, then hidden names, then the names generated for custom views.
        /// </summary>
        private void InitNamedReferences()
        {
            Workbook wb = this.Workbook;
  
            wb.CurrentWorkbookReference.ClearNamedReferences();

            foreach (Worksheet sheet in this.Worksheets)
                this.InitShapeMacroNamedReferences(sheet.Shapes);

            if (this.Workbook.HasNamedReferences)
            {
                foreach (NamedReference nr in wb.NamedReferences)
                    wb.CurrentWorkbookReference.AddNamedReference(nr);
            }

            if (wb.HasHiddenNamedReferences)
            {
                foreach (NamedReference nr in wb.HiddenNamedReferences)
                    wb.CurrentWorkbookReference.AddNamedReference(nr);

            }

            if (wb.HasCustomViews)
            {
                Utilities.ForEach(wb.CustomViews, this.InitNamedReferencesFromCustomView);
            }
        }

        /// <summary>
        /// For each saved worksheet it adds the named references built for hidden columns and rows,
        /// plus hidden print-title and print-area names. Views that save neither return at once.
        /// </summary>
        private void InitNamedReferencesFromCustomView(CustomView customView)
        {
            if (!customView.SaveHiddenRowsAndColumns && !customView.SavePrintOptions)
                return;

            foreach (Worksheet sheet in this.Worksheets)
            {
                if(customView.SaveHiddenRowsAndColumns)
                {
                    HiddenColumnCollection columns = customView.GetHiddenColumns(sheet, false);
                    if (columns != null)
                    {
                        NamedReference nr = columns.CreateNamedReference();
                        if (nr != null)
                            this.Workbook.CurrentWorkbookReference.AddNamedReference( nr );
                    }

                    HiddenRowCollection rows = customView.GetHiddenRows(sheet, false);
                    if (rows != null)
                    {
                        NamedReference nr = rows.CreateNamedReference();
                        if (nr != null)
                            this.Workbook.CurrentWorkbookReference.AddNamedReference(nr);
                    }
                }

                if (customView.SavePrintOptions)
                {
                    PrintOptions options = customView.GetPrintOptions(sheet, false);

                    if(options != null)
                    {
                        // The same value is passed to both print-option updates below.
                        const bool restoreSheetIndexes = false;

                        if (options.ColumnsToRepeatAtLeft != null || options.RowsToRepeatAtTop != null)
                        {
                            // The name is built from the view Id in "D" format, with hyphens
                            // replaced by underscores and in upper case. For example,
                            // 1a2b3c4d-5e6f-... becomes Z_1A2B3C4D_5E6F_..._.wvu.PrintTitles.
                            var name = string.Format(CultureInfo.InvariantCulture, "Z_{0}_.wvu.PrintTitles", 
                                customView.Id.ToString("D").Replace("-", "_").ToUpper(CultureInfo.InvariantCulture));

                            NamedReference printTitlesRef = null;
                            bool sheetSave;
                            options.UpdatePrintTitlesNamedReference(this.Workbook, name, restoreSheetIndexes, ref printTitlesRef, out sheetSave);
                            // Set after the update so the generated name is stored as hidden.
                            printTitlesRef.Hidden = true;

                            this.Workbook.CurrentWorkbookReference.AddNamedReference(printTitlesRef);

                        }

                        if (options.HasPrintAreas)
                        {
                            var name = string.Format(CultureInfo.InvariantCulture, "Z_{0}_.wvu.PrintArea",
                                customView.Id.ToString("D").Replace("-", "_").ToUpper(CultureInfo.InvariantCulture));
                            NamedReference printAreaRef = null;
                            bool sheetSave;
                            options.UpdatePrintAreasNamedReference(this.Workbook, name, restoreSheetIndexes, ref printAreaRef, out sheetSave);
                            printAreaRef.Hidden = true;

                            this.Workbook.CurrentWorkbookReference.AddNamedReference(printAreaRef);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The current workbook reference is registered first. After the named references are set
        /// up, every formula is visited, so the references it uses are retained and its names are
        /// rebound.
        /// </summary>
        public virtual void InitReferences()
        {
            CurrentWorkbookReference currentWorkbook = this.Workbook.CurrentWorkbookReference;
            this.WorkbookReferences.Add(currentWorkbook);

            InitNamedReferences();

            this.Workbook.IterateFormulas((ws, f) =>
                {
                    var fc = new Infragistics.Documents.Excel.FormulaUtilities.FormulaContext(this.Workbook, ws, f.OwningCellRow, f.OwningCellColumnIndex, f);
                    // Initialize returns the thread's reused helper, bound to this manager and to
                    // the formula's context.
                    InitSerializationCacheFormulaHelper helper = InitSerializationCacheFormulaHelper.Initialize(fc, this);
                    helper.VisitAll();
                }, currentWorkbook.NamedReferences.ToArray<NamedReferenceBase>(), this.Worksheets);
        }

        /// <summary>
        /// Groups are searched recursively, and the group's own macro is checked too. Each
        /// NameXToken in a macro formula that refers to a NamedReference adds that reference.
        /// </summary>
        private void InitShapeMacroNamedReferences(WorksheetShapeCollection shapes)
        {
            foreach (WorksheetShape shape in shapes)
            {
                var shapeGroup = shape as WorksheetShapeGroup;
                if (shapeGroup != null)
                    InitShapeMacroNamedReferences(shapeGroup.Shapes);

                if (shape.Obj != null && shape.Obj.Macro != null)
                {
                    Formula f = shape.Obj.Macro.GetFormula();

                    if (f != null)
                    {
                        for (int i = 0; i < f.PostfixTokenList.Length; i++)
                        {
                            NameXToken nameX = f.PostfixTokenList[i] as NameXToken;
                            if (nameX != null)
                            {
                                NamedReference nr = nameX.NamedReference as NamedReference;
                                if (nr != null)
                                    this.Workbook.CurrentWorkbookReference.AddNamedReference(nr);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shape ids start at 1024, and each worksheet starts from the value RoundUpToMultiple
        /// returns for the running id with 1024. Object ids go through GetNextObjId before the
        /// first shape uses one.
        /// </summary>
        private void InitShapes()
        {
            uint nextShapeId = 1024;
            ushort nextObjId = 65535;
            this.Workbook.GetNextObjId(ref nextObjId);

            foreach (Worksheet wks in this.Worksheets)
            {
                nextShapeId = ((uint)(Utilities.RoundUpToMultiple((int)nextShapeId, 1024)));
                InitShapes(wks, ref nextShapeId, ref nextObjId);
            }

            // Holds the first id not given out to any worksheet.
            _maxShapeId = nextShapeId;
        }

        /// <summary>
        /// For example, starting at 1024 the patriarch takes 1024 and three shapes take 1025 to
        /// 1027. That leaves next at 1028 and MaxAssignedShapeId at 1027. NumberOfShapes starts at
        /// 1 to count the patriarch.
        /// </summary>
        private void InitShapes(Worksheet worksheet, ref uint nextShapeId, ref ushort nextObjId)
        {
            WorksheetSerializationCache cache = GetSerializationCache(worksheet);
            cache.NumberOfShapes = 1;
            cache.PatriarchShapeId = nextShapeId++;

            // Regular shapes get ids unless the derived writer limits ids to comments. Comment
            // shapes get ids in either case, after the regular shapes, so their ids are higher.
            this.InitShapesHelper(cache, worksheet.Shapes, !this.OnlyAssignShapeIdsToCommentShapes, ref nextShapeId, ref nextObjId);
            this.InitShapesHelper(cache, cache.CommentShapes, true, ref nextShapeId, ref nextObjId);

            cache.MaxAssignedShapeId = nextShapeId - 1;
        }

        /// <summary>
        /// Each surviving shape is counted and mapped, and it sets the shapes and charts flags.
        /// When ids are wanted it takes a shape id and then an object id. Children of a resolved
        /// group are handled recursively with the same rule.
        /// </summary>
        private void InitShapesHelper(WorksheetSerializationCache cache, IEnumerable<WorksheetShape> shapes, bool shouldAssignIds, ref uint nextShapeId, ref ushort nextObjId)
        {
            foreach (WorksheetShape shape in shapes)
            {
                WorksheetShape returnedShape = shape;
                this.PrepareShapeForSerialization(ref returnedShape);
                if (returnedShape != null)
                {
                    _resolvedShapeMap[shape] = returnedShape;

                    this._workbookHasShapes = true;

                    if(returnedShape is WorksheetChart)
                        _workbookHasCharts = true;

                    cache.NumberOfShapes++;

                    if (shouldAssignIds)
                    {
                        returnedShape.ShapeId = nextShapeId++;
                        AssignObjId(returnedShape, ref nextObjId);
                    }

                    WorksheetShapeGroup subShapeGroup = returnedShape as WorksheetShapeGroup;
                    if (subShapeGroup != null)
                        this.InitShapesHelper(cache, subShapeGroup.Shapes, shouldAssignIds, ref nextShapeId, ref nextObjId);
                }
            }
        }

        /// <summary>
        /// Shared strings are visited with no font defaults resolver. Their reference counts start
        /// the usage total.
        /// </summary>
        private void InitStrings()
        {
            Tuple<WorkbookSaveManager, IWorkbookFontDefaultsResolver> tuple = Tuple.Create(this, (IWorkbookFontDefaultsResolver)null);

            foreach (StringElement s in this.Workbook.SharedStringTable)
            {
                s.Accept(InitSerializationCacheHelper.Instance, tuple);
                _totalStringsUsedInDocument += (uint)s.ReferenceCount;
            }
        }

        /// <summary>
        /// Two passes over the rows. The first builds row caches and counts unwritten rows by
        /// hidden state. That count chooses the sheet's default hidden state. The second pass marks
        /// rows that differ from it and collects the used bounds into the worksheet cache.
        /// </summary>
        private void InitWorksheet(Worksheet worksheet)
        {
            worksheet.CleanCachedRegions();
            this.InitImagesFromShapes(worksheet.Shapes);

            ushort? minCellIndex = null;
            ushort? maxCellIndex = null;
            uint? minRowIndex = null;
            uint? maxRowIndex = null;
            byte maxColOutlineLevel = 0;
            byte maxRowOutlineLevel = 0;

            WorksheetColumnBlock previousColumn = null;
            // Written column blocks set the bounds: the first one's first column and one past the
            // last one's last column. For example, blocks 2–4 and 7–9 give 2 and 10.
            foreach (WorksheetColumnBlock column in worksheet.ColumnBlocks)
            {
                if (InitWorksheetColumnBlock(worksheet, column, previousColumn))
                {
                    maxColOutlineLevel = Math.Max(column.OutlineLevel, maxColOutlineLevel);
                    if (minCellIndex == null)
                        minCellIndex = ((ushort)column.FirstColumnIndex);
                    maxCellIndex = ((ushort)(column.LastColumnIndex + 1));
                }

                previousColumn = column;
            }

            int allocatedRowCountHidden = 0;
            int allocatedRowCountVisible = 0;

            int maxRowCount = _saveFilter.GetMaxRowCount(worksheet);
            int allocatedRowCounts = _saveFilter.GetAllocatedRowCount(worksheet);

            // Rows the filter does not allocate are counted under the sheet's current default
            // hidden state.
            if (worksheet.DefaultRowHidden)
                allocatedRowCountHidden = maxRowCount - allocatedRowCounts;
            else
                allocatedRowCountVisible = maxRowCount - allocatedRowCounts;

            // A new block starts when a data row lies more than 31 rows past the current block's
            // first row. For example, rows 0, 10, 31, 32 and 70 give blocks starting at 0, 32 and
            // 70, for a count of 3.
            int firstRowIndex = -1;
            int rowBlockCount = 0;
            WorksheetRow previousRow = null;
            foreach (WorksheetRow row in this.GetRowsToSave(worksheet))
            {
                WorksheetRowSerializationCache serializationCacheData = InitWorksheetRow(row, previousRow, worksheet.DefaultRowHidden);

                if (serializationCacheData.HasData)
                {
                    if (firstRowIndex < 0)
                        firstRowIndex = row.Index;

                    if (row.Index - firstRowIndex > 31)
                    {
                        ++rowBlockCount;
                        firstRowIndex = row.Index;
                    }
                }
                else if (row.Hidden)
                    allocatedRowCountHidden++;
                else
                    allocatedRowCountVisible++;

                previousRow = row;
            }

            if (firstRowIndex >= 0)
                ++rowBlockCount;

            // Hidden becomes the default only when strictly more unwritten rows are hidden than
            // visible. A tie leaves rows visible.
            bool defaultRowHidden = allocatedRowCountVisible < allocatedRowCountHidden;
            bool defaultRowHiddenChanged = defaultRowHidden != worksheet.DefaultRowHidden;

            // When the default flipped, the filter is asked to force row allocation for this
            // second pass.
            foreach (WorksheetRow row in this.GetRowsToSave(worksheet, defaultRowHiddenChanged))
            {
                WorksheetRowSerializationCache serializationCacheData;
                _rowSerializationCaches.TryGetValue(row, out serializationCacheData);

                // A row whose hidden state differs from the new default must be written. If it has
                // no cache with data, one is created with the first argument InitWorksheetRow uses
                // for containsCells set to true.
                if (row.Hidden != defaultRowHidden)
                {
                    if (serializationCacheData == null || !serializationCacheData.HasData)
                    {
                        serializationCacheData = new WorksheetRowSerializationCache(true, false, 0, 0);
                        _rowSerializationCaches[row] = serializationCacheData;
                    }                    
                }

                // The row bounds run from the first written row to one past the last. Each row's
                // cell range can widen the column bounds found from the column blocks.
                if (serializationCacheData != null && serializationCacheData.HasData)
                {
                    maxRowOutlineLevel = Math.Max(row.OutlineLevelInternal, maxRowOutlineLevel);
                    if (minRowIndex == null)
                        minRowIndex = ((uint)row.Index);
                    maxRowIndex = ((uint)(row.Index + 1));

                    if (minCellIndex == null || (serializationCacheData.FirstCell < minCellIndex && minCellIndex != null))
                        minCellIndex = (serializationCacheData.FirstCell);

                    if (maxCellIndex == null || (serializationCacheData.FirstCellInUndefinedTail > maxCellIndex && maxCellIndex != null))
                        maxCellIndex = (serializationCacheData.FirstCellInUndefinedTail);
                }
            }

            // Saving changes the model: the worksheet keeps the default chosen here.
            worksheet.DefaultRowHidden = defaultRowHidden;

            // When no column or row is written, the null bounds become 0.
            WorksheetSerializationCache worksheetCache = new WorksheetSerializationCache(minCellIndex.GetValueOrDefault(), maxCellIndex.GetValueOrDefault(), minRowIndex.GetValueOrDefault(), maxRowIndex.GetValueOrDefault(), maxColOutlineLevel, maxRowOutlineLevel, rowBlockCount);
            _worksheetSerializationCaches[worksheet] = worksheetCache;
            // Cell comments are copied into the cache so InitShapes numbers them after the regular
            // shapes. Each one is visited to collect its text fonts.
            if (worksheet.HasCellOwnedComments)
            {
                this._workbookHasShapes = true;
                worksheetCache.CommentShapes.AddRange(worksheet.CellOwnedComments.Values);
                foreach (WorksheetShape shape in worksheetCache.CommentShapes)
                    shape.Accept(InitSerializationCacheHelper.Instance, this);
            }

            foreach (WorksheetShape shape in worksheet.Shapes)
                shape.Accept(InitSerializationCacheHelper.Instance, this);

            // Gives a dxf to each table column that has a color sort condition.
            Utilities.ForEach(worksheet.Tables, InitWorksheetTable);
        }

        /// <summary>
        /// A StringBuilder value reuses the index of an equal workbook string if there is one.
        /// Otherwise it is appended to the supplemental table. For example, with 50 workbook
        /// strings and 2 supplemental ones a new string gets index 52. The usage count grows for
        /// every such cell, even when the builder was seen before.
        /// </summary>
        private void InitWorksheetCell(WorksheetRow row, CellDataContext cellDataContext)
        {
            Workbook wb = this.Workbook;

            if (cellDataContext.HasValue && cellDataContext.CellBlock != null)
            {
                StringBuilder sb = cellDataContext.CellBlock.GetCellValueIfStringBuilder(row, cellDataContext.ColumnIndex, cellDataContext.DataType, cellDataContext.CellValue);
                if (sb != null)
                {
                    if (!_stringBuilderToSharedStringIndexMap.ContainsKey(sb))
                    {
                        StringElement se = new StringElement(sb.ToString());
                        StringElement existingStringElement = wb.SharedStringTable.Find(se);

                        int stringIndex = 0;
                        if (existingStringElement != null)
                            stringIndex = wb.SharedStringTable.FindStringIndex(existingStringElement);
                        else
                        {
                            stringIndex = this.TotalSharedStringCount;
                            // A new string's run fonts are resolved against the cell's format.
                            se.Accept(InitSerializationCacheHelper.Instance, Tuple.Create(this, (IWorkbookFontDefaultsResolver)cellDataContext.CellFormatData));
                            _supplementalSharedStringTable.Add(se);
                        }

                        _stringBuilderToSharedStringIndexMap[sb] = stringIndex;
                    }

                    ++_totalStringsUsedInDocument;
                }
            }
        }

        /// <summary>
        /// When the indicator is shown to the right, the previous block is the neighbor. Otherwise
        /// the block after the last column is. A block below a hidden neighbor with a higher level
        /// gets a collapse indicator. For example, a level 0 block next to a hidden level 1 block.
        /// The block is written if it has an indicator, an outline level, a width of 0 or more, or
        /// a non-empty format.
        /// </summary>
        private bool InitWorksheetColumnBlock(Worksheet worksheet, WorksheetColumnBlock columnBlock, WorksheetColumnBlock previousColumn)
        {
            int nextColumnLevel = 0;
            bool nextColumnHidden = false;

            if (worksheet.DisplayOptions.ShowExpansionIndicatorToRightOfGroupedColumnsResolved)
            {
                if (previousColumn != null)
                {
                    nextColumnLevel = previousColumn.OutlineLevel;
                    nextColumnHidden = previousColumn.Hidden;
                }
            }
            else
            {
                short nextColumnIndex = (short)(columnBlock.LastColumnIndex + 1);
                // Stops the lookup from going past the column limit at the sheet's last column.
                if (nextColumnIndex < worksheet.Columns.MaxCount)
                {
                    WorksheetColumnBlock nextBlock = worksheet.GetColumnBlock(nextColumnIndex);
                    if (nextBlock != null)
                    {
                        nextColumnLevel = nextBlock.OutlineLevel;
                        nextColumnHidden = nextBlock.Hidden;
                    }
                }
            }

            bool write = nextColumnHidden && columnBlock.OutlineLevel < nextColumnLevel;
            if (write)
                _columnBlocksWithCollapseIndicators.Add(columnBlock);
            return write || columnBlock.OutlineLevel > 0 || columnBlock.Width >= 0 || !columnBlock.CellFormat.IsEmpty;
        }

        /// <summary>
        /// With the indicator below, the previous row counts only if it is directly adjacent.
        /// Otherwise the next row is used, if it was created. With no neighbor the level is 0 and
        /// the hidden state is the default.
        /// </summary>
        private WorksheetRowSerializationCache InitWorksheetRow(WorksheetRow row, WorksheetRow previousRow, bool defaultRowHidden)
        {
            bool containsCells = false;
            ushort? minCellIndex = null;
            ushort? maxCellIndex = null;

            int nextRowLevel = 0;
            bool nextRowHidden = defaultRowHidden;
            if (row.Worksheet.DisplayOptions.ShowExpansionIndicatorBelowGroupedRowsResolved)
            {
                if (previousRow != null && previousRow.Index + 1 == row.Index)
                {
                    nextRowLevel = previousRow.OutlineLevel;
                    nextRowHidden = previousRow.Hidden;
                }
            }
            else
            {
                WorksheetRow nextRow = row.Worksheet.Rows.GetIfCreated(row.Index + 1);
                if (nextRow != null)
                {
                    nextRowLevel = nextRow.OutlineLevel;
                    nextRowHidden = nextRow.Hidden;
                }
            }

            bool write = nextRowHidden && row.OutlineLevel < nextRowLevel;

            // Every cell with data is initialized. The column range runs from the first cell to
            // one past the last. For example, cells at 3 and 8 give 3 and 9.
            foreach (CellDataContext cellDataContext in row.GetCellsWithData(0, int.MaxValue))
            {
                this.InitWorksheetCell(row, cellDataContext);

                containsCells = true;

                if (minCellIndex == null)
                    minCellIndex = ((ushort)cellDataContext.ColumnIndex);
                maxCellIndex = ((ushort)(cellDataContext.ColumnIndex + 1));


            }


            // A row with no cells is still written if it needs an indicator, has other non-hidden
            // data, or has a thick top or bottom.
            if (!containsCells)
                containsCells = write || row.HasDataIgnoreHidden || row.HasThickBottom || row.HasThickTop;

            WorksheetRowSerializationCache serializationCacheData = new WorksheetRowSerializationCache(containsCells, write, minCellIndex.GetValueOrDefault(), maxCellIndex.GetValueOrDefault());

            // Only rows with content are stored. The others are returned just so the caller can
            // count them by hidden state.
            if (containsCells)
                _rowSerializationCaches[row] = serializationCacheData;

            return serializationCacheData;
        }

        private void InitWorksheetTable(WorksheetTable table)
        {
            Utilities.ForEach(table.Columns, InitWorksheetTableColumn);
        }

        private void InitWorksheetTableColumn(WorksheetTableColumn column)
        {
            IColorSortCondition colorSortCondition = column.SortCondition as IColorSortCondition;

            if (colorSortCondition != null)
                colorSortCondition.Accept(this, column);
        }

        /// <summary>
        /// Each area format in the style gets a dxf id. Stripe areas whose width or height is not 1
        /// then get an empty dxf if they have none. For example, RowStripeHeight 2 with no row
        /// stripe format adds an empty dxf for RowStripe.
        /// </summary>
        private void InitWorksheetTableStyle(WorksheetTableStyle tableStyle)
        {
            SortedList<WorksheetTableStyleArea, uint> dxfIdsForTableStyleArea = this.GetTableStyleDxfIds(tableStyle);
            foreach (WorksheetTableAreaFormatProxy<WorksheetTableStyleArea> p in tableStyle.AreaFormats.GetFormatProxies())
                dxfIdsForTableStyleArea.Add(p.Area, this.AddDxf(p.Element));

            this.InitWorksheetTableStyleHelper(tableStyle, (tableStyle.ColumnStripeWidth != 1), WorksheetTableStyleArea.ColumnStripe);
            this.InitWorksheetTableStyleHelper(tableStyle, (tableStyle.AlternateColumnStripeWidth != 1), WorksheetTableStyleArea.AlternateColumnStripe);
            this.InitWorksheetTableStyleHelper(tableStyle, (tableStyle.RowStripeHeight != 1), WorksheetTableStyleArea.RowStripe);
            this.InitWorksheetTableStyleHelper(tableStyle, (tableStyle.AlternateRowStripeHeight != 1), WorksheetTableStyleArea.AlternateRowStripe);
        }

        private void InitWorksheetTableStyleHelper(WorksheetTableStyle tableStyle, bool forceWrite, WorksheetTableStyleArea area)
        {
            SortedList<WorksheetTableStyleArea, uint> dxfIdsForTableStyleArea = this.GetTableStyleDxfIds(tableStyle);
            if (forceWrite && !dxfIdsForTableStyleArea.ContainsKey(area))
            {
                WorksheetCellFormatData dxf = this.Workbook.CreateNewWorksheetCellFormatInternal(WorksheetCellFormatType.DifferentialFormat);
                dxfIdsForTableStyleArea.Add(area, this.AddDxf(dxf));
            }
        }

        /// <summary>
        /// Valid only after InitShapes has run during Save.
        /// </summary>
        public uint MaxShapeId
        {
            get { return _maxShapeId; }
        }

        public Dictionary<StringBuilder, int> StringBuilderToSharedStringIndexMap
        {
            get { return _stringBuilderToSharedStringIndexMap; }
        }

        public Dictionary<WorkbookStyle, ushort> StyleFormatXfIds
        {
            get { return _styleFormatXfIds; }
        }

        /// <summary>
        /// The next index InitWorksheetCell gives to a new supplemental string.
        /// </summary>
        public int TotalSharedStringCount
        {
            get { return this.Workbook.SharedStringTable.Count + _supplementalSharedStringTable.Count; }
        }

        public uint TotalStringsUsedInDocument
        {
            get { return _totalStringsUsedInDocument; }
        }

        public IList<Worksheet> Worksheets
        {
            get { return _worksheets; }
        }

        protected bool WorkbookHasShapes
        {
            get { return _workbookHasShapes; }
        }

        /// <summary>
        /// When true, regular shapes get no shape or object ids, and only comment shapes are
        /// numbered.
        /// </summary>
        protected abstract bool OnlyAssignShapeIdsToCommentShapes
        {
            get;
        }


        #region Nested Types

        #region InitSerializationCacheFormulaHelper Class

        /// <summary>
        /// Visits formula tokens and records every workbook and worksheet reference they use in the
        /// manager's lists. Name tokens are rebound to the name found in their scope.
        /// </summary>
        private class InitSerializationCacheFormulaHelper : FormulaTokenVisitor
        {

            /// <summary>
            /// One instance per thread, reused across formulas. Initialize rebinds its manager and
            /// context on every call.
            /// </summary>
            [ThreadStatic]
            private static WorkbookSaveManager.InitSerializationCacheFormulaHelper _instance;
            private WorkbookSaveManager _saveManager;

            private InitSerializationCacheFormulaHelper()
            {
            }

            /// <summary>
            /// Drops the manager reference along with the base state.
            /// </summary>
            public override void Reset()
            {
                _saveManager = null;
                base.Reset();
            }

            /// <summary>
            /// The token's name is replaced by the one looked up in its scope, and then the name's
            /// worksheet reference is retained.
            /// </summary>
            public override void VisitNameToken(NameToken token)
            {
                NamedReferenceBase nr = token.NamedReference;
                this.RetainNamedReference(ref nr);
                token.NamedReference = nr;
                VisitReferenceToken(token);
            }

            public override void VisitReferenceToken(ReferenceToken token)
            {
                RetainWorksheetReference(token.WorksheetReference);
            }

            public override void VisitStructuredTableReference(StructuredTableReference token)
            {
                RetainWorkbookReference(token.WorkbookReference);
                VisitReferenceToken(token);
            }

            public static InitSerializationCacheFormulaHelper Initialize(Infragistics.Documents.Excel.FormulaUtilities.FormulaContext context, WorkbookSaveManager saveManager)
            {
                if (_instance == null)
                {
                    _instance = new InitSerializationCacheFormulaHelper();
                }

                _instance._saveManager = saveManager;    
                _instance.Context = context;
                return _instance;
            }

            /// <summary>
            /// The lookup scope is the name's own workbook reference, or the current workbook when
            /// it has none. The name scope falls back to that workbook's scope. The ref argument
            /// receives the result of the lookup.
            /// </summary>
            private void RetainNamedReference(ref NamedReferenceBase namedReferenceBase)
            {
                this.RetainWorkbookReference(namedReferenceBase.WorkbookReference);
                WorkbookReferenceBase scope = namedReferenceBase.WorkbookReference ?? _saveManager.Workbook.CurrentWorkbookReference;
                object nameScope = namedReferenceBase.Scope ?? scope.WorkbookScope;

                namedReferenceBase = scope.GetNamedReference(namedReferenceBase.Name, nameScope, true);
            }

            /// <summary>
            /// A null reference is ignored, and a reference already in the list is not added again.
            /// </summary>
            private void RetainWorkbookReference(WorkbookReferenceBase workbookReference)
            {
                if (workbookReference == null)
                    return;
                if (!_saveManager.WorkbookReferences.Contains(workbookReference))
                    _saveManager.WorkbookReferences.Add(workbookReference);
            }

            /// <summary>
            /// The owning workbook reference is retained before the worksheet reference, each only
            /// once.
            /// </summary>
            private void RetainWorksheetReference(WorksheetReference worksheetReference)
            {
                if (worksheetReference == null)
                    return;

                this.RetainWorkbookReference(worksheetReference.WorkbookReference);

                if (!_saveManager.WorksheetReferences.Contains(worksheetReference))
                    _saveManager.WorksheetReferences.Add(worksheetReference);
            }
        }

        #endregion

        #region InitSerializationCacheHelper Class

        /// <summary>
        /// A single shared instance with no state. The manager, or the manager plus a defaults
        /// resolver, comes in as the argument. It adds fonts from formatted strings and shapes.
        /// </summary>
        private class InitSerializationCacheHelper : WorksheetShapeVisitor<WorkbookSaveManager, bool>, IStringElementVisitor<Tuple<WorkbookSaveManager, IWorkbookFontDefaultsResolver>, bool>
        {
            public static readonly InitSerializationCacheHelper Instance = new InitSerializationCacheHelper();

            private InitSerializationCacheHelper()
            {
            }

            #region IStringElementVisitor<Tuple<WorkbookSaveManager,IWorkbookFontDefaultsResolver>,bool> Members

            /// <summary>
            /// Plain strings add nothing. Formatted ones add a font only for runs that have one,
            /// resolved with the given defaults.
            /// </summary>
            bool IStringElementVisitor<Tuple<WorkbookSaveManager, IWorkbookFontDefaultsResolver>, bool>.VisitFormattedStringElement(FormattedStringElement value, Tuple<WorkbookSaveManager, IWorkbookFontDefaultsResolver> argument)
            {
                if (!value.HasFormatting)
                    return true;

                WorkbookSaveManager saveManager = argument.Item1;
                IWorkbookFontDefaultsResolver fontDefaultsResolver = argument.Item2;

                foreach (FormattingRunBase formattingRun in value.FormattingRuns)
                {
                    if (formattingRun.HasFont)
                        saveManager.AddFont(formattingRun.GetFontInternal(saveManager.Workbook), fontDefaultsResolver);
                }

                return true;
            }

            bool IStringElementVisitor<Tuple<WorkbookSaveManager, IWorkbookFontDefaultsResolver>, bool>.VisitStringElement(StringElement value, Tuple<WorkbookSaveManager, IWorkbookFontDefaultsResolver> argument)
            {
                return true;
            }

            #endregion

            #region WorksheetShapeVisitor<WorkbookSaveManager,bool> Members

            /// <summary>
            /// Comment text fonts are resolved with the comment itself as the defaults resolver.
            /// </summary>
            public override bool VisitWorksheetCellComment(WorksheetCellComment value, WorkbookSaveManager saveManager)
            {
                if (value.Text != null)
                    value.Text.Element.Accept(this, Tuple.Create(saveManager, (IWorkbookFontDefaultsResolver)value));

                return true;
            }

            /// <summary>
            /// Chart fonts go straight into Fonts, with a Contains check instead of the font index
            /// map, so no SaveIndex is assigned.
            /// </summary>
            public override bool VisitWorksheetChart(WorksheetChart value, WorkbookSaveManager saveManager)
            {
                if (value.FontXInfos != null)
                {
                    foreach (var fontXInfo in value.FontXInfos)
                    {
                        if (fontXInfo.WorkbookFont != null && !saveManager.Fonts.Contains(fontXInfo.WorkbookFont))
                        {
                            saveManager.Fonts.Add(fontXInfo.WorkbookFont);
                        }
                    }
                }
                return true;
            }

            /// <summary>
            /// Visits each child, so fonts in nested shapes are collected.
            /// </summary>
            public override bool VisitWorksheetShapeGroup(WorksheetShapeGroup value, WorkbookSaveManager saveManager)
            {
                foreach (WorksheetShape subShape in value.Shapes)
                    subShape.Accept(this, saveManager);

                return true;
            }

            /// <summary>
            /// Text fonts are resolved against the shape as defaults, through InitFormattedText.
            /// </summary>
            public override bool VisitWorksheetShapeWithText(WorksheetShapeWithText value, WorkbookSaveManager saveManager)
            {
                if (value.Text != null)
                    saveManager.InitFormattedText(value.Text, value);

                return true;
            }

            #endregion
        }

        #endregion

        #endregion
    }
}
