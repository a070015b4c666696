using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Infragistics.Documents.Core;
using Infragistics.Documents.Core.MsoCrypto;
using Infragistics.Documents.Core.Packaging;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel.PartManagers;
using OfficeOpenXmlCore = Infragistics.Documents.OfficeOpenXml.Core;
using OfficeOpenXmlExcel = Infragistics.Documents.OfficeOpenXml.Excel;
using SpreadsheetMLMain = Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions.SpreadsheetMLMain;
using SpreadsheetML2009Main = Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions.SpreadsheetML2009Main;
using Excel2006Main = Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions.Excel2006Main;
using Tokens = Infragistics.Documents.Excel.FormulaUtilities.Tokens;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
    internal sealed class ObjectModelWorksheetPartManager : WorksheetPartManager
    {
        /// <summary>
        /// Token that stands in for line breaks in data-validation error and prompt texts.
        /// DataValidationEscapeDescription writes it on save, and DataValidationUnescapeDescription
        /// turns it back into "\n" on load.
        /// </summary>
        private const string DescriptionNewline = "_x000a_";
        /// <summary>
        /// Prefix that ParseShapeId requires on a legacy shape id before it reads the number that
        /// follows. It is public so that other code can build or match ids in the same form.
        /// </summary>
        public const string CommentShapeIdPrefix = "_x0000_s";

        /// <summary>
        /// Shapes that carry ActiveX control data, collected for the worksheet being saved.
        /// PopulateLegacyShapeAndControlCollections fills the list and SaveControlsElement writes
        /// one control element per entry.
        /// </summary>
        private List<UnknownShape> _controlShapesInCurrentWorksheet;
        /// <summary>
        /// Column of the c element being loaded. LoadCElement sets it, and the f, v and is
        /// callbacks for that same cell read it, so it has to be set before any child of the cell
        /// is processed.
        /// </summary>
        private short _currentColumnIndex;
        /// <summary>
        /// Workbook format captured when SaveCore starts. GetColumnString uses it to build the
        /// column letters of each saved cell reference.
        /// </summary>
        private WorkbookFormat _currentFormatDuringSave;
        /// <summary>
        /// Comments, plus UnknownShapes that carry VML shape data, for the worksheet being saved.
        /// SaveCore creates the VML drawing part only when this list is not empty.
        /// </summary>
        private List<WorksheetShape> _legacyShapesInCurrentWorksheet;
        /// <summary>
        /// Master formulas of shared groups, keyed by their si index. LoadFElement adds an entry
        /// when it meets the cell that carries the formula text, and later cells that carry only
        /// the index look it up here. LoadCore recreates the dictionary for each part.
        /// </summary>
        private Dictionary<int, Formula> _sharedFormulas;
        /// <summary>
        /// Normal formulas already parsed in this part, keyed by their exact text. When the load
        /// manager enables duplicate-formula optimization, a repeated text is cloned from this
        /// cache instead of being parsed again.
        /// </summary>
        private Dictionary<string, Formula> _parsedNormalFormulas;
        /// <summary>
        /// Worksheet of the part being loaded or saved. LoadCore sets it from the part URI and
        /// SaveCore sets it from the save context, so every callback and writer works on that
        /// sheet.
        /// </summary>
        private Worksheet _worksheet;
        /// <summary>
        /// Index of the first loaded row whose custom-height flag is set, or -1 until such a row is
        /// seen. LoadRowElement and LoadSheetDataEndElement use it to decide which rows get the
        /// measured default height.
        /// </summary>
        private int _firstCustomHeightRowIndex = -1;

        /// <summary>
        /// Gathers one data-validation element's rule, formula texts and range list while the
        /// element's children load. LoadDataValidationElement pushes it on the context stack, and
        /// LoadDataValidationEndElement consumes it when the element closes.
        /// </summary>
        private class DVInfo
        {
            public DataValidationRule Rule;
            public string Formula1;
            /// <summary>
            /// In the 2009 extension, formula1 and formula2 are wrappers around an f element in the
            /// 2006 namespace. This flag tells LoadFElement_XM which field gets the text:
            /// LoadFormula1_ExtElement sets it to true and LoadFormula2_ExtElement sets it to
            /// false.
            /// </summary>
            public bool Formula1IsActive = false;
            public string Formula2;
            /// <summary>
            /// Space-separated list of A1 ranges. It comes from the element's attribute in the main
            /// namespace, or from the sqref child element in the extension form.
            /// </summary>
            public string Sqref;
        }

        /// <summary>
        /// Single shared instance. The fields hold the state of the part in progress, so loads and
        /// saves through it handle one part at a time.
        /// </summary>
        public static readonly ObjectModelWorksheetPartManager Instance = new ObjectModelWorksheetPartManager();

        #region Constructor

		/// <summary>
		/// Registers a callback for each element this manager handles. Element-loaded callbacks run
		/// when the element opens, with its attributes readable. Children-loaded callbacks run
		/// after the element's children, which is how dataValidation, is, sheetData and worksheet
		/// do their finishing work. The extension-namespace dataValidation elements reuse the main
		/// handlers, and those handlers branch on the current element name.
		/// </summary>
		private ObjectModelWorksheetPartManager()
		{
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/brk", LoadBrkElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/c", LoadCElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/colBreaks", LoadColBreaksElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/col", LoadColElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/cols", LoadColsElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/control", LoadControlElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/controlPr", LoadControlPrElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/controls", LoadControlsElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/customSheetView", LoadCustomSheetViewElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/customSheetViews", LoadCustomSheetViewsElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/dataValidation", LoadDataValidationElement);
            // The rule is added to the sheet only here, once the formula and sqref children have
            // filled the DVInfo.
            RegisterOnChildrenLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/dataValidation", LoadDataValidationEndElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/dataValidations", LoadDataValidationsElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/dimension", LoadDimensionElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/drawing", LoadDrawingElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/ext", LoadExtElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/extLst", LoadExtLstElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/f", LoadFElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/formula1", LoadFormula1Element);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/formula2", LoadFormula2Element);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/headerFooter", LoadHeaderFooterElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/hyperlink", LoadHyperlinkElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/hyperlinks", LoadHyperlinksElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/is", LoadIsElement);
            // Closing the inline string stores the collected text in the current cell.
            RegisterOnChildrenLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/is", LoadIsEndElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/legacyDrawing", LoadLegacyDrawingElement);
			RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/legacyDrawingHF", LoadLegacyDrawingHFElement);
			RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/mergeCell", LoadMergeCellElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/mergeCells", LoadMergeCellsElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/oddFooter", LoadOddFooterElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/oddHeader", LoadOddHeaderElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/outlinePr", LoadOutlinePrElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/pageMargins", LoadPageMarginsElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/pageSetup", LoadPageSetupElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/pageSetUpPr", LoadPageSetUpPrElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/pane", LoadPaneElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/picture", LoadPictureElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/printOptions", LoadPrintOptionsElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/protectedRange", LoadProtectedRangeElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/protectedRanges", LoadProtectedRangesElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/row", LoadRowElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/rowBreaks", LoadRowBreaksElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/selection", LoadSelectionElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/sheetCalcPr", LoadSheetCalcPrElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/sheetData", LoadSheetDataElement);
			// Runs after every row has been read, so that row heights which depend on the first
			// custom-height row can be filled in for the rows before it.
			RegisterOnChildrenLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/sheetData", LoadSheetDataEndElement); 
			RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/sheetFormatPr", LoadSheetFormatPrElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/sheetPr", LoadSheetPrElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/sheetProtection", LoadSheetProtectionElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/sheetView", LoadSheetViewElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/sheetViews", LoadSheetViewsElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/tabColor", LoadTabColorElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/tablePart", LoadTablePartElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/tableParts", LoadTablePartsElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/v", LoadVElement);
            RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/worksheet", LoadWorksheetElement);
			// Runs last for the part: it removes invalid shapes and clears the worksheet's loading
			// flag.
			RegisterOnChildrenLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/worksheet", LoadWorksheetEndElement); 

			// 2009 extensions
			RegisterOnElementLoadedCallback("http://schemas.microsoft.com/office/spreadsheetml/2009/9/main/dataValidation", LoadDataValidationElement);
			// Same closing handler as the main-namespace element. The extension form gets its
			// sqref from a child element rather than from an attribute.
			RegisterOnChildrenLoadedCallback("http://schemas.microsoft.com/office/spreadsheetml/2009/9/main/dataValidation", LoadDataValidationEndElement);
			RegisterOnElementLoadedCallback("http://schemas.microsoft.com/office/spreadsheetml/2009/9/main/dataValidations", LoadDataValidationsElement);   

			// In the extension, formula1 and formula2 only mark which formula the following f
			// element belongs to.
			RegisterOnElementLoadedCallback("http://schemas.microsoft.com/office/spreadsheetml/2009/9/main/formula1", LoadFormula1_ExtElement);
			RegisterOnElementLoadedCallback("http://schemas.microsoft.com/office/spreadsheetml/2009/9/main/formula2", LoadFormula2_ExtElement);
			RegisterOnElementLoadedCallback("http://schemas.microsoft.com/office/spreadsheetml/2009/9/main/slicer", LoadSlicerElement);
			RegisterOnElementLoadedCallback("http://schemas.microsoft.com/office/spreadsheetml/2009/9/main/slicerList", LoadSlicerListElement);

			// 2006 Main extensions
			RegisterOnElementLoadedCallback("http://schemas.microsoft.com/office/excel/2006/main/sqref", LoadSqrefElement);
			// The f element in the 2006 namespace holds the formula text inside the extension's
			// formula1 and formula2 wrappers.
			RegisterOnElementLoadedCallback("http://schemas.microsoft.com/office/excel/2006/main/f", LoadFElement_XM);   

			// Common 
            ObjectModelCommonPartHelpers.RegisterFormattedStringElementCallbacks(this);
			// Shared callbacks for shape anchor elements.
			ObjectModelCommonPartHelpers.RegisterShapeAnchorElementCallbacks(this);
		}

        #endregion // Constructor

        #region Base Overrides

        #region GetUnknownElementAction

        /// <summary>
        /// Marks conditionalFormatting as self-contained, so its whole subtree is kept as an
        /// UnknownStructure and handed to OnUnknownStructureLoaded instead of going through
        /// callbacks. Every other name is decided by the base class.
        /// </summary>
        public override OfficeOpenXmlCore.UnknownElementAction GetUnknownElementAction(string strictElementName)
        {
            if (strictElementName == "http://purl.oclc.org/ooxml/spreadsheetml/main/conditionalFormatting")
                return OfficeOpenXmlCore.UnknownElementAction.SelfContained;

            return base.GetUnknownElementAction(strictElementName);
        }

        #endregion // GetUnknownElementAction

        #region LoadCore

        /// <summary>
        /// Resets the per-part formula caches before the base class reads the XML, so si indexes
        /// and cached texts from another sheet are never reused. If no worksheet is registered for
        /// this part URI, the method returns null and nothing is loaded.
        /// </summary>
        protected override WorkItem<object> LoadCore()
        {
            this._sharedFormulas = new Dictionary<int, Formula>();
            this._parsedNormalFormulas = new Dictionary<string, Formula>();

            var excelDMgr = this.ExcelDocumentManager;
            var partUriString = excelDMgr.ActivePart.Uri.ToString();
            // The load manager maps part URIs to worksheets, so the sheet has to exist before its
            // part is read.
            this._worksheet = excelDMgr.LoadManager.GetWorksheet(partUriString);
            if (this._worksheet == null)
                return null;

            return base.LoadCore();
        }

        #endregion // LoadCore

        #region OnUnknownStructureLoaded

        /// <summary>
        /// Handles retained unknown structures. For conditionalFormatting, it turns the range list,
        /// the rule formats and the formulas into object-model values stored as RoundTripTags, so
        /// that edits to the sheet are reflected when the structure is written back. It then keeps
        /// the structure on the worksheet. Any other structure goes to the base class.
        /// </summary>
        public override void OnUnknownStructureLoaded(OfficeOpenXmlCore.UnknownStructure unknownStructure)
        {
            var cachedQn = unknownStructure.RootElement.ElementName;
            switch (cachedQn.GetStrictQualifiedName(base.DocumentManager))
            {
                #region http://purl.oclc.org/ooxml/spreadsheetml/main/conditionalFormatting

                case "http://purl.oclc.org/ooxml/spreadsheetml/main/conditionalFormatting":
                    var excelDM = this.ExcelDocumentManager;
                    var loadManager = excelDM.LoadManager;

                    // sqref
                    var sqrefOpt = unknownStructure.RootElement.GetAttribute("sqref", base.DocumentManager);
                    // Without an sqref attribute the method returns before the structure is added
                    // to ConditionalFormattingRoundTripData, so the structure is not saved again.
                    if (sqrefOpt == null)
                        return;

                    var regions = new List<object>();
                    // Example: "A1 B2:C5" yields a cell for A1 and a region for B2:C5. Keeping
                    // cells and regions rather than text lets TryOverwriteRoundTripData write the
                    // addresses they have at save time.
                    var sqref = sqrefOpt.Value.Value.Split(' ');
                    foreach (string c in sqref)
                    {
                        if (c.Contains(":"))
                            regions.Add(this._worksheet.GetRegion(c, CellReferenceMode.A1));
                        else
                            regions.Add(this._worksheet.GetCell(c, CellReferenceMode.A1));
                    }
                    // TryOverwriteRoundTripData reads this list back when it rebuilds the sqref
                    // attribute.
                    unknownStructure.RootElement.RoundTripTag = regions;

                    // cfRule
                    var row0 = this._worksheet.Rows[0];
                    var cell0 = row0.Cells[0];
                    foreach (var ce in unknownStructure.RootElement.GetChildren("http://purl.oclc.org/ooxml/spreadsheetml/main/cfRule", excelDM))
                    {
                        WorksheetCellFormatData cellFormatData;
                        // Keeps the differential format resolved from the rule's dxfId, so that on
                        // save it can be added to the new style table and given a fresh id.
                        if (WorkbookLoadManagerExcel2007.TryGetDxf(ce, excelDM, out cellFormatData))
                            ce.RoundTripTag = cellFormatData;

                        // formula
                        foreach (var cf_elem in unknownStructure.RootElement.GetDescendants("http://purl.oclc.org/ooxml/spreadsheetml/main/formula", excelDM))
                        {
                            // The callback tags the formula element with the parsed formula and
                            // the origin's reference text. TryOverwriteRoundTripData later
                            // replaces the element value with the formula's serialized text.
                            LoadCT_FormulaElement(this, 
                                cell0,
                                cf_elem.Value,
                                FormulaType.ConditionalFormattingFormula,
                                (f, a) => {cf_elem.RoundTripTag = 
                                         Tuple.Create(f, a);});
                        }

                        // cfvo
                        foreach (var cfvo_elem in unknownStructure.RootElement.GetDescendants("http://purl.oclc.org/ooxml/spreadsheetml/main/cfvo", excelDM))
                        {
                            // Only the val attribute of a cfvo holds a formula. Its parsed form is
                            // tagged on the cfvo element so that the attribute can be rewritten on
                            // save.
                            for (int i = 0; i < cfvo_elem.Attributes.Count; i++)
                            {
                                var attr = cfvo_elem.Attributes[i];
                                if (attr.AttributeName.LocalName == "val")
                                {
                                    LoadCT_FormulaElement(this, 
                                        cell0,
                                        attr.Value,
                                        FormulaType.ConditionalFormattingFormula,
                                        (f, a) => {cfvo_elem.RoundTripTag = 
                                                 Tuple.Create(f, a);});
                                }
                            }
                        }
                    }

                    // Structures are kept in load order, and SaveConditionalFormatting writes them
                    // back in that same order.
                    this._worksheet.ConditionalFormattingRoundTripData.Add(unknownStructure);
                    break;

                #endregion // http://purl.oclc.org/ooxml/spreadsheetml/main/conditionalFormatting

                default:
                    // Structures other than conditional formatting keep the base class behavior.
                    base.OnUnknownStructureLoaded(unknownStructure);
                    break;
            }
        }

        #endregion // OnUnknownStructureLoaded

        #region SaveCore

        /// <summary>
        /// Saves one worksheet. The context must be a Worksheet; anything else returns null and
        /// nothing is written. Dependent parts are created one after another in the chain, each
        /// Then step running after the previous step completes, and their relationship ids are
        /// recorded. The worksheet XML itself is written last, because it has to refer to those
        /// ids.
        /// </summary>
        protected override WorkItem SaveCore(object context)
        {
            var worksheet = context as Worksheet;
            if (worksheet == null)
                return null;

            // Both fields stay valid for the whole asynchronous chain, which refers back to them
            // while writing.
            this._worksheet = worksheet;
            this._currentFormatDuringSave = this._worksheet.Workbook.CurrentFormat;

            var excelDM = this.ExcelDocumentManager;
            var saveManager = excelDM.SaveManager;
            var cache = saveManager.GetSerializationCache(worksheet);
            // This has to run before the chain, because the VML step reads
            // _legacyShapesInCurrentWorksheet and SaveControlsElement reads the control list.
            this.PopulateLegacyShapeAndControlCollections(worksheet, cache);

            bool currentWorksheetHasShapes = false; 
            // Looks only for at least one shape the save manager resolves for saving, and stops at
            // the first one found. No resolved shape means no drawing part and no drawing element.
            for (int i = 0; i < worksheet.Shapes.Count; i++)
            {
                var shape = saveManager.GetResolvedShape(worksheet.Shapes[i]);
                if (shape != null)
                {
                    currentWorksheetHasShapes = true;
                    break;
                }
            }

            var relationships = new WorksheetRelationships();
            // The background image is converted to its preferred format. The part's relationship
            // id goes to the serialization cache, where SavePictureElement later reads it.
            var backgroundImage = worksheet.ImageBackground == null ? null : Utilities.ToImage(worksheet.ImageBackground, worksheet.PreferredImageBackgroundFormat);
            return Async.If(backgroundImage != null,
                            () => excelDM.CreateImagePart(backgroundImage, worksheet.PreferredImageBackgroundFormat, null).Then(t => cache.ImageBackgroundId = t.GetResult().Item2))
                .Then(() => Async.If(currentWorksheetHasShapes,
                                     () => excelDM.CreatePart(ObjectModelDrawingPartManager.Instance, worksheet, null).Then(t => relationships.DrawingRelationshipId = t.GetResult().Item2)))
                .Then(() => Async.If(cache.CommentShapes.Count != 0,
                                     () => excelDM.CreatePart(ObjectModelCommentsPartManager.Instance, worksheet, null)))
                .Then(() => Async.If(this._legacyShapesInCurrentWorksheet.Count != 0,
                                     () => excelDM.CreatePart(ObjectModelVmlDrawingPartManager.Instance, this._legacyShapesInCurrentWorksheet, null).Then(t => relationships.LegacyDrawingRelationshipId = t.GetResult().Item2)))
                .Then(() => Async.If(worksheet.LegacyDrawingHFInfo != null,
                                     () => excelDM.CreatePart(ObjectModelVmlDrawingPartManager.Instance, worksheet.LegacyDrawingHFInfo, null).Then(t => relationships.LegacyDrawingHFRelationshipId = t.GetResult().Item2)))
                .Then(() => Async.For(0, worksheet.Tables.Count, 1, i => excelDM.CreatePart(ObjectModelTablePartManager.Instance, worksheet.Tables[i], null)))
                .Then(() => Async.ForEach(worksheet.GetPivotTables(), pivotTable => excelDM.CreatePart(ObjectModelPivotTablePartManager.Instance, pivotTable, null)))
                .Then(() => this.SaveWorksheetElement(saveManager, relationships));
        }

        #endregion // SaveCore

        #region ShouldLoadChildren

        /// <summary>
        /// ext elements have their children loaded only for the two URIs in this switch. These are
        /// the same URIs that SaveExtElement_DataValidations and SaveExtElement_SlicerList write,
        /// so the extension data validations and slicers are read, and every other ext subtree is
        /// skipped.
        /// </summary>
        public override bool ShouldLoadChildren(string strictElementName)
        {
            switch (strictElementName)
            {
                case "http://purl.oclc.org/ooxml/spreadsheetml/main/ext":
                    {
                        string uri;
                        // The uri attribute is read here because the decision has to be made
                        // before the children are read.
                        SpreadsheetMLMain.ReadExtElement(this, out uri);
                        switch (uri)
                        {
                            case "{CCE6A557-97BC-4b89-ADB6-D9C93CAAB3DF}":
                            case "{A8765BA9-456A-4dab-B4F3-ACF838C121DE}":
                                return true;
                        }
                    }
                    return false;
            }

            return base.ShouldLoadChildren(strictElementName);
        }

        #endregion // ShouldLoadChildren

        #region TryOverwriteRoundTripData

        /// <summary>
        /// Receives a retained element, with its ancestor stack, as it is being written, and
        /// refreshes attribute or text values from the tags set by OnUnknownStructureLoaded. It
        /// returns RemoveRootElement when no conditional-formatting reference survives. Otherwise
        /// it returns Success, including when a tag is missing and the element is written
        /// unchanged.
        /// </summary>
        public override OfficeOpenXmlCore.OverwriteRoundTripDataResult TryOverwriteRoundTripData(OfficeOpenXmlCore.UnknownElementCache elementData, Stack<OfficeOpenXmlCore.UnknownElementCache> ancestorStack)
        {
            var qn = elementData.ElementName;
            switch (qn.GetStrictQualifiedName(this.ExcelDocumentManager))
            {
                case "http://purl.oclc.org/ooxml/spreadsheetml/main/conditionalFormatting":
                    // The tag is present only when the structure was loaded through
                    // OnUnknownStructureLoaded.
                    var regions = elementData.RoundTripTag as List<object>;
                    if (regions == null)
                        break;
                    var stringBuilder = new StringBuilder();

                    foreach (var region in regions)
                    {
                        string text = null;

                        var cell = region as WorksheetCell;
                        if (cell != null)
                        {
                            // A cell or region whose Worksheet is null is left out of the rebuilt
                            // list.
                            if (cell.Worksheet != null)
                                text = cell.ToString(CellReferenceMode.A1, false, true, true);
                        }
                        else
                        {
                            var worksheetRegion = (WorksheetRegion) region;
                            if (worksheetRegion.Worksheet != null)
                                text = worksheetRegion.ToString(CellReferenceMode.A1, false, true, true);
                        }

                        if (text != null)
                        {
                            // Ranges are separated by single spaces, the same form the load code
                            // splits on.
                            if (stringBuilder.Length != 0)
                                stringBuilder.Append(' ');

                            stringBuilder.Append(text);
                        }
                    }

                    // If every reference was dropped, the whole conditionalFormatting element is
                    // removed instead of writing an empty sqref.
                    if (stringBuilder.Length == 0)
                        return OfficeOpenXmlCore.OverwriteRoundTripDataResult.RemoveRootElement;

                    for (int i = 0; i < elementData.Attributes.Count; i++)
                    {
                        var attr = elementData.Attributes[i];
                        if (attr.AttributeName.LocalName == "sqref")
                        {
                            // Only the first sqref attribute is replaced, and it keeps its
                            // position among the attributes.
                            elementData.Attributes[i] = new OfficeOpenXmlCore.AttributeValue(attr.AttributeName, stringBuilder.ToString());
                            break;
                        }
                    }
                    break;

                case "http://purl.oclc.org/ooxml/spreadsheetml/main/cfRule":
                    var cellFormatData = elementData.RoundTripTag as WorksheetCellFormatData;
                    if (cellFormatData == null)
                        break;

                    // dxfId is an index into the saved style table. The format is added again and
                    // the index it gets now is written, since the loaded index need not match the
                    // saved table.
                    var dxfId = this.ExcelDocumentManager.SaveManager.AddDxf(cellFormatData);
                    for (int i = 0; i < elementData.Attributes.Count; i++)
                    {
                        var attr = elementData.Attributes[i];
                        if (attr.AttributeName.LocalName == "dxfId")
                        {
                            elementData.Attributes[i] = new OfficeOpenXmlCore.AttributeValue(attr.AttributeName, dxfId.ToString());
                            break;
                        }
                    }
                    break;

                case "http://purl.oclc.org/ooxml/spreadsheetml/main/cfvo":
                    // The cfvo tag holds the parsed formula and the origin text set during load;
                    // only the formula is used here.
                    var formulaInfo_cf = elementData.RoundTripTag as Tuple<SingleTargetFormula, string>;
                    if (formulaInfo_cf == null)
                        break;

                    var saveManager = this.ExcelDocumentManager.SaveManager;
                    // The formula is serialized again so that references changed since load are
                    // written in their current form.
                    var serializedFormula_cf = saveManager.GetSerializableFormula(formulaInfo_cf.Item1);

                    for (int i = 0; i < elementData.Attributes.Count; i++)
                    {
                        var attr = elementData.Attributes[i];
                        if (attr.AttributeName.LocalName == "val")
                        {
                            elementData.Attributes[i] = new OfficeOpenXmlCore.AttributeValue(attr.AttributeName, serializedFormula_cf);
                            break;
                        }
                    }
                    break;

                // For formula elements the serialized formula replaces the element's text value,
                // not an attribute.
                case "http://purl.oclc.org/ooxml/spreadsheetml/main/formula":
                    var formulaInfo = elementData.RoundTripTag as Tuple<SingleTargetFormula, string>;
                    if (formulaInfo == null)
                        break;

                    var saveManager_f = this.ExcelDocumentManager.SaveManager;
                    var serializedFormula = saveManager_f.GetSerializableFormula(formulaInfo.Item1);
                    elementData.Value = serializedFormula;
                    break;

            }

            return OfficeOpenXmlCore.OverwriteRoundTripDataResult.Success;
        }

        #endregion // TryOverwriteRoundTripData

        #endregion // Base Overrides

        #region Methods

		#region ApplyLegacyShapeData

		/// <summary>
		/// Copies data parsed from a VML shape onto a shape: visibility taken from the style text,
		/// anchor cells and offsets, shape id and formula link cell. It is used for comments and
		/// for other legacy shapes.
		/// </summary>
		private void ApplyLegacyShapeData(WorksheetShape shape, LegacyShapeData shapeData)
		{
			if ( shapeData.Style != null )
			{
				bool hidden = false;

				// parse the style to handle the visibility
				var style = shapeData.Style;
				// The style is a CSS-like string. Only "visibility:" followed directly by "hidden"
				// hides the shape, and a null style leaves Visible unchanged.
				int pos = style.IndexOf("visibility:");

				if ( pos >= 0 )
				{
					pos = pos + "visibility:".Length;

					if ( string.Compare(style,pos, "hidden", 0, "hidden".Length) == 0)
						hidden = true;
				}
				shape.Visible = !hidden;
			}

			bool dontSizeWithCells = !shapeData.SizeWithCells.GetValueOrDefault();
			bool dontMoveWithCells = !shapeData.MoveWithCells.GetValueOrDefault();

			if ( dontSizeWithCells )
				shape.PositioningMode = ShapePositioningMode.MoveAndSizeWithCells;
			else if ( dontMoveWithCells )
				shape.PositioningMode = ShapePositioningMode.MoveWithCells;
			else
				shape.PositioningMode = ShapePositioningMode.DontMoveOrSizeWithCells;

			// AnchorData holds eight entries in this order: left column and its offset, top row
			// and its offset, right column and its offset, bottom row and its offset. The offsets
			// are in pixels, as the divisions by pixel sizes below show.
			int leftColumn =		shapeData.AnchorData[0];
			int leftColumnOffset =	shapeData.AnchorData[1];
			int topRow =			shapeData.AnchorData[2];
			int topRowOffset =		shapeData.AnchorData[3];
			int rightColumn =		shapeData.AnchorData[4];
			int rightColumnOffset = shapeData.AnchorData[5];
			int bottomRow =			shapeData.AnchorData[6];
			int bottomRowOffset =	shapeData.AnchorData[7];

			// Corner cells are taken from the indexers on the loading worksheet; the rows and
			// cells for them come from Rows[] and Cells[] by index.
			shape.TopLeftCornerCell = this._worksheet.Rows[topRow].Cells[leftColumn];
			shape.BottomRightCornerCell = this._worksheet.Rows[bottomRow].Cells[rightColumn];

			double columnWidth = _worksheet.GetColumnWidthInPixels( leftColumn, true);
			double rowHeight = _worksheet.GetRowHeightInPixels(topRow, true);
			
			// Offsets become percentages of the corner cell's size. Example: an offset of 32 in a
			// 64-pixel column gives 50. A zero width or height gives 0 instead of dividing by
			// zero.
			shape.TopLeftCornerPosition = Utilities.CreatePointF( 
				(float)(columnWidth == 0 ? 0 : 100 * leftColumnOffset / columnWidth), 
				(float)(rowHeight == 0 ? 0 : 100 * topRowOffset / rowHeight) );

			// The bottom-right offsets are measured against the right column and bottom row, not
			// against the top-left cell.
			columnWidth = _worksheet.GetColumnWidthInPixels( rightColumn, true);
			rowHeight = _worksheet.GetRowHeightInPixels(bottomRow, true);
			
			shape.BottomRightCornerPosition = Utilities.CreatePointF( 
				(float)(columnWidth == 0 ? 0 : 100 * rightColumnOffset / columnWidth), 
				(float)(rowHeight == 0 ? 0 : 100 * bottomRowOffset / rowHeight) );

			// A missing or unparsable id leaves the shape's current ShapeId unchanged.
			uint? shapeId = GetShapeId(shapeData);
			if (shapeId.HasValue)
				shape.ShapeId = shapeId.Value;

			// parse the formula link cell
			if ( !string.IsNullOrEmpty(shapeData.FmlaLink) )
			{
				// A link that cannot be resolved is ignored, so one bad shape does not stop the
				// sheet from loading.
				try
				{
					shape.FormulaLinkCell = this._worksheet.GetCell(shapeData.FmlaLink);
				}
				catch (Exception)
				{
					// ignore the error while loading
				}
			}
		}
		#endregion //ApplyLegacyShapeData

		/// <summary>
		/// Turns line breaks into the newline token. "\r\n" is replaced first so that a CRLF
		/// becomes one token rather than a stray "\r" followed by a token; for example "a\r\nb"
		/// becomes "a" + token + "b". null stays null.
		/// </summary>
		private static string DataValidationEscapeDescription(string description)
        {
            if (description == null)
                return null;

            string escaped = description.Replace("\r\n", DescriptionNewline);
            escaped = escaped.Replace("\n", DescriptionNewline);
            return escaped;
        }

        /// <summary>
        /// Turns every newline token back into "\n", matching case-insensitively. The token has no
        /// regex metacharacters, so it is matched literally. null stays null.
        /// </summary>
        private static string DataValidationUnescapeDescription(string description)
        {
            if (description == null)
                return null;

            return System.Text.RegularExpressions.Regex.Replace(description, DescriptionNewline, "\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        #region GetColumnString

        /// <summary>
        /// Builds the column part of an A1 cell reference for the given index, using the format
        /// captured at the start of the save. SaveCElement appends the row string to it.
        /// </summary>
        private string GetColumnString(short columnIndex)
        {
            return Infragistics.Documents.Excel.FormulaUtilities.CellAddress.GetColumnString(
                columnIndex,
                true,
                this._currentFormatDuringSave,
                columnIndex,
                false,
                CellReferenceMode.A1
            );
        }

        #endregion // GetColumnString

        #region GetShapeId

        /// <summary>
        /// Tries SpId first and falls back to ShapeId. The result is null when neither starts with
        /// the prefix followed by a number.
        /// </summary>
        private static uint? GetShapeId(LegacyShapeData shapeData)
        {
            uint? id = ParseShapeId(shapeData.SpId);
            if (id != null)
                return id;

            id = ParseShapeId(shapeData.ShapeId);
            if (id != null)
                return id;

            return null;
        }

        #endregion // GetShapeId

        #region Has3dReferences

        /// <summary>
        /// Reports whether a formula's postfix tokens include any 3D reference, area, external name
        /// or their error forms, in any of the three token classes listed. SaveWorksheetElement
        /// uses this to send such rules to the extension list. A null formula gives false.
        /// </summary>
        private bool Has3dReferences(Formula formula)
        {
            if (formula == null)
                return false;

            foreach (var token in formula.PostfixTokenList)
            {
                switch (token.Token)
                {
                    case Tokens.Token.NameXR:
                    case Tokens.Token.Ref3dR:
                    case Tokens.Token.Area3DR:
                    case Tokens.Token.RefErr3dR:
                    case Tokens.Token.AreaErr3dR:
                    case Tokens.Token.NameXV:
                    case Tokens.Token.Ref3dV:
                    case Tokens.Token.Area3DV:
                    case Tokens.Token.RefErr3dV:
                    case Tokens.Token.AreaErr3dV:
                    case Tokens.Token.NameXA:
                    case Tokens.Token.Ref3dA:
                    case Tokens.Token.Area3DA:
                    case Tokens.Token.RefErr3dA:
                    case Tokens.Token.AreaErr3dA:
                        return true;
                }
            }

            return false;
        }

        #endregion // Has3dReferences

        #region LoadBrkElement

        /// <summary>
        /// Reads one brk element into a page break. It needs PrintOptions and a break collection on
        /// the context stack; these come from worksheet or customSheetView and from rowBreaks or
        /// colBreaks. Without them it does nothing.
        /// </summary>
        private static void LoadBrkElement(XmlPartManagerBase partManager)
        {
            var printOptions = partManager.ContextStack.Get<PrintOptions>();
            if (printOptions == null)
                return;

            var hPageBreaks = partManager.ContextStack.Get<HorizontalPageBreakCollection>();
            var vPageBreaks = partManager.ContextStack.Get<VerticalPageBreakCollection>();
            if (hPageBreaks == null && vPageBreaks == null)
                return;

            uint id, min, max;
            bool manual, pivot;
            SpreadsheetMLMain.ReadBrkElement(partManager, out id, out min, out max, out manual, out pivot);

            var wbInfo = GetExcelDocumentManager(partManager).Workbook;

            // we will not have both types of page breaks, so this flags us to know which kind we have
            bool isVert = (vPageBreaks != null);
            // A 0 min or max means the bound is not set, and a max equal to the last index in the
            // break's direction also means no maximum. Example: a vertical break whose max is
            // MaxRowCount - 1 gets a null Max.
            int? realMin = (min == 0) ? (int?)null : (int)min;
            int? realMax = (max == 0) ? (int?)null : (int)max;
            // the maximum index stored for a break means there is no maximum
            if (max != 0)
            {
                if (isVert && max == wbInfo.MaxRowCount - 1)
                    realMax = null;
                else if (!isVert && max == wbInfo.MaxColumnCountInternal - 1)
                    realMax = null;
            }
            // The kind of break is taken from which collection is on the stack, so the element
            // name is not needed.
            PageBreak pb = isVert ? new VerticalPageBreak((int)id, realMin, realMax) : (PageBreak)new HorizontalPageBreak((int)id, realMin, realMax);

            pb.ManuallyCreated = manual;
            pb.CreatedByPivotTable = pivot;
            // Links the break to the print area that matches its id and range.
            pb.PrintArea = printOptions.PrintAreas.GetPrintArea(pb.Id, pb.Min, pb.Max, isVert);

            if (isVert)
                vPageBreaks.Add((VerticalPageBreak)pb);
            else
                hPageBreaks.Add((HorizontalPageBreak)pb);
        }

        #endregion // LoadBrkElement

        #region LoadCElement

        /// <summary>
        /// Determines the cell's column, applies its style and pushes its cell type for
        /// LoadVElement. With no r attribute, the column is the one after the last loaded cell in
        /// the row; for example, after column index 2 the next cell is column 3.
        /// </summary>
        private static void LoadCElement(XmlPartManagerBase partManager)
        {
            var currentRow = partManager.ContextStack.Get<WorksheetRow>();
            if (currentRow == null)
                return;

            string reference;
            uint styleIndex;
            OfficeOpenXmlExcel.ST_CellType cellType;
            uint cm, vm;
            bool ph;

            SpreadsheetMLMain.ReadCElement(partManager, out reference, out styleIndex, out cellType, out cm, out vm, out ph);

            var thisAsPartManager = (ObjectModelWorksheetPartManager)partManager;
            var excelDM = GetExcelDocumentManager(partManager);

            if (reference != null)
            {
                int rowIndex;
                Utilities.ParseA1CellAddress(reference, WorkbookFormat.Excel2007, System.Globalization.CultureInfo.InvariantCulture, out thisAsPartManager._currentColumnIndex, out rowIndex);
                // Keeping LastLoadedIndex in step lets a following cell without a reference
                // continue from here.
                currentRow.Cells.LastLoadedIndex = thisAsPartManager._currentColumnIndex;
            }
            else
            {
                thisAsPartManager._currentColumnIndex = (short)(++currentRow.Cells.LastLoadedIndex);
            }

            WorksheetCellFormatData cellFormatData;

            // A style index beyond the loaded cellXfs falls back to the workbook's default cell
            // format instead of failing.
            if (styleIndex < excelDM.LoadManager.CellXfs.Count)
                cellFormatData = excelDM.LoadManager.CellXfs[(int)styleIndex].FormatDataObject;
            else
                cellFormatData = excelDM.Workbook.CellFormats.DefaultElement;

            currentRow.SetCellFormatWhileLoading(thisAsPartManager._currentColumnIndex, cellFormatData);
            // The cell type is boxed through KnownBoxes. LoadVElement reads it back from the stack
            // as a nullable ST_CellType.
            partManager.ContextStack.Push(KnownBoxes.Get(cellType));
        }

        #endregion // LoadCElement

        #region LoadColBreaksElement

        /// <summary>
        /// Pushes the vertical break collection, so the brk elements inside are created as vertical
        /// breaks. It needs PrintOptions on the stack.
        /// </summary>
        private static void LoadColBreaksElement(XmlPartManagerBase partManager)
        {
            var printOptions = partManager.ContextStack.Get<PrintOptions>();
            if (printOptions == null)
                return;

            uint count, manualBreakCount;

            SpreadsheetMLMain.ReadColBreaksElement(partManager, out count, out manualBreakCount);

            partManager.ContextStack.Push(printOptions.VerticalPageBreaks);
        }

        #endregion // LoadColBreaksElement

        #region LoadColElement

        /// <summary>
        /// The static callbacks receive the base part manager, so they cast to this type to reach
        /// instance state. The same wrapper pattern repeats for the other instance loaders.
        /// </summary>
        private static void LoadColElement(XmlPartManagerBase partManager)
        {
            ((ObjectModelWorksheetPartManager)partManager).LoadColElement();
		}

        /// <summary>
        /// Turns a col element into a column block on the worksheet. A block that matches the sheet
        /// defaults and has no non-default style is not stored, because saving only has to
        /// reproduce the differences.
        /// </summary>
        private void LoadColElement()
        {
            uint first, last;
            double? width;
            uint styleIndex;
            bool hidden, bestFit, customWidth, collapsed;
            byte outlineLevel;
            bool thickTop;

            SpreadsheetMLMain.ReadColElement(
                this,
                out first,
                out last,
                out width,
                out styleIndex,
                out hidden,
                out bestFit,
                out customWidth,
                out collapsed,
                out outlineLevel,
                out thickTop);

            var excelDM = GetExcelDocumentManager(this);

            // first and last in the xml are 1-based, but we will convert to 0-based
            var wb = excelDM.Workbook;
            // Widths are held in 256ths of a character. With no width attribute the block gets the
            // sheet default, so the width alone does not make it worth storing.
            int defaultWidth = _worksheet.DefaultColumnWidth;
            if (width.HasValue)
            {
                // Example: a width of 8.43 gives 2158.08, which rounds to 2158.
                defaultWidth = (int)MathUtilities.MidpointRoundingAwayFromZero(width.Value * 256);

                // Character padding is treated differently depending upon whether a column is explicitly
                // sized or not, so the default column width is needed right below. We are just loading so
                // there is no prior value to worry about.
                if (last == 16384 && _worksheet.DefaultColumnWidth == 0)
                    _worksheet.DefaultColumnWidth = defaultWidth;
            }

            // if our width is different than the worksheets default or we have a style applied
            // we'll keep track of this column block or else we'll see no need to save it out later
            bool needsCachedData = false;

            // An explicit custom width is kept even if it equals the default.
            if (customWidth)
            {
                needsCachedData = true;
            }
            else if (defaultWidth != _worksheet.DefaultColumnWidth)
            {
                needsCachedData = true;
            }
            if (hidden)
            {
                needsCachedData = true;
            }
			if (outlineLevel != 0)
			{
				needsCachedData = true;
			}

			// track our cell format (if we have one)
            WorksheetCellFormatData cellFormat = null;
            if (styleIndex < excelDM.LoadManager.CellXfs.Count)
            {
                var cellXf = excelDM.LoadManager.CellXfs[(int)styleIndex].FormatDataObject;
                // Only consider the column not being the default style if it has some sort of formatting applied.
                if (!cellXf.EqualsInternal(wb.CellFormats.DefaultElement))
                {
                    cellFormat = cellXf;
                    needsCachedData = true;
                }
            }
            if (!needsCachedData)
                return;

            // The XML indexes are 1-based; for example, first = 1 and last = 3 give columns 0 to
            // 2.
            _worksheet.OnColumnBlockLoaded(
                (short)(first - 1), (short)(last - 1),
                defaultWidth,
                hidden,
                outlineLevel,
                cellFormat,
                thickTop);
        }

        #endregion // LoadColElement

        #region LoadColsElement

        private static void LoadColsElement(XmlPartManagerBase partManager)
        {
        }

        #endregion // LoadColsElement

        #region LoadControlElement

        /// <summary>
        /// Finds the round-trip data behind the control's relationship, marks it consumed and
        /// attaches it to the UnknownShape with the same shape id, creating and registering that
        /// shape if the legacy drawing has not yet done so. The shape is pushed on the context
        /// stack.
        /// </summary>
        private static void LoadControlElement(XmlPartManagerBase partManager)
        {
            // If we've written out a control element we have to at least read the followup relationship.
            uint shapeId;
            string relId, name;
            SpreadsheetMLMain.ReadControlElement(partManager, out shapeId, out relId, out name);

            var excelDM = GetExcelDocumentManager(partManager);

            var data = excelDM.GetRelationshipDataFromActivePart(relId) as Infragistics.Documents.Core.RoundTripControlData;

            // if we have obtained a control we need to make sure that another instance of the shape won't
            // use the control
            if (data != null)
            {
                // Data that is already consumed ends the callback before any shape is touched or
                // pushed.
                if (data.HasBeenConsumed)
                    return; // don't do anything

                // mark it as being consumed so that if the instance is referenced again we don't 
                // take it which means the newly created control will lose its own data
                data.HasBeenConsumed = true;
            }
            UnknownShape shape;

            // LoadLegacyDrawingElement registers its shapes in the same dictionary, so a shape and
            // its control meet whichever element is read first.
            if (!excelDM.LoadManager.LoadedLegacyShapesByShapeId.TryGetValue(shapeId, out shape))
            {
                shape = new UnknownShape();
                shape.ShapeId = shapeId;

                excelDM.LoadManager.LoadedLegacyShapesByShapeId.Add(shapeId, shape);
            }

            shape.ControlData2007 = data;
            partManager.ContextStack.Push(shape);
        }

        #endregion // LoadControlElement

        #region LoadControlPrElement

        private static void LoadControlPrElement(XmlPartManagerBase partManager)
        {
            bool autoFill, autoLine, autoPict, defaultSize, disabled, locked, print, recalcAlways, uiObject;
            string linkedCell, listFillRange, macro, pict, drawHatch, objectType;

            SpreadsheetMLMain.ReadControlPrElement(
                partManager,
                out autoFill,
                out autoLine,
                out autoPict,
                out defaultSize,
                out disabled,
                out locked,
                out print,
                out recalcAlways,
                out uiObject,
                out linkedCell,
                out listFillRange,
                out macro,
                out pict,
                out drawHatch,
                out objectType);
        }

        #endregion // LoadControlPrElement

        #region LoadControlsElement

        private static void LoadControlsElement(XmlPartManagerBase partManager)
        {
        }

        #endregion // LoadControlsElement

        #region LoadCT_FormulaElement

        private delegate void ReadCT_FormulaElementCallback(XmlPartManagerBase partManager, out string value);

        /// <summary>
        /// Parses a formula text with A1 references and the workbook's format, after the same
        /// preprocessing used for cell formulas. It passes the result, cast to SingleTargetFormula,
        /// and the origin cell's reference text in the worksheet's reference mode to setFormula.
        /// Conditional formats and data validations both use it.
        /// </summary>
        private static void LoadCT_FormulaElement(XmlPartManagerBase partManager, WorksheetCell originCell, string value, FormulaType formulaType, Action<SingleTargetFormula, string> setFormula)
        {
            var excelDM = GetExcelDocumentManager(partManager);
            var wb = excelDM.Workbook;
            WorkbookLoadManagerExcel2007.PreprocessLoadedFormula(ref value);

            var formula = Formula.Parse(value, CellReferenceMode.A1, formulaType, wb.CurrentFormat, System.Globalization.CultureInfo.InvariantCulture, excelDM.LoadManager.OrderedExternalReferences);

            setFormula((SingleTargetFormula)formula, originCell.ToString(originCell.Worksheet.CellReferenceMode, false));
		}

		#endregion // LoadCT_FormulaElement

		#region LoadCustomSheetViewElement

		private static void LoadCustomSheetViewElement(XmlPartManagerBase partManager)
        {
            ((ObjectModelWorksheetPartManager)partManager).LoadCustomSheetViewElement();
        }

        /// <summary>
        /// Loads one customSheetView into the workbook's CustomView with the same GUID. That view
        /// has to exist already; an unknown GUID is skipped. The view's print and display options
        /// are pushed so that the pane, selection and print children of this element load into the
        /// view rather than into the sheet.
        /// </summary>
        private void LoadCustomSheetViewElement()
        {
            OfficeOpenXmlExcel.ST_Guid guidAsString;
            uint scale;
            uint colorIndex;
            bool showPageBreaks,
                showFormulas,
                showGridlines,
                showRowCol,
                outlineSymbols,
                zeroValue,
                fitToPage,
                printArea,
                filter;
            bool showAutoFilter,
                hiddenRows,
                hiddenColumns;
            OfficeOpenXmlExcel.ST_SheetState state;
            bool filterUnique;
            OfficeOpenXmlExcel.ST_SheetViewType viewStyle;
            bool showRuler;
            string topLeftCell;
            SpreadsheetMLMain.ReadCustomSheetViewElement(this,
                out guidAsString,
                out scale,
                out colorIndex,
                out showPageBreaks,
                out showFormulas,
                out showGridlines,
                out showRowCol,
                out outlineSymbols,
                out zeroValue,
                out fitToPage,
                out printArea,
                out filter,
                out showAutoFilter,
                out hiddenRows,
                out hiddenColumns,
                out state,
                out filterUnique,
                out viewStyle,
                out showRuler,
                out topLeftCell);

            var excelDM = this.ExcelDocumentManager;
            var wb = excelDM.Workbook;
            var views = wb.CustomViews;
            // The GUID is converted from its XML form to look up the view.
            var view = views[(Guid)guidAsString];
            if (view == null)
                return;

            // if we are printed out then by definition we should have display options as well so we'll need
            // to get them even if otherwise we wouldn't need them - just an anomaly of the output
            var po = view.GetPrintOptions(this._worksheet, true);
            if (po != null)
                this.ContextStack.Push(po);

            // these don't have to be present because if we don't create a special view for this sheet 
            // then we just use the shared one
            var display = view.GetDisplayOptions(this._worksheet, true);
            if (display == null)
                return;

            // the new options copy the worksheet's, whose panes and selection are not the view's
            display.Reset();
            this.ContextStack.Push(display);

            // now consume all of the display related info since that information cannot be obtained
            // from the worksheet object itself
            display.MagnificationInCurrentView = (int)scale;

            // by default we'll get that it is automatic; if we encounter something else we'll change over
            if (colorIndex != 64)
                display.UseAutomaticGridlineColor = false;

            // The index is stored even when it is 64, so the two properties stay consistent.
            display.GridlineColorIndex = (int)colorIndex;
            display.ShowFormulasInCells = showFormulas;
            display.ShowGridlines = showGridlines;
            display.ShowRowAndColumnHeaders = showRowCol;
            display.ShowOutlineSymbols = outlineSymbols;
            display.ShowZeroValues = zeroValue;
            display.Visibility = Utilities.ToWorksheetVisibility(state);
            display.View = Utilities.ToWorksheetView(viewStyle);
            display.ShowRulerInPageLayoutView = showRuler;

            // the topleftCell will not come back if, for example, no frozen/unfrozen panes exist or if
            // a selection does not exist and so on
            if (topLeftCell != null)
            {
                short col;
                int row;

                // bad data?
                if (!Utilities.ParseA1CellAddress(topLeftCell, WorkbookFormat.Excel2007, System.Globalization.CultureInfo.InvariantCulture, out col, out row))
                    return;

                var unfrozen = display.UnfrozenPaneSettings;
                unfrozen.FirstRowInTopPane = row;
                unfrozen.FirstColumnInLeftPane = col;
            }
        }

        #endregion // LoadCustomSheetViewElement

        #region LoadCustomSheetViewsElement

        private static void LoadCustomSheetViewsElement(XmlPartManagerBase partManager)
        {
        }

        #endregion // LoadCustomSheetViewsElement

        #region LoadDataValidationElement

        private static void LoadDataValidationElement(XmlPartManagerBase partManager)
        {
            ((ObjectModelWorksheetPartManager)partManager).LoadDataValidationElement();
        }

        /// <summary>
        /// Builds a rule from the validation type and operator and pushes it in a DVInfo. The
        /// main-namespace element carries sqref as an attribute; the 2009 form gets it later from a
        /// child element. An invalid type or operator returns without pushing a DVInfo for this
        /// element.
        /// </summary>
        private void LoadDataValidationElement()
        {
            var dvInfo = new DVInfo();
            OfficeOpenXmlExcel.ST_DataValidationType type;
            OfficeOpenXmlExcel.ST_DataValidationErrorStyle errorStyle;
            OfficeOpenXmlExcel.ST_DataValidationImeMode imeMode;
            OfficeOpenXmlExcel.ST_DataValidationOperator operatorType;
            bool allowBlank, dropdown, showInputMessage, showErrorMessage;
            string errorTitle, error, title, prompt;

            if (base.XmlReadManager.CurrentElementName.GetStrictQualifiedName(base.DocumentManager) == "http://schemas.microsoft.com/office/spreadsheetml/2009/9/main/dataValidation")
            {
                SpreadsheetML2009Main.ReadDataValidationElement(this,
                                              out type,
                                              out errorStyle,
                                              out imeMode,
                                              out operatorType,
                                              out allowBlank,
                                              out dropdown,
                                              out showInputMessage,
                                              out showErrorMessage,
                                              out errorTitle,
                                              out error,
                                              out title,
                                              out prompt);
            }
            else
            {
                SpreadsheetMLMain.ReadDataValidationElement(this,
                                                          out dvInfo.Sqref,
                                                          out type,
                                                          out errorStyle,
                                                          out imeMode,
                                                          out operatorType,
                                                          out allowBlank,
                                                          out dropdown,
                                                          out showInputMessage,
                                                          out showErrorMessage,
                                                          out errorTitle,
                                                          out error,
                                                          out title,
                                                          out prompt);
            }
            // Every path through the switch either assigns the rule or returns.
            DataValidationRule rule;

            #region Setting up the rules based on the type

            switch (type)
            {
                default:
                    // This is an invalid type, so let's forget about this.
                    return;

                #region Any Value

                case OfficeOpenXmlExcel.ST_DataValidationType.none:
                    rule = new AnyValueDataValidationRule();
                    break;

                #endregion // Any Value

                #region List

                case OfficeOpenXmlExcel.ST_DataValidationType.list:
                    ListDataValidationRule listRule = new ListDataValidationRule();
                    // The XML flag is the inverse of ShowDropdown. SaveDataValidationElement
                    // inverts it back, so the setting survives a round trip.
                    listRule.ShowDropdown = !dropdown;
                    rule = listRule;
                    break;

                #endregion // List

                #region Custom

                case OfficeOpenXmlExcel.ST_DataValidationType.custom:
                    rule = new CustomDataValidationRule();
                    break;

                #endregion // Custom

                #region Constraints

                case OfficeOpenXmlExcel.ST_DataValidationType.date:
                case OfficeOpenXmlExcel.ST_DataValidationType.decimal__:
                case OfficeOpenXmlExcel.ST_DataValidationType.textLength:
                case OfficeOpenXmlExcel.ST_DataValidationType.time:
                case OfficeOpenXmlExcel.ST_DataValidationType.whole:
                    // Constraint types need an operator: between and notBetween make a
                    // two-constraint rule, and the six comparisons make a one-constraint rule.
                    switch (operatorType)
                    {
                        // Any other operator is invalid, so let's forget about this.
                        default:
                            return;

                        #region 2 Constraints - between or not between

                        case OfficeOpenXmlExcel.ST_DataValidationOperator.between:
                        case OfficeOpenXmlExcel.ST_DataValidationOperator.notBetween:
                            TwoConstraintDataValidationRule customDataRule = new TwoConstraintDataValidationRule
                                ((TwoConstraintDataValidationOperator)Utilities.ToDataValidationOperatorType(operatorType),
                                (DataValidationCriteria)Utilities.ToDataValidationType(type));
                            rule = customDataRule;
                            break;

                        #endregion // 2 Constraints - between or not between

                        #region 1 Constraints

                        case OfficeOpenXmlExcel.ST_DataValidationOperator.equal:
                        case OfficeOpenXmlExcel.ST_DataValidationOperator.notEqual:
                        case OfficeOpenXmlExcel.ST_DataValidationOperator.lessThan:
                        case OfficeOpenXmlExcel.ST_DataValidationOperator.lessThanOrEqual:
                        case OfficeOpenXmlExcel.ST_DataValidationOperator.greaterThan:
                        case OfficeOpenXmlExcel.ST_DataValidationOperator.greaterThanOrEqual:
                            OneConstraintDataValidationRule oneConstraintDataRule = new OneConstraintDataValidationRule
                                ((OneConstraintDataValidationOperator)Utilities.ToDataValidationOperatorType(operatorType),
                                (DataValidationCriteria)Utilities.ToDataValidationType(type));
                            rule = oneConstraintDataRule;
                            break;

                            #endregion // 1 Constraints
                    }
                    break;

                #endregion // Constraints
            }

            #endregion // Setting up the rules based on the type

            // The texts were escaped on save, so the newline tokens are turned back into "\n".
            error = DataValidationUnescapeDescription(error);
            prompt = DataValidationUnescapeDescription(prompt);
            
            rule.AllowNullInternal = allowBlank;
            rule.ErrorStyle = Utilities.ToDataValidationErrorStyle(errorStyle);
            rule.ShowInputMessage = showInputMessage;
            rule.ShowErrorMessageForInvalidValue = showErrorMessage;
            rule.InputMessageTitle = title;
            rule.InputMessageDescription = prompt;
            rule.ErrorMessageTitle = errorTitle;
            rule.ErrorMessageDescription = error;

            // Formulas are not parsed yet; their origin cell depends on the sqref, which the
            // extension form supplies only in a later child element.
            dvInfo.Rule = rule;
            this.ContextStack.Push(dvInfo);
        }

        #endregion // LoadDataValidationElement

        #region LoadDataValidationEndElement

        private static void LoadDataValidationEndElement(XmlPartManagerBase partManager)
        {
            ((ObjectModelWorksheetPartManager)partManager).LoadDataValidationEndElement();
        }

        /// <summary>
        /// Runs when dataValidation closes, after every formula and sqref child. It adds the rule
        /// to the sheet for its ranges and then parses the formulas relative to an origin cell: the
        /// top-left cell when there is exactly one region and no space in sqref, otherwise A1.
        /// Example: "B2:B10" uses B2, while "B2 D4" uses A1. SaveCT_Formula1Element picks its
        /// origin the same way.
        /// </summary>
        private void LoadDataValidationEndElement()
        {
            var dvInfo = this.ContextStack.Get<DVInfo>();
            // A missing range or rule means nothing can be attached, so the element is dropped.
            if (dvInfo == null || dvInfo.Sqref == null || dvInfo.Rule == null)
                return;

            var references = new WorksheetReferenceCollection(this._worksheet);
            references.Add(dvInfo.Sqref, CellReferenceMode.A1);
            this._worksheet.DataValidationRules.AddInternal(dvInfo.Rule, references);

            WorksheetCell originCell;
            if (references.Regions.Count == 1 && dvInfo.Sqref.IndexOf(' ') < 0)
                originCell = references.TopLeftCell;
            else
                originCell = this._worksheet.GetCell("A1", CellReferenceMode.A1);

            // The rule's own FormulaType is used, and the rule's setter receives the parsed
            // formula together with the origin text.
            if (dvInfo.Formula1 != null)
                LoadCT_FormulaElement(this, originCell,
                    dvInfo.Formula1, dvInfo.Rule.FormulaType, dvInfo.Rule.SetFormula1);

            if (dvInfo.Formula2 != null)
                LoadCT_FormulaElement(this, originCell,
                    dvInfo.Formula2, dvInfo.Rule.FormulaType, dvInfo.Rule.SetFormula2);
        }

        #endregion // LoadDataValidationEndElement

        #region LoadDataValidationsElement

        private static void LoadDataValidationsElement(XmlPartManagerBase partManager)
        {
            bool disablePrompts;
            uint? xWindow, yWindow, count;

            // Both forms are read so that each reader consumes the attributes of its own
            // namespace.
            if (partManager.XmlReadManager.CurrentElementName.GetStrictQualifiedName(partManager.DocumentManager) == "http://schemas.microsoft.com/office/spreadsheetml/2009/9/main/dataValidations")
            {
                SpreadsheetML2009Main.ReadDataValidationsElement(partManager,
                                               out disablePrompts,
                                               out xWindow,
                                               out yWindow,
                                               out count);
            }
            else
            {
                SpreadsheetMLMain.ReadDataValidationsElement(partManager,
                                                          out disablePrompts,
                                                          out xWindow,
                                                          out yWindow,
                                                          out count);
            }
        }

        #endregion // LoadDataValidationsElement

        #region LoadDimensionElement

        private static void LoadDimensionElement(XmlPartManagerBase partManager)
        {
            string refString;

            SpreadsheetMLMain.ReadDimensionElement(partManager, out refString);
        }

        #endregion // LoadDimensionElement

        #region LoadDrawingElement

        private static void LoadDrawingElement(XmlPartManagerBase partManager)
        {
            ((ObjectModelWorksheetPartManager)partManager).LoadDrawingElement();
        }

        /// <summary>
        /// Shapes in drawing parts have already been loaded and grouped by drawing part path. This
        /// attaches the group for the referenced part to this worksheet; if there is no group,
        /// nothing happens.
        /// </summary>
        private void LoadDrawingElement()
        {
            string id;
            SpreadsheetMLMain.ReadDrawingElement(this, out id);

            var excelDM = this.ExcelDocumentManager;
            var loadMgr = excelDM.LoadManager;
            var rel = excelDM.GetRelationshipFromActivePart(id);
            // The target path is the key under which the load manager grouped the root-level
            // shapes.
            var partPath = PackageUtilities.GetTargetPartPath(rel).OriginalString;

            List<WorksheetShape> shapes;
            if (loadMgr.RootLevelShapesByDrawingPartName.TryGetValue(partPath, out shapes))
            {
                foreach (var s in shapes)
                    loadMgr.AttachRootLevelShapeToWorksheet(this._worksheet, s);
            }
        }

        #endregion // LoadDrawingElement

        #region LoadExtElement

        private static void LoadExtElement(XmlPartManagerBase partManager)
        {
            string uri;
            SpreadsheetMLMain.ReadExtElement(partManager, out uri);
        }

        #endregion // LoadExtElement

        #region LoadExtLstElement

        private static void LoadExtLstElement(XmlPartManagerBase partManager)
        {
        }

        #endregion // LoadExtLstElement

        #region LoadFElement

        /// <summary>
        /// Applies an f element to the current cell according to its type: shared, normal, array or
        /// data table. r1 and r2 are parsed into input cells and ref into a region before the
        /// switch; addresses that cannot be parsed leave them null.
        /// </summary>
        private static void LoadFElement(XmlPartManagerBase partManager)
        {
            var thisAsPartManager = (ObjectModelWorksheetPartManager)partManager;
            var currentRow = partManager.ContextStack.Get<WorksheetRow>();
            if (currentRow == null)
                return;

            // The type is passed by ref, so it starts at the enum default and the reader
            // overwrites it only if the attribute is present.
            OfficeOpenXmlExcel.ST_CellFormulaType type = default(OfficeOpenXmlExcel.ST_CellFormulaType);
            bool aca;
            string reference;
            bool dt2d, dtr, del1, del2;
            string r1, r2, value;
            bool ca;
            uint? si;
            bool bx;

            SpreadsheetMLMain.ReadFElement(partManager,
                                     ref type,
                                     out aca,
                                     out reference,
                                     out dt2d,
                                     out dtr,
                                     out del1,
                                     out del2,
                                     out r1,
                                     out r2,
                                     out ca,
                                     out si,
                                     out bx,
                                     out value);

            var worksheet = currentRow.Worksheet;
            var excelDM = GetExcelDocumentManager(partManager);
            var wb = excelDM.Workbook;

            WorksheetCell inputCell1 = null;
            WorksheetCell inputCell2 = null;

            if (r1 != null)
            {
                short columnIndex;
                int rowIndex;
                if (Utilities.ParseA1CellAddress(r1, WorkbookFormat.Excel2007, System.Globalization.CultureInfo.InvariantCulture, out columnIndex, out rowIndex))
                    inputCell1 = worksheet.Rows[rowIndex].Cells[columnIndex];
            }

            if (r2 != null)
            {
                short columnIndex;
                int rowIndex;
                if (Utilities.ParseA1CellAddress(r2, WorkbookFormat.Excel2007, System.Globalization.CultureInfo.InvariantCulture, out columnIndex, out rowIndex))
                    inputCell2 = worksheet.Rows[rowIndex].Cells[columnIndex];
            }

            var referenceRegion = reference == null ? null : Utilities.ParseA1RegionAddress(reference, worksheet, System.Globalization.CultureInfo.InvariantCulture);
            // Preprocessing runs before every parse below, so shared, normal and array texts are
            // all treated the same way.
            WorkbookLoadManagerExcel2007.PreprocessLoadedFormula(ref value);

            switch (type)
            {
                case OfficeOpenXmlExcel.ST_CellFormulaType.shared:
                    if (value != null)
                    {
                        // For the cell that carries a shared group's text, the formula is first
                        // parsed as a SharedFormula at this cell and any error is thrown. It is
                        // then parsed as a normal formula, converted to shared form relative to
                        // this cell and applied to the region named in ref.
                        var formula = Infragistics.Documents.Excel.FormulaUtilities.FormulaParser.ParseFormula(value, CellReferenceMode.A1, FormulaType.SharedFormula, wb.CurrentFormat, System.Globalization.CultureInfo.InvariantCulture, excelDM.LoadManager.OrderedExternalReferences,
                                                                                                                currentRow.Index, thisAsPartManager._currentColumnIndex, out var ex);

                        if (ex != null)
                            throw ex;

                        formula = Formula.Parse(value, CellReferenceMode.A1, FormulaType.Formula, wb.CurrentFormat, System.Globalization.CultureInfo.InvariantCulture, excelDM.LoadManager.OrderedExternalReferences);
                        formula = formula.ToSharedFormula(currentRow.Index, thisAsPartManager._currentColumnIndex, wb.CurrentFormat);
                        // ca marks the formula for recalculation on load; it is set only when
                        // true.
                        if (ca)
                            formula.IsDirtyOnLoad = ca;
                        worksheet.OnSharedFormulaApplied(formula, worksheet.GetRegion(reference, CellReferenceMode.A1));
                        formula.ApplyTo(currentRow, thisAsPartManager._currentColumnIndex);

                        // when later we encounter a cell which references the shared formula by its index this is where we will retrieve it
                        if (si.HasValue)
                            thisAsPartManager._sharedFormulas.Add((int)si.Value, currentRow.GetCellFormulaInternal(thisAsPartManager._currentColumnIndex));
                    }
                    else if (si.HasValue)
                    {
                        // A cell that carries only si gets the master formula applied relative to
                        // the master's owning cell. An unknown index is ignored.
                        Formula sharedFormula;
                        if (thisAsPartManager._sharedFormulas.TryGetValue((int)si.Value, out sharedFormula))
                            sharedFormula.ApplyTo(sharedFormula.OwningCellRow, sharedFormula.OwningCellColumnIndex,
                                currentRow, thisAsPartManager._currentColumnIndex);
                    }
                    break;

                case OfficeOpenXmlExcel.ST_CellFormulaType.normal:
                    if (value != null)
                    {
                        var formulaType = FormulaType.Formula;
                        var context = Infragistics.Documents.Excel.FormulaUtilities.FormulaParser.CreateFormulaContext(excelDM.Workbook, worksheet, currentRow, thisAsPartManager._currentColumnIndex, System.Globalization.CultureInfo.InvariantCulture, CellReferenceMode.A1, formulaType);
                        Formula formula;

                        // A cached text yields a clone, so each cell owns its own formula
                        // instance. Otherwise the text is parsed with this cell as context and
                        // cached, and the indexer keeps the latest parse for that text.
                        if (excelDM.LoadManager.IsDuplicateFormulaParsingOptimized
                            && thisAsPartManager._parsedNormalFormulas.TryGetValue(value, out formula))
                        {
                            formula = formula.Clone();
                        }
                        else
                        {
                            formula = Formula.Parse(value, formulaType, context, excelDM.LoadManager.OrderedExternalReferences);
                            thisAsPartManager._parsedNormalFormulas[value] = formula;
                        }

                        if (ca)
                            formula.IsDirtyOnLoad = ca;

                        formula.ApplyTo(currentRow, thisAsPartManager._currentColumnIndex);
                    }

                    break;

                case OfficeOpenXmlExcel.ST_CellFormulaType.array:
                    if (value != null)
                    {
                        // Array formulas are parsed without cell context and applied to the whole
                        // ref region at once.
                        var formula = Formula.Parse(value, CellReferenceMode.A1, FormulaType.ArrayFormula, excelDM.Workbook.CurrentFormat, System.Globalization.CultureInfo.InvariantCulture, excelDM.LoadManager.OrderedExternalReferences);

                        if (ca)
                            formula.IsDirtyOnLoad = ca;

                        if (referenceRegion != null)
                            formula.ApplyTo(referenceRegion);
                    }
                    break;

                case OfficeOpenXmlExcel.ST_CellFormulaType.dataTable:
                    if (referenceRegion != null)
                    {
                        // ref lists the interior cells, so the table region is widened by one row
                        // above and one column to the left to take in the input values. Example:
                        // ref B2:D5 gives a table over A1:D5.
                        referenceRegion = worksheet.GetCachedRegion(referenceRegion.FirstRow - 1, referenceRegion.FirstColumn - 1, referenceRegion.LastRow, referenceRegion.LastColumn);

                        WorksheetCell rowInputCell = null, columnInputCell = null;
                        // In a two-dimensional table r1 is the row input cell and r2 the column
                        // input cell; otherwise dtr decides whether r1 is the row or the column
                        // input. SaveFElement writes them in the same arrangement.
                        if (dt2d)
                        {
                            rowInputCell = inputCell1;
                            columnInputCell = inputCell2;
                        }
                        else if (dtr)
                            rowInputCell = inputCell1;
                        else
                            columnInputCell = inputCell1;

                        worksheet.DataTables.Add(referenceRegion, columnInputCell, rowInputCell);
                    }

                    break;
            }
        }

        #endregion // LoadFElement

        #region LoadFElement_XM

        /// <summary>
        /// Stores the text of an extension f element into the formula slot that the last formula1
        /// or formula2 wrapper selected. It needs a DVInfo on the stack.
        /// </summary>
        private static void LoadFElement_XM(XmlPartManagerBase partManager)
        {
            var dvInfo = partManager.ContextStack.Get<DVInfo>();
            if (dvInfo == null)
                return;

            string value;
            Excel2006Main.ReadFElement(partManager, out value);

            // The flag starts false, so an f element seen before any wrapper goes to Formula2.
            if (dvInfo.Formula1IsActive)
                dvInfo.Formula1 = value;
            else
                dvInfo.Formula2 = value;
        }

        #endregion // LoadFElement_XM

        #region LoadFormula1Element

        /// <summary>
        /// Main-namespace formula1 holds its text directly, so it is read straight into the DVInfo.
        /// </summary>
        private static void LoadFormula1Element(XmlPartManagerBase partManager)
        {
            var dvInfo = partManager.ContextStack.Get<DVInfo>();
            if (dvInfo == null)
                return;

            SpreadsheetMLMain.ReadFormula1Element(partManager, out dvInfo.Formula1);
        }

        #endregion // LoadFormula1Element

        #region LoadFormula1_ExtElement

        /// <summary>
        /// Only marks that the next extension f element belongs to Formula1.
        /// </summary>
        private static void LoadFormula1_ExtElement(XmlPartManagerBase partManager)
        {
            var dvInfo = partManager.ContextStack.Get<DVInfo>();
            if (dvInfo == null)
                return;

            // LoadFElement_XM reads this flag to route the text.
            dvInfo.Formula1IsActive = true;
        }

        #endregion // LoadFormula1_ExtElement

        #region LoadFormula2Element

        /// <summary>
        /// Main-namespace formula2 holds its text directly.
        /// </summary>
        private static void LoadFormula2Element(XmlPartManagerBase partManager)
        {
            var dvInfo = partManager.ContextStack.Get<DVInfo>();
            if (dvInfo == null)
                return;

            SpreadsheetMLMain.ReadFormula2Element(partManager, out dvInfo.Formula2);
        }

        #endregion // LoadFormula2Element

        #region LoadFormula2_ExtElement

        /// <summary>
        /// Only marks that the next extension f element belongs to Formula2.
        /// </summary>
        private static void LoadFormula2_ExtElement(XmlPartManagerBase partManager)
        {
            var dvInfo = partManager.ContextStack.Get<DVInfo>();
            if (dvInfo == null)
                return;

            dvInfo.Formula1IsActive = false;
        }

        #endregion // LoadFormula2_ExtElement

        #region LoadHeaderFooterElement

        /// <summary>
        /// Copies the header and footer alignment and scaling flags to the PrintOptions on the
        /// stack, which belong to either the sheet or a custom view.
        /// </summary>
        private static void LoadHeaderFooterElement(XmlPartManagerBase partManager)
        {
            var printOptions = partManager.ContextStack.Get<PrintOptions>();
            if (printOptions == null)
                return;

            bool differentOddEven, differentFirst, scaleWithDoc, alignWithMargins;
            SpreadsheetMLMain.ReadHeaderFooterElement(partManager, out differentOddEven, out differentFirst, out scaleWithDoc, out alignWithMargins);

            printOptions.AlignHeadersAndFootersWithMargins = alignWithMargins;
            printOptions.ScaleHeadersAndFootersWithDocument = scaleWithDoc;
        }

        #endregion // LoadHeaderFooterElement

        #region LoadHyperlinkElement

        private static void LoadHyperlinkElement(XmlPartManagerBase partManager)
        {
            ((ObjectModelWorksheetPartManager)partManager).LoadHyperlinkElement();
        }

        /// <summary>
        /// Creates a hyperlink over the referenced region from its relationship target, location,
        /// tooltip and display text.
        /// </summary>
        private void LoadHyperlinkElement()
        {
            string reference, id, location, tooltip, display;
            SpreadsheetMLMain.ReadHyperlinkElement(this, out reference, out id, out location, out tooltip, out display);

            var region = this._worksheet.GetRegion(reference, CellReferenceMode.A1);
           
            // Excel seems to forget to write out the hyperlink display value, so we need to do it by ourselves.
            if (display == null)
            {
                var tag = region.TopRow.GetCellValueRaw(region.FirstColumnInternal);
                if (WorksheetCellBlock.IsStringValue(tag))
                    display = tag.ToString();
            }

            string path = null;
            // The relationship data may be a Uri or a string. An absolute non-file URI is written
            // in escaped form, a file URI becomes its local path, and a relative URI is kept as
            // written. If ToString throws, OriginalString is used instead.
            if (id != null)
            {
                var tag = base.DocumentManager.GetRelationshipDataFromActivePart(id);
                var uri = tag as Uri;
                if (uri != null)
                {
                    if (uri.IsAbsoluteUri && uri.Scheme.ToLower() != "file")
                    {
                        try
                        {
                            path = Uri.EscapeUriString(uri.ToString());
                        }
                        catch
                        {
                            path = Uri.EscapeUriString(uri.OriginalString);
                        }
                    }
                    else if (uri.IsAbsoluteUri)
                        path = uri.LocalPath;
                    else
                    {
                        // We want to keep backslashes on local paths and for relative links
                        try
                        {
                            path = uri.ToString();
                        }
                        catch
                        {
                            path = uri.OriginalString;
                        }
                    }
                }
                else if (tag is string)
                    path = (string)tag;
            }
			
            // Target and location are combined into a single hyperlink target.
            var target = WorkbookLoadManager.CombineHyperlinkTargetAndLocation(this._worksheet.Workbook, path, location);
            var hyperlink = new WorksheetHyperlink(region, target, display, tooltip);
			// When the combined target is just the location string, the link is flagged as having
			// an invalid target location.
			hyperlink.IsInvalidTargetLocation =  location != null && target is string && location == (string)target;
            this._worksheet.Hyperlinks.Add(hyperlink);
        }

        #endregion // LoadHyperlinkElement

        #region LoadHyperlinksElement

        private static void LoadHyperlinksElement(XmlPartManagerBase partManager)
        {
        }

        #endregion // LoadHyperlinksElement

        #region LoadIsElement

        /// <summary>
        /// Starts an inline string. The shared rich-text callbacks fill the pushed element, and
        /// LoadIsEndElement stores it in the cell.
        /// </summary>
        private static void LoadIsElement(XmlPartManagerBase partManager)
        {
            partManager.ContextStack.Push(new FormattedStringElement());
        }

        #endregion // LoadIsElement

        #region LoadIsEndElement

        private static void LoadIsEndElement(XmlPartManagerBase partManager)
        {
            var currentRow = partManager.ContextStack.Get<WorksheetRow>();
            var fsElement = partManager.ContextStack.Get<FormattedStringElement>();

            if (currentRow == null || fsElement == null)
                return;

            var thisAsPartManager = (ObjectModelWorksheetPartManager)partManager;

            // Text without formatting runs is stored as a plain string rather than as a formatted
            // element.
            if (fsElement.HasFormatting)
                currentRow.SetCellValue(thisAsPartManager._currentColumnIndex, fsElement);
            else
                currentRow.SetCellValue(thisAsPartManager._currentColumnIndex, fsElement.UnformattedString);
        }

		#endregion // LoadIsEndElement

		#region LoadLegacyDrawingElement

		private static void LoadLegacyDrawingElement(XmlPartManagerBase partManager)
		{
            ((ObjectModelWorksheetPartManager)partManager).LoadLegacyDrawingElement();
		}

        /// <summary>
        /// Applies the shapes parsed from the referenced VML part. A shape that sits on a commented
        /// cell updates that comment. Any other shape is matched by id to an existing shape, or
        /// becomes a new UnknownShape that keeps its VML data for saving.
        /// </summary>
        private void LoadLegacyDrawingElement()
        {
            string id;
            SpreadsheetMLMain.ReadLegacyDrawingElement(this, out id);

            ObjectModelExcelDocumentManager excelDM = this.ExcelDocumentManager;
            var r = excelDM.ActivePart.GetRelationship(id);

            // Only internal relationships whose part data is a list of legacy shapes are
            // processed.
            if (r == null || r.TargetMode != RelationshipTargetMode.Internal)
                return;

            var shapes = excelDM.GetPartData(r) as List<LegacyShapeData>;

            if (shapes == null)
                return;

            var partPath = PackageUtilities.GetTargetPartPath(r).OriginalString;
            // Removing the path means a later legacyDrawingHF element pointing to the same part
            // finds no stored bytes and keeps nothing.
            excelDM.LoadManager.LegacyDrawingDocuments.Remove(partPath);

			// Obtain the collection of comment shape data from the current part
			List<WorksheetCellCommentData> currentPartCommentShapeDataCollection = null;
			// The comments part is found by relationship type, and its data is the list of comment
			// records. With no comments part the list is empty, so every shape goes down the
			// id-matching path.
			foreach ( var rel in excelDM.ActivePart.GetRelationships()){
				if ( rel.RelationshipType == ObjectModelCommentsPartManager.Instance.GetRelationshipType( excelDM.Conformance) )
				{
					currentPartCommentShapeDataCollection = excelDM.GetPartData(rel) as List<WorksheetCellCommentData>;
					break;
				}
			}

			if ( currentPartCommentShapeDataCollection == null ) 
				currentPartCommentShapeDataCollection = new List<WorksheetCellCommentData>();

			// Stores the data on hash on row,column index pairs
			var commentShapeDataByCellReference = new Dictionary<WorksheetCellAddress, WorksheetCellCommentData>();
			foreach (WorksheetCellCommentData commentShapeData in currentPartCommentShapeDataCollection)
			{
				commentShapeDataByCellReference.Add(new WorksheetCellAddress(commentShapeData.RowIndex, commentShapeData.ColumnIndex), commentShapeData);
			}

			foreach (var shape in shapes)
			{
                // A shape on the same row and column as a comment only positions that comment and
                // attaches it to the cell; it does not become an UnknownShape.
                if ((shape.Row != null) && (shape.Column != null))
                {
					var row = this._worksheet.Rows[shape.Row.Value];
					short columnIndex = (short)shape.Column.Value;
					var pairRowCol = new WorksheetCellAddress(row.Index, columnIndex);

					WorksheetCellCommentData existingComment;
					if ( commentShapeDataByCellReference.TryGetValue(pairRowCol, out existingComment) )
					{
						WorksheetCellComment comment = existingComment.Comment;
						this.ApplyLegacyShapeData(comment, shape);
						row.SetCellCommentInternal( columnIndex, comment);
						continue;
					}
				}

                // A shape without a parsable id is not added anywhere.
                var shapeId = GetShapeId(shape);
				if (shapeId.HasValue)
				{
					var wss = this._worksheet.GetShapeById(shapeId.Value, out var parentCollection);
					var targetShape = wss as UnknownShape;
					// An existing UnknownShape with this id is reused. A shape of another kind is
					// replaced in its own collection by an UnknownShape built from it. If no shape
					// has the id, a new one goes to the sheet's top-level shapes.
					if (targetShape == null)
                    {
                        // If we didn't find the shape or we found another shape then create an unknown shape.
                        if (wss == null)
                        {
                            targetShape = new UnknownShape();
                            parentCollection = this._worksheet.Shapes;
                        }
                        else
                        {
                            targetShape = new UnknownShape(wss);
                            parentCollection.Remove(wss); // remove the other shape and add this one
                        }
                    }

                    targetShape.ShapeData2007 = shape;

					this.ApplyLegacyShapeData(targetShape, shape);
					// Registering by id lets LoadControlElement attach control data to this same
					// shape.
					excelDM.LoadManager.LoadedLegacyShapesByShapeId[targetShape.ShapeId] = targetShape;

					parentCollection.Add(targetShape);
				}
			}
		}

		#endregion // LoadLegacyDrawingElement

		#region LoadLegacyDrawingHFElement

        private static void LoadLegacyDrawingHFElement(XmlPartManagerBase partManager)
		{
            ((ObjectModelWorksheetPartManager)partManager).LoadLegacyDrawingHFElement();
		}

		/// <summary>
		/// Keeps the raw VML bytes and the parsed shapes of the header and footer drawing, so that
		/// SaveCore can write them back through the VML part manager. The entry is then removed
		/// from the pending documents.
		/// </summary>
		private void LoadLegacyDrawingHFElement()
		{
			string strRelID;
			SpreadsheetMLMain.ReadLegacyDrawingHFElement(this, out strRelID);

			var oExcelDM = this.ExcelDocumentManager;
			var oRel = oExcelDM.ActivePart.GetRelationship(strRelID);

			if (oRel == null || oRel.TargetMode != RelationshipTargetMode.Internal)
				return;

			var shapes = oExcelDM.GetPartData(oRel) as List<LegacyShapeData>;

			if (shapes == null)
				return;

			var partPath = PackageUtilities.GetTargetPartPath(oRel).OriginalString;

			byte[] drawingFileBytes;
			if (oExcelDM.LoadManager.LegacyDrawingDocuments.TryGetValue(partPath, out drawingFileBytes))
			{
				this._worksheet.LegacyDrawingHFInfo = new LegacyDrawingHFInfo(drawingFileBytes, shapes);
				oExcelDM.LoadManager.LegacyDrawingDocuments.Remove(partPath);
			}
		}

		#endregion // LoadLegacyDrawingHFElement

		#region LoadMergeCellElement

		private static void LoadMergeCellElement(XmlPartManagerBase partManager)
        {
            ((ObjectModelWorksheetPartManager)partManager).LoadMergeCellElement();
        }

        /// <summary>
        /// Adds one merged region. A reference that cannot be parsed is skipped.
        /// </summary>
        private void LoadMergeCellElement()
        {
            string reference;
            
            SpreadsheetMLMain.ReadMergeCellElement(this, out reference);

            var region = Utilities.ParseA1RegionAddress(reference, this._worksheet, System.Globalization.CultureInfo.InvariantCulture);
            if (region != null)
                this._worksheet.MergedCellsRegions.Add(region.FirstRow, region.FirstColumn, region.LastRow, region.LastColumn);
        }

        #endregion // LoadMergeCellElement

        #region LoadMergeCellsElement

        private static void LoadMergeCellsElement(XmlPartManagerBase partManager)
        {
            uint? count;
            SpreadsheetMLMain.ReadMergeCellsElement(partManager, out count);
        }

        #endregion // LoadMergeCellsElement

        #region LoadOddFooterElement

        /// <summary>
        /// The odd-page footer text becomes the footer of the PrintOptions on the stack.
        /// </summary>
        private static void LoadOddFooterElement(XmlPartManagerBase partManager)
        {
            var printOptions = partManager.ContextStack.Get<PrintOptions>();
            if (printOptions == null)
                return;

            string text;
            SpreadsheetMLMain.ReadOddFooterElement(partManager, out text);

            printOptions.Footer = text;
        }

        #endregion // LoadOddFooterElement

        #region LoadOddHeaderElement

        /// <summary>
        /// The odd-page header text becomes the header of the PrintOptions on the stack.
        /// </summary>
        private static void LoadOddHeaderElement(XmlPartManagerBase partManager)
        {
            var printOptions = partManager.ContextStack.Get<PrintOptions>();
            if (printOptions == null)
                return;

            string text;
            SpreadsheetMLMain.ReadOddHeaderElement(partManager, out text);

            printOptions.Header = text;
        }

        #endregion // LoadOddHeaderElement

        #region LoadOutlinePrElement

        private static void LoadOutlinePrElement(XmlPartManagerBase partManager)
        {
            ((ObjectModelWorksheetPartManager)partManager).LoadOutlinePrElement();
        }

        /// <summary>
        /// summaryBelow is stored both on the worksheet and on its display options;
        /// LoadWorksheetElement sets the worksheet value to true first, so it has a value when
        /// outlinePr is absent.
        /// </summary>
        private void LoadOutlinePrElement()
        {
            bool applyStyles, summaryBelow, summaryRight, showSymbols;
            SpreadsheetMLMain.ReadOutlinePrElement(this, out applyStyles, out summaryBelow, out summaryRight, out showSymbols);

            this._worksheet.ShowExpansionIndicatorBelowGroup = summaryBelow;
            this._worksheet.DisplayOptions.ShowExpansionIndicatorBelowGroupedRows = Utilities.ToExcelDefaultableBoolean(summaryBelow);
            this._worksheet.DisplayOptions.ShowExpansionIndicatorToRightOfGroupedColumns = Utilities.ToExcelDefaultableBoolean(summaryRight);
			this._worksheet.DisplayOptions.ShowOutlineSymbols = showSymbols;
        }

        #endregion // LoadOutlinePrElement

        #region LoadPageMarginsElement

        /// <summary>
        /// Copies the six margins to the PrintOptions on the stack; SavePageMarginsElement writes
        /// the same six values back.
        /// </summary>
        private static void LoadPageMarginsElement(XmlPartManagerBase partManager)
        {
            var printOptions = partManager.ContextStack.Get<PrintOptions>();
            if (printOptions == null)
                return;

            double left, right, top, bottom, header, footer;
            SpreadsheetMLMain.ReadPageMarginsElement(partManager, out left, out right, out top, out bottom, out header, out footer);

            printOptions.LeftMargin = left;
            printOptions.RightMargin = right;
            printOptions.TopMargin = top;
            printOptions.BottomMargin = bottom;
            printOptions.HeaderMargin = header;
            printOptions.FooterMargin = footer;
        }

        #endregion // LoadPageMarginsElement

        #region LoadPageSetupElement

        /// <summary>
        /// Copies page setup attributes to the PrintOptions on the stack. A paper size that is not
        /// a defined enum value leaves the current size unchanged, and both resolutions are clamped
        /// to the range 0 to 65535.
        /// </summary>
        private static void LoadPageSetupElement(XmlPartManagerBase partManager)
        {
            var printOptions = partManager.ContextStack.Get<PrintOptions>();
            if (printOptions == null)
                return;

            uint paperSize;
            string paperHeight, paperWidth;
            uint scale, startPageNumber, fitToWidth, fitToHeight;
            OfficeOpenXmlExcel.ST_PageOrder pageOrder;
            OfficeOpenXmlExcel.ST_Orientation orientation;
            bool usePrinterDefaults, blackAndWhite, draft;
            OfficeOpenXmlExcel.ST_CellComments commentType;
            bool useStartPageNumber;
            OfficeOpenXmlExcel.ST_PrintError printErrors;
            uint horizontalDpi, verticalDpi, copies;
            string id;
            SpreadsheetMLMain.ReadPageSetupElement(partManager,
                out paperSize,
                out paperHeight,
                out paperWidth,
                out scale,
                out startPageNumber,
                out fitToWidth,
                out fitToHeight,
                out pageOrder,
                out orientation,
                out usePrinterDefaults,
                out blackAndWhite,
                out draft,
                out commentType,
                out useStartPageNumber,
                out printErrors,
                out horizontalDpi,
                out verticalDpi,
                out copies,
                out id);

            var paper = (PaperSize)(int)paperSize;
            if (Enum.IsDefined(typeof(PaperSize), paper))
                printOptions.PaperSize = paper;
            // The scaling factor is set through a method with a false flag rather than through a
            // property.
            printOptions.SetScalingFactor((int)scale, false);
            printOptions.StartPageNumber = (int)startPageNumber;
            printOptions.MaxPagesHorizontally = (int)fitToWidth;
            printOptions.MaxPagesVertically = (int)fitToHeight;
            printOptions.PageOrder = Utilities.ToPageOrder(pageOrder);
            printOptions.Orientation = Utilities.ToOrientation(orientation);
            printOptions.PrintInBlackAndWhite = blackAndWhite;
            printOptions.DraftQuality = draft;
            printOptions.PrintNotes = Utilities.ToPrintNotes(commentType);
            printOptions.PageNumbering = useStartPageNumber ? PageNumbering.UseStartPageNumber : PageNumbering.AutomaticallyNumber;
            printOptions.PrintErrors = Utilities.ToPrintErrors(printErrors);
            printOptions.Resolution = Math.Max(0, Math.Min((int)horizontalDpi, ushort.MaxValue));
            printOptions.VerticalResolution = Math.Max(0, Math.Min((int)verticalDpi, ushort.MaxValue));
            printOptions.NumberOfCopies = (int)copies;

            if (!string.IsNullOrEmpty(id))
            {
                // The printer settings binary is kept, and SavePageSetupElement writes it back as
                // its own part.
                var tag = partManager.DocumentManager.GetRelationshipDataFromActivePart(id) as BinaryData;
                printOptions.PrinterSettings = tag;
            }
        }

        #endregion // LoadPageSetupElement

        #region LoadPageSetUpPrElement

        private static void LoadPageSetUpPrElement(XmlPartManagerBase partManager)
        {
            ((ObjectModelWorksheetPartManager)partManager).LoadPageSetUpPrElement();
        }

        /// <summary>
        /// fitToPage selects fit-to-pages scaling; otherwise the scaling factor is used.
        /// </summary>
        private void LoadPageSetUpPrElement()
        {
            bool autoPage, fitToPage;
            SpreadsheetMLMain.ReadPageSetUpPrElement(this, out autoPage, out fitToPage);

            if (!fitToPage)
            {
                this._worksheet.PrintOptions.ScalingType = ScalingType.UseScalingFactor;
            }
            else
            {
                this._worksheet.PrintOptions.ScalingType = ScalingType.FitToPages;
            }
		}

		#endregion // LoadPageSetUpPrElement

		#region LoadPaneElement

		/// <summary>
		/// Applies a pane to the DisplayOptions on the stack, which belong to either the sheet or a
		/// custom view. The split state fills the unfrozen settings and returns. Every other state,
		/// frozenSplit included, fills the frozen settings, and frozenSplit also keeps the split if
		/// the freeze is removed.
		/// </summary>
		private static void LoadPaneElement(XmlPartManagerBase partManager)
        {
            var displayOptions = partManager.ContextStack.Get<DisplayOptions>();
            if (displayOptions == null)
                return;

            double xSplit, ySplit;
            string cell;
            OfficeOpenXmlExcel.ST_Pane pane;
            OfficeOpenXmlExcel.ST_PaneState state;

            SpreadsheetMLMain.ReadPaneElement(partManager, out xSplit, out ySplit, out cell, out pane, out state);

            // -1 marks a missing or unparsed topLeftCell, which leaves the first row and column of
            // the other panes unchanged.
            short col = -1;
            int row = -1;
            if (cell != null)
                Utilities.ParseA1CellAddress(cell, WorkbookFormat.Excel2007, System.Globalization.CultureInfo.InvariantCulture, out col, out row);

            displayOptions.ActivePane = Utilities.ToPaneLocation(pane);
            switch (state)
            {
                case OfficeOpenXmlExcel.ST_PaneState.split:
                    displayOptions.PanesAreFrozen = false;
                    var unfrozen = displayOptions.UnfrozenPaneSettings;

                    // we can use these properties to determine if the value was specified; if not the we'll use defaults
                    if (col > -1 && row > -1)
                    {
                        unfrozen.FirstColumnInRightPane = col;
                        unfrozen.FirstRowInBottomPane = row;
                    }
                    // For a split, xSplit and ySplit are pane sizes, cast to int, so any fraction
                    // is dropped.
                    unfrozen.LeftPaneWidth = (int)xSplit;
                    unfrozen.TopPaneHeight = (int)ySplit;
                    return;

                case OfficeOpenXmlExcel.ST_PaneState.frozenSplit:
                    displayOptions.FrozenPaneSettings.KeepSplitIfRemoveFreeze = true;
                    break;
            }

            displayOptions.PanesAreFrozen = true;
            var frozen = displayOptions.FrozenPaneSettings;
            if (col > -1 && row > -1)
            {
                frozen.FirstColumnInRightPane = col;
                frozen.FirstRowInBottomPane = row;
            }
            // For frozen panes, xSplit and ySplit count the frozen columns and rows.
            frozen.FrozenColumns = (int)xSplit;
            frozen.FrozenRows = (int)ySplit;
        }

        #endregion // LoadPaneElement

        #region LoadPictureElement

        private static void LoadPictureElement(XmlPartManagerBase partManager)
        {
            ((ObjectModelWorksheetPartManager)partManager).LoadPictureElement();
        }

        /// <summary>
        /// Loads the sheet's background picture from the image part behind the relationship,
        /// keeping the image's preferred format so that SaveCore writes it back in that format.
        /// </summary>
        private void LoadPictureElement()
        {
            string id;
            SpreadsheetMLMain.ReadPictureElement(this, out id);

            var excelDM = this.ExcelDocumentManager;
            var o = excelDM.GetRelationshipDataFromActivePart(id) as ImageData;
            if (o != null)
            {
                var imageHolder = Utilities.GetImageHolder(o);
                this._worksheet.ImageBackground = Utilities.ToBitmap(imageHolder);
                this._worksheet.PreferredImageBackgroundFormat = imageHolder.PreferredFormat;
            }
        }

        #endregion // LoadPictureElement

        #region LoadPrintOptionsElement

        /// <summary>
        /// Copies centering, headings and gridline printing to the PrintOptions on the stack.
        /// </summary>
        private static void LoadPrintOptionsElement(XmlPartManagerBase partManager)
        {
            var printOptions = partManager.ContextStack.Get<PrintOptions>();
            if (printOptions == null)
                return;

            bool horizontalCentered, verticalCentered, showHeadings, gridlineDefault, gridlines;
            SpreadsheetMLMain.ReadPrintOptionsElement(partManager,
                out horizontalCentered,
                out verticalCentered,
                out showHeadings,
                out gridlineDefault,
                out gridlines);

            printOptions.CenterHorizontally = horizontalCentered;
            printOptions.CenterVertically = verticalCentered;
            printOptions.PrintRowAndColumnHeaders = showHeadings;
            // Gridlines are printed only when both flags are true; SavePrintOptionsElement writes
            // the second flag as true.
            printOptions.PrintGridlines = gridlines && gridlineDefault;
        }

        #endregion // LoadPrintOptionsElement

        #region LoadProtectedRangeElement

        private static void LoadProtectedRangeElement(XmlPartManagerBase partManager)
        {
            ((ObjectModelWorksheetPartManager)partManager).LoadProtectedRangeElement();
        }

        /// <summary>
        /// Adds one range that users may edit on a protected sheet.
        /// ShouldReadStrictSheetProtectionElement decides whether the hash-based password
        /// attributes or the 16-bit legacy value is read. A hash is built only when the id, salt
        /// and spin count are all present.
        /// </summary>
        private void LoadProtectedRangeElement()
        {
            ProtectionValidationInfo validationInfo = null;

            string securityDescriptor, reference, name;

            string algorithm, id64, salt64;
            uint? spinCount;
            OfficeOpenXmlCore.ST_UnsignedShortHex? id16;

            if (SpreadsheetMLMain.ShouldReadStrictSheetProtectionElement(this))
            {
                SpreadsheetMLMain.ReadProtectedRangeElement(this, out securityDescriptor, out reference, out name, out algorithm, out id64, out salt64, out spinCount);

                if (id64 != null && salt64 != null && spinCount.HasValue)
                    validationInfo = ProtectionValidationInfo.Create(algorithm, System.Convert.FromBase64String(id64), System.Convert.FromBase64String(salt64), spinCount.Value);
            }
            else
            {
                SpreadsheetMLMain.ReadProtectedRangeElement(this, out securityDescriptor, out reference, out name, out id16);

                if (id16 != null)
                    validationInfo = ProtectionValidationInfo.Create((ushort)id16.Value);
            }

            var protectedRange = new WorksheetProtectedRange(name);

            // The reference may list several ranges, and each one is added to the protected range.
            var regions = WorksheetReferenceCollection.GetRegions(this._worksheet, reference, CellReferenceMode.A1, this._worksheet.Culture);
            foreach (var r in regions)
                protectedRange.Ranges.Add(r);

            if (!String.IsNullOrEmpty(securityDescriptor))
                protectedRange.InitializeSecurityDescriptor(securityDescriptor);

            // Save the validation info for connecting once the enclosing ProtectedRanges element has completed.
            protectedRange.PasswordInfo.PendingValidationInfo = validationInfo;
			this._worksheet.Protection.AllowedEditRanges.Add(protectedRange);
        }

        #endregion // LoadProtectedRangeElement

        #region LoadProtectedRangesElement

        private static void LoadProtectedRangesElement(XmlPartManagerBase partManager)
        {
        }

        #endregion // LoadProtectedRangesElement

        #region LoadRowElement

        private static void LoadRowElement(XmlPartManagerBase partManager)
        {
            ((ObjectModelWorksheetPartManager)partManager).LoadRowElement();
        }

        /// <summary>
        /// Loads one row and pushes it for its cells. The r attribute is 1-based. Without it, the
        /// row is the next index after the last loaded one that has not been created yet. Example:
        /// LastLoadedIndex 4 with rows 5 and 6 already created gives row 7.
        /// </summary>
        private void LoadRowElement()
        {
            uint? rowId;
            List<string> spans;
            uint styleIndex;
            bool styleAssigned;
            double? height;
            bool hidden, custom;
            byte outline;
            bool collapsed, thickTop, thickBottom, place;
            SpreadsheetMLMain.ReadRowElement(this,
                out rowId,
                out spans,
                out styleIndex,
                out styleAssigned,
                out height,
                out hidden,
                out custom,
                out outline,
                out collapsed,
                out thickTop,
                out thickBottom,
                out place,
                true);

            var excelDM = this.ExcelDocumentManager;

            WorksheetRow row = null;
            var rows = this._worksheet.Rows;
            if (rowId.HasValue)
            {
                row = rows[(int)(rowId.Value - 1)];
                rows.LastLoadedIndex = row.Index;
            }
            else
            {
                bool rowsSkipped = false;
                while (rows.GetIfCreated(++rows.LastLoadedIndex) != null)
                {
                    if (!rowsSkipped)
                        rowsSkipped = true;
                }
                row = rows[rows.LastLoadedIndex];
            }

            // A style is applied only when the element assigns one and the index falls within the
            // loaded cellXfs.
            if (styleAssigned && styleIndex < excelDM.LoadManager.CellXfs.Count)
                row.CellFormat.SetFormatting(excelDM.LoadManager.CellXfs[(int)styleIndex].FormatDataObject);

            // Only the first custom-height row is recorded; LoadSheetDataEndElement uses it for
            // the rows before it.
            if (custom && this._firstCustomHeightRowIndex < 0)
                this._firstCustomHeightRowIndex = row.Index;

            // Store the height in the page format.
            if (height == null)
            {
                // With no height and a custom default row height, the row keeps its custom flag.
                // Once a custom-height row has been seen it also gets the measured height; earlier
                // rows receive it at the end of sheetData.
                if (_worksheet.HasCustomDefaultRowHeight)
                {
                    row.HasCustomHeight = custom;

                    if (_firstCustomHeightRowIndex >= 0)
                        row.HeightInternal = (short)_worksheet.MeasuredRowHeight;
                }
            }
            else
            {
                // Heights are held in twips, for example 15 points becomes 300. A custom row sets
                // Height, while other rows set only the internal height.
                short pageRowHeightNotScaledOrSmoothed = (short)MathUtilities.MidpointRoundingAwayFromZero(height.Value * 20);

				// When custom height is specified on the row, the height set explicitly on the row overrides any value that was coming from the standard format
				if (custom)
					row.Height = pageRowHeightNotScaledOrSmoothed;
				else
					row.HeightInternal = pageRowHeightNotScaledOrSmoothed;
            }

            row.HasThickBottom = thickBottom;
            row.HasThickTop = thickTop;
            row.SetHiddenInternal(hidden);
			row.OutlineLevel = outline;

            // Pushed so that the c, f, v and is callbacks inside this row can find it.
            base.ContextStack.Push(row);
        }

        #endregion // LoadRowElement

        #region LoadRowBreaksElement

        private static void LoadRowBreaksElement(XmlPartManagerBase partManager)
        {
            var printOptions = partManager.ContextStack.Get<PrintOptions>();
            if (printOptions == null)
                return;

            uint count, manualBreakCount;

            SpreadsheetMLMain.ReadRowBreaksElement(partManager, out count, out manualBreakCount);
            partManager.ContextStack.Push(printOptions.HorizontalPageBreaks);
        }

        #endregion // LoadRowBreaksElement

        #region LoadSelectionElement

        /// <summary>
        /// Adds one pane selection to the DisplayOptions on the stack. A missing active cell
        /// defaults to A1, and a missing range list selects just the active cell.
        /// </summary>
        private static void LoadSelectionElement(XmlPartManagerBase partManager)
        {
            var displayOptions = partManager.ContextStack.Get<DisplayOptions>();
            if (displayOptions == null)
                return;

            OfficeOpenXmlExcel.ST_Pane pane;
            string activeCell;
            uint activeCellId;
            List<string> sqref;
            SpreadsheetMLMain.ReadSelectionElement(partManager, out pane, out activeCell, out activeCellId, out sqref);

            var selection = displayOptions.Selection;
            var ws = displayOptions.Worksheet;
            var wb = ws.Workbook;

            var sel = new WorksheetPaneSelection();

            sel.Location = Utilities.ToPaneLocation(pane);
            // Index of the range in the range list that holds the active cell.
            sel.ActiveCellRangesId = (int)activeCellId;

            int rInt;
            short cShort;
            var culture = Workbook.InvariantCultureForSerialization;
            if (activeCell != null)
                Utilities.ParseA1CellAddress(activeCell, wb.CurrentFormat, culture, out cShort, out rInt);
            else
            {
                cShort = 0;
                rInt = 0;
                activeCell = "A1";
            }
            sel.ActiveCell = new WorksheetCellAddress(rInt, cShort);

            if (sqref != null && sqref.Count > 0)
            {
                short c;
                int r;
                foreach (var region in sqref)
                {
                    // Each sqref entry becomes a range address from its start and end rows and
                    // columns.
                    Utilities.ParseRegionAddress(region, wb.CurrentFormat, CellReferenceMode.A1, culture, null, -1, out r, out c, out int endR, out short endC);
                    sel.Ranges.Add(new WorksheetRegionAddress(r, endR, c, endC));
                }
            }
            else
            {
                sel.Ranges.Add(new WorksheetRegionAddress(rInt, rInt, cShort, cShort));
            }

            selection.PaneSelections.Add(sel);
        }

        #endregion // LoadSelectionElement

        #region LoadSheetCalcPrElement

        private static void LoadSheetCalcPrElement(XmlPartManagerBase partManager)
        {
            bool fullRecalcOnLoad;
            SpreadsheetMLMain.ReadSheetCalcPrElement(partManager, out fullRecalcOnLoad);
        }

        #endregion // LoadSheetCalcPrElement

        #region LoadSheetDataElement

        private static void LoadSheetDataElement(XmlPartManagerBase partManager)
        {
            // Switches the reader to fast loading for the rows and cells inside sheetData.
            partManager.XmlReadManager.UseFastLoadingForDescendants();
        }

        #endregion // LoadSheetDataElement

        #region LoadSheetDataEndElement

        private static void LoadSheetDataEndElement(XmlPartManagerBase partManager)
        {
            ((ObjectModelWorksheetPartManager)partManager).LoadSheetDataEndElement();
        }

        /// <summary>
        /// Runs once all rows are read. When the sheet has a custom default height and a
        /// custom-height row was found, rows from 0 up to that row that have no custom height get
        /// the measured default height. Example: if the first custom row is 10, rows 0 to 9 are
        /// updated here, and later rows got the height in LoadRowElement.
        /// </summary>
        private void LoadSheetDataEndElement()
        {
            // Apply the lazily calculated default row height to all the rows before the first row with 
            // a custom height.
            if (_worksheet.HasCustomDefaultRowHeight &&
                _firstCustomHeightRowIndex >= 0)
            {
                foreach ( var row in _worksheet.Rows.GetItemsInRange(0, _firstCustomHeightRowIndex))
                {
                    if ( !row.HasCustomHeight )
                        row.HeightInternal = (short)this._worksheet.MeasuredRowHeight;
                }
            }
        }

        #endregion // LoadSheetDataEndElement

        #region LoadSheetFormatPrElement

        private static void LoadSheetFormatPrElement(XmlPartManagerBase partManager)
        {
            ((ObjectModelWorksheetPartManager)partManager).LoadSheetFormatPrElement();
        }

        /// <summary>
        /// Sets the sheet's default column width, default row height and default row flags.
        /// baseColWidth is preferred and marks the sheet to save widths in 256ths; otherwise a
        /// positive defaultColWidth is used in padding-excluded units.
        /// </summary>
        private void LoadSheetFormatPrElement()
        {
            double defaultRowHeight;
            uint defaultColWidth;
            double? baseColWidth;
            bool heightChanged, hidden, thickTop, thickBottom;
            byte outlineLevelRow, outlineLevelCol;
            SpreadsheetMLMain.ReadSheetFormatPrElement(this,
                out defaultRowHeight,
                out defaultColWidth,
                out baseColWidth,
                out heightChanged,
                out hidden,
                out thickTop,
                out thickBottom,
                out outlineLevelRow,
                out outlineLevelCol);

            // If the base column width is specified we use it as the default column width, 
            // otherwise we only set the default column width when it was specified.
            if (baseColWidth != null)
            {
                this._worksheet.hasExplicitlyLoadedDefaultColumnWidth = true;

                // We need to save it in 256th units to maintain the fractional part of the number.
                this._worksheet.ShouldSaveDefaultColumnWidths256th = true;

                this._worksheet.SetDefaultColumnWidth(baseColWidth.Value, WorksheetColumnWidthUnit.Character);
            }
            else if ( defaultColWidth > 0 )
                this._worksheet.SetDefaultColumnWidth(defaultColWidth, WorksheetColumnWidthUnit.CharacterPaddingExcluded, true, false);

            // The default row height is stored in twips and only when customHeight is set; for
            // example 18.75 becomes 375.
            if ((heightChanged) && (defaultRowHeight > 0))
                this._worksheet.DefaultRowHeight = (int)(defaultRowHeight * 20);

            this._worksheet.DefaultRowHasThickBottom = thickBottom;
            this._worksheet.DefaultRowHasThickTop = thickTop;
            this._worksheet.DefaultRowHidden = hidden;
        }

        #endregion // LoadSheetFormatPrElement

        #region LoadSheetPrElement

        private static void LoadSheetPrElement(XmlPartManagerBase partManager)
        {
            ((ObjectModelWorksheetPartManager)partManager).LoadSheetPrElement();
        }

        private void LoadSheetPrElement()
        {
            bool syncHorz, syncVert;
            string syncRef;
            bool transitionEvaluation, transitionEntry, published;
            string codeName;
            bool filterMode, enableFormatConditionsCalculation;

            SpreadsheetMLMain.ReadSheetPrElement(this, out syncHorz, out syncVert, out syncRef, out transitionEvaluation, out transitionEntry, out published, out codeName, out filterMode, out enableFormatConditionsCalculation);

            // The code name is kept on the worksheet, and SaveSheetPrElement writes it back only
            // when the workbook has VBA data.
            this._worksheet.VBAObjectName = codeName;
        }

        #endregion // LoadSheetPrElement

        #region LoadSheetProtectionElement

        private static void LoadSheetProtectionElement(XmlPartManagerBase partManager)
        {
            ((ObjectModelWorksheetPartManager)partManager).LoadSheetProtectionElement();
        }

        /// <summary>
        /// Loads sheet protection. The XML attributes say what is forbidden, so each Allow property
        /// is the negation. A password hash or 16-bit value is read depending on the conformance
        /// form.
        /// </summary>
        private void LoadSheetProtectionElement()
        {
            ProtectionValidationInfo validationInfo = null;

            bool noObjects, noScenarios, noFormatCells, noFormatColumns, noFormatRows, noInsertColumns,
                  noInsertRows, noInsertHyperlinks, noDeleteColumns, noDeleteRows, noSelectLocked, noSort, noAutoFilter,
                  noPivot, noSelectUnlocked;
            string salt64, id64, algorithm;
            uint? spinCount;
            bool strictFormat;
            OfficeOpenXmlCore.ST_UnsignedShortHex? id16;

            if (SpreadsheetMLMain.ShouldReadStrictSheetProtectionElement(this))
            {
                SpreadsheetMLMain.ReadSheetProtectionElement(this,
                    out algorithm,
                    out id64,
                    out salt64,
                    out spinCount,

                    out strictFormat,

                    out noObjects,
                    out noScenarios,
                    out noFormatCells,
                    out noFormatColumns,
                    out noFormatRows,
                    out noInsertColumns,
                    out noInsertRows,
                    out noInsertHyperlinks,
                    out noDeleteColumns,
                    out noDeleteRows,
                    out noSelectLocked,
                    out noSort,
                    out noAutoFilter,
                    out noPivot,
                    out noSelectUnlocked);

                if (id64 != null && salt64 != null && spinCount != null)
                    validationInfo = ProtectionValidationInfo.Create(algorithm, System.Convert.FromBase64String(id64), System.Convert.FromBase64String(salt64), spinCount.Value);
            }
            else
            {
                SpreadsheetMLMain.ReadSheetProtectionElement(this,
                    out id16,

                    out strictFormat,

                    out noObjects,
                    out noScenarios,
                    out noFormatCells,
                    out noFormatColumns,
                    out noFormatRows,
                    out noInsertColumns,
                    out noInsertRows,
                    out noInsertHyperlinks,
                    out noDeleteColumns,
                    out noDeleteRows,
                    out noSelectLocked,
                    out noSort,
                    out noAutoFilter,
                    out noPivot,
                    out noSelectUnlocked);

                if (id16 != null)
                    validationInfo = ProtectionValidationInfo.Create((ushort)id16.Value);
            }

            var protection = this._worksheet.Protection;
            protection.AllowEditObjects = !noObjects;
            protection.AllowEditScenarios = !noScenarios;
            protection.AllowFormattingCells = !noFormatCells;
            protection.AllowFormattingColumns = !noFormatColumns;
            protection.AllowFormattingRows = !noFormatRows;
            protection.AllowInsertingColumns = !noInsertColumns;
            protection.AllowInsertingRows = !noInsertRows;
            protection.AllowInsertingHyperlinks = !noInsertHyperlinks;
            protection.AllowDeletingColumns = !noDeleteColumns;
            protection.AllowDeletingRows = !noDeleteRows;
            protection.AllowSorting = !noSort;
            protection.AllowFiltering = !noAutoFilter;
            protection.AllowUsingPivotTables = !noPivot;

            // Selecting locked and unlocked cells is set together through one method.
            protection.InitializeSelectionMode(!noSelectLocked, !noSelectUnlocked);

            protection.PasswordInfo.PendingValidationInfo = validationInfo;
            // The sheet counts as protected when the sheet flag, which SaveSheetProtectionElement
            // writes from IsProtected, is set, or when objects or scenarios are protected.
            protection.PasswordInfo.InitializeIsProtected(strictFormat || noObjects || noScenarios);
        }

        #endregion // LoadSheetProtectionElement

        #region LoadSheetViewElement

        private static void LoadSheetViewElement(XmlPartManagerBase partManager)
        {
            ((ObjectModelWorksheetPartManager)partManager).LoadSheetViewElement();
        }

        /// <summary>
        /// Pushes the sheet's DisplayOptions so that the pane and selection children have a target.
        /// Only the first sheetView's attributes are applied; HasLoadedSheetView marks that this
        /// has happened.
        /// </summary>
        private void LoadSheetViewElement()
        {
            uint workbookViewId;
            bool windowProtection, showFormulas, showGridlines, showRowCol, zeroValues, rightToLeft, tabSelected, ruler, outlineSymbols, defaultGridColor, whitespace;
            OfficeOpenXmlExcel.ST_SheetViewType viewStyle;
            string topLeftCell;
            uint colorIndex, zoomScale, zoomScaleNormal, zoomScalePageBreak, zoomScalePageLayout;
            SpreadsheetMLMain.ReadSheetViewElement(this,
                out workbookViewId,
                out windowProtection,
                out showFormulas,
                out showGridlines,
                out showRowCol,
                out zeroValues,
                out rightToLeft,
                out tabSelected,
                out ruler,
                out outlineSymbols,
                out defaultGridColor,
                out whitespace,
                out viewStyle,
                out topLeftCell,
                out colorIndex,
                out zoomScale,
                out zoomScaleNormal,
                out zoomScalePageBreak,
                out zoomScalePageLayout);

            var displayOptions = this._worksheet.DisplayOptions;
            this.ContextStack.Push(displayOptions);

            if (this._worksheet.HasLoadedSheetView)
                return;

            this._worksheet.HasLoadedSheetView = true;

            // by default we'll get that it is automatic; if we encounter something else we'll change over
            if (colorIndex != 64)
                displayOptions.UseAutomaticGridlineColor = false;

            displayOptions.GridlineColorIndex = (int)colorIndex;
            displayOptions.OrderColumnsRightToLeft = rightToLeft;
            displayOptions.ShowFormulasInCells = showFormulas;
            displayOptions.ShowGridlines = showGridlines;
            displayOptions.ShowOutlineSymbols = outlineSymbols;
            displayOptions.ShowRowAndColumnHeaders = showRowCol;
            displayOptions.ShowRulerInPageLayoutView = ruler;
            displayOptions.ShowWhitespaceInPageLayoutView = whitespace;
            displayOptions.ShowZeroValues = zeroValues;
            displayOptions.IsTabSelected = tabSelected;

            // if we have a selection or pane then the attribute need not be present
            if (topLeftCell != null)
            {
                short colIndex;
                int rowIndex;

                // The address result is not checked, so the out values are used as parsed.
                Utilities.ParseA1CellAddress(topLeftCell, WorkbookFormat.Excel2007, System.Globalization.CultureInfo.InvariantCulture, out colIndex, out rowIndex);

                displayOptions.UnfrozenPaneSettings.FirstColumnInLeftPane = colIndex;
                displayOptions.UnfrozenPaneSettings.FirstRowInTopPane = rowIndex;
            }

            // zero is ok if the view style is normal; that's the default
            displayOptions.View = Utilities.ToWorksheetView(viewStyle);

            // Excel may write out a scale level greater than the maximum when zoom to selection is applied,
            // so the magnifications are validated.
            int magNormalInt = (int)zoomScaleNormal;
            // Each stored magnification is passed through validation before it is set.
            Utilities.EnsureMagnificationIsValid(ref magNormalInt);
            displayOptions.MagnificationInNormalView = magNormalInt;

            int magPageLayoutInt = (int)zoomScalePageLayout;
            Utilities.EnsureMagnificationIsValid(ref magPageLayoutInt);
            displayOptions.MagnificationInPageLayoutView = magPageLayoutInt;

            int magPageBreakInt = (int)zoomScalePageBreak;
            Utilities.EnsureMagnificationIsValid(ref magPageBreakInt);
            displayOptions.MagnificationInPageBreakView = magPageBreakInt;

            displayOptions.CurrentMagnificationLevel = (int)zoomScale;
        }

        #endregion // LoadSheetViewElement

        #region LoadSheetViewsElement

        private static void LoadSheetViewsElement(XmlPartManagerBase partManager)
        {
        }

        #endregion // LoadSheetViewsElement

        #region LoadSlicerElement

        private static void LoadSlicerElement(XmlPartManagerBase partManager)
        {
            ((ObjectModelWorksheetPartManager)partManager).LoadSlicerElement();
        }

        /// <summary>
        /// Adds the slicer data behind the relationship to the worksheet as raw binary, which
        /// SaveSlicerElement writes back through the slicer part manager.
        /// </summary>
        private void LoadSlicerElement()
        {
            string id;
            SpreadsheetML2009Main.ReadSlicerElement(this, out id);

            BinaryData slicer = this.ExcelDocumentManager.GetRelationshipDataFromActivePart(id) as BinaryData;
            if (slicer != null)
                this._worksheet.AddSlicer(slicer);
        }

        #endregion // LoadSlicerElement

        #region LoadSlicerListElement

        private static void LoadSlicerListElement(XmlPartManagerBase partManager)
        {
        }

        #endregion // LoadSlicerListElement

        #region LoadSqrefElement

        private static void LoadSqrefElement(XmlPartManagerBase partManager)
        {
            var dvInfo = partManager.ContextStack.Get<DVInfo>();
            if (dvInfo == null)
                return;

            // The extension sqref child fills the range that LoadDataValidationEndElement needs.
            Excel2006Main.ReadSqrefElement(partManager, out dvInfo.Sqref);
        }

        #endregion // LoadSqrefElement

        #region LoadTabColorElement

        private static void LoadTabColorElement(XmlPartManagerBase partManager)
        {
            ((ObjectModelWorksheetPartManager)partManager).LoadTabColorElement();
        }

        private void LoadTabColorElement()
        {
            // The shared color loader reads the tabColor attributes into a color info for the
            // display options.
            this._worksheet.DisplayOptions.TabColorInfo = ObjectModelCommonPartHelpers.LoadColorInfo(this, SpreadsheetMLMain.ReadTabColorElement);
        }

        #endregion // LoadTabColorElement

        #region LoadTablePartElement

        private static void LoadTablePartElement(XmlPartManagerBase partManager)
        {
            ((ObjectModelWorksheetPartManager)partManager).LoadTablePartElement();
        }

        /// <summary>
        /// The table object is already built from its own part, so it only has to be added to this
        /// sheet's table collection.
        /// </summary>
        private void LoadTablePartElement()
        {
            string id;
            SpreadsheetMLMain.ReadTablePartElement(this, out id);

            var docMgr = this.ExcelDocumentManager;
            var table = docMgr.GetRelationshipDataFromActivePart(id) as WorksheetTable;
            if (table == null)
                return;

            this._worksheet.Tables.InternalAdd(table);
        }

        #endregion // LoadTablePartElement

        #region LoadTablePartsElement

        private static void LoadTablePartsElement(XmlPartManagerBase partManager)
        {
            uint? count;
            SpreadsheetMLMain.ReadTablePartsElement(partManager, out count);
        }

        #endregion // LoadTablePartsElement

        #region LoadVElement

        /// <summary>
        /// A v element gives the cell's value. If the cell already holds a formula or data table,
        /// which may come from an earlier shared formula, the value is stored as the cached
        /// calculated result. Otherwise it becomes the cell value. The row and the cell type must
        /// both be on the stack.
        /// </summary>
        private static void LoadVElement(XmlPartManagerBase partManager)
        {
            var currentRow = partManager.ContextStack.Get<WorksheetRow>();
            var cellType = partManager.ContextStack.Get<OfficeOpenXmlExcel.ST_CellType?>();
            if (currentRow == null || cellType == null)
                return;

            var thisAsPartManager = (ObjectModelWorksheetPartManager)partManager;
            var value = ObjectModelCommonPartHelpers.LoadVElementHelper(partManager, thisAsPartManager._currentColumnIndex);

            // If the cell we are loading already has a formula (it may be one defined earlier in the sheet in a shared formula), 
            // we don't want to overwrite the formula with the 'V' element, since it specifies the cached value, not the
            // actual value of the cell.
            WorksheetCellBlock currentCellBlock = currentRow.GetCellBlock(thisAsPartManager._currentColumnIndex);
            object currentCellValue = currentCellBlock.GetCellValueRaw(currentRow, thisAsPartManager._currentColumnIndex);

            if (currentCellValue is Formula || currentCellValue is WorksheetDataTable)
            {
                currentRow.SetCachedCalculatedValue(thisAsPartManager._currentColumnIndex, Infragistics.Documents.Excel.FormulaUtilities.CalcEngine.CalcUtilities.CreateExcelCalcValue(value));
                return;
            }

			WorksheetCellBlock newCellBlock;
			currentCellBlock.SetCellValueRaw(currentRow, thisAsPartManager._currentColumnIndex, value, out newCellBlock, false, false);
        }

        #endregion // LoadVElement

        #region LoadWorksheetElement

        private static void LoadWorksheetElement(XmlPartManagerBase partManager)
        {
            ((ObjectModelWorksheetPartManager)partManager).LoadWorksheetElement();
        }

        /// <summary>
        /// Marks the worksheet as loading for the rest of the part, sets the summary-below default
        /// before outlinePr may override it, and pushes PrintOptions, which the print-related
        /// callbacks require.
        /// </summary>
        private void LoadWorksheetElement()
        {
            this._worksheet.IsLoading = true;
            this._worksheet.ShowExpansionIndicatorBelowGroup = true;
            base.ContextStack.Push(this._worksheet.PrintOptions);
        }

        #endregion // LoadWorksheetElement

		#region LoadWorksheetEndElement

		private static void LoadWorksheetEndElement(XmlPartManagerBase partManager)
		{
			((ObjectModelWorksheetPartManager)partManager).LoadWorksheetEndElement();
		}

		private void LoadWorksheetEndElement()
		{
			// remove unknown shapes which really are not shapes but are just comments 
			this._worksheet.Shapes.RemoveInvalidShapes();
			// Cleared only after the whole part, including shapes, has been processed.
			this._worksheet.IsLoading = false;
		}
		#endregion // LoadWorksheetEndElement

        #region ParseShapeId

        /// <summary>
        /// Example: the prefix followed by "1025" gives 1025. A null id, a different prefix or a
        /// suffix that does not parse as an int gives null.
        /// </summary>
        private static uint? ParseShapeId(string id)
        {
            if (id == null)
                return null;

            if (!id.StartsWith(CommentShapeIdPrefix))
                return null;

            string shapeIdString = id.Substring(CommentShapeIdPrefix.Length);

            int shapeId;
            if (!Int32.TryParse(shapeIdString, out shapeId))
                return null;

            return (uint)shapeId;
        }

        #endregion // ParseShapeId

        #region PopulateLegacyShapeAndControlCollections

        /// <summary>
        /// Rebuilds the legacy shape and control lists for a save. Comments come first, then
        /// UnknownShapes that carry VML data, searching groups recursively; those with ActiveX
        /// control data also go into the control list.
        /// </summary>
        public void PopulateLegacyShapeAndControlCollections(Worksheet worksheet, WorksheetSerializationCache cache)
        {
            this._controlShapesInCurrentWorksheet = new List<UnknownShape>();
            this._legacyShapesInCurrentWorksheet = new List<WorksheetShape>();

            foreach (WorksheetCellComment comment in cache.CommentShapes)
                this._legacyShapesInCurrentWorksheet.Add(comment);

            PopulateLegacyShapeAndControlCollections(worksheet.Shapes);
        }

        private void PopulateLegacyShapeAndControlCollections(WorksheetShapeCollection shapes)
        {
            foreach (WorksheetShape shape in shapes)
            {
                WorksheetShapeGroup g = shape as WorksheetShapeGroup;
                if (g != null)
                {
                    // Group members are collected; the group itself is not.
                    this.PopulateLegacyShapeAndControlCollections(g.Shapes);
                    continue;
                }

                UnknownShape unk = shape as UnknownShape;
                if (unk == null)
                    continue;

                if (unk.ShapeData2007 != null)
                {
                    this._legacyShapesInCurrentWorksheet.Add(unk);

                    if (unk.ControlData2007 != null && unk.ControlData2007.ContentType == "application/vnd.ms-office.activeX+xml")
                        this._controlShapesInCurrentWorksheet.Add(unk);
                }
            }
        }

        #endregion // PopulateLegacyShapeAndControlCollections

        #region SaveBrkElement

        /// <summary>
        /// Writes one brk element. A null Min or Max is written as 0, which LoadBrkElement reads
        /// back as null.
        /// </summary>
        private void SaveBrkElement(PageBreak pageBreak)
        {
            SpreadsheetMLMain.WriteBrkElement(
                this,
                (uint)pageBreak.Id,
                (uint)(pageBreak.Min.HasValue ? pageBreak.Min.Value : 0),
                (uint)(pageBreak.Max.HasValue ? pageBreak.Max.Value : 0),
                pageBreak.ManuallyCreated,
                pageBreak.CreatedByPivotTable);

            // The break element has no children, so it is closed at once.
            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveBrkElement

        #region SaveCElement

        /// <summary>
        /// Writes one cell. For a cell that uses calculations, the raw value (the formula) goes to
        /// the f element and the calculated value to v; otherwise the raw value is used for both.
        /// GetCellValueInfo gives the cell type and text, and v is omitted when the text is null.
        /// </summary>
        private void SaveCElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetRow row, WorksheetRowSerializationCache rowCache, string rowReferenceString, CellDataContext cellDataContext)
        {
            var block = cellDataContext.CellBlock;
            // Split out the serialized value and the value that should be used.
            var rawValue = saveManager.GetSerializableCellValue(row, cellDataContext, false);
            bool hasCalcReference;
            object valueForCache;
            if (block != null && block.DoesCellUseCalculations(cellDataContext.DataType, cellDataContext.CellValue))
            {
                hasCalcReference = true;
                valueForCache = saveManager.GetSerializableCellValue(row, cellDataContext, true);
            }
            else
            {
                hasCalcReference = false;
                valueForCache = rawValue;
            }

            OfficeOpenXmlExcel.ST_CellType type;
            string value;
            
            WorkbookSaveManagerExcel2007.GetCellValueInfo(valueForCache, out type, out value);

            SpreadsheetMLMain.WriteCElement(
                this,
                GetColumnString(cellDataContext.ColumnIndex) + rowReferenceString,
                (uint)saveManager.GetCellFormatIndex(cellDataContext.CellFormatData, block != null && block.GetCellValueRaw(row, cellDataContext.ColumnIndex) is DateTime),
                type,
                0,
                0,
                false);

			// f has to come before v inside the c element.
			if (hasCalcReference)
				this.SaveFElement(saveManager, row, cellDataContext.ColumnIndex, rawValue);

            if (value != null)
            {
                SpreadsheetMLMain.WriteVElementFast(this, value);
                base.XmlWriteManager.WriteEndElement();
            }

            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveCElement

        #region SaveColBreaksElement

        /// <summary>
        /// Writes colBreaks with its total and manual counts, then one brk per vertical break.
        /// Nothing is written when there are no vertical breaks.
        /// </summary>
        private void SaveColBreaksElement(PrintOptions printOptions)
        {
            if (!printOptions.HasVerticalPageBreaks)
                return;

            SpreadsheetMLMain.WriteColBreaksElement(this, (uint)printOptions.VerticalPageBreaks.Count, (uint)printOptions.VerticalPageBreaks.GetManualBreakCount());

            Utilities.ForEach(printOptions.VerticalPageBreaks, this.SaveBrkElement);

            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveColBreaksElement

        #region SaveColElement

        /// <summary>
        /// Writes one col element. Stored widths are in 256ths, for example 2340 becomes 9.140625,
        /// and a negative width writes the sheet default in characters. The custom-width flag is
        /// set when an explicit width differs from the default or is marked custom.
        /// </summary>
        private void SaveColElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetColumnBlock columnBlock)
        {
            // convert the width
            double width = 0;
            if (columnBlock.Width >= 0)
            {
                width = (double)columnBlock.Width / 256;
            }
            else
            {
                // a negative width signifies the default width of the worksheet
                width = _worksheet.GetDefaultColumnWidth(WorksheetColumnWidthUnit.Character);
            }

            // convert this because they are writen as 1 based, not zero based
            var saveFirstColumnIndex = (uint)(columnBlock.FirstColumnIndex + 1);
            var saveLastColumnIndex = (uint)(columnBlock.LastColumnIndex + 1);
            var saveColWidth = width;

            // An empty format is written as style 0 without adding a format.
            uint saveStyleIndex = (uint) (columnBlock.CellFormat.IsEmpty ? 0 : saveManager.GetCellFormatIndex(columnBlock.CellFormat));

            var saveColOutlineLevel = columnBlock.OutlineLevel;

			SpreadsheetMLMain.WriteColElement(this,
				 saveFirstColumnIndex,
				 saveLastColumnIndex,
				 saveColWidth,
				 saveStyleIndex,
				 columnBlock.Hidden,
				 false,
				 (columnBlock.Width >= 0) && (columnBlock.Width != _worksheet.DefaultColumnWidth || columnBlock.IsCustomWidth),
				 false,
				 saveColOutlineLevel,
				 saveManager.DoesColumnBlockHaveCollapseIndicator(columnBlock));

			base.XmlWriteManager.WriteEndElement();
		}

        #endregion // SaveColElement

        #region SaveColsElement

        /// <summary>
        /// Writes cols with one col element per column block. A sheet with a single empty block
        /// writes nothing.
        /// </summary>
        private void SaveColsElement(WorkbookSaveManagerExcel2007 saveManager)
        {
			var columnBlocks = _worksheet.ColumnBlocks;

			// if we have just a single, unformatted element then there's no need
			// to serialize it
			if (columnBlocks.Count == 1)
			{
				WorksheetColumnBlock singleColBlock = columnBlocks[0];

				if (singleColBlock.IsEmpty)
					return;
			}

            SpreadsheetMLMain.WriteColsElement(this);
            
            columnBlocks.ForEach(b => SaveColElement(saveManager, b));

            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveColsElement

        #region SaveConditionalFormatting

        /// <summary>
        /// Writes each retained conditionalFormatting structure back in the order in which it was
        /// loaded.
        /// </summary>
        private void SaveConditionalFormatting()
        {
            if (!_worksheet.HasConditionalFormattingRoundTripData)
                return;

            foreach (var ts in _worksheet.ConditionalFormattingRoundTripData)
            {
                base.XmlWriteManager.WriteUnknownStructure(ts);
            }
        }

        #endregion // SaveConditionalFormatting

        #region SaveControlElement

        /// <summary>
        /// Creates the control's part from its stored content type, path and data. Once the part
        /// exists, writes the control element with the new relationship id and the VML shape's id.
        /// </summary>
        private WorkItem SaveControlElement(UnknownShape control)
        {
            return this.ExcelDocumentManager.CreatePart(control.ControlData2007.ContentType, control.ControlData2007.PartPath, control.ControlData2007, null).Then(t =>
                {
                    var controlRelId = t.GetResult().Item2;
                    SpreadsheetMLMain.WriteControlElement(this, control.ShapeId, controlRelId, control.ShapeData2007.ShapeId);
                    base.XmlWriteManager.WriteEndElement();
                });
        }

		#endregion // SaveControlElement

		#region SaveControlsElement

		/// <summary>
		/// Returns null without writing when there are no controls. Otherwise it opens controls,
		/// saves each control in turn and closes the element after the last one.
		/// </summary>
		private WorkItem SaveControlsElement()
        {
            var excelDM = this.ExcelDocumentManager;

            // no controls in this part so don't create an empty element
            if (this._controlShapesInCurrentWorksheet.Count == 0)
                return null;

            SpreadsheetMLMain.WriteControlsElement(this);

            return Async.ForEach(this._controlShapesInCurrentWorksheet, this.SaveControlElement).Then(() =>
            {
                // terminate the element we opened
                base.XmlWriteManager.WriteEndElement();
            });
        }

        #endregion // SaveControlsElement

        #region SaveCT_Formula1Element

        /// <summary>
        /// Writes one data-validation formula element. The origin is the top-left cell of a
        /// single-region rule, or A1 otherwise, matching LoadDataValidationEndElement. getFormula
        /// returns the formula relative to that origin. A null formula writes nothing, since
        /// writeFormulaElement is the call that opens the element.
        /// </summary>
        private void SaveCT_Formula1Element(WorkbookSaveManagerExcel2007 saveManager, Func<string, Formula> getFormula, WorksheetReferenceCollection references, Action<XmlPartManagerBase, string> writeFormulaElement)
        {
            string originCellReference;
            if (references.Regions.Count == 1)
            {
                var cell = references.TopLeftCell;
                if (cell == null || cell.Worksheet == null)
                    originCellReference = "A1";
                else
                    originCellReference = cell.ToString(cell.Worksheet.CellReferenceMode, false);
            }
            else
            {
                // With multiple ranges the reference is invalid as a relative origin, so A1 is used.
                originCellReference = "A1";
            }

            var formula = getFormula(originCellReference);
            if (formula == null)
                return;

            writeFormulaElement(this, saveManager.GetSerializableFormula(formula));
            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveCT_Formula1Element

        #region SaveCustomSheetViewElement

        /// <summary>
        /// Writes one customSheetView for this sheet. Views with no display options for the sheet
        /// are skipped. After the attributes, it writes pane, selection and, when the view saves
        /// print options, the print elements, in that order before closing.
        /// </summary>
        private void SaveCustomSheetViewElement(CustomView customView)
        {
            // if we didn't customize the display options then we can skip this view
            var display = customView.GetDisplayOptions(this._worksheet, false);
            if (display == null)
                return;

            var hRows = customView.GetHiddenRows(this._worksheet, false);
            var hCols = customView.GetHiddenColumns(this._worksheet, false);

            // The top-left cell of the unfrozen area is always written for a custom view.
            string topLeftReferenceString = Infragistics.Documents.Excel.FormulaUtilities.CellAddress.GetCellReferenceString(
                display.UnfrozenPaneSettings.FirstRowInTopPane, display.UnfrozenPaneSettings.FirstColumnInLeftPane, WorkbookFormat.Excel2007, true, true, -1, -1, false, CellReferenceMode.A1);
            SpreadsheetMLMain.WriteCustomSheetViewElement(this,
                (OfficeOpenXmlExcel.ST_Guid)customView.Id,
                (uint)display.MagnificationInCurrentView,
                (uint)display.GridlineColorIndex,
                false,
                display.ShowFormulasInCells,
                display.ShowGridlines,
                display.ShowRowAndColumnHeaders,
                display.ShowOutlineSymbols,
                display.ShowZeroValues,
                false,
                false,
                false,
                false,
                hRows != null && hRows.Count > 0,
                hCols != null && hCols.Count > 0,
                Utilities.ToST_SheetState(display.Visibility),
                false,
                Utilities.ToST_SheetViewType(display.View),
                display.ShowRulerInPageLayoutView,
                topLeftReferenceString);

            // The pane is written when either pane setting needs saving.
            if ( display.ShouldSerializeFrozenPaneSettings() || display.ShouldSerializeUnfrozenPaneSettings() )
                SavePaneElement(display);

            SaveSelectionElements(display);

            if (customView.SavePrintOptions)
            {
                var printOptions = customView.GetPrintOptions(this._worksheet, false);
                if (printOptions != null)
                {
                    this.SaveRowBreaksElement(printOptions);
                    this.SaveColBreaksElement(printOptions);
                    this.SavePageMarginsElement(printOptions);
                    this.SavePrintOptionsElement(printOptions);
                    this.SavePageSetupElement(printOptions);
                    this.SaveHeaderFooterElement(printOptions);
                }
            }

            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveCustomSheetViewElement

        #region SaveCustomSheetViewsElement

        /// <summary>
        /// Writes customSheetViews only when the workbook has custom views and at least one of them
        /// has display options for this sheet.
        /// </summary>
        private void SaveCustomSheetViewsElement()
        {
            var excelDM = this.ExcelDocumentManager;
            var wb = excelDM.Workbook;
            if (!wb.HasCustomViews)
                return;

            // see if we have any managed views for this sheet
            if (!System.Linq.Enumerable.Any(wb.CustomViews, v => v.GetDisplayOptions(this._worksheet, false) != null))
                return;

            SpreadsheetMLMain.WriteCustomSheetViewsElement(this);
            Utilities.ForEach(wb.CustomViews, this.SaveCustomSheetViewElement);

            // terminate the element we opened
            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveCustomSheetViewsElement

        #region SaveDataValidationElement

        /// <summary>
        /// Writes one rule in either the main form or the 2009 extension form. The main form has
        /// sqref as an attribute and formula1 or formula2 children; the extension form wraps each
        /// formula around a 2006 f element and ends with an sqref child. The IME mode is always
        /// noControl, and the error and prompt texts are escaped.
        /// </summary>
        private void SaveDataValidationElement(WorkbookSaveManagerExcel2007 saveManager, KeyValuePair<DataValidationRule, WorksheetReferenceCollection> dvRuleAndReferences, bool isInExtLst)
        {
			DataValidationRule dataValidationRule = dvRuleAndReferences.Key;
			WorksheetReferenceCollection dataValidationReferences = dvRuleAndReferences.Value;

			bool showDropdown = false;
            // Inverted for the XML flag, the reverse of LoadDataValidationElement.
            if (dataValidationRule is ListDataValidationRule)
                showDropdown = !((ListDataValidationRule)dataValidationRule).ShowDropdown;

            string sqref = dataValidationReferences.ToString(CellReferenceMode.A1);
            if (isInExtLst)
            {
                // 2009 extension
                SpreadsheetML2009Main.WriteDataValidationElement(this,
                    Utilities.ToST_DataValidationType(dataValidationRule.ValidationType),
                    Utilities.ToST_DataValidationErrorStyle(dataValidationRule.ErrorStyle),
                    OfficeOpenXmlExcel.ST_DataValidationImeMode.noControl,
                    Utilities.ToST_DataValidationOperator(dataValidationRule.OperatorType),
                    dataValidationRule.AllowNullInternal,
                    showDropdown,
                    dataValidationRule.ShowInputMessage,
                    dataValidationRule.ShowErrorMessageForInvalidValue,
                    dataValidationRule.ErrorMessageTitle,
                    DataValidationEscapeDescription(dataValidationRule.ErrorMessageDescription),
                    dataValidationRule.InputMessageTitle,
                    DataValidationEscapeDescription(dataValidationRule.InputMessageDescription));

                // A null origin is passed only to test whether the formula exists before the
                // wrapper element is opened.
                if (dataValidationRule.GetFormula1(null) != null)
                {
                    SpreadsheetML2009Main.WriteFormula1Element(this);
                    SaveCT_Formula1Element(saveManager, dataValidationRule.GetFormula1, dataValidationReferences, Excel2006Main.WriteFElement);
                    base.XmlWriteManager.WriteEndElement();
                }

                if (dataValidationRule.GetFormula2(null) != null)
                {
                    SpreadsheetML2009Main.WriteFormula2Element(this);
                    SaveCT_Formula1Element(saveManager, dataValidationRule.GetFormula2, dataValidationReferences, Excel2006Main.WriteFElement);
                    base.XmlWriteManager.WriteEndElement();
                }

                // The two closing calls end the sqref element and then the dataValidation element.
                Excel2006Main.WriteSqrefElement(this, sqref);
                base.XmlWriteManager.WriteEndElement();
                base.XmlWriteManager.WriteEndElement();
            }
            else
            {
                SpreadsheetMLMain.WriteDataValidationElement(this,
                    sqref,
                    Utilities.ToST_DataValidationType(dataValidationRule.ValidationType),
                    Utilities.ToST_DataValidationErrorStyle(dataValidationRule.ErrorStyle),
                    OfficeOpenXmlExcel.ST_DataValidationImeMode.noControl,
                    Utilities.ToST_DataValidationOperator(dataValidationRule.OperatorType),
                    dataValidationRule.AllowNullInternal,
                    showDropdown,
                    dataValidationRule.ShowInputMessage,
                    dataValidationRule.ShowErrorMessageForInvalidValue,
                    dataValidationRule.ErrorMessageTitle,
                    DataValidationEscapeDescription(dataValidationRule.ErrorMessageDescription),
                    dataValidationRule.InputMessageTitle,
                    DataValidationEscapeDescription(dataValidationRule.InputMessageDescription));

                SaveCT_Formula1Element(saveManager, dataValidationRule.GetFormula1, dataValidationReferences, SpreadsheetMLMain.WriteFormula1Element);
                SaveCT_Formula1Element(saveManager, dataValidationRule.GetFormula2, dataValidationReferences, SpreadsheetMLMain.WriteFormula2Element);

                base.XmlWriteManager.WriteEndElement();
            }
        }

        #endregion // SaveDataValidationElement

        #region SaveDataValidationsElement

        /// <summary>
        /// Writes dataValidations with its count and one element per rule whose formulas have no 3D
        /// references. A null or empty list writes nothing.
        /// </summary>
        private void SaveDataValidationsElement(WorkbookSaveManagerExcel2007 saveManager, List<KeyValuePair<DataValidationRule, WorksheetReferenceCollection>> dataValidationsNon3d)
        {
            if (dataValidationsNon3d == null || dataValidationsNon3d.Count == 0)
                return;

            SpreadsheetMLMain.WriteDataValidationsElement(this, false, null, null, (uint?)dataValidationsNon3d.Count);

            dataValidationsNon3d.ForEach(d => SaveDataValidationElement(saveManager, d, false));

            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveDataValidationsElement

        #region SaveDimensionElement

        /// <summary>
        /// Writes the sheet's used range from the serialization cache. The tail indexes are
        /// exclusive, so 1 is subtracted and the result clamped at 0; for example a row tail of 10
        /// and a column tail of 4 give rows 0 to 9 and columns 0 to 3. A single cell is written as
        /// one cell address.
        /// </summary>
        private void SaveDimensionElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetSerializationCache cache)
        {
            var region = this._worksheet.GetCachedRegion((int)cache.FirstRow, (int)cache.FirstColumn, Math.Max(0, (int)cache.FirstRowInUndefinedTail - 1), Math.Max(0, cache.FirstColumnInUndefinedTail - 1));
            if (region == null)
                return;

            string referenceString = region.IsSingleCell
                ? region.TopRow.GetCellAddressString(region.FirstColumnInternal, CellReferenceMode.A1, false, true, true)
                : region.ToString(CellReferenceMode.A1, false, true, true);

            SpreadsheetMLMain.WriteDimensionElement(this, referenceString);
            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveDimensionElement

        #region SaveDrawingElement

        /// <summary>
        /// Writes the drawing reference only when SaveCore created a drawing part.
        /// </summary>
        private void SaveDrawingElement(string relationshipId)
        {
            if (relationshipId == null)
                return;

            SpreadsheetMLMain.WriteDrawingElement(this, relationshipId);
            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveDrawingElement

        #region SaveExtElement_DataValidations

        /// <summary>
        /// Writes the ext element that holds data validations with 3D references in the 2009 form.
        /// Namespace declarations are written on ext before any child uses them. The two closing
        /// calls end dataValidations and then ext.
        /// </summary>
        private void SaveExtElement_DataValidations(WorkbookSaveManagerExcel2007 saveManager, List<KeyValuePair<DataValidationRule, WorksheetReferenceCollection>> dataValidations3d)
        {
            if (dataValidations3d == null || dataValidations3d.Count == 0)
                return;

            SpreadsheetMLMain.WriteExtElement(this, @"{CCE6A557-97BC-4b89-ADB6-D9C93CAAB3DF}");
            base.XmlWriteManager.WriteNamespaceDeclaration(SpreadsheetML2009Main.Instance, false);
            SpreadsheetML2009Main.WriteDataValidationsElement(this, false, null, null, (uint?)dataValidations3d.Count);

            base.XmlWriteManager.WriteNamespaceDeclaration(Excel2006Main.Instance, false);
            dataValidations3d.ForEach(d => SaveDataValidationElement(saveManager, d, true));

            base.XmlWriteManager.WriteEndElement();
            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveExtElement_DataValidations

        #region SaveExtElement_SlicerList

        /// <summary>
        /// Writes the slicer ext element when the sheet has slicers, creating each slicer part in
        /// turn; the two closing calls end slicerList and ext after the last slicer.
        /// </summary>
        private WorkItem SaveExtElement_SlicerList()
        {
            if (!this._worksheet.HasSlicers)
                return null;

            SpreadsheetMLMain.WriteExtElement(this, @"{A8765BA9-456A-4dab-B4F3-ACF838C121DE}");
            base.XmlWriteManager.WriteNamespaceDeclaration(SpreadsheetML2009Main.Instance, false);
            SpreadsheetML2009Main.WriteSlicerListElement(this);

            return Async.ForEach(this._worksheet.GetSlicers(), SaveSlicerElement).Then(() =>
                {
                    base.XmlWriteManager.WriteEndElement();
                    base.XmlWriteManager.WriteEndElement();
                });
        }

        #endregion // SaveExtElement_SlicerList

        #region SaveExtLstElement

        /// <summary>
        /// Writes extLst only when there are slicers or 3D data validations; otherwise it returns
        /// null and writes nothing. The data-validation ext comes before the slicer ext.
        /// </summary>
        private WorkItem SaveExtLstElement(WorkbookSaveManagerExcel2007 saveManager, List<KeyValuePair<DataValidationRule, WorksheetReferenceCollection>> dataValidations3d)
        {
            bool hasSlicers = this._worksheet.HasSlicers;
            bool has3dDVs = dataValidations3d != null && dataValidations3d.Count != 0;
            if (!hasSlicers && !has3dDVs)
                return null;

            SpreadsheetMLMain.WriteExtLstElement(this);
            this.SaveExtElement_DataValidations(saveManager, dataValidations3d);

            return SaveExtElement_SlicerList().Then(() => base.XmlWriteManager.WriteEndElement());
        }

        #endregion // SaveExtLstElement

        #region SaveFElement

        /// <summary>
        /// Writes the f element for a formula cell. Only a SingleTargetFormula whose target is the
        /// primary owner of the value writes anything, so the other cells of an array or data table
        /// get no f. Data tables write their interior range and input cells. Array formulas write
        /// their range and text, and shared formulas write their group index and region.
        /// </summary>
        private void SaveFElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetRow row, short columnIndex, object cellValue)
        {
            var singleTargetFormula = cellValue as SingleTargetFormula;
            if (singleTargetFormula == null || !singleTargetFormula.IsTargetThePrimaryOwnerOfValue)
                return;

            var formula = (string)null;
            var reference = (string)null;
            var cellFormulaType = OfficeOpenXmlExcel.ST_CellFormulaType.normal;
            var dt2D = false;
            var dtr = false;
            var r1 = (string)null;
            var r2 = (string)null;
            var sharedIndex = (uint?)null;

            if (singleTargetFormula.IsDataTableInteriorFormula)
            {
                DataTableInteriorFormula dataTableInteriorFormula = ((DataTableInteriorFormula)singleTargetFormula);

                cellFormulaType = OfficeOpenXmlExcel.ST_CellFormulaType.dataTable;
                WorksheetDataTable dataTable = dataTableInteriorFormula.DataTable;
                reference = dataTable.InteriorCells.ToString(CellReferenceMode.A1, false, true, true);
                WorksheetCell columnInputCell = dataTable.ColumnInputCell;
                WorksheetCell rowInputCell = dataTable.RowInputCell;
                bool is2dTable = columnInputCell != null && rowInputCell != null;
                dt2D = is2dTable;
                dtr = rowInputCell != null;
                // r1 is the row input cell when there is one, otherwise the column input cell; r2
                // is set only for a two-dimensional table, matching LoadFElement.
                r1 = (rowInputCell ?? columnInputCell).ToString(CellReferenceMode.A1, false, true, true);
                if (is2dTable)
                    r2 = columnInputCell.ToString(CellReferenceMode.A1, false, true, true);
            }
            else if (singleTargetFormula.IsArrayInteriorFormula)
            {
                cellFormulaType = OfficeOpenXmlExcel.ST_CellFormulaType.array;
                var arrayFormula = ((ArrayInteriorFormula)singleTargetFormula).ArrayFormula;
                reference = arrayFormula.CellRange.ToString(CellReferenceMode.A1, false, true, true);
                formula = saveManager.GetSerializableFormula(arrayFormula);
            }
            else
            {
                formula = saveManager.GetSerializableFormula(singleTargetFormula);
                switch (singleTargetFormula.Type)
                {
                    case FormulaType.Formula:
                    case FormulaType.ArrayFormula:
                    case FormulaType.NamedReferenceFormula:
                    case FormulaType.ExternalNamedReferenceFormula:
                        cellFormulaType = OfficeOpenXmlExcel.ST_CellFormulaType.normal;
                        break;
                    case FormulaType.SharedFormula:
                        cellFormulaType = OfficeOpenXmlExcel.ST_CellFormulaType.shared;

                        bool isFirstInGroup;
                        WorksheetRegion sharedFormulaRegion;
                        // The save manager assigns the group index and reports whether this cell
                        // is the first in the group and what region the group covers.
                        sharedIndex = (uint)saveManager.GetSharedGroupIndex(row.Worksheet, singleTargetFormula, out isFirstInGroup, out sharedFormulaRegion);
                        if (sharedFormulaRegion != null)
                            reference = sharedFormulaRegion.ToString(CellReferenceMode.A1, false, true, true);

						// The formula text is only written for the first cell of the shared group.
						if (!isFirstInGroup)
							formula = null;
						break;
                }
			}

            // The cell's recalculation state becomes the ca attribute, which LoadFElement reads as
            // IsDirtyOnLoad.
            bool isDirty = row.GetCellCalcReference(columnIndex).ShouldBeRecalculatedOnNextLoad();

            SpreadsheetMLMain.WriteFElement(this, formula, cellFormulaType, false, reference, dt2D, dtr, false, false, r1, r2, isDirty, sharedIndex, false);
            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveFElement

        #region SaveHeaderFooterElement

        /// <summary>
        /// Writes headerFooter with its odd-page header and footer. Nothing is written when both
        /// texts are empty and both flags are at their true values.
        /// </summary>
        private void SaveHeaderFooterElement(PrintOptions printOptions)
        {
            bool hasHeader = !String.IsNullOrEmpty(printOptions.Header);
            bool hasFooter = !String.IsNullOrEmpty(printOptions.Footer);

            if (!hasHeader && !hasFooter && printOptions.AlignHeadersAndFootersWithMargins && printOptions.ScaleHeadersAndFootersWithDocument)
                return;

            SpreadsheetMLMain.WriteHeaderFooterElement(this, false, false, printOptions.ScaleHeadersAndFootersWithDocument, printOptions.AlignHeadersAndFootersWithMargins);

            if (hasHeader)
            {
                SpreadsheetMLMain.WriteOddHeaderElement(this, printOptions.Header);
                base.XmlWriteManager.WriteEndElement();
            }

            if (hasFooter)
            {
                SpreadsheetMLMain.WriteOddFooterElement(this, printOptions.Footer);
                base.XmlWriteManager.WriteEndElement();
            }

            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveHeaderFooterElement

        #region SaveHyperlinkElement

        /// <summary>
        /// Splits the hyperlink into a URI, which becomes an external relationship, and a location
        /// written as an attribute. The reference is the source cell or, without one, the source
        /// region.
        /// </summary>
        private void SaveHyperlinkElement(WorksheetHyperlink hyperlink)
        {
            WorkbookSaveManager.SeparateHyperlinkInfo(
                hyperlink,
                out string uriString,
                out string location,
                out string locationString);

            string hyperlinkPartUri = null;

            if (!string.IsNullOrEmpty(uriString))
                hyperlinkPartUri = base.DocumentManager.CreateExternalRelationship(uriString, this.ExcelDocumentManager.GetHyperlinkRelationshipType());

            string reference = hyperlink.SourceCell != null
                ? hyperlink.SourceCell.ToString(CellReferenceMode.A1, false, true, true)
                : hyperlink.SourceRegion.ToString(CellReferenceMode.A1, false, true, true);

            SpreadsheetMLMain.WriteHyperlinkElement(this, reference, hyperlinkPartUri, location, hyperlink.ToolTip, hyperlink.DisplayText);
            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveHyperlinkElement

        #region SaveHyperlinksElement

        private void SaveHyperlinksElement()
        {
            if (!_worksheet.HasHyperlinks)
                return;

            SpreadsheetMLMain.WriteHyperlinksElement(this);
            Utilities.ForEach(_worksheet.Hyperlinks, this.SaveHyperlinkElement);
            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveHyperlinksElement

        #region SaveLegacyDrawingElement

        /// <summary>
        /// In transitional conformance the element is written directly. Otherwise it is wrapped in
        /// an AlternateContent choice that requires the VML namespace.
        /// </summary>
        private void SaveLegacyDrawingElement(string relationshipId)
        {
            if (relationshipId == null)
                return;

            if (base.DocumentManager.Conformance == OfficeOpenXmlCore.ST_ConformanceClass.transitional)
            {
                SpreadsheetMLMain.WriteLegacyDrawingElement(this, relationshipId);
                base.XmlWriteManager.WriteEndElement();
                return;
            }

            base.XmlWriteManager.WriteAlternateContentElement(
                new[]
                {
                    new OfficeOpenXmlCore.AlternateContentChoice(
                        OfficeOpenXmlCore.NamespaceDefinitions.VmlNamespace.Instance,
                        () =>
                        {
                            SpreadsheetMLMain.WriteLegacyDrawingElement(this, relationshipId);
                            base.XmlWriteManager.WriteEndElement();
                        }
                    )
                }
            );
        }

        #endregion // SaveLegacyDrawingElement

        #region SaveLegacyDrawingHFElement

        /// <summary>
        /// Same arrangement as SaveLegacyDrawingElement, for the header and footer drawing.
        /// </summary>
        private void SaveLegacyDrawingHFElement(string relationshipIdLegacy)
        {
            if (relationshipIdLegacy == null)
                return;

            if (base.DocumentManager.Conformance == OfficeOpenXmlCore.ST_ConformanceClass.transitional)
            {
                SpreadsheetMLMain.WriteLegacyDrawingHFElement(this, relationshipIdLegacy);
                base.XmlWriteManager.WriteEndElement();
                return;
            }

            base.XmlWriteManager.WriteAlternateContentElement(
                new[]
                {
                    new OfficeOpenXmlCore.AlternateContentChoice(
                        OfficeOpenXmlCore.NamespaceDefinitions.VmlNamespace.Instance,
                        () =>
                        {
                            SpreadsheetMLMain.WriteLegacyDrawingHFElement(this, relationshipIdLegacy);
                            base.XmlWriteManager.WriteEndElement();
                        }
                    )
                }
            );
        }

        #endregion // SaveLegacyDrawingHFElement

		#region SaveMergeCellElement

		/// <summary>
		/// Writes one merged region's reference.
		/// </summary>
		private void SaveMergeCellElement(WorksheetMergedCellsRegion region)
        {
			SpreadsheetMLMain.WriteMergeCellElement(this, region.ToString(CellReferenceMode.A1, false, true, true));
            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveMergeCellElement

        #region SaveMergeCellsElement

        /// <summary>
        /// The regions are counted before writing, because the count attribute comes first. No
        /// regions means no element.
        /// </summary>
        private void SaveMergeCellsElement()
        {
            // The count of the regions is needed up front, so they are enumerated first.
            var regions = this.ExcelDocumentManager.SaveManager.GetMergedCellRegions(this._worksheet);
            int count = System.Linq.Enumerable.Count(regions);

            if (count == 0)
                return;

			SpreadsheetMLMain.WriteMergeCellsElement(this, (uint)count);
            Utilities.ForEach(regions, this.SaveMergeCellElement);
            base.XmlWriteManager.WriteEndElement();
        }
        #endregion // SaveMergeCellsElement

        #region SaveOutlinePrElement

        /// <summary>
        /// Writes outlinePr from the resolved expansion-indicator values and the outline-symbol
        /// flag.
        /// </summary>
        private void SaveOutlinePrElement()
        {
            SpreadsheetMLMain.WriteOutlinePrElement(this, false, _worksheet.DisplayOptions.ShowExpansionIndicatorBelowGroupedRowsResolved, _worksheet.DisplayOptions.ShowExpansionIndicatorToRightOfGroupedColumnsResolved, _worksheet.DisplayOptions.ShowOutlineSymbols);
            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveOutlinePrElement

        #region SavePageMarginsElement

        private void SavePageMarginsElement(PrintOptions printOptions)
        {
            SpreadsheetMLMain.WritePageMarginsElement(this, printOptions.LeftMargin, printOptions.RightMargin, printOptions.TopMargin, printOptions.BottomMargin, printOptions.HeaderMargin, printOptions.FooterMargin);
            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SavePageMarginsElement

        #region SavePageSetupElement

        /// <summary>
        /// Writes pageSetup when the options need it. Any printer settings part is created
        /// synchronously with GetResult, so its relationship id exists before the element is
        /// written. Paper height and width are written as null, and usePrinterDefaults as true.
        /// </summary>
        private void SavePageSetupElement(PrintOptions printOptions)
        {
            if (!printOptions.ShouldSerializePageSetupInfo())
                return;

            string printerSettingsRelationshipId = null;
            if (printOptions.PrinterSettings != null)
            {
                // The part manager resolves the extension of the stored data.
                var tuple = this.DocumentManager.CreatePart(ObjectModelPrinterSettingsPartManager.Instance, printOptions.PrinterSettings, null).GetResult();
                if (tuple != null)
                {
                    printerSettingsRelationshipId = tuple.Item2;
                }

            }

            SpreadsheetMLMain.WritePageSetupElement(this,
                (uint)(int)printOptions.PaperSize,
                null,
                null,
                (uint)printOptions.ScalingFactor,
                (uint)printOptions.StartPageNumber,
                (uint)printOptions.MaxPagesHorizontally,
                (uint)printOptions.MaxPagesVertically,
                Utilities.ToST_PageOrder(printOptions.PageOrder),
                Utilities.ToST_Orientation(printOptions.Orientation),
                true,
                printOptions.PrintInBlackAndWhite,
                printOptions.DraftQuality,
                Utilities.ToST_CellComments(printOptions.PrintNotes),
                printOptions.PageNumbering == PageNumbering.UseStartPageNumber,
                Utilities.ToST_PrintError(printOptions.PrintErrors),
                (uint)printOptions.Resolution,
                (uint)printOptions.VerticalResolution,
                (uint)printOptions.NumberOfCopies,
                printerSettingsRelationshipId);

            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SavePageSetupElement

        #region SavePageSetUpPrElement

        private void SavePageSetUpPrElement()
        {
            SpreadsheetMLMain.WritePageSetUpPrElement(this, true, _worksheet.PrintOptions.ScalingType == ScalingType.FitToPages);
            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SavePageSetUpPrElement

        #region SavePaneElement

        /// <summary>
        /// Writes the pane. Frozen panes write their frozen counts and a top-left cell at the
        /// larger of each count and the first index in the other pane; for example 2 frozen columns
        /// and 3 frozen rows give column 2, row 3. Unfrozen panes write pane sizes with the split
        /// state. When both indexes are 0, topLeftCell is omitted.
        /// </summary>
        private void SavePaneElement(DisplayOptions displayOptions)
        {
            var wb = ExcelDocumentManager.Workbook;

            // Make sure the split is valid before saving it out so the primary pane
            // does not end up extremely small when opened in Excel.
            displayOptions.VerifySelectionInfo();

            var activePane = Utilities.ToST_Pane(displayOptions.ActivePane);

            if (displayOptions.PanesAreFrozen)
            {
                var settings = displayOptions.FrozenPaneSettings;
                string topLeftCell = null;

                int endColumn = Math.Max(settings.FrozenColumns, settings.FirstColumnInRightPane);
                int endRow = Math.Max(settings.FrozenRows, settings.FirstRowInBottomPane);

                if (endColumn > 0 || endRow > 0)
                    topLeftCell = Infragistics.Documents.Excel.FormulaUtilities.CellAddress.GetCellReferenceString(
                        endRow, endColumn, wb.CurrentFormat, true, true, -1, -1, false, CellReferenceMode.A1);

                // KeepSplitIfRemoveFreeze selects frozenSplit, matching LoadPaneElement.
                var state = settings.KeepSplitIfRemoveFreeze ? OfficeOpenXmlExcel.ST_PaneState.frozenSplit : OfficeOpenXmlExcel.ST_PaneState.frozen;
                SpreadsheetMLMain.WritePaneElement(this, settings.FrozenColumns, settings.FrozenRows, topLeftCell, activePane, state);
            }
            else
            {
                var settings = displayOptions.UnfrozenPaneSettings;
                string topLeftCell = null;

                if (settings.FirstColumnInRightPane > 0 || settings.FirstRowInBottomPane > 0)
                    topLeftCell = Infragistics.Documents.Excel.FormulaUtilities.CellAddress.GetCellReferenceString(
                        settings.FirstRowInBottomPane, settings.FirstColumnInRightPane, wb.CurrentFormat, true, true, -1, -1, false, CellReferenceMode.A1);

                SpreadsheetMLMain.WritePaneElement(this, settings.LeftPaneWidth, settings.TopPaneHeight, topLeftCell, activePane, OfficeOpenXmlExcel.ST_PaneState.split);
            }

            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SavePaneElement

        #region SavePictureElement

        /// <summary>
        /// Writes the background picture reference only when SaveCore created an image part.
        /// </summary>
        private void SavePictureElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetSerializationCache cache)
        {
            if (cache.ImageBackgroundId == null)
                return;

            SpreadsheetMLMain.WritePictureElement(this, cache.ImageBackgroundId);
            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SavePictureElement

        #region SavePrintOptionsElement

        /// <summary>
        /// The gridline default is written as true, so on load only PrintGridlines decides.
        /// </summary>
        private void SavePrintOptionsElement(PrintOptions printOptions)
        {
            SpreadsheetMLMain.WritePrintOptionsElement(this, printOptions.CenterHorizontally, printOptions.CenterVertically, printOptions.PrintRowAndColumnHeaders, printOptions.PrintGridlines, true);
            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SavePrintOptionsElement

        #region SaveProtectedRangeElement

        /// <summary>
        /// Writes one editable range. Transitional conformance writes the 16-bit legacy value
        /// unless that value is 0; strict conformance, and a zero legacy value, write the hash
        /// form. The ranges become a space-separated A1 list, which is null when there are none.
        /// </summary>
        private void SaveProtectedRangeElement(WorksheetProtectedRange range)
        {
            bool writeLegacyPassword = base.DocumentManager.Conformance == OfficeOpenXmlCore.ST_ConformanceClass.transitional;
            if (writeLegacyPassword)
            {
                ushort? id16 = range.PasswordInfo.GetXorPasswordValue();
                if (id16 == 0 && id16 != null)
                    writeLegacyPassword = false;
            }

            string xml = null;
            if (range.Ranges.Count > 0)
            {
                var regions = from r in range.Ranges
                              select r.Address;

                xml = WorksheetReferenceCollection.ToStringHelper(CellReferenceMode.A1, this._worksheet, regions);
            }

            if (!writeLegacyPassword)
            {
                string algorithm;
                byte[] idBytes;
                byte[] saltBytes;
                uint? spinCount;

                range.PasswordInfo.GetStrictPasswordValue(out algorithm, out idBytes, out saltBytes, out spinCount);

                SpreadsheetMLMain.WriteProtectedRangeElement(this, range.GetSecurityDescriptorAsSddlForm(), xml, range.Title, algorithm, idBytes != null ? System.Convert.ToBase64String(idBytes) : null, saltBytes != null ? System.Convert.ToBase64String(saltBytes) : null, spinCount);
            }
            else
            {
                ushort? id16 = range.PasswordInfo.GetXorPasswordValue();
                OfficeOpenXmlCore.ST_UnsignedShortHex? id = id16 == null ? (OfficeOpenXmlCore.ST_UnsignedShortHex?)null : (OfficeOpenXmlCore.ST_UnsignedShortHex)id16.GetValueOrDefault();

                SpreadsheetMLMain.WriteProtectedRangeElement(this, range.GetSecurityDescriptorAsSddlForm(), xml, range.Title, id);
            }
            base.XmlWriteManager.WriteEndElement();
        }
        #endregion // SaveProtectedRangeElement

        #region SaveProtectedRangesElement

        /// <summary>
        /// Writes protectedRanges only when the sheet has at least one editable range.
        /// </summary>
        private void SaveProtectedRangesElement()
        {
            if (_worksheet.Protection.AllowedEditRanges.Count == 0)
                return;

            SpreadsheetMLMain.WriteProtectedRangesElement(this);
            Utilities.ForEach(_worksheet.Protection.AllowedEditRanges, this.SaveProtectedRangeElement);
            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveProtectedRangesElement

        #region SaveRowElement

        /// <summary>
        /// Writes a row and its cells and returns how many cells were written, which
        /// SaveSheetDataElement uses to size its slices. The height is the resolved height in twips
        /// divided by 20, so 300 becomes 15. -1 means the standard height, which is omitted unless
        /// the sheet has a custom default height.
        /// </summary>
        private int SaveRowElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetRow row, WorksheetRowSerializationCache rowCache)
        {
            uint styleIndex = 0;
            bool styleAssigned = false;
            if (row.HasCellFormat && !row.CellFormatInternal.IsEmpty)
            {
                styleIndex = saveManager.GetCellFormatIndex(row.CellFormatInternal.Element);
                styleAssigned = true;
            }

            double? height = null;
			// A row never has a zero height, but the use of the standard height is signaled
			// by omitting the value altogether.
			int calcHeight = row.GetResolvedHeight(true);
			if ( calcHeight > -1 )
				height = calcHeight / 20d;
			else if (this._worksheet.HasCustomDefaultRowHeight)
                height = this._worksheet.DefaultRowHeight / 20d;

            SpreadsheetMLMain.WriteRowElement(
                this, 
                (uint)row.Index + 1,
                null,
                styleIndex,
                styleAssigned,
                height,
                row.Hidden,
                row.HasCustomHeight,
                (byte)row.OutlineLevel,
                rowCache.HasCollapseIndicator,
                row.HasThickTop,
                row.HasThickBottom,
                false);

            var rowFormat = row.HasCellFormat ? row.CellFormatInternal.Element : null;

            var rowReferenceString = Infragistics.Documents.Excel.FormulaUtilities.CellAddress.GetRowString(
                row.Index,
                true,
                saveManager.Workbook.CurrentFormat,
                row.Index,
                false,
                CellReferenceMode.A1
            );

            var cellCount = 0;
            foreach (var cell in row.GetCellsWithData(0, int.MaxValue))
            {
                // A cell with no format of its own takes the row's format, or that of its column
                // block when the row has none.
                if (cell.CellFormatData == null)
                    cell.CellFormatData = rowFormat ?? this._worksheet.GetColumnBlock(cell.ColumnIndex).CellFormat;

                SaveCElement(saveManager, row, rowCache, rowReferenceString, cell);
                cellCount++;
            }

            base.XmlWriteManager.WriteEndElement();
            return cellCount;
        }

        #endregion // SaveRowElement

        #region SaveRowBreaksElement

        /// <summary>
        /// Writes rowBreaks with its counts and one brk per horizontal break. Nothing is written
        /// when there are no horizontal breaks.
        /// </summary>
        private void SaveRowBreaksElement(PrintOptions printOptions)
        {
            if (!printOptions.HasHorizontalPageBreaks)
                return;

            SpreadsheetMLMain.WriteRowBreaksElement(this, (uint)printOptions.HorizontalPageBreaks.Count, (uint)printOptions.HorizontalPageBreaks.GetManualBreakCount());

            Utilities.ForEach(printOptions.HorizontalPageBreaks, this.SaveBrkElement);

            base.XmlWriteManager.WriteEndElement();
        }

        #endregion

        #region SaveSelectionElements

        /// <summary>
        /// Writes one selection element per pane selection. Nothing is written when the options
        /// have no selection.
        /// </summary>
        private void SaveSelectionElements(DisplayOptions displayOptions)
        {
            if (!displayOptions.HasSelection)
                return;

            var selection = displayOptions.Selection;
            var wb = displayOptions.Worksheet.Workbook;
            var format = wb.CurrentFormat;

            foreach (var paneSelection in selection.PaneSelections)
            {
                OfficeOpenXmlExcel.ST_Pane pane = Utilities.ToST_Pane(paneSelection.Location);
                string activeCell = paneSelection.ActiveCell.ToString(false, false, format, CellReferenceMode.A1);
                uint activeCellRange = (uint)paneSelection.ActiveCellRangesId;
                var sqref = new List<string>();
                foreach (var range in paneSelection.Ranges)
                    sqref.Add(range.ToString(false, false, format, CellReferenceMode.A1));

                SpreadsheetMLMain.WriteSelectionElement(this, pane, activeCell, activeCellRange, sqref);
                base.XmlWriteManager.WriteEndElement();
            }
        }

        #endregion // SaveSelectionElements

        #region SaveSheetCalcPrElement

        /// <summary>
        /// Writes sheetCalcPr with a full recalculation on load, except when any external reference
        /// is an OLE link.
        /// </summary>
        private void SaveSheetCalcPrElement()
        {
            if (this.ExcelDocumentManager.SaveManager.ExternalReferences.Any(e => e.Key is OleLinkWorkbookReference))
                return;

            SpreadsheetMLMain.WriteSheetCalcPrElement(this, true);
            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveSheetCalcPrElement

        #region SaveSheetDataElement

        /// <summary>
        /// Writes rows in slices: the callback returns false to end a slice once more than 1000
        /// cells have been written since the last break, and the count then starts again. Rows
        /// without a serialization cache are skipped. sheetData is closed after the last slice.
        /// </summary>
        private WorkItem SaveSheetDataElement(WorkbookSaveManagerExcel2007 saveManager)
        {
            SpreadsheetMLMain.WriteSheetDataElement(this);

            int cellCount = 0;
            return Async.ForEachSlice(saveManager.GetRowsToSave(this._worksheet, false), row =>
            {
                var rowCache = saveManager.GetSerializationCache(row);
                if (rowCache != null)
                {
                    cellCount += SaveRowElement(saveManager, row, rowCache);

                    // End the current slice after every 1000 saved cells.
                    if (cellCount > 1000)
                    {
                        cellCount = 0;
                        return false;
                    }
                }

                return true;
            }).Then(() => base.XmlWriteManager.WriteEndElement());
        }

        #endregion // SaveSheetDataElement

        #region SaveSheetFormatPrElement

        /// <summary>
        /// Writes sheetFormatPr. The base column width is written only when widths are saved in
        /// 256ths, and it becomes 0 when every column block is hidden. The default row height is
        /// written in points from twips, and the default width padding-excluded and truncated.
        /// </summary>
        private void SaveSheetFormatPrElement()
        {
			// The base column width is only saved out in units of characters.
            double? baseDefaultColumnWidth = _worksheet.ShouldSaveDefaultColumnWidths256th ?
                this._worksheet.GetDefaultColumnWidth(WorksheetColumnWidthUnit.Character) : (double?)null;

            // If all the columns are hidden we write 0 for the base col width.
            if (baseDefaultColumnWidth != null)
            {
                if (this._worksheet.ColumnBlocks.All(b => b.Hidden))
                    baseDefaultColumnWidth = 0;
            }

            SpreadsheetMLMain.WriteSheetFormatPrElement(this,
                    // the row height is stored in twips
                    this._worksheet.DefaultRowHeight / 20d,
                    // let's use the un-padded default width which is what the UI uses
                    // for items like autoadjusting column sizes
                    (uint)MathUtilities.Truncate(_worksheet.GetDefaultColumnWidth(WorksheetColumnWidthUnit.CharacterPaddingExcluded)),
                    baseDefaultColumnWidth,
                    this._worksheet.HasCustomDefaultRowHeight,
                    this._worksheet.DefaultRowHidden,
                    this._worksheet.DefaultRowHasThickTop,
                    this._worksheet.DefaultRowHasThickBottom,
                    // the base outline levels are not written
                    (byte)0, (byte)0);

            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveSheetFormatPrElement

        #region SaveSheetPrElement

        /// <summary>
        /// Writes sheetPr and its children in this order: tabColor, outlinePr, pageSetUpPr. The
        /// code name is written only when the workbook has VBA data.
        /// </summary>
        private void SaveSheetPrElement()
        {
            string vbaObjectName = null;
            if (_worksheet.Workbook.VBAData2007 != null)
                vbaObjectName = _worksheet.VBAObjectName;

            SpreadsheetMLMain.WriteSheetPrElement(this, false, false, null, false, false, true, vbaObjectName, false, true);

            this.SaveTabColorElement();

            this.SaveOutlinePrElement();
            this.SavePageSetUpPrElement();

            base.XmlWriteManager.WriteEndElement();
        }
        #endregion // SaveSheetPrElement

        #region SaveSheetProtectionElement

        /// <summary>
        /// Writes sheetProtection only for a protected sheet. It chooses between the hash form and
        /// the legacy 16-bit value by the same rule as SaveProtectedRangeElement, and writes each
        /// Allow property negated, the reverse of LoadSheetProtectionElement.
        /// </summary>
        private void SaveSheetProtectionElement()
        {
            if (!this._worksheet.IsProtected)
                return;

            var protection = this._worksheet.Protection;

            bool writeLegacyPassword = base.DocumentManager.Conformance == OfficeOpenXmlCore.ST_ConformanceClass.transitional;
            if (writeLegacyPassword == true)
            {
                ushort? id16 = protection.PasswordInfo.GetXorPasswordValue();
                if (id16 == 0 && id16 != null)
                    writeLegacyPassword = false;
            }
            if (!writeLegacyPassword)
            {
                string algorithm;
                byte[] idBytes;
                byte[] saltBytes;
                uint? spinCount;

                protection.PasswordInfo.GetStrictPasswordValue(out algorithm, out idBytes, out saltBytes, out spinCount);

                SpreadsheetMLMain.WriteSheetProtectionElement(
                     this,
                     algorithm,
                     idBytes != null ? System.Convert.ToBase64String(idBytes) : null,
                     saltBytes != null ? System.Convert.ToBase64String(saltBytes) : null,
                     spinCount,
                     this._worksheet.IsProtected,
                     !protection.AllowEditObjects,
                     !protection.AllowEditScenarios,
                     !protection.AllowFormattingCells,
                     !protection.AllowFormattingColumns,
                     !protection.AllowFormattingRows,
                     !protection.AllowInsertingColumns,
                     !protection.AllowInsertingRows,
                     !protection.AllowInsertingHyperlinks,
                     !protection.AllowDeletingColumns,
                     !protection.AllowDeletingRows,
                     !protection.SelectLockedCells,
                     !protection.AllowSorting,
                     !protection.AllowFiltering,
                     !protection.AllowUsingPivotTables,
                     !protection.SelectUnlockedCells);
            }
            else
            {
                ushort? id16 = protection.PasswordInfo.GetXorPasswordValue();
                OfficeOpenXmlCore.ST_UnsignedShortHex? id = id16 == null ? (OfficeOpenXmlCore.ST_UnsignedShortHex?)null : (OfficeOpenXmlCore.ST_UnsignedShortHex)id16.GetValueOrDefault();

                SpreadsheetMLMain.WriteSheetProtectionElement(
                     this,
                     id,
                     this._worksheet.IsProtected,
                     !protection.AllowEditObjects,
                     !protection.AllowEditScenarios,
                     !protection.AllowFormattingCells,
                     !protection.AllowFormattingColumns,
                     !protection.AllowFormattingRows,
                     !protection.AllowInsertingColumns,
                     !protection.AllowInsertingRows,
                     !protection.AllowInsertingHyperlinks,
                     !protection.AllowDeletingColumns,
                     !protection.AllowDeletingRows,
                     !protection.SelectLockedCells,
                     !protection.AllowSorting,
                     !protection.AllowFiltering,
                     !protection.AllowUsingPivotTables,
                     !protection.SelectUnlockedCells);
            }

            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveSheetProtectionElement

        #region SaveSheetViewElement

        /// <summary>
        /// Writes the single sheetView. The top-left cell is written only when scrolled away from
        /// A1. A pane is written only when the active pane settings have a split, and selections
        /// follow the pane.
        /// </summary>
        private void SaveSheetViewElement()
        {
            var wb = ExcelDocumentManager.Workbook;
            var displayOptions = this._worksheet.DisplayOptions;

            string topLeftCell = null;
            int colIndex = displayOptions.UnfrozenPaneSettings.FirstColumnInLeftPane;
            int rowIndex = displayOptions.UnfrozenPaneSettings.FirstRowInTopPane;

            if (colIndex > 0 || rowIndex > 0)
                topLeftCell = Infragistics.Documents.Excel.FormulaUtilities.CellAddress.GetCellReferenceString(rowIndex, colIndex, wb.CurrentFormat, true, true, -1, -1, false, CellReferenceMode.A1);
            
            SpreadsheetMLMain.WriteSheetViewElement(this,
                // there is one view per sheet in the file, so the workbook view id is zero
				0,

                false,

                displayOptions.ShowFormulasInCells,
                displayOptions.ShowGridlines,
                displayOptions.ShowRowAndColumnHeaders,
                displayOptions.ShowZeroValues,
                displayOptions.OrderColumnsRightToLeft,

                // if this is the worksheet that is active, then also force the tabselected to true to 
                // reinforce the 'activeness'
                (wb.WindowOptions.SelectedWorksheet == this._worksheet) || displayOptions.IsTabSelected,
                displayOptions.ShowRulerInPageLayoutView,
                displayOptions.ShowOutlineSymbols,

                // here the index is going to be 64 when the gridline is set to automatic; 
                // everything else classifies as not being automatic
                displayOptions.GridlineColorIndex == 64,
                displayOptions.ShowWhitespaceInPageLayoutView,
                Utilities.ToST_SheetViewType(displayOptions.View),
                
                topLeftCell,

                (uint)displayOptions.GridlineColorIndex,
                (uint)displayOptions.CurrentMagnificationLevel,
                (uint)displayOptions.MagnificationInNormalView,
                (uint)displayOptions.MagnificationInPageBreakView,
                (uint)displayOptions.MagnificationInPageLayoutView);

            var frozenSettings = this._worksheet.DisplayOptions.FrozenPaneSettings;
            var unfrozenSettings = this._worksheet.DisplayOptions.UnfrozenPaneSettings;

            if ((displayOptions.PanesAreFrozen && (frozenSettings.HasHorizontalSplit || frozenSettings.HasVerticalSplit))
                || (!displayOptions.PanesAreFrozen && (unfrozenSettings.HasHorizontalSplit || unfrozenSettings.HasVerticalSplit)))
            {
                this.SavePaneElement(displayOptions);
            }

            this.SaveSelectionElements(displayOptions);
            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveSheetViewElement

        #region SaveSheetViewsElement

        /// <summary>
        /// Writes sheetViews with exactly one sheetView inside it.
        /// </summary>
        private void SaveSheetViewsElement()
        {
            SpreadsheetMLMain.WriteSheetViewsElement(this);
            this.SaveSheetViewElement();

            // terminate the element we opened
            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveSheetViewsElement

        #region SaveSlicerElement

        /// <summary>
        /// Creates the slicer part, then writes a slicer element with its relationship id.
        /// </summary>
        private WorkItem SaveSlicerElement(BinaryData slicer)
        {
            return this.ExcelDocumentManager.CreatePart(ObjectModelSlicerPartManager.Instance, slicer, null).Then(t =>
                {
                    SpreadsheetML2009Main.WriteSlicerElement(this, t.GetResult().Item2);
                    base.XmlWriteManager.WriteEndElement();
                });
        }

        #endregion // SaveSlicerElement

        #region SaveTabColorElement

        /// <summary>
        /// Writes tabColor only when the sheet has a tab color.
        /// </summary>
        private void SaveTabColorElement()
        {
            if (_worksheet.DisplayOptions.TabColorInfo == null)
                return;

            ObjectModelCommonPartHelpers.SaveColorInfo(this, _worksheet.DisplayOptions.TabColorInfo, ColorableItem.WorksheetTab, SpreadsheetMLMain.WriteTabColorElement);
        }

        #endregion // SaveTabColorElement

        #region SaveTablePartElement

        /// <summary>
        /// The relationship from this part to the table was created in SaveCore, so it can be
        /// looked up by table.
        /// </summary>
        private void SaveTablePartElement(WorksheetTable table)
        {
            var rel = this.ExcelDocumentManager.GetRelationshipFromActivePart(table);
            string id = rel.Id;

            SpreadsheetMLMain.WriteTablePartElement(this, id);
            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveTablePartElement

        #region SaveTablePartsElement

        /// <summary>
        /// Writes tableParts with its count and one entry per table; nothing is written when the
        /// sheet has no tables.
        /// </summary>
        private void SaveTablePartsElement()
        {
            if (_worksheet.Tables.Count == 0)
                return;

            SpreadsheetMLMain.WriteTablePartsElement(this, (uint)_worksheet.Tables.Count);
            Utilities.ForEach(_worksheet.Tables, this.SaveTablePartElement);

            base.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveTablePartsElement

        #region SaveWorksheetElement

        /// <summary>
        /// Writes the worksheet element and its children. Rules are first split by whether their
        /// formulas contain 3D references, since those have to go to the extension list. Elements
        /// before sheetData are written synchronously, sheetData is written in slices, and the
        /// remaining elements follow in the order shown; controls, tables and extLst come last and
        /// the root is closed at the end.
        /// </summary>
        private WorkItem SaveWorksheetElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetRelationships relationships)
        {
            var wb = saveManager.Workbook;
            var printOptions = this._worksheet.PrintOptions;
            var cache = saveManager.GetSerializationCache(this._worksheet);

            // 3d references in data validation require the usage of the extension list
            List<KeyValuePair<DataValidationRule, WorksheetReferenceCollection>> dataValidationsNon3d = null;
            List<KeyValuePair<DataValidationRule, WorksheetReferenceCollection>> dataValidations3d = null;
            foreach (var pair in this._worksheet.DataValidationRules)
            {
                var rule = pair.Key;
                if (Has3dReferences(rule.GetFormula1(null)) || Has3dReferences(rule.GetFormula2(null)))
                {
                    if (dataValidations3d == null)
                        dataValidations3d = new List<KeyValuePair<DataValidationRule, WorksheetReferenceCollection>>();

                    dataValidations3d.Add(pair);
                }
                else
                {
                    if (dataValidationsNon3d == null)
                        dataValidationsNon3d = new List<KeyValuePair<DataValidationRule, WorksheetReferenceCollection>>();

                    dataValidationsNon3d.Add(pair);
                }
            }

            SpreadsheetMLMain.WriteWorksheetElement(this);
            // The VML namespace is declared on the root only when a legacy drawing element will be
            // written.
            if (relationships.LegacyDrawingRelationshipId != null || relationships.LegacyDrawingHFRelationshipId != null)
                base.XmlWriteManager.WriteNamespaceDeclaration(OfficeOpenXmlCore.NamespaceDefinitions.VmlNamespace.Instance, false);

            this.SaveSheetPrElement();
            this.SaveDimensionElement(saveManager, cache);
            this.SaveSheetViewsElement();
            this.SaveSheetFormatPrElement();
            this.SaveColsElement(saveManager);

            return this.SaveSheetDataElement(saveManager).Then(() =>
                {
                    this.SaveSheetCalcPrElement();
                    this.SaveSheetProtectionElement();
                    this.SaveProtectedRangesElement();
                    this.SaveCustomSheetViewsElement();
                    this.SaveMergeCellsElement();
                    this.SaveConditionalFormatting();
                    this.SaveDataValidationsElement(saveManager, dataValidationsNon3d);
                    this.SaveHyperlinksElement();
                    this.SavePrintOptionsElement(printOptions);
                    this.SavePageMarginsElement(printOptions);
                    this.SavePageSetupElement(printOptions);
                    this.SaveHeaderFooterElement(printOptions);
                    this.SaveRowBreaksElement(printOptions);
                    this.SaveColBreaksElement(printOptions);
                    this.SaveDrawingElement(relationships.DrawingRelationshipId);
                    this.SavePictureElement(saveManager, cache);
                    this.SaveLegacyDrawingElement(relationships.LegacyDrawingRelationshipId);
                    this.SaveLegacyDrawingHFElement(relationships.LegacyDrawingHFRelationshipId);
                }).Then(
                () => this.SaveControlsElement())
                .Then(() =>
                {
                    this.SaveTablePartsElement();
                }).Then(() => this.SaveExtLstElement(saveManager, dataValidations3d)).Then(() => base.XmlWriteManager.WriteEndElement());
        }

        #endregion // SaveWorksheetElement

        #endregion // Methods

        #region WorksheetRelationships

        /// <summary>
        /// Relationship ids collected while SaveCore creates parts; a null id means the part was
        /// not created and its element is skipped.
        /// </summary>
        private class WorksheetRelationships
        {
            public string DrawingRelationshipId;
            public string LegacyDrawingRelationshipId;
            public string LegacyDrawingHFRelationshipId;
        }

        #endregion // WorksheetRelationships

        #region ExcelDocumentManager

        public ObjectModelExcelDocumentManager ExcelDocumentManager
        {
            get { return GetExcelDocumentManager(this); }
        }

        /// <summary>
        /// Casts the document manager to the Excel object-model manager used throughout this class.
        /// </summary>
        private static ObjectModelExcelDocumentManager GetExcelDocumentManager(XmlPartManagerBase partManager)
        {
            return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
        }
		#endregion // ExcelDocumentManager
    }
}
