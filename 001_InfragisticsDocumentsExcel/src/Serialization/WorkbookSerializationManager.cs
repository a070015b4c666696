using System;
using System.Collections.Generic;
using Infragistics.Documents.Core;

namespace Infragistics.Documents.Excel.Serialization
{
	/// <summary>
	/// The base of the workbook load and save managers: keeps the workbook, the file's path, the context stack and the
	/// font, differential format and reference lists that the records and part managers share.
	/// </summary>
	internal abstract class WorkbookSerializationManager : IDisposable
	{
		private readonly ContextStack contextStack = new ContextStack();
		private readonly List<WorksheetCellFormatData> dxfs = new List<WorksheetCellFormatData>();
		private readonly string filePath;
		private readonly List<WorkbookFontData> fonts = new List<WorkbookFontData>();
		private readonly Workbook workbook;
		private readonly List<WorkbookReferenceBase> workbookReferences = new List<WorkbookReferenceBase>();
		private readonly List<WorksheetReference> worksheetReferences = new List<WorksheetReference>();

		protected WorkbookSerializationManager( Workbook workbook, string filePath )
		{
			this.workbook = workbook;
			this.filePath = filePath;
		}

		public ContextStack ContextStack { get { return this.contextStack; } }
		public List<WorksheetCellFormatData> Dxfs { get { return this.dxfs; } }
		public string FilePath { get { return this.filePath; } }
		public List<WorkbookFontData> Fonts { get { return this.fonts; } }
		public Workbook Workbook { get { return this.workbook; } }
		public List<WorkbookReferenceBase> WorkbookReferences { get { return this.workbookReferences; } }
		public List<WorksheetReference> WorksheetReferences { get { return this.worksheetReferences; } }

		public void Dispose()
		{
			this.Dispose( true );
		}

		protected virtual void Dispose( bool disposing ) { }
	}
}
