/*
 * Maps number format strings to and from their record indices. Load registers each format string
 * under the index read from the record. Save writes the index that
 * GetNumberFormatSerializationIndex gives for the FormatHolder on the context stack, followed by
 * its format string.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords {
	internal class FORMATRecord : Biff8RecordBase {
		#region Overrides of Biff8RecordBase

		public override void Load(WorkbookLoadManagerExcel2003 loadManager) {
			// See WorkbookSaveManagerExcel2003.GetNumberFormatSerializationIndex()
			ushort formatIndex = loadManager.CurrentRecordStream.ReadUInt16();
			string format = loadManager.CurrentRecordStream.ReadFormattedString(LengthType.SixteenBit).UnformattedString;
			loadManager.Workbook.Formats.AddLoadedFormat(formatIndex, format);
		}

		public override void Save(WorkbookSaveManagerExcel2003 saveManager) {
			// See GetNumberFormatSerializationIndex()
			WorkbookSaveManagerExcel2003.FormatHolder context = saveManager.ContextStack.Get<WorkbookSaveManagerExcel2003.FormatHolder>();
			// Without a FormatHolder on the context stack nothing is written.
			if (context == null)
				return;

			int formatIndex = saveManager.GetNumberFormatSerializationIndex(context.Index);
			saveManager.CurrentRecordStream.Write((ushort)formatIndex);
			saveManager.CurrentRecordStream.Write(context.Format, LengthType.SixteenBit);
		}

		public override BIFF8RecordType Type {
			get { return BIFF8RecordType.FORMAT; }
		}
		#endregion
	}
}
