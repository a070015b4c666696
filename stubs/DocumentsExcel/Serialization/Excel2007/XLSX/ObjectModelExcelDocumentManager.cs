// Stand-in for the Excel document manager of the XLSX part framework: it opens the package through its base and
// registers no part managers, so loading reads no workbook part and SaveCore writes nothing.
using System;
using System.Drawing.Imaging;
using System.IO;
using Infragistics.Documents.Core;
using Infragistics.Documents.Core.Packaging;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX
{
	internal partial class ObjectModelExcelDocumentManager : OfficeDocumentManager
	{
		private readonly WorkbookLoadManagerExcel2007 loadManager;
		private readonly WorkbookSaveManagerExcel2007 saveManager;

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

		public override OfficeApplication Application { get { return OfficeApplication.Excel; } }

		public override DrawingNamespaceDefinitionBase DrawingPropertiesNamespace { get { return null; } }

		public WorkbookLoadManagerExcel2007 LoadManager { get { return this.loadManager; } }

		public WorkbookSaveManagerExcel2007 SaveManager { get { return this.saveManager; } }

		public Workbook Workbook
		{
			get { return this.loadManager != null ? this.loadManager.Workbook : this.saveManager.Workbook; }
		}

		public string GetExternalLinkPathRelationshipType()
		{
			return this.GetRelationshipType( "externalLinkPath" );
		}

		public string GetOleObjectRelationshipType()
		{
			return this.GetRelationshipType( "oleObject" );
		}

		private string GetRelationshipType( string name )
		{
			return ( this.Conformance == ST_ConformanceClass.strict
				? "http://purl.oclc.org/ooxml/officeDocument/relationships/"
				: "http://schemas.openxmlformats.org/officeDocument/2006/relationships/" ) + name;
		}

		protected override ST_ConformanceClass GetConformance()
		{
			return ST_ConformanceClass.transitional;
		}

		protected override WorkItem SaveCore()
		{
			return null;
		}
	}
}
