using System;
using System.Collections.Generic;
using Infragistics.Documents.Core;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords {
	internal class FEAT11Record : Biff8RecordBase {
		#region Overrides of Biff8RecordBase

		public override void Load(WorkbookLoadManagerExcel2003 loadManager) {

			Worksheet worksheet = loadManager.ContextStack.Get<Worksheet>();

			// If we don't know the current worksheet, exit early without causing a NullReferenceException
			if (worksheet == null)
				return;

			WorksheetRegion wholeTableRegion = loadManager.CurrentRecordStream.ReadFrtHeaderU(worksheet);
			/* unused reserved (2 bytes)*/ loadManager.CurrentRecordStream.ReadUInt16();
			/* unused table flags (1 byte; always 0) */loadManager.CurrentRecordStream.ReadByte();
			/* This field MUST be 0x00000009. */loadManager.CurrentRecordStream.ReadUInt32();
			ushort rangeCount = loadManager.CurrentRecordStream.ReadUInt16();
			uint featDataLength = loadManager.CurrentRecordStream.ReadUInt32();
			// This record size is actually not present in all EXCEL files. Only some.
			if (featDataLength == 0)
				featDataLength = (uint)(loadManager.CurrentRecordStream.Length - (8 /*feature header*/ * rangeCount) - 27 /*feature header*/);

			/* unused reserved (2 bytes) */loadManager.CurrentRecordStream.ReadUInt16();
			
			WorksheetRegion[] columnRegions = new WorksheetRegion[rangeCount];
			for (int i = 0; i < rangeCount; i++) {
				columnRegions[i] = loadManager.CurrentRecordStream.ReadRef8U(worksheet);
			}

			WorksheetRegion region;
			if (columnRegions.Length == 1) {
				region = columnRegions[0];
			}
			else {
				region = wholeTableRegion;
			}

			WorksheetTable table = loadManager.CurrentRecordStream.ReadTableFeatureType(worksheet, region);
			if (table != null) {
				worksheet.Tables.InternalAdd(table);
			}
		}

		public override void Save(WorkbookSaveManagerExcel2003 saveManager) {
			WorksheetTable table = saveManager.ContextStack.Get<WorksheetTable>();
			SortedList<int, TableColumnFilterData> filteredColumns = saveManager.ContextStack.Get<SortedList<int, TableColumnFilterData>>();

			if (table == null || filteredColumns == null) {
				return;
			}

			WorksheetRegion wholeTable = table.WholeTableRegion;

			saveManager.CurrentRecordStream.WriteFrtHeaderU(wholeTable);
			saveManager.CurrentRecordStream.Write((ushort)5);
			saveManager.CurrentRecordStream.WriteByte((byte)0);		// unused flags 1 byte
			saveManager.CurrentRecordStream.Write((uint)0);		// unused
			saveManager.CurrentRecordStream.Write((ushort)1); // a single range: the whole table
			saveManager.CurrentRecordStream.Write((uint)0);		// feat data length
			saveManager.CurrentRecordStream.Write((ushort)0);		// unused

			saveManager.CurrentRecordStream.WriteRef8U(wholeTable);
			saveManager.CurrentRecordStream.WriteTableFeatureType(table,filteredColumns);
		}

		public override BIFF8RecordType Type {
			get { return BIFF8RecordType.FEAT11; }
		}

		#endregion
	}
}
