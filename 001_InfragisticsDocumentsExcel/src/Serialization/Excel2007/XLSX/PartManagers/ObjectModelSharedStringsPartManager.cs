using Infragistics.Documents.Core;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	/// <summary>
	/// The part manager of the workbook's shared-string table part (xl/sharedStrings.xml): each string the cells use is
	/// written once, at the index the worksheet parts give it; loading puts the strings in the workbook's shared string table,
	/// where the cells of type s find them.
	/// </summary>
	internal sealed class ObjectModelSharedStringsPartManager : XmlPartManagerBase
	{
		#region Constants

		private const string MainNamespace = "http://purl.oclc.org/ooxml/spreadsheetml/main/";

		#endregion // Constants

		#region Static Members

		public static readonly ObjectModelSharedStringsPartManager Instance = new ObjectModelSharedStringsPartManager();

		#endregion // Static Members

		#region Constructor

		private ObjectModelSharedStringsPartManager()
		{
			this.RegisterOnElementLoadedCallback(MainNamespace + "si", LoadSiElement);
			this.RegisterOnChildrenLoadedCallback(MainNamespace + "si", LoadSiEndElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "sst", LoadSstElement);

			ObjectModelCommonPartHelpers.RegisterFormattedStringElementCallbacks(this);
		}

		#endregion // Constructor

		#region Base Class Overrides

		public override string ContentType
		{
			get { return "application/vnd.openxmlformats-officedocument.spreadsheetml.sharedStrings+xml"; }
		}

		public override string GetPartName(OfficeApplication application)
		{
			return "/xl/sharedStrings.xml";
		}

		public override string GetRelationshipType(ST_ConformanceClass conformance)
		{
			return OfficeDocumentRelationships.GetRelationshipType(conformance, "sharedStrings");
		}

		/// <summary>
		/// Writes the sst element: the number of cells using a shared string, the number of strings, and each string's text.
		/// </summary>
		protected override WorkItem SaveCore(object context)
		{
			WorkbookSaveManagerExcel2007 saveManager = ((ObjectModelExcelDocumentManager)this.DocumentManager).SaveManager;

			SpreadsheetMLMain.WriteSstElement(this, saveManager.TotalStringsUsedInDocument, (uint)saveManager.TotalSharedStringCount);

			foreach (StringElement element in saveManager.GetSharedStrings())
			{
				SpreadsheetMLMain.WriteSiElement(this);
				SpreadsheetMLMain.WriteTElement(this, element.UnformattedString ?? string.Empty);
				this.XmlWriteManager.WriteEndElement();
				this.XmlWriteManager.WriteEndElement();
			}

			this.XmlWriteManager.WriteEndElement();
			return null;
		}

		#endregion // Base Class Overrides

		#region Load callbacks

		private static void LoadSiElement(XmlPartManagerBase partManager)
		{
			partManager.ContextStack.Push(new FormattedStringElement());
		}

		private static void LoadSiEndElement(XmlPartManagerBase partManager)
		{
			FormattedStringElement element = partManager.ContextStack.Get<FormattedStringElement>();
			if (element != null)
				((ObjectModelExcelDocumentManager)partManager.DocumentManager).Workbook.SharedStringTable.Add(element);
		}

		// The strings of an earlier load or save give way to those of the part.
		private static void LoadSstElement(XmlPartManagerBase partManager)
		{
			((ObjectModelExcelDocumentManager)partManager.DocumentManager).Workbook.SharedStringTable.Clear();
		}

		#endregion // Load callbacks
	}
}
