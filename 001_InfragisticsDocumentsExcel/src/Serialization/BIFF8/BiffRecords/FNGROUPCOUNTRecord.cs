/*
 * Reads the record's single 16-bit value and discards it; on save it always writes 16, whatever
 * was loaded.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords {
	internal class FNGROUPCOUNTRecord : Biff8RecordBase {
		#region Overrides of Biff8RecordBase

		public override void Load(WorkbookLoadManagerExcel2003 loadManager) {
			/* unused ushort ignore = */loadManager.CurrentRecordStream.ReadUInt16();
		}

		public override void Save(WorkbookSaveManagerExcel2003 saveManager) {
			saveManager.CurrentRecordStream.Write((ushort)16);
		}

		public override BIFF8RecordType Type {
			get { return BIFF8RecordType.FNGROUPCOUNT; }
		}

		#endregion
	}
}
