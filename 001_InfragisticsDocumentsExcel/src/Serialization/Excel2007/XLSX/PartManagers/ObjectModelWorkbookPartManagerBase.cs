/*
 * Maps workbook.xml to and from the Workbook object. Loading runs on element callbacks that set
 * properties on the workbook the document manager holds. Sheets are added in document order and
 * announced to the load manager with their part paths, and defined names are collected in the load
 * manager. The active tab from the first workbookView is kept in the instance field until the
 * workbook element ends; it is then applied and the load manager finishes the global settings.
 * Saving creates every worksheet part first, collecting the relationship ids, then the styles and
 * shared-strings parts, and writes the workbook element last.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Infragistics.Documents.Core;
using Infragistics.Documents.Core.Packaging;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel;
using Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Excel.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	/// <summary>
	/// The base of the part managers of the workbook (main) part, one for each kind of workbook package: loads and saves
	/// workbook.xml (the workbook's properties and protection, its view, its worksheets, its defined names, calculation
	/// settings and custom views) and saves the worksheet, styles and shared-strings parts it relates to.
	/// </summary>
	internal abstract class ObjectModelWorkbookPartManagerBase : XmlPartManagerBase
	{
		#region Constants

		/// <summary>
		/// A defined name with this name and a valid sheet scope sets that worksheet's print titles
		/// instead of becoming a named reference. The comparison ignores case.
		/// </summary>
		private const string PrintTitlesName = "_xlnm.Print_Titles";
		/// <summary>
		/// This prefix is stripped from built-in names on load and put back on save:
		/// "_xlnm.Print_Area" becomes "Print_Area", and back again.
		/// </summary>
		private const string BuiltInNamePrefix = "_xlnm.";

		#endregion // Constants

		#region Member Variables

		/// <summary>
		/// Index of the selected worksheet, read from the first workbookView and used when the
		/// workbook element ends. It lives on the single shared instance, so
		/// InitializeForSerialization resets it.
		/// </summary>
		private uint _activeTab;

		#endregion // Member Variables

		#region Constructor

		protected ObjectModelWorkbookPartManagerBase()
		{
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/calcPr", LoadCalcPrElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/customWorkbookView", LoadCustomWorkbookViewElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/definedName", LoadDefinedNameElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/sheet", LoadSheetElement);
			// The workbook callback runs after all its children, so every sheet and the active tab
			// are known by then.
			this.RegisterOnChildrenLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/workbook", LoadWorkbookEndElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/workbookPr", LoadWorkbookPrElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/workbookProtection", LoadWorkbookProtectionElement);
			this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/spreadsheetml/main/workbookView", LoadWorkbookViewElement);
		}

		#endregion // Constructor

		#region Base Class Overrides

		public override string ContentType
		{
			get { return "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml"; }
		}

		public override bool IsNumbered
		{
			get { return false; }
		}

		public override string GetPartName(OfficeApplication application)
		{
			return "/xl/workbook.xml";
		}

		public override string GetRelationshipType(ST_ConformanceClass conformance)
		{
			return OfficeDocumentRelationships.GetRelationshipType(conformance, "officeDocument");
		}

		/// <summary>
		/// The children of the lists of views, worksheets and names are loaded, though the lists themselves hold nothing
		/// to load.
		/// </summary>
		public override UnknownElementAction GetUnknownElementAction(string strictElementName)
		{
			// These list elements have no callback of their own. LoadChildrenNormally lets the
			// callbacks of the sheet, definedName, workbookView and customWorkbookView elements
			// inside them run.
			switch (strictElementName)
			{
				case "http://purl.oclc.org/ooxml/spreadsheetml/main/bookViews":
				case "http://purl.oclc.org/ooxml/spreadsheetml/main/customWorkbookViews":
				case "http://purl.oclc.org/ooxml/spreadsheetml/main/definedNames":
				case "http://purl.oclc.org/ooxml/spreadsheetml/main/sheets":
					return UnknownElementAction.LoadChildrenNormally;

				default:
					return base.GetUnknownElementAction(strictElementName);
			}
		}

		protected override void InitializeForSerialization()
		{
			base.InitializeForSerialization();
			// Resetting the tab keeps a tab read by an earlier load from selecting a worksheet in
			// this one.
			_activeTab = 0;
		}

		#region SaveCore

		/// <summary>
		/// Creates the worksheet parts, then the styles and shared-strings parts, then writes the workbook element.
		/// </summary>
		protected override WorkItem SaveCore(object context)
		{
			Workbook workbook = (Workbook)context;
			ObjectModelExcelDocumentManager documentManager = this.ExcelDocumentManager;
			IList<Worksheet> worksheets = documentManager.SaveManager.Worksheets;
			// One slot per worksheet. Each part's relationship id (Item2 of its result) is stored
			// at its worksheet's index, so the sheet elements written later line up with the
			// worksheets.
			string[] sheetRelationshipIds = new string[worksheets.Count];

			// The workbook element is written last because its sheet elements need the
			// relationship ids of all worksheet parts.
			return Async.For(0, worksheets.Count, 1, i => documentManager.CreatePart(ObjectModelWorksheetPartManager.Instance, worksheets[i])
					.Then(t => { sheetRelationshipIds[i] = t.GetResult().Item2; }))
				.Then(() => (WorkItem)documentManager.CreatePart(ObjectModelStylesPartManager.Instance, workbook))
				.Then(() => (WorkItem)documentManager.CreatePart(ObjectModelSharedStringsPartManager.Instance, workbook))
				.Then(() => this.SaveWorkbookElement(workbook, worksheets, sheetRelationshipIds));
		}

		#endregion // SaveCore

		/// <summary>
		/// The workbook part is loaded before its worksheet parts, which find their worksheets through it.
		/// </summary>
		public override bool ShouldBeLoadedBeforeTarget(PartManagerBase target)
		{
			// Loading the workbook part first means its sheet callbacks add the worksheets and
			// their part paths before any worksheet part is read.
			return target is WorksheetPartManager;
		}

		#endregion // Base Class Overrides

		#region Properties

		public ObjectModelExcelDocumentManager ExcelDocumentManager
		{
			get { return (ObjectModelExcelDocumentManager)this.DocumentManager; }
		}

		#endregion // Properties

		#region Load Methods

		private static ObjectModelExcelDocumentManager GetDocumentManager(XmlPartManagerBase partManager)
		{
			return ((ObjectModelWorkbookPartManagerBase)partManager).ExcelDocumentManager;
		}

		#region LoadCalcPrElement

		private static void LoadCalcPrElement(XmlPartManagerBase partManager)
		{
			string calcMode;
			SpreadsheetMLMain.ReadCalcPrElement(partManager, out calcMode);
			// Any value other than "manual", including a missing one, gives Automatic.
			GetDocumentManager(partManager).Workbook.CalculationMode = calcMode == "manual" ? CalculationMode.Manual : CalculationMode.Automatic;
		}

		#endregion // LoadCalcPrElement

		#region LoadCustomWorkbookViewElement

		/// <summary>
		/// Adds the view with its name, id and flags; the worksheet parts, loaded after this part, give it their settings.
		/// </summary>
		private static void LoadCustomWorkbookViewElement(XmlPartManagerBase partManager)
		{
			string name;
			ST_Guid guid;
			bool includePrintSettings, includeHiddenRowCol;
			SpreadsheetMLMain.ReadCustomWorkbookViewElement(partManager, out name, out guid, out includePrintSettings, out includeHiddenRowCol);
			// Views are added here with their flags only; their per-sheet settings come from
			// worksheet parts, which load after this part.
			GetDocumentManager(partManager).Workbook.CustomViews.Add((Guid)guid, name, includePrintSettings, includeHiddenRowCol);
		}

		#endregion // LoadCustomWorkbookViewElement

		#region LoadDefinedNameElement

		/// <summary>
		/// The print titles name of a worksheet sets its print titles; any other name becomes a named reference of the
		/// workbook or of its worksheet, added once the workbook element is loaded.
		/// </summary>
		private static void LoadDefinedNameElement(XmlPartManagerBase partManager)
		{
			string name, value;
			uint? localSheetId;
			bool hidden;
			SpreadsheetMLMain.ReadDefinedNameElement(partManager, out name, out localSheetId, out hidden, out value);
			// A definedName with no name is skipped.
			if (string.IsNullOrEmpty(name))
				return;

			ObjectModelExcelDocumentManager documentManager = GetDocumentManager(partManager);
			Workbook workbook = documentManager.Workbook;
			// localSheetId is a position in the worksheet list built by LoadSheetElement, so only
			// sheets already added can be a scope. An out-of-range id, such as 3 with two sheets,
			// leaves the name scoped to the workbook.
			Worksheet scope = localSheetId != null && localSheetId.Value < workbook.Worksheets.Count ? workbook.Worksheets[(int)localSheetId.Value] : null;

			// Print titles without a valid sheet scope fall through and become an ordinary named
			// reference.
			if (scope != null && string.Equals(name, PrintTitlesName, StringComparison.OrdinalIgnoreCase))
			{
				scope.PrintOptions.ApplyPrintTitlesFormula(value);
				return;
			}

			if (name.StartsWith(BuiltInNamePrefix, StringComparison.OrdinalIgnoreCase))
				name = name.Substring(BuiltInNamePrefix.Length);

			WorkbookLoadManagerExcel2007.PreprocessLoadedFormula(ref value);
			// The scope is the worksheet, or the workbook when there is none.
			NamedReference reference = new NamedReference(workbook, name, (object)scope ?? workbook);
			if (value != null)
			{
				// The formula is parsed in A1 mode with the invariant culture and the external
				// references the load manager has collected.
				reference.SetFormulaInternal(Formula.Parse(value, CellReferenceMode.A1, FormulaType.NamedReferenceFormula, workbook.CurrentFormat,
					CultureInfo.InvariantCulture, documentManager.LoadManager.OrderedExternalReferences), false);
			}

			// The reference is not added to the workbook here. It is kept with its hidden flag in
			// the load manager's list.
			documentManager.LoadManager.NamedReferenceInfos.Add(new WorkbookLoadManagerExcel2007.NamedReferenceInfo { Hidden = hidden, Reference = reference });
		}

		#endregion // LoadDefinedNameElement

		#region LoadSheetElement

		/// <summary>
		/// Adds the worksheet, in order, and tells the load manager the path of its part.
		/// </summary>
		private static void LoadSheetElement(XmlPartManagerBase partManager)
		{
			string name, id;
			uint sheetId;
			ST_SheetState state;
			SpreadsheetMLMain.ReadSheetElement(partManager, out name, out sheetId, out state, out id);

			ObjectModelExcelDocumentManager documentManager = GetDocumentManager(partManager);
			// Worksheets are added in document order, so their positions match localSheetId values
			// and the active tab; sheetId is not used.
			Worksheet worksheet = documentManager.Workbook.Worksheets.Add(name);
			worksheet.DisplayOptions.Visibility = Utilities.ToWorksheetVisibility(state);

			// A sheet with no id, or an id whose relationship is not found, is still added, but no
			// part path is registered for it.
			IPackageRelationship relationship = id == null ? null : documentManager.GetRelationshipFromActivePart(id);
			if (relationship != null)
				documentManager.LoadManager.AddWorksheet(worksheet, PackageUtilities.GetTargetPartPath(relationship).OriginalString);
		}

		#endregion // LoadSheetElement

		#region LoadWorkbookEndElement

		/// <summary>
		/// Selects the active worksheet and lets the load manager finish the workbook's settings before the worksheets load.
		/// </summary>
		private static void LoadWorkbookEndElement(XmlPartManagerBase partManager)
		{
			ObjectModelWorkbookPartManagerBase workbookPartManager = (ObjectModelWorkbookPartManagerBase)partManager;
			ObjectModelExcelDocumentManager documentManager = workbookPartManager.ExcelDocumentManager;
			Workbook workbook = documentManager.Workbook;

			// An active tab past the last worksheet leaves the selection as it was.
			if (workbookPartManager._activeTab < workbook.Worksheets.Count)
				workbook.WindowOptions.SelectedWorksheet = workbook.Worksheets[(int)workbookPartManager._activeTab];

			// This runs after every workbook-level element, so the load manager finishes the
			// global settings before the worksheet parts load.
			documentManager.LoadManager.OnAfterLoadGlobalSettings();
		}

		#endregion // LoadWorkbookEndElement

		#region LoadWorkbookPrElement

		private static void LoadWorkbookPrElement(XmlPartManagerBase partManager)
		{
			bool date1904;
			SpreadsheetMLMain.ReadWorkbookPrElement(partManager, out date1904);
			GetDocumentManager(partManager).Workbook.DateSystem = date1904 ? DateSystem.From1904 : DateSystem.From1900;
		}

		#endregion // LoadWorkbookPrElement

		#region LoadWorkbookProtectionElement

		private static void LoadWorkbookProtectionElement(XmlPartManagerBase partManager)
		{
			ST_UnsignedShortHex? password;
			string algorithmName, hashValue, saltValue;
			uint? spinCount;
			bool lockStructure, lockWindows;
			SpreadsheetMLMain.ReadWorkbookProtectionElement(partManager, out password, out algorithmName, out hashValue, out saltValue, out spinCount,
				out lockStructure, out lockWindows);

			ProtectionValidationInfo validationInfo = null;
			// The hash form is used when hash, salt and spin count are all present; otherwise the
			// legacy password is used if there is one. With neither, the validation info is null.
			if (hashValue != null && saltValue != null && spinCount != null)
				validationInfo = ProtectionValidationInfo.Create(algorithmName, Convert.FromBase64String(hashValue), Convert.FromBase64String(saltValue), spinCount.Value);
			else if (password != null)
				validationInfo = ProtectionValidationInfo.Create((ushort)password.Value);

			WorkbookProtection protection = GetDocumentManager(partManager).Workbook.Protection;
			protection.PasswordInfo.PendingValidationInfo = validationInfo;
			// The workbook counts as protected when either the structure or the windows are
			// locked.
			protection.PasswordInfo.InitializeIsProtected(lockStructure || lockWindows);
			// The allow flags are the inverses of the lock attributes.
			protection.AllowEditStructure = !lockStructure;
			protection.AllowEditWindows = !lockWindows;
		}

		#endregion // LoadWorkbookProtectionElement

		#region LoadWorkbookViewElement

		private static void LoadWorkbookViewElement(XmlPartManagerBase partManager)
		{
			ObjectModelWorkbookPartManagerBase workbookPartManager = (ObjectModelWorkbookPartManagerBase)partManager;
			// Only the view at element index 0 is read; later workbookView elements are ignored.
			if (partManager.XmlReadManager.CurrentElementIndex == 0)
				SpreadsheetMLMain.ReadWorkbookViewElement(partManager, out workbookPartManager._activeTab);
		}

		#endregion // LoadWorkbookViewElement

		#endregion // Load Methods

		#region Save Methods

		#region SaveCustomWorkbookViewsElement

		/// <summary>
		/// Writes the workbook's custom views with the sheet id of the active worksheet; a view keeps no window of its own, so
		/// the window size the schema requires is written as none.
		/// </summary>
		private void SaveCustomWorkbookViewsElement(Workbook workbook, uint activeSheetId)
		{
			// Without custom views the customWorkbookViews element is left out.
			if (!workbook.HasCustomViews)
				return;

			SpreadsheetMLMain.WriteCustomWorkbookViewsElement(this);
			foreach (CustomView view in workbook.CustomViews)
			{
				// The two zeros are the window width and height. activeSheetId is the 1-based
				// sheetId of the selected sheet.
				SpreadsheetMLMain.WriteCustomWorkbookViewElement(this, view.Name, (ST_Guid)view.Id, view.SavePrintOptions, view.SaveHiddenRowsAndColumns, 0, 0, activeSheetId);
				this.XmlWriteManager.WriteEndElement();
			}

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveCustomWorkbookViewsElement

		#region SaveDefinedNamesElement

		/// <summary>
		/// Writes the names the workbook's reference holds for the save: built-in names with their "_xlnm." prefix, names
		/// scoped to a worksheet with its index, hidden names as hidden but for the print titles, which are hidden anyway.
		/// </summary>
		private void SaveDefinedNamesElement(Workbook workbook, IList<Worksheet> worksheets)
		{
			WorkbookSaveManagerExcel2007 saveManager = this.ExcelDocumentManager.SaveManager;
			// Only names that have a formula are written; if none has one, the definedNames
			// element is left out.
			List<NamedReferenceBase> names = workbook.CurrentWorkbookReference.NamedReferences.FindAll(n => n.FormulaInternal != null);
			if (names.Count == 0)
				return;

			SpreadsheetMLMain.WriteDefinedNamesElement(this);
			foreach (NamedReferenceBase name in names)
			{
				Worksheet scope = name.Scope as Worksheet;
				uint? localSheetId = null;
				if (scope != null)
				{
					int index = worksheets.IndexOf(scope);
					// A name scoped to a worksheet that is not in the save list is skipped.
					if (index < 0)
						continue;

					// localSheetId is the worksheet's position in the save list, the same position
					// its sheet element takes below.
					localSheetId = (uint)index;
				}

				NamedReference namedReference = name as NamedReference;
				// Print titles are never marked hidden, even when the reference says so.
				bool hidden = namedReference != null && namedReference.Hidden && name.BuiltInName != BuiltInName.PrintTitles;
				// A built-in name gets the prefix back: "Print_Area" is written as
				// "_xlnm.Print_Area".
				SpreadsheetMLMain.WriteDefinedNameElement(this, name.IsBuiltIn ? BuiltInNamePrefix + name.Name : name.Name, localSheetId, hidden);
				this.XmlWriteManager.WriteString(saveManager.GetSerializableFormula(name.FormulaInternal));
				this.XmlWriteManager.WriteEndElement();
			}

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveDefinedNamesElement

		#region SaveWorkbookElement

		private void SaveWorkbookElement(Workbook workbook, IList<Worksheet> worksheets, string[] sheetRelationshipIds)
		{
			SpreadsheetMLMain.WriteWorkbookElement(this);

			SpreadsheetMLMain.WriteWorkbookPrElement(this, workbook.DateSystem == DateSystem.From1904);
			this.XmlWriteManager.WriteEndElement();

			if (workbook.IsProtected)
				this.SaveWorkbookProtectionElement(workbook.Protection);

			// IndexOf gives -1 when the selected worksheet is not in the list, and Math.Max then
			// picks the first sheet.
			int activeTab = worksheets.IndexOf(workbook.WindowOptions.SelectedWorksheet);
			SpreadsheetMLMain.WriteBookViewsElement(this);
			SpreadsheetMLMain.WriteWorkbookViewElement(this, (uint)Math.Max(0, activeTab));
			this.XmlWriteManager.WriteEndElement();
			this.XmlWriteManager.WriteEndElement();

			SpreadsheetMLMain.WriteSheetsElement(this);
			for (int i = 0; i < worksheets.Count; i++)
			{
				Worksheet worksheet = worksheets[i];
				// sheetId is the 1-based position: the third worksheet gets sheetId 3.
				// SaveCustomWorkbookViewsElement depends on this.
				SpreadsheetMLMain.WriteSheetElement(this, worksheet.Name, (uint)(i + 1), Utilities.ToST_SheetState(worksheet.DisplayOptions.Visibility), sheetRelationshipIds[i]);
				this.XmlWriteManager.WriteEndElement();
			}
			this.XmlWriteManager.WriteEndElement();

			// The children go in the order workbookPr, workbookProtection, bookViews, sheets,
			// definedNames, calcPr, customWorkbookViews.
			this.SaveDefinedNamesElement(workbook, worksheets);

			SpreadsheetMLMain.WriteCalcPrElement(this, workbook.CalculationMode == CalculationMode.Manual ? "manual" : "auto");
			this.XmlWriteManager.WriteEndElement();

			// The active tab plus one is the active sheet's sheetId: tab 2 gives sheet id 3.
			this.SaveCustomWorkbookViewsElement(workbook, (uint)Math.Max(0, activeTab) + 1);

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveWorkbookElement

		#region SaveWorkbookProtectionElement

		/// <summary>
		/// Writes the protection with the legacy password verifier in a transitional package, else (or when only a hash of
		/// the password is known) with the hash.
		/// </summary>
		private void SaveWorkbookProtectionElement(WorkbookProtection protection)
		{
			ushort? verifier = protection.PasswordInfo.GetXorPasswordValue();
			// The legacy verifier is used only in a transitional package and only when it is not
			// 0.
			bool writeLegacyPassword = this.DocumentManager.Conformance == ST_ConformanceClass.transitional && verifier != 0;

			string algorithm = null;
			byte[] hash = null, salt = null;
			uint? spinCount = null;
			// The hash values are fetched only when the legacy verifier is not used, so the
			// element gets one form of password or the other.
			if (writeLegacyPassword == false)
				protection.PasswordInfo.GetStrictPasswordValue(out algorithm, out hash, out salt, out spinCount);

			SpreadsheetMLMain.WriteWorkbookProtectionElement(this,
				writeLegacyPassword && verifier != null ? (ST_UnsignedShortHex)verifier.Value : (ST_UnsignedShortHex?)null,
				algorithm,
				hash != null ? Convert.ToBase64String(hash) : null,
				salt != null ? Convert.ToBase64String(salt) : null,
				spinCount,
				!protection.AllowEditStructure,
				!protection.AllowEditWindows);
			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveWorkbookProtectionElement

		#endregion // Save Methods
	}
}
