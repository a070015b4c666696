/*
 * Holds the lookup tables and shared state that the Excel 2007 (XLSX) loader fills while reading
 * package parts, and applies them once loading is done. The constructor builds a document manager
 * over the stream. LoadCore registers the current workbook reference, runs that manager's load,
 * and then hands its extensibility data to the workbook. Shapes get an anchor and a transform
 * recorded per shape; AttachRootLevelShapeToWorksheet then applies the anchor, recomputes group
 * children's bounds and adds the shape. After global settings load, queued named references are
 * added, and cell references that name a workbook by numeric index are connected to that workbook.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Infragistics.Documents.Core;
using InternalOOXml = Infragistics.Documents.OfficeOpenXml.XLSX.Serialization;
using Infragistics.Documents.Excel.Serialization.Excel2007;
using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX;
using System.Linq;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Shapes.Serialization.ShapeSerialization;
using Infragistics.Documents.Excel.FormulaUtilities.Tokens;
using System.Drawing;
using Infragistics.Documents.Excel.Shapes;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Excel;
using Infragistics.Documents.Excel.IO;
using Infragistics.Documents.Excel.FormulaUtilities;
using Infragistics.Documents.Excel.Serialization.Excel2007.CoreProperties;
using Infragistics.Documents.Excel.Serialization.Excel2007.Excel;
using Infragistics.Documents.Excel.Serialization.Excel2007.Excel.MainContent;
using Infragistics.Documents.Excel.Serialization.Excel2007.Excel.Styles;

namespace Infragistics.Documents.Excel.Serialization
{
    internal class WorkbookLoadManagerExcel2007 : WorkbookLoadManager
    {
        #region Private/Internal Members

        #region FontCollection

        /// <summary>
        /// Maps script codes to typefaces. GetCurrentFont uses the "jpan" entry only when the
        /// current culture is Japanese and otherwise falls back to DefaultFontName.
        /// </summary>
        public class FontCollection
        {
            #region Constructor

            public FontCollection()
            {
                // The comparer ignores case under the current culture, so "Jpan" and "jpan" are
                // the same key.
                this._fontScripts = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
            }

            #endregion //Constructor

            #region Methods


                #region Public/Internal Methods

            public void AddFontScript(string script, string typeface)
            {
                // The indexer overwrites, so when a script is added twice the last typeface wins.
                this._fontScripts[script] = typeface;
            }

            public string GetCurrentFont()
            {
                string font = null;
                // TryGetValue leaves font null when "jpan" is missing, which sends control to the
                // fallback below.
                if (Utilities.IsCurrentCultureJapanese)
                    _fontScripts.TryGetValue("jpan", out font);

                // The result can still be null when DefaultFontName was never set.
                return font ?? this.DefaultFontName;
            }

                #endregion //Public/Internal Methods	

            #endregion //Methods

            #region Properties

                #region Public/Internal Properties

            public string DefaultFontName { get; set; }

                #endregion //Public/Internal Properties

            #endregion //Properties

            #region Member Variables

            private readonly Dictionary<string, string> _fontScripts;

            #endregion //Member Variables
        }
        #endregion //FontCollection

        /// <summary>
        /// Two independent font collections, exposed through MajorFonts and MinorFonts.
        /// </summary>
        private readonly FontCollection _majorFonts = new FontCollection();
        private readonly FontCollection _minorFonts = new FontCollection();

        /// <summary>
        /// Written by AddWorksheet and read by GetWorksheet, keyed by package part path.
        /// </summary>
        private readonly Dictionary<string, Worksheet> _worksheetsByPartName = new Dictionary<string, Worksheet>();

        private readonly Dictionary<string, List<WorksheetShape>> _rootLevelShapesByDrawingPartName =
            new Dictionary<string, List<WorksheetShape>>();

        /// <summary>
        /// Filled by SetShapeAnchor and read when a root-level shape is attached to its worksheet.
        /// </summary>
        private readonly Dictionary<WorksheetShape, EG_Anchor> _shapeAnchors = new Dictionary<WorksheetShape, EG_Anchor>();

        /// <summary>
        /// Filled by SetShapeTransform. A group's entry must be a CT_GroupTransform2D, because
        /// SetChildShapeBoundsFromTransform casts it to that type.
        /// </summary>
        public readonly Dictionary<WorksheetShape, CT_Transform2D> _shapeTransforms =
            new Dictionary<WorksheetShape, CT_Transform2D>();

        private readonly Dictionary<string, byte[]> _legacyDrawingDocuments = new Dictionary<string, byte[]>();
        private readonly Dictionary<uint, UnknownShape> _loadedLegacyShapesByShapeId = new Dictionary<uint, UnknownShape>();

        private readonly Dictionary<int, WorkbookStyle> _stylesByCellStyleXfId = new Dictionary<int, WorkbookStyle>();
        private readonly List<NamedReferenceInfo> _namedReferenceInfos = new List<NamedReferenceInfo>();
        private readonly List<ColorInfo> _fontColorInfos = new List<ColorInfo>();
        /// <summary>
        /// Seeded in the constructor, so its first element is always the current workbook
        /// reference.
        /// </summary>
        private readonly List<WorkbookReferenceBase> _orderedExternalReferences;

        /// <summary>
        /// Shared serialization data that owns the document manager; the style and format list
        /// properties below read from it.
        /// </summary>
        private WorkbookSerializationDataExcel2007 _commonData;

        #region NamedReferenceData struct
        /// <summary>
        /// Queued in NamedReferenceInfos while parts are read, and added to the workbook in
        /// OnAfterLoadGlobalSettings together with its hidden flag.
        /// </summary>
        public struct NamedReferenceInfo
        {
            public bool Hidden;

            public NamedReference Reference;
        } 
        #endregion //NamedReferenceData struct

        #region ShapeAnchorApplicator
        /// <summary>
        /// Dispatches on the anchor kind to set a shape's positioning mode and bounds. Each visit
        /// returns false when required anchor parts are missing, after giving the shape a 1x1 twip
        /// rectangle at the origin. It holds no state, so one shared instance serves every shape.
        /// </summary>
        private class ShapeAnchorApplicator : IEG_AnchorVisitor<Tuple<Worksheet, WorksheetShape>, bool>
        {
            public static readonly ShapeAnchorApplicator Instance = new ShapeAnchorApplicator();

            bool IEG_AnchorVisitor<Tuple<Worksheet, WorksheetShape>, bool>.VisitCT_AbsoluteAnchor(CT_AbsoluteAnchor value, Tuple<Worksheet, WorksheetShape> argument)
            {
                Worksheet worksheet = argument.Item1;
                WorksheetShape shape = argument.Item2;
                // An absolute anchor places the shape in worksheet coordinates, so it neither
                // moves nor resizes with cells.
                shape.PositioningMode = ShapePositioningMode.DontMoveOrSizeWithCells;

                // Without both position and extent no bounds can be computed, so the placeholder
                // rectangle is used.
                if (value.Pos == null || value.Ext == null)
                {
                    shape.SetBoundsInTwips(worksheet, Utilities.CreateRectangle(0, 0, 1, 1));
                    return false;
                }

                OfficeOpenXml.Core.ST_Coordinate x = value.Pos.X;
                // Each coordinate is converted to twips and rounded with midpoints going away from
                // zero; for example, 2.5 twips becomes 3 and -2.5 becomes -3.
                Rectangle bounds = Utilities.CreateRectangle(
                    (int)MathUtilities.MidpointRoundingAwayFromZero(x.GetTwips()),
                    (int)MathUtilities.MidpointRoundingAwayFromZero(value.Pos.Y.GetTwips()),
                    (int)MathUtilities.MidpointRoundingAwayFromZero(value.Ext.CX.GetTwips()),
                    (int)MathUtilities.MidpointRoundingAwayFromZero(value.Ext.CY.GetTwips()));

                shape.SetBoundsInTwips(worksheet, bounds);
                return true;
            }

            bool IEG_AnchorVisitor<Tuple<Worksheet, WorksheetShape>, bool>.VisitCT_OneCellAnchor(CT_OneCellAnchor value, Tuple<Worksheet, WorksheetShape> argument)
            {
                Worksheet worksheet = argument.Item1;
                WorksheetShape shape = argument.Item2;
                // A one-cell anchor takes its top-left corner from a cell and its size from the
                // extent.
                shape.PositioningMode = ShapePositioningMode.MoveWithCells;

                if (value.From == null || value.Ext == null)
                {
                    shape.SetBoundsInTwips(worksheet, Utilities.CreateRectangle(0, 0, 1, 1));
                    return false;
                }

                var topLeftInfo = Utilities.ToWorksheetCellAndPosition(value.From, worksheet);
                PointF topLeftPosition = topLeftInfo.Item2;
                // Both corners are the same cell and offset, so only the resulting Left and Top
                // are used as the twip location of the from point.
                Rectangle topLeftBounds = WorksheetShape.GetBoundsInTwips(
                    worksheet,
                    topLeftInfo.Item1, topLeftPosition,
                    topLeftInfo.Item1, topLeftPosition);

                // Left and Top come from the cell-based location, and width and height come from
                // the extent converted to twips.
                Rectangle newBounds = Utilities.CreateRectangle(
                    (int)MathUtilities.MidpointRoundingAwayFromZero((float)topLeftBounds.Left),
                    (int)MathUtilities.MidpointRoundingAwayFromZero((float)topLeftBounds.Top),
                    (int)MathUtilities.MidpointRoundingAwayFromZero(value.Ext.CX.GetTwips()),
                    (int)MathUtilities.MidpointRoundingAwayFromZero(value.Ext.CY.GetTwips()));
                shape.SetBoundsInTwips(worksheet, newBounds);
                return true;
            }

            bool IEG_AnchorVisitor<Tuple<Worksheet, WorksheetShape>, bool>.VisitCT_TwoCellAnchor(CT_TwoCellAnchor value, Tuple<Worksheet, WorksheetShape> argument)
            {
                Worksheet worksheet = argument.Item1;
                WorksheetShape shape = argument.Item2;
                // The positioning mode comes from the anchor's EditAs value rather than being
                // fixed, unlike the other two anchor kinds.
                shape.PositioningMode = Utilities.ToShapePositioningMode(value.EditAs);

                if (value.From == null || value.To == null)
                {
                    shape.SetBoundsInTwips(worksheet, Utilities.CreateRectangle(0, 0, 1, 1));
                    return false;
                }

                var topLeftInfo = Utilities.ToWorksheetCellAndPosition(value.From, worksheet);
                var bottomRightInfo = Utilities.ToWorksheetCellAndPosition(value.To, worksheet);

                // Both corners are cell-relative, so the shape is anchored to cells through
                // SetAnchors instead of receiving fixed twip bounds.
                shape.SetAnchors(worksheet,
                    topLeftInfo.Item1, topLeftInfo.Item2,
                    bottomRightInfo.Item1, bottomRightInfo.Item2);

                return true;
            }
        }
        #endregion //ShapeAnchorApplicator

        #region UpdateIndexedWorkbookReferencesVisitor

        /// <summary>
        /// Rewrites cell reference tokens whose worksheet reference names its workbook by a numeric
        /// file name, connecting them to that entry of the load manager's WorkbookReferences.
        /// </summary>
        internal class UpdateIndexedWorkbookReferencesVisitor : FormulaTokenVisitor
        {
            #region Member Variables
            
            // return an instance of this visitor in a ThreadStatic property
            // There will not be reentrance, so this visitor will only be used by one formula at a time
            [ThreadStatic]
            static UpdateIndexedWorkbookReferencesVisitor _instance;

            /// <summary>
            /// Set by Initialize and cleared by Reset.
            /// </summary>
            WorkbookLoadManager _loadManager;

            #endregion //Member Variables

            #region Constructor

            private UpdateIndexedWorkbookReferencesVisitor()
                : base() { }

            #endregion //Constructor

            #region Methods

                #region Public Methods

            public override void Reset()
            {
                // Drops the load manager so the shared per-thread instance keeps no reference to
                // it between formulas.
                _loadManager = null;
                base.Reset();
            }

                #endregion //Public Methods

                #region Overrides

            /// <summary>
            /// The token is reassigned only when the helper actually connected the reference.
            /// </summary>
            public override void VisitCellReferenceToken(CellReferenceToken token)
            {
                var reference = token.WorksheetReference;

                if (UpdateIndexedWorkbookReference(ref reference))
                    token.WorksheetReference = reference;
            }

                #endregion //Overrides

                #region Static Methods

            /// <summary>
            /// Reuses the thread's single instance and rebinds its load manager and context on
            /// every call, so a visitor returned earlier on the same thread now points at the new
            /// formula.
            /// </summary>
            public static UpdateIndexedWorkbookReferencesVisitor Initialize(FormulaContext context, WorkbookLoadManager loadManager)
            {
                if (_instance == null)
                    _instance = new UpdateIndexedWorkbookReferencesVisitor();

                _instance._loadManager = loadManager;
                _instance.Context = context;
                return _instance;
            }

                #endregion //Static Methods	

                #region Private Methods

            /// <summary>
            /// Returns false, leaving the reference untouched, when it is null, already connected,
            /// has no workbook reference, or has a file name that is empty, not an integer or out
            /// of range. For example, with three workbook references, a file name of "2" connects
            /// to index 2, while "3" or "-1" is rejected.
            /// </summary>
            private bool UpdateIndexedWorkbookReference(ref WorksheetReference worksheet)
            {
                if (worksheet == null)
                    return false;

                if (worksheet.IsConnected || worksheet.WorkbookReference == null)
                    return false;

                if (string.IsNullOrEmpty(worksheet.WorkbookReference.FileName))
                    return false;

                int index;
                if (!int.TryParse(worksheet.WorkbookReference.FileName, out index))
                    return false;

                if (index < 0 || _loadManager.WorkbookReferences.Count <= index)
                    return false;

                // get the workbook by its index and if it's valid, connect the worksheet to it
                WorkbookReferenceBase workbook = _loadManager.WorkbookReferences[index];
                // Connect produces the reference that replaces the caller's variable through the
                // ref parameter.
                worksheet = worksheet.Connect(workbook);
                return true;
            }

                #endregion //Private Methods	

            #endregion //Methods
        }
        #endregion //UpdateIndexedWorkbookReferencesVisitor

        #endregion // Private/Internal Members

        #region Constructor

        /// <summary>
        /// The file name comes from the stream and is passed to the base class. Duplicate formula
        /// parsing optimization defaults to true when no options are given, and default
        /// WorkbookLoadOptions supply the package factory in that case.
        /// </summary>
        public WorkbookLoadManagerExcel2007(Workbook workbook, Stream stream, WorkbookLoadOptions loadOptions, ST_ConformanceClass? conformance = null)
            : base(workbook, Utilities.GetFileName(stream))
        {
            _orderedExternalReferences = new List<WorkbookReferenceBase> { Workbook.CurrentWorkbookReference };
            IsDuplicateFormulaParsingOptimized = loadOptions == null || loadOptions.IsDuplicateFormulaParsingOptimized;
            _commonData = new WorkbookSerializationDataExcel2007(new ObjectModelExcelDocumentManager(this, (loadOptions ?? new WorkbookLoadOptions()).PackageFactoryResolved, stream, conformance));
        }
        #endregion //Constructor

        #region Base Class Overrides

        #region Dispose

        /// <summary>
        /// The document manager is disposed only on an explicit dispose, before the base class
        /// releases its own state.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                ((IDisposable)this.DocumentManager).Dispose();

            base.Dispose(disposing);
        }

        #endregion //Dispose

        #region GetLoadedDefaultCellFormat

        /// <summary>
        /// The first cell format record acts as the workbook default; null is returned when no
        /// records were loaded.
        /// </summary>
        public override WorksheetCellFormatData GetLoadedDefaultCellFormat()
        {
            if (this.CellXfs.Count == 0)
                return null;

            return this.CellXfs[0].FormatDataObject;
        }

        #endregion //GetLoadedDefaultCellFormat

        #region LoadCore

        /// <summary>
        /// Registers the current workbook reference before loading starts. The extensibility caches
        /// are assigned only after the document manager's load work item completes, through Then.
        /// </summary>
        protected override Core.WorkItem LoadCore()
        {
            this.WorkbookReferences.Add(this.Workbook.CurrentWorkbookReference);
            return this.DocumentManager.Load()
                .Then(() =>
                {
                    // transfer extensibility data
                    this.Workbook.Office2007ExtensibilityCache = this.DocumentManager.Office2007Extensibility;
                    this.Workbook.Office2010ExtensibilityCache = this.DocumentManager.Office2010Extensibility;
                });
        }

        #endregion //LoadCore

        #region OnAfterLoadGlobalSettings

        /// <summary>
        /// Order matters here: named references are added first so the base step and the formula
        /// pass can see them. The formula pass runs last so numeric workbook indexes can resolve
        /// against the complete WorkbookReferences list.
        /// </summary>
        public override void OnAfterLoadGlobalSettings()
        {
            // Add the named references and ensure that the references for the formulas are expanded to WorksheetReferences
            // so they can be correctly evaluated
            foreach (NamedReferenceInfo data in this.NamedReferenceInfos)
                this.AddInternalNamedReference(data.Reference, data.Hidden);

            base.OnAfterLoadGlobalSettings();

            // Visits formulas across named references and worksheets. The worksheet argument is
            // unused; only the formula is needed to build the context.
            this.Workbook.IterateFormulas((ws, f) =>
            {
                // initialize the update visitor and run it to update the formula (never needs new string)
                FormulaContext context = new FormulaContext(this.Workbook, f);
                UpdateIndexedWorkbookReferencesVisitor visitor = UpdateIndexedWorkbookReferencesVisitor.Initialize(context, this);
                visitor.VisitAll();

            }, this.Workbook.NamedReferences, this.Workbook.Worksheets);
        }

        #endregion //OnAfterLoadGlobalSettings

        #endregion // Base Class Overrides

        #region Methods

            #region Public/Internal Methods

        /// <summary>
        /// A later call with the same part path replaces the earlier worksheet.
        /// </summary>
        public void AddWorksheet(Worksheet worksheet, string partPath)
        {
            _worksheetsByPartName[partPath] = worksheet;
        }

        /// <summary>
        /// Requires an anchor recorded earlier through SetShapeAnchor. The anchor is applied first
        /// so that a group's own bounds exist before its children are placed relative to them. The
        /// shape is added to the worksheet only after that.
        /// </summary>
        public void AttachRootLevelShapeToWorksheet(Worksheet worksheet, WorksheetShape shape)
        {
            EG_Anchor shapeAnchor = this.GetShapeAnchor(shape);
            shapeAnchor.Accept(ShapeAnchorApplicator.Instance, Tuple.Create(worksheet, shape));

            this.PrepareShapeToBeAttached(worksheet, shape);

            worksheet.Shapes.Add(shape);
        }

        /// <summary>
        /// Walks nested groups depth-first; shapes that are not groups need no extra work.
        /// </summary>
        private void PrepareShapeToBeAttached(Worksheet worksheet, WorksheetShape shape)
        {
            // Certain shape properties need the shape to be attached to a worksheet in order to evaluate properly. At this
            // point they shape is attached so set these same properties again. This is especially important for groups, where 
            // the shape offsets and extents must be converted to a local coordinate space.
            WorksheetShapeGroup shapeGroup = shape as WorksheetShapeGroup;
            if (shapeGroup != null)
            {
                foreach (WorksheetShape childShape in shapeGroup.Shapes)
                {
                    // Always set the bounds again because backing pictures may have overwritten them.
                    this.SetChildShapeBoundsFromTransform(worksheet, childShape, shapeGroup);

                    this.PrepareShapeToBeAttached(worksheet, childShape);
                }

                // Called only after every child's bounds have been set, so the group completes
                // with final child positions.
                shapeGroup.OnLoadComplete();
            }
        }

        /// <summary>
        /// Needs transforms recorded for both the child and its group, and the group's transform
        /// must be a group transform or the cast throws InvalidCastException.
        /// </summary>
        private void SetChildShapeBoundsFromTransform(Worksheet worksheet, WorksheetShape shape, WorksheetShapeGroup owningGroup)
        {
            CT_Transform2D shapeTransform = this.GetShapeTransform(shape);
            CT_GroupTransform2D shapeGroupTransform = (CT_GroupTransform2D)this.GetShapeTransform(owningGroup);
            Rectangle originalBounds = owningGroup.GetBoundsInTwips();

            // Maps the child's transform, within the group's transform, onto the group's current
            // twip bounds, taking the child's rotation into account.
            Rectangle newClientBounds = GetAbsoluteShapeBoundsInTwips(shapeTransform, shape.Rotation, shapeGroupTransform, originalBounds);
            shape.SetBoundsInTwips(worksheet, newClientBounds);
        }

        /// <summary>
        /// Returns null when no worksheet was registered for the path.
        /// </summary>
        public Worksheet GetWorksheet(string partPath)
        {
            Worksheet ws;
            _worksheetsByPartName.TryGetValue(partPath, out ws);
            return ws;
        }

        /// <summary>
        /// Adds a leading equal sign when it is missing; for example, "SUM(A1)" becomes "=SUM(A1)".
        /// Null and empty strings are left unchanged.
        /// </summary>
        public static void PreprocessLoadedFormula(ref string value)
        {
            if (string.IsNullOrEmpty(value))
                return;

            if (!value.StartsWith("=")) // formulas cannot be valid without the equal 
                value = value.Insert(0, "=");
        }

        #region shape anchor/transform methods

        /// <summary>
        /// Returns null when no anchor was recorded for the shape.
        /// </summary>
        public EG_Anchor GetShapeAnchor(WorksheetShape shape)
        {
            EG_Anchor anchor;
            _shapeAnchors.TryGetValue(shape, out anchor);

            return anchor;
        }

        /// <summary>
        /// Returns null when no transform was recorded for the shape.
        /// </summary>
        public CT_Transform2D GetShapeTransform(WorksheetShape shape)
        {
            CT_Transform2D transform;
            _shapeTransforms.TryGetValue(shape, out transform);

            return transform;
        }

        public void SetShapeAnchor(WorksheetShape shape, EG_Anchor anchor)
        {
            _shapeAnchors[shape] = anchor;
        }

        public void SetShapeTransform(WorksheetShape shape, CT_Transform2D transform)
        {
            _shapeTransforms[shape] = transform;
        }

        #endregion //shape anchor/transform methods

        #region TryGetDxf

        /// <summary>
        /// Resolves the element's dxfId attribute to a loaded differential format. It returns false
        /// when the attribute is absent, is not an integer, or falls outside the Dxfs list. For
        /// example, with three formats loaded, "2" yields Dxfs[2] and "5" yields false.
        /// </summary>
        public static bool TryGetDxf(UnknownElementCache formatElement, ObjectModelExcelDocumentManager manager, out WorksheetCellFormatData dxf)
        {
            dxf = null;

            // get the dxfid attribute off of the format
            var dxfIdAttributeValue = formatElement.GetAttribute("dxfId", manager);

            // if the attribute is not available then there is no dxf
            if (dxfIdAttributeValue == null)
                return false;

            int dxfId;

            // if the attribute is not in the proper format return
            if (!int.TryParse(dxfIdAttributeValue.Value.Value, out dxfId))
                return false;

            // if the dxf is specifying an index that is not available in the workbook then do not try and format it
            if (dxfId < 0 || manager.LoadManager.Dxfs.Count <= dxfId)
                return false;

            // get the unshared workbook dxf data 
            dxf = manager.LoadManager.Dxfs[dxfId];
            return true;
        }

        #endregion //TryGetDxf
 
            #endregion //Public/Internal Methods	

        #endregion //Methods

        #region Properties

            #region Public/Internal Properties

        #region Borders
        /// <summary>
        /// This property and the style and format lists after it read directly from the shared
        /// serialization data, so every caller sees the same list instances.
        /// </summary>
        public List<BorderInfo> Borders
        { 
            get { return _commonData.Borders; }
        }
        #endregion //Borders

        public List<StyleInfo> CellStyles 
        { 
            get {  return _commonData.CellStyles; }
        }

        public List<FormatInfo> CellStyleXfs
        { 
            get { return _commonData.CellStyleXfs; }
        }

        public List<FormatInfo> CellXfs
        { 
            get { return _commonData.CellXfs; }
        }

        public ObjectModelExcelDocumentManager DocumentManager
        {
            get { return _commonData.DocumentManager; }
        }

        #region Fills
        public List<FillInfo> Fills
        { 
            get { return _commonData.Fills; }
        }
        #endregion //Fills

        /// <summary>
        /// Collected while fonts are read; this class itself never writes entries to it.
        /// </summary>
        public List<ColorInfo> FontColorInfos
        { 
            get { return _fontColorInfos; }	
        }

        public bool IsLoadingPresetTableStyles { get; set; }

        /// <summary>
        /// Exposed for other loader code to fill and read; this class does not touch it itself.
        /// </summary>
        internal Dictionary<string, byte[]> LegacyDrawingDocuments
        {
            get { return _legacyDrawingDocuments; }
        }

        public Dictionary<uint, UnknownShape> LoadedLegacyShapesByShapeId
        {
            get { return _loadedLegacyShapesByShapeId; }
        }

        public FontCollection MajorFonts
        {
            get { return _majorFonts; }
        }

        public FontCollection MinorFonts
        {
            get { return _minorFonts; }	
        }

        public List<NamedReferenceInfo> NamedReferenceInfos
        {
            get { return _namedReferenceInfos; }
        }

        /// <summary>
        /// Starts with the current workbook reference, added in the constructor.
        /// </summary>
        public List<WorkbookReferenceBase> OrderedExternalReferences
        { 
            get { return _orderedExternalReferences; }
        }

        public Dictionary<string, List<WorksheetShape>> RootLevelShapesByDrawingPartName
        {
            get { return _rootLevelShapesByDrawingPartName; }
        }

        public Dictionary<int, WorkbookStyle> StylesByCellStyleXfId
        { 
            get { return _stylesByCellStyleXfId; }
        }

        #endregion Public/Internal Properties	
        
        #endregion //Properties

        /// <summary>
        /// Fixed at construction: true when no options were passed, otherwise copied from the
        /// options.
        /// </summary>
        internal readonly bool IsDuplicateFormulaParsingOptimized;
    }
}
