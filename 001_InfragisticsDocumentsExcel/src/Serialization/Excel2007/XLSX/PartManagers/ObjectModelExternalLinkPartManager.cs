/*
 * Reads and writes the externalLink part of an XLSX package, which holds either a linked external
 * workbook or an OLE link. On load, the callbacks registered in the constructor run as each
 * element is read, and they hand state down through the part manager's context stack. An
 * externalBook or oleLink element pushes its workbook reference, and sheetData pushes a worksheet
 * reference. A row then pushes its row values, a cell records its column and pushes its type, and
 * a v element stores the cached value at that column. On save, SaveCore writes the externalLink
 * root and then either an externalBook or an oleLink body, chosen by the runtime type of the
 * context object, and every element opened is closed in reverse order.
 */
using System;
using System.IO;
using System.Globalization;

using Infragistics.Documents.Core;
using Infragistics.Documents.Core.CompoundFile;
using Infragistics.Documents.Excel.FileFormat.BIFF8;
using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX;
using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers;
using Infragistics.Documents.Excel.Serialization.Excel97.BIFF8;
using Infragistics.Documents.Excel.Serialization.OOXML.Excel2007;
using Infragistics.Documents.Core.Serialization;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;
using NamespaceDefinitions = Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;
using ST_CellType = Infragistics.Documents.OfficeOpenXml.Excel.ST_CellType;
using NamespaceDefinitions97 = Infragistics.Documents.Excel.Serialization.Excel97.BIFF8.NamespaceDefinitions;
using GenericNamespaceDefinitions = Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using OwpnNamespaceDefinitions = Infragistics.Documents.Excel.Serialization.OOXML.Excel2007.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Excel.PartManagers;
using Infragistics.Documents.Core.Shapes;
using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.TextBoxes;
using Infragistics.Documents.Excel.Comments;
using Infragistics.Documents.OfficeOpenXml.Core.Packaging;
using Infragistics.Documents.Excel.Serialization.Excel2007;
using Infragistics.Documents.Excel.FormulaUtilities;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelExternalLinkPartManager : ExternalLinkPartManager
	{
		#region Member Variables

		/// <summary>
		/// Column of the cell element read most recently. LoadCellElement sets it and LoadVElement
		/// reads it, because the v element carries no address of its own. A v value is therefore
		/// stored under the column of the c element before it.
		/// </summary>
		private short _currentColumnIndex;

		#endregion // Member Variables

		#region Constructor and Singleton Instance

		private ObjectModelExternalLinkPartManager()
		{
			// Each callback runs when its element is loaded. The callbacks for externalLink,
			// oleItems, sheetDataSet and sheetNames have empty bodies; their child elements do all
			// the work.
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.CellTag,
				partManager => LoadCellElement(partManager));
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.ExternalBookTag,
				partManager => LoadExternalBookElement(partManager));
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.ExternalLinkTag,
				partManager => LoadExternalLinkElement(partManager));
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.OleItemTag,
				partManager => LoadOleItemElement(partManager, false));
			// The oleItem element is registered under both the main namespace and the 2009
			// namespace, and the flag picks which reader parses its attributes.
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetML2009Main.OleItemTag,
				partManager => LoadOleItemElement(partManager, true));
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.OleItemsTag,
				partManager => LoadOleItemsElement(partManager));
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.OleLinkTag,
				partManager => LoadOleLinkElement(partManager));
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.RowTag,
				partManager => LoadRowElement(partManager));
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.SheetDataTag,
				partManager => LoadSheetDataElement(partManager));
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.SheetDataSetTag,
				partManager => LoadSheetDataSetElement(partManager));
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.SheetNameTag,
				partManager => LoadSheetNameElement(partManager));
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.SheetNamesTag,
				partManager => LoadSheetNamesElement(partManager));
			this.RegisterOnElementLoadedCallback(NamespaceDefinitions.SpreadsheetMLMain.VTag,
				partManager => LoadVElement(partManager));

			// Adds the shared callbacks for defined names. This is the load side of what
			// SaveExternalBookElement writes through
			// ObjectModelCommonPartHelpers.SaveDefinedNamesElement.
			ObjectModelCommonPartHelpers.RegisterDefinedNamesElementCallbacks(this);
		}

		/// <summary>
		/// A static instance of <see cref="ObjectModelExternalLinkPartManager"/>.
		/// </summary>
		public static readonly ObjectModelExternalLinkPartManager Instance = new ObjectModelExternalLinkPartManager();

		#endregion // Constructor and Singleton Instance

		#region Base Class Overrides

		#region SaveCore

		/// <summary>
		/// Used to save the contents of the part. This will be invoked on a background thread.
		/// </summary>
		/// <param name="context">
		/// The context object to be used when saving the part. This can be the same object 
		/// as the current value of <see cref="Core.PartManagers.PartManagerBase.LoadedData"/>,
		/// however it can also be a user defined object that provides the required context.
		/// </param>
		protected override WorkItem SaveCore(object context)
		{
			// Opens the externalLink root, which the WriteEndElement below closes, so both body
			// writers must close every element they open.
			NamespaceDefinitions.SpreadsheetMLMain.WriteExternalLinkElement(this);

			ExternalWorkbookReference externalWorkbookReference = context as ExternalWorkbookReference;
			if (externalWorkbookReference != null)
				this.SaveExternalBookElement(externalWorkbookReference);
			else
			{
				// A context that is neither reference type produces an externalLink element with
				// no body.
				OleLinkWorkbookReference oleLinkWorkbookReference = context as OleLinkWorkbookReference;
				if (oleLinkWorkbookReference != null)
					this.SaveOleLinkElement(oleLinkWorkbookReference);
			}

			this.XmlWriteManager.WriteEndElement();

			return null;
		}

		#endregion // SaveCore

		#endregion // Base Class Overrides

		#region Private/Internal Methods

		#region Load Callbacks

		#region LoadCellElement

		private static void LoadCellElement(XmlPartManagerBase partManager)
		{
			// Cells are read only while a RowValues is on the context stack, that is, inside a row
			// accepted by LoadRowElement; any other cell is ignored.
			WorksheetReferenceExternal.RowValues currentRowValues = partManager.ContextStack.Get<WorksheetReferenceExternal.RowValues>();
			if (currentRowValues == null)
				return;

			string address;
			ST_CellType type;
			uint? styleIndex;

			NamespaceDefinitions.SpreadsheetMLMain.ReadCellElement(partManager, out address, out type, out styleIndex);

			ObjectModelExternalLinkPartManager me = (ObjectModelExternalLinkPartManager)partManager;

			int rowIndex;
			// Only the column is kept from the A1 address. The row is already known from the
			// enclosing row element, so rowIndex is discarded.
			Utilities.ParseA1CellAddress(address, WorkbookFormat.Excel2007, CultureInfo.InvariantCulture, out me._currentColumnIndex, out rowIndex);

			// The cell type stays on the context stack while the cell's children, such as v, are
			// loaded.
			partManager.ContextStack.Push(type);
		}

		#endregion // LoadCellElement

		#region LoadExternalBookElement

		private static void LoadExternalBookElement(XmlPartManagerBase partManager)
		{
			string externalBookReferenceId;
			NamespaceDefinitions.SpreadsheetMLMain.ReadExternalBookElement(partManager, out externalBookReferenceId);

			ObjectModelExcelDocumentManager excelDocumentManager = GetExcelDocumentManager(partManager);

			// The relationship id is resolved through the active part's relationships. If it does
			// not resolve to a Uri, nothing is pushed, so the sheetName and sheetData elements
			// that follow find no ExternalWorkbookReference and are skipped.
			Uri fileUri = excelDocumentManager.GetRelationshipDataFromActivePart(externalBookReferenceId) as Uri;
			if (fileUri == null)
				return;

			// The reference is added to the load manager's WorkbookReferences before the type
			// check. A reference of another kind is still recorded, but its contents are not
			// loaded here.
			WorkbookReferenceBase workbookReference = excelDocumentManager.Workbook.GetWorkbookReference(fileUri.CleanUri().ToString());
			excelDocumentManager.LoadManager.WorkbookReferences.Add(workbookReference);

			ExternalWorkbookReference externalWorkbookReference = workbookReference as ExternalWorkbookReference;
			if (externalWorkbookReference == null)
				return;

			// The reference becomes this part's LoadedData and is pushed so that the sheetName and
			// sheetData callbacks can find it.
			partManager.LoadedData = externalWorkbookReference;
			partManager.ContextStack.Push(externalWorkbookReference);
		}

		#endregion // LoadExternalBookElement

		#region LoadExternalLinkElement

		private static void LoadExternalLinkElement(XmlPartManagerBase partManager)
		{
		}

		#endregion // LoadExternalLinkElement

		#region LoadRowElement

		private static void LoadRowElement(XmlPartManagerBase partManager)
		{
			// Rows are ignored when no WorksheetReferenceExternal is on the context stack.
			WorksheetReferenceExternal worksheetReference = partManager.ContextStack.Get<WorksheetReferenceExternal>();
			if (worksheetReference == null)
				return;

			uint rowIndex;
			NamespaceDefinitions.SpreadsheetMLMain.ReadRowElement(partManager, out rowIndex);

			// r is 1-based in the file (it is saved as RowIndex + 1)
			partManager.ContextStack.Push(worksheetReference.GetRowValues((int)rowIndex - 1));
		}

		#endregion // LoadRowElement

		#region LoadOleItemElement

		private static void LoadOleItemElement(XmlPartManagerBase partManager, bool is2009Schema)
		{
			// An oleItem is read only inside an oleLink that pushed its reference; otherwise it is
			// dropped.
			OleLinkWorkbookReference oleLinkWorkbookReference = partManager.ContextStack.Get<OleLinkWorkbookReference>();
			if (oleLinkWorkbookReference == null)
				return;

			string name;
			bool icon;
			bool advise;
			bool preferPic;

			if (is2009Schema)
				NamespaceDefinitions.SpreadsheetML2009Main.ReadOleItemElement(partManager, out name, out icon, out advise, out preferPic);
			else
				NamespaceDefinitions.SpreadsheetMLMain.ReadOleItemElement(partManager, out name, out icon, out advise, out preferPic);

			// Items are appended in document order. SaveOleLinkElement writes them back in that
			// order, always in the main namespace, even when they were read from the 2009 one.
			oleLinkWorkbookReference.Items.Add(new OleItem(name, icon, advise, preferPic));
		}

		#endregion // LoadOleItemElement

		#region LoadOleItemsElement

		private static void LoadOleItemsElement(XmlPartManagerBase partManager)
		{
		}

		#endregion // LoadOleItemsElement

		#region LoadOleLinkElement

		private static void LoadOleLinkElement(XmlPartManagerBase partManager)
		{
			string oleLinkReferenceId, progId;
			NamespaceDefinitions.SpreadsheetMLMain.ReadOleLinkElement(partManager, out oleLinkReferenceId, out progId);

			ObjectModelExcelDocumentManager excelDocumentManager = GetExcelDocumentManager(partManager);

			// When the id does not resolve to a Uri, nothing is pushed, so the oleItem children
			// are ignored.
			Uri objectUri = excelDocumentManager.GetRelationshipDataFromActivePart(oleLinkReferenceId) as Uri;
			if (objectUri == null)
				return;

			// This overload of GetWorkbookReference takes the progId and the cleaned object URI,
			// and it returns the OLE link reference directly.
			OleLinkWorkbookReference workbookReference = excelDocumentManager.Workbook.GetWorkbookReference(progId, objectUri.CleanUri());
			excelDocumentManager.LoadManager.WorkbookReferences.Add(workbookReference);

			partManager.LoadedData = workbookReference;
			partManager.ContextStack.Push(workbookReference);
		}

		#endregion // LoadOleLinkElement

		#region LoadSheetDataElement

		private static void LoadSheetDataElement(XmlPartManagerBase partManager)
		{
			// sheetData is read only inside an externalBook whose reference was pushed.
			ExternalWorkbookReference externalWorkbookReference = partManager.ContextStack.Get<ExternalWorkbookReference>();
			if (externalWorkbookReference == null)
				return;

			uint sheetId;
			bool refreshError;
			NamespaceDefinitions.SpreadsheetMLMain.ReadSheetDataElement(partManager, out sheetId, out refreshError);

			// The sheetId attribute is used directly as the worksheet index.
			// SaveExternalBookElement writes the loop index i, so sheetId 0 is the first name in
			// sheetNames.
			WorksheetReferenceSingle worksheetReference = externalWorkbookReference.GetWorksheetReference((int)sheetId);
			partManager.ContextStack.Push(worksheetReference);
		}

		#endregion // LoadSheetDataElement

		#region LoadSheetDataSetElement

		private static void LoadSheetDataSetElement(XmlPartManagerBase partManager)
		{
		}

		#endregion // LoadSheetDataSetElement

		#region LoadSheetNameElement

		private static void LoadSheetNameElement(XmlPartManagerBase partManager)
		{
			// Sheet names are appended in document order, and a name's position is the index that
			// sheetData's sheetId refers to.
			ExternalWorkbookReference externalWorkbookReference = partManager.ContextStack.Get<ExternalWorkbookReference>();
			if (externalWorkbookReference == null)
				return;

			string sheetName;
			NamespaceDefinitions.SpreadsheetMLMain.ReadSheetNameElement(partManager, out sheetName);

			externalWorkbookReference.WorksheetNames.Add(sheetName);
		}

		#endregion // LoadSheetNameElement

		#region LoadSheetNamesElement

		private static void LoadSheetNamesElement(XmlPartManagerBase partManager)
		{
		}

		#endregion // LoadSheetNamesElement

		#region LoadVElement

		private static void LoadVElement(XmlPartManagerBase partManager)
		{
			// A v element is used only inside a row; other v elements are ignored.
			WorksheetReferenceExternal.RowValues currentRowValues = partManager.ContextStack.Get<WorksheetReferenceExternal.RowValues>();
			if (currentRowValues == null)
				return;

			ObjectModelExternalLinkPartManager me = (ObjectModelExternalLinkPartManager)partManager;

			// The raw text is converted with the column recorded by the preceding cell element,
			// and the value is cached under that same column.
			object value = ObjectModelCommonPartHelpers.LoadVElementHelper(partManager, me._currentColumnIndex);

			currentRowValues.SetCachedValue(me._currentColumnIndex, value);
		}

		#endregion // LoadVElement

		#endregion // Load Callbacks

		#region ObjectModel Helpers

		#region ExcelDocumentManager Property

		public ObjectModelExcelDocumentManager ExcelDocumentManager
		{
			get { return GetExcelDocumentManager(this); }
		}

		#endregion // ExcelDocumentManager Property

		#region GetExcelDocumentManager Method

		/// <summary>
		/// The cast throws InvalidCastException if the document manager is of another type.
		/// </summary>
		private static ObjectModelExcelDocumentManager GetExcelDocumentManager(PartManagerBase partManager)
		{
			return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
		}

		#endregion // GetExcelDocumentManager Method

		#region SaveExternalBookElement Method

		/// <summary>
		/// Writes the externalBook element in this order: the relationship to the target file, then
		/// sheetNames, definedNames and sheetDataSet, each written only when it has content.
		/// </summary>
		private void SaveExternalBookElement(ExternalWorkbookReference externalWorkbookReference)
		{
			ObjectModelExcelDocumentManager excelDocumentManager = this.ExcelDocumentManager;
			WorkbookSaveManagerExcel2007 saveManagerExtension = excelDocumentManager.SaveManager;
			Workbook workbook = saveManagerExtension.Workbook;

			string fileName = Uri.EscapeUriString(externalWorkbookReference.FileName.Replace(Utilities.PathDirectorySeparatorChar, Utilities.URIPathDirectorySeparatorChar));
			// A path that is already a file URI is used as an absolute Uri unchanged.
			bool isFileUri = fileName.StartsWith("file://");

			Uri externalWorkbookUri;
			if (isFileUri)
			{
				externalWorkbookUri = new Uri(fileName, UriKind.Absolute);
			}
			else if (saveManagerExtension.FilePath != null)
			{
				// When the workbook is being saved to a known path, a relative target, or one on
				// the same root as the save path, is written relative to that path. For example, a
				// target and a save path that both have root C:\ take this branch.
				if (!Path.IsPathRooted(fileName) ||
					Path.GetPathRoot(fileName) == Path.GetPathRoot(saveManagerExtension.FilePath))
				{
					// The relative path is computed from the unescaped FileName, not from
					// fileName, and is escaped only afterwards.
					string relativePath = Core.Packaging.PackageUtilities.GetRelativePath(saveManagerExtension.FilePath, externalWorkbookReference.FileName, Utilities.PathDirectorySeparatorChar, true);
					// A relative path that begins with two slashes is cut to one.
					if (relativePath.StartsWith("//"))
						relativePath = relativePath.Substring(1);

					externalWorkbookUri = new Uri(Uri.EscapeUriString(relativePath), UriKind.RelativeOrAbsolute);
				}
				else
				{
					if (fileName.StartsWith("/"))
					{
						externalWorkbookUri = new Uri(fileName, UriKind.RelativeOrAbsolute);
					}
					else
					{
						if (!isFileUri)
							fileName = fileName.Insert(0, "file:///");

						externalWorkbookUri = new Uri(fileName, UriKind.Absolute);
					}
				}
			}
			else
			{
				// We don't know what to do with this path, since we're not connected to a file location

				if (Path.IsPathRooted(fileName))
				{
					if (!isFileUri)
						fileName = fileName.Insert(0, "file:///");

					externalWorkbookUri = new Uri(fileName, UriKind.Absolute);
				}
				else
				{
					externalWorkbookUri = new Uri(fileName, UriKind.RelativeOrAbsolute);
				}
			}

			// The external relationship's id is written as externalBook's reference id, which
			// LoadExternalBookElement resolves back to the Uri on load.
			string externalBookReferenceId = excelDocumentManager.CreateExternalRelationship(externalWorkbookUri, excelDocumentManager.GetExternalLinkPathRelationshipType());
			NamespaceDefinitions.SpreadsheetMLMain.WriteExternalBookElement(this, externalBookReferenceId);

			if (externalWorkbookReference.WorksheetNames.Count > 0)
			{
				NamespaceDefinitions.SpreadsheetMLMain.WriteSheetNamesElement(this);

				foreach (string sheetName in externalWorkbookReference.WorksheetNames)
				{
					// sheetName elements are closed at once, so they have no children.
					NamespaceDefinitions.SpreadsheetMLMain.WriteSheetNameElement(this, sheetName);
					this.XmlWriteManager.WriteEndElement();
				}

				this.XmlWriteManager.WriteEndElement(); // sheetNames
			}

			if (externalWorkbookReference.NamedReferences.Count > 0)
				ObjectModelCommonPartHelpers.SaveDefinedNamesElement(this, externalWorkbookReference);

			// sheetData is written only for indexes whose worksheet reference is a
			// WorksheetReferenceExternal. Other indexes are skipped, so the sheetId values written
			// can have gaps.
			if (externalWorkbookReference.WorksheetNames.Count > 0)
			{
				NamespaceDefinitions.SpreadsheetMLMain.WriteSheetDataSetElement(this);

				for (int i = 0; i < externalWorkbookReference.WorksheetNames.Count; i++)
				{
					WorksheetReferenceExternal worksheetReference = externalWorkbookReference.GetWorksheetReference(i) as WorksheetReferenceExternal;
					if (worksheetReference != null)
					{
						// sheetId is the index into WorksheetNames, and refreshError is always
						// written as false.
						NamespaceDefinitions.SpreadsheetMLMain.WriteSheetDataElement(this, (uint)i, false);

						foreach (object rowValues in worksheetReference.CachedRowValues)
						{
							WorksheetReferenceExternal.RowValues values = (WorksheetReferenceExternal.RowValues)rowValues;
							// Rows are written 1-based, so RowIndex 0 becomes r = 1, matching the
							// minus one in LoadRowElement.
							NamespaceDefinitions.SpreadsheetMLMain.WriteRowElement(this, (uint)values.RowIndex + 1);

							foreach (var kvp in values.CachedValues)
							{
								ST_CellType type;
								string value;
								// Converts the cached value into the cell type and the text
								// written in v.
								WorkbookSaveManagerExcel2007.GetCellValueInfo(kvp.Value, out type, out value);
								string address = Infragistics.Documents.Excel.FormulaUtilities.CellAddress.GetCellReferenceString(values.RowIndex, kvp.Key, workbook.CurrentFormat, true, true, -1, -1, false, CellReferenceMode.A1);
								// The cell is written with style index 0, its value goes into v,
								// and the two end calls below close v and then c.
								NamespaceDefinitions.SpreadsheetMLMain.WriteCellElement(this, address, type, 0);
								NamespaceDefinitions.SpreadsheetMLMain.WriteVElement(this, value);
								this.XmlWriteManager.WriteEndElement();
								this.XmlWriteManager.WriteEndElement();
							}

							// Closes row; the call after the row loop closes sheetData and the
							// last one closes sheetDataSet.
							this.XmlWriteManager.WriteEndElement();
						}

						this.XmlWriteManager.WriteEndElement();
					}
				}

				this.XmlWriteManager.WriteEndElement();
			}

			this.XmlWriteManager.WriteEndElement(); // externalBook
		}

		#endregion // SaveExternalBookElement Method

		#region SaveOleLinkElement Method

		private void SaveOleLinkElement(OleLinkWorkbookReference oleLinkReference)
		{
			ObjectModelExcelDocumentManager excelDocumentManager = this.ExcelDocumentManager;
			WorkbookSaveManagerExcel2007 saveManagerExtension = excelDocumentManager.SaveManager;
			Workbook workbook = saveManagerExtension.Workbook;

			// The object link is stored as an external relationship of the OLE object type. Its id
			// and the ProgId go on oleLink, and LoadOleLinkElement reads both back.
			string objectReferenceId = excelDocumentManager.CreateExternalRelationship(oleLinkReference.ObjectLink, excelDocumentManager.GetOleObjectRelationshipType());
			NamespaceDefinitions.SpreadsheetMLMain.WriteOleLinkElement(this, objectReferenceId, oleLinkReference.ProgId);

			// Unlike sheetNames, oleItems is written even when Items is empty.
			NamespaceDefinitions.SpreadsheetMLMain.WriteOleItemsElement(this);

			foreach (OleItem item in oleLinkReference.Items)
			{
				NamespaceDefinitions.SpreadsheetMLMain.WriteOleItemElement(this, item.Name, item.Icon, item.Advise, item.PreferPic);
				this.XmlWriteManager.WriteEndElement();
			}

			this.XmlWriteManager.WriteEndElement(); // oleItems
			this.XmlWriteManager.WriteEndElement(); // oleLink
		}

		#endregion // SaveOleLinkElement Method

		#endregion // ObjectModel Helpers

		#endregion // Private/Internal Methods
	}
}
