/*
 * Copies the page footer text between this record and the PrintOptions found on the context stack.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords {
	internal class FOOTERRecord : Biff8RecordBase {
		#region Overrides of Biff8RecordBase

		public override void Load(WorkbookLoadManagerExcel2003 loadManager) {
			// An empty record means no footer, so Footer is left as it is.
			if (loadManager.CurrentRecordStream.Length == 0) {
				return;
			}

			PrintOptions printSettings = loadManager.ContextStack.Get<PrintOptions>();

			if (printSettings == null)
				return;

			StringElement footerString = loadManager.CurrentRecordStream.ReadFormattedString(LengthType.SixteenBit);
			printSettings.Footer = footerString.UnformattedString;
		}

		public override void Save(WorkbookSaveManagerExcel2003 saveManager) {
			PrintOptions printSettings = saveManager.ContextStack.Get<PrintOptions>();

			if (printSettings == null)
				return;

			// Nothing is written for a null or empty footer.
			if (String.IsNullOrEmpty(printSettings.Footer))
				return;

			saveManager.CurrentRecordStream.Write(printSettings.Footer, LengthType.SixteenBit);
		}

		public override BIFF8RecordType Type {
			get { return BIFF8RecordType.FOOTER; }
		}

		#endregion
	}
}
