using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords {
	internal class FEATHEADR11Record : Biff8RecordBase {
		#region Overrides of Biff8RecordBase
		public override void Load(WorkbookLoadManagerExcel2003 loadManager) {
			/* foutStart */
			loadManager.CurrentRecordStream.ReadFrtHeader();
			/* isf */
			loadManager.CurrentRecordStream.ReadUInt16();
			/* unused fbAll */
			loadManager.CurrentRecordStream.ReadByte();
			/* unused reserved (4 bytes) */
			loadManager.CurrentRecordStream.ReadUInt32();
			// Value of the cAttach field in TableStyleInfo. See tableStyleInfo Attributes Table (section 2.4.333.13.1).
			loadManager.CurrentRecordStream.ReadUInt32();
			// This field records the next available ID for any new tables added to the workbook.
			uint nextTableId = loadManager.CurrentRecordStream.ReadUInt32();
			loadManager.Workbook.NextTableId = nextTableId;
			/* unused reserved (2 bytes) */
			loadManager.CurrentRecordStream.ReadUInt16();
		}

		public override void Save(WorkbookSaveManagerExcel2003 saveManager) {
			saveManager.CurrentRecordStream.WriteFrtHeader();
			saveManager.CurrentRecordStream.Write((ushort)5);
			saveManager.CurrentRecordStream.WriteByte((byte)1);		// unused fbAll
			saveManager.CurrentRecordStream.Write(0xFFFFFFFF);	// unused
			saveManager.CurrentRecordStream.Write(0xFFFFFFFF);	// unused Excel 2007 : always 0xFFFFFFFF but some apps use 0x00000000: It is recommended that this be written as 0xFFFFFFFF, but it SHOULD be ignored when the rt of the GlobalRecord is BIFF12 (0x0896)
			saveManager.CurrentRecordStream.Write(saveManager.Workbook.NextTableId);
			saveManager.CurrentRecordStream.Write((ushort)0);		// unused
		}

		public override BIFF8RecordType Type {
			get { return BIFF8RecordType.FEATHEADR11; }
		}

		#endregion
	}
}
