/*
 * Ties an Excel 2007 package to either a load manager or a save manager, and exposes the workbook
 * through whichever one was given. Each constructor sets only its own manager and passes a
 * different flag to the base. Initialize registers the SpreadsheetML namespaces and a part manager
 * prototype for each kind of workbook part. On save, SaveCore chooses the workbook part manager
 * from the workbook's current format, creates that part, then creates the core and extended
 * properties parts. Relationship types are looked up by short name under the package's conformance
 * class, and that class is strict only for the strict Open XML format.
 */
using System.IO;
using Infragistics.Documents.Core;
using Infragistics.Documents.Core.Packaging;
using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX
{
	/// <summary>
	/// The document manager of an Excel 2007 package: knows the SpreadsheetML namespaces and the part managers of a
	/// workbook's parts, and writes a workbook's package starting from its workbook part.
	/// </summary>
	internal partial class ObjectModelExcelDocumentManager : OfficeDocumentManager
	{
		#region Member Variables

		/// <summary>
		/// Only one of these is set, by whichever constructor ran; the other stays null.
		/// </summary>
		private readonly WorkbookLoadManagerExcel2007 loadManager;
		private readonly WorkbookSaveManagerExcel2007 saveManager;

		#endregion //Member Variables

		#region Constructors

		/// <summary>
		/// Used when a package is read: passes true to the base, where the save constructor passes
		/// false.
		/// </summary>
		public ObjectModelExcelDocumentManager( WorkbookLoadManagerExcel2007 loadManager, IPackageFactory packageFactory, Stream stream, ST_ConformanceClass? conformance )
			: base( packageFactory, stream, true, conformance )
		{
			this.loadManager = loadManager;
		}

		public ObjectModelExcelDocumentManager( WorkbookSaveManagerExcel2007 saveManager, IPackageFactory packageFactory, Stream stream, ST_ConformanceClass? conformance )
			: base( packageFactory, stream, false, conformance )
		{
			this.saveManager = saveManager;
		}

		#endregion //Constructors

		#region Properties

		public override OfficeApplication Application { get { return OfficeApplication.Excel; } }

		public override DrawingNamespaceDefinitionBase DrawingPropertiesNamespace { get { return DrawingMLSpreadsheetDrawing.Instance; } }

		public WorkbookLoadManagerExcel2007 LoadManager { get { return this.loadManager; } }

		public WorkbookSaveManagerExcel2007 SaveManager { get { return this.saveManager; } }

		public Workbook Workbook
		{
			// The load manager wins when it is set; otherwise the save manager's workbook is used.
			get { return this.loadManager != null ? this.loadManager.Workbook : this.saveManager.Workbook; }
		}

		#endregion //Properties

		#region Methods

		#region GetExternalLinkPathRelationshipType

		public string GetExternalLinkPathRelationshipType()
		{
			return this.GetRelationshipType( "externalLinkPath" );
		}

		#endregion //GetExternalLinkPathRelationshipType

		#region GetOleObjectRelationshipType

		public string GetOleObjectRelationshipType()
		{
			return this.GetRelationshipType( "oleObject" );
		}

		#endregion //GetOleObjectRelationshipType

		#region GetRelationshipType

		private string GetRelationshipType( string name )
		{
			// Conformance is passed along, so the same name can give a different relationship type
			// for strict and transitional packages.
			return OfficeDocumentRelationships.GetRelationshipType(this.Conformance, name);
		}

		#endregion //GetRelationshipType

		#region GetWorkbookPartManager

		/// <summary>
		/// The part manager of the workbook part of a package in the format: its content type tells the format.
		/// </summary>
		private static ObjectModelWorkbookPartManagerBase GetWorkbookPartManager( WorkbookFormat format )
		{
			// Excel2007, StrictOpenXml and any other unlisted format fall to the plain workbook
			// part manager in the default branch.
			switch ( format )
			{
				case WorkbookFormat.Excel2007MacroEnabled:
					return ObjectModelMacroEnabledWorkbookPartManager.Instance;

				case WorkbookFormat.Excel2007MacroEnabledTemplate:
					return ObjectModelMacroEnabledTemplatePartManager.Instance;

				case WorkbookFormat.Excel2007Template:
					return ObjectModelTemplatePartManager.Instance;

				default:
					return ObjectModelWorkbookPartManager.Instance;
			}
		}

		#endregion //GetWorkbookPartManager

		#region Initialize

		/// <summary>
		/// Registers the SpreadsheetML namespaces and the part managers of the parts of a workbook.
		/// </summary>
		public override void Initialize()
		{
			// The base registrations come first; the calls below add the spreadsheet namespaces
			// and part managers to them.
			base.Initialize();

			this.RegisterNamespace( SpreadsheetMLMain.Instance );
			this.RegisterNamespace( SpreadsheetML2009Main.Instance );
			this.RegisterNamespace( Excel2006Main.Instance );

			this.RegisterPartManagerPrototype( ObjectModelWorkbookPartManager.Instance );
			this.RegisterPartManagerPrototype( ObjectModelTemplatePartManager.Instance );
			this.RegisterPartManagerPrototype( ObjectModelMacroEnabledWorkbookPartManager.Instance );
			this.RegisterPartManagerPrototype( ObjectModelMacroEnabledTemplatePartManager.Instance );
			this.RegisterPartManagerPrototype( ObjectModelWorksheetPartManager.Instance );
			this.RegisterPartManagerPrototype( ObjectModelSharedStringsPartManager.Instance );
			this.RegisterPartManagerPrototype( ObjectModelStylesPartManager.Instance );
			this.RegisterPartManagerPrototype( ObjectModelCorePropertiesPartManager.Instance );
			this.RegisterPartManagerPrototype( ObjectModelExtendedPropertiesPartManager.Instance );
			this.RegisterPartManagerPrototype( ObjectModelDrawingPartManager.Instance );
			// One prototype per image format; CreateImagePart picks among them with FromFormat, by
			// the image's format.
			foreach ( ObjectModelImagePartManager imagePartManager in ObjectModelImagePartManager.Prototypes )
				this.RegisterPartManagerPrototype( imagePartManager );
		}

		#endregion //Initialize

		#region GetConformance

		protected override ST_ConformanceClass GetConformance()
		{
			// Only StrictOpenXml gives strict; every other format, macro-enabled and template ones
			// included, is transitional.
			return this.Workbook.CurrentFormat == WorkbookFormat.StrictOpenXml ? ST_ConformanceClass.strict : ST_ConformanceClass.transitional;
		}

		#endregion //GetConformance

		#region SaveCore

		/// <summary>
		/// Writes the workbook part, which writes the parts it relates to, and the document properties parts.
		/// </summary>
		protected override WorkItem SaveCore()
		{
			Workbook workbook = this.Workbook;
			// Each Then starts the next part only after the previous work item completes. The
			// workbook part is therefore written before the two properties parts, and both of
			// those are built from the same DocumentProperties object.
			return this.CreatePart( ObjectModelExcelDocumentManager.GetWorkbookPartManager( workbook.CurrentFormat ), workbook )
				.Then( () => (WorkItem)this.CreatePart( ObjectModelCorePropertiesPartManager.Instance, workbook.DocumentProperties ) )
				.Then( () => (WorkItem)this.CreatePart( ObjectModelExtendedPropertiesPartManager.Instance, workbook.DocumentProperties ) );
		}

		#endregion //SaveCore

		#endregion //Methods
	}
}
