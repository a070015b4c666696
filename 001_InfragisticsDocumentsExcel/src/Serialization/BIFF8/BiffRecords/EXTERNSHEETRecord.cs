/*
 * Reads and writes the table that pairs each sheet reference with a workbook reference and a first
 * and last sheet index. Load appends one WorksheetReference per entry to the load manager's
 * WorksheetReferences in the order the entries appear. Save walks the save manager's
 * WorksheetReferences and finds each entry's workbook position with IndexOf in WorkbookReferences.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords {
	#region EXTERNSHEETRecord [Class]

	internal class EXTERNSHEETRecord : Biff8RecordBase {
		public const short SheetCannotBeFoundIndex = -1;
		public const short WorkbookLevelReferenceIndex = -2;

		#region Overrides of Biff8RecordBase

		public override void Load(WorkbookLoadManagerExcel2003 loadManager) {
			// The count is 16-bit, and each entry that follows is six bytes: an unsigned workbook
			// index, then signed first and last sheet indices.
			ushort referenceCount = loadManager.CurrentRecordStream.ReadUInt16();

			List<WorkbookReferenceBase> workbookReferences = loadManager.WorkbookReferences;
			List<WorksheetReference> worksheetReferences = loadManager.WorksheetReferences;

			for (int i = 0; i < referenceCount; i++) {
				ushort workbookReferenceIndex = loadManager.CurrentRecordStream.ReadUInt16();
				short firstIndex = loadManager.CurrentRecordStream.ReadInt16();
				short lastIndex = loadManager.CurrentRecordStream.ReadInt16();

				// The workbook index must be a valid position in WorkbookReferences, so those
				// references must already be loaded; an out-of-range index makes the list indexer
				// throw.
				WorkbookReferenceBase workbookReference = workbookReferences[workbookReferenceIndex];

				WorksheetReference worksheetReference;
				WorksheetReferenceSingle firstWorksheetReference = workbookReference.GetWorksheetReference(firstIndex);

				// Equal indices give a single-sheet reference; otherwise a multi-sheet reference
				// is built from both ends, e.g. first 0 and last 2 covers sheet 0 through sheet 2.
				if (firstIndex == lastIndex) {

					// If We Have A Reference To A Single Sheet
					worksheetReference = firstWorksheetReference;
				}
				else {
					WorksheetReferenceSingle lastWorksheetReference = workbookReference.GetWorksheetReference(lastIndex);
					worksheetReference = workbookReference.GetMultiSheetReference(firstWorksheetReference, lastWorksheetReference);
				}

				// Appending in read order keeps each list position equal to the entry's position
				// in the record.
				worksheetReferences.Add(worksheetReference);
			}
		}

		public override void Save(WorkbookSaveManagerExcel2003 saveManager) {
			List<WorksheetReference> worksheetReferences = saveManager.WorksheetReferences;
			List<WorkbookReferenceBase> workbookReferences = saveManager.WorkbookReferences;

			// The count is cast to ushort, so at most 65535 entries can be written.
			saveManager.CurrentRecordStream.Write((ushort)worksheetReferences.Count);

			foreach (WorksheetReference worksheetReference in worksheetReferences) {
				// The entry's workbook reference is expected to be in WorkbookReferences; IndexOf
				// returns -1 otherwise, and the ushort cast would write 65535.
				int workbookReferenceIndex = workbookReferences.IndexOf(worksheetReference.WorkbookReference);

				saveManager.CurrentRecordStream.Write((ushort)workbookReferenceIndex);
				saveManager.CurrentRecordStream.Write((short)worksheetReference.FirstWorksheetIndex);
				saveManager.CurrentRecordStream.Write((short)worksheetReference.LastWorksheetIndex);
			}
		}

		public override BIFF8RecordType Type
		{
			get { return BIFF8RecordType.EXTERNSHEET; }
		}

		#endregion
	}

	#endregion
}
