// Stand-in for the .xls (BIFF8) load manager: it keeps the state the records read and write (context stack, current
// record stream, references, deferred fonts and SST positions). It reads no compound file or record loop, and no
// formula: LoadFormula skips the formula's bytes and gives null.
using System;
using System.Collections.Generic;
using Infragistics.Documents.Core;
using Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords;

namespace Infragistics.Documents.Excel.Serialization.BIFF8
{
	internal class WorkbookLoadManagerExcel2003 : WorkbookLoadManager
	{
		private readonly List<FONTRecordInfo> deferredFONTRecords = new List<FONTRecordInfo>();
		private readonly List<object> pendingSharedFormulaRoots = new List<object>();
		private readonly List<object> sharedFormulasInCurrentWorksheet = new List<object>();
		private readonly List<StringElement> sharedStringTable = new List<StringElement>();

		public WorkbookLoadManagerExcel2003( Workbook workbook, string filePath = null )
			: base( workbook, filePath ) { }

		public WorkbookReferenceBase CurrentExternalWorkbookReference { get; set; }
		public Biff8RecordStream CurrentRecordStream { get; set; }
		public long? DeferredExtSstRecordPosition { get; set; }
		public List<FONTRecordInfo> DeferredFONTRecords { get { return this.deferredFONTRecords; } }
		public long? DeferredSstRecordPosition { get; set; }
		public int NextWorksheetIndex { get; set; }
		public List<object> PendingSharedFormulaRoots { get { return this.pendingSharedFormulaRoots; } }
		public List<object> SharedFormulasInCurrentWorksheet { get { return this.sharedFormulasInCurrentWorksheet; } }
		public List<StringElement> SharedStringTable { get { return this.sharedStringTable; } }

		protected override WorkItem LoadCore()
		{
			throw new NotSupportedException();
		}

		public Formula LoadFormula( FormulaType type, ref byte[] buffer, ref int bufferIndex )
		{
			ushort length = this.CurrentRecordStream.ReadUInt16FromBuffer( ref buffer, ref bufferIndex );
			this.CurrentRecordStream.ReadBytes( length );

			return null;
		}

		public WorkItem VerifyFormatsLoaded()
		{
			foreach ( FONTRecordInfo info in this.deferredFONTRecords )
				FONTRecord.LoadHelper( this, info );

			this.deferredFONTRecords.Clear();
			return null;
		}
	}
}
