/*
 * Maps the EXCEL9FILE record type to a handler whose load and save both do nothing, so this record
 * carries no data either way.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords {
	internal class EXCEL9FILERecord : Biff8RecordBase {
		#region Overrides of Biff8RecordBase

		public override void Load(WorkbookLoadManagerExcel2003 loadManager) {
			
		}

		public override void Save(WorkbookSaveManagerExcel2003 saveManager) {

		}

		public override BIFF8RecordType Type {
			get { return BIFF8RecordType.EXCEL9FILE; }
		}

		#endregion
	}
}
