/*
 * Reads and writes the shared-feature header record, used here only for worksheet protection
 * options. Load reads the frt header and the feature type, and for protection copies two flag
 * bytes into the current worksheet's Protection settings; other feature types stop after the type
 * field. Save always writes the protection form, packing the same bits from WorksheetProtection.
 * Both need a Worksheet on the context stack; without one, Load reads nothing past the type and
 * Save writes nothing at all.
 */
using System;
using Infragistics.Documents.Core;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords {
	internal class FEATHEADRRecord : Biff8RecordBase {
		#region Overrides of Biff8RecordBase

		public override void Load(WorkbookLoadManagerExcel2003 loadManager) {
			/* foutStart */loadManager.CurrentRecordStream.ReadFrtHeader();

			SharedFeatureType sharedFeatureType = (SharedFeatureType)loadManager.CurrentRecordStream.ReadUInt16();
			if (sharedFeatureType == SharedFeatureType.Protection) {
				Worksheet worksheet = loadManager.ContextStack.Get<Worksheet>();
				if (worksheet == null)
					return;

				Biff8RecordStream s = loadManager.CurrentRecordStream;

				// The fbAll byte is read only to advance the stream; its value is not used.
				byte isfFBAll = s.ReadByte();
				int password = s.ReadInt32();
				// Flag bytes are applied only when the four-byte field is -1 (0xFFFFFFFF); any
				// other value leaves the protection settings unchanged. The rest of the record is
				// taken as the flags, and indices 0 and 1 are both read, so at least two bytes
				// must remain.
				if (password == -1) {
					byte[] protectionFlags = s.ReadBytes((int)(s.Length - s.Position));
					// setting properties as recommended by the documentation: This value MUST be 0xFFFFFFFF. http://msdn.microsoft.com/en-us/library/dd906440(v=office.12).aspx
					worksheet.Protection.AllowEditObjects = (protectionFlags[0] & 0x01) == 0 ? false:true;
					worksheet.Protection.AllowEditScenarios = (protectionFlags[0] & 0x02) == 0 ? false : true;
					worksheet.Protection.AllowFormattingCells = (protectionFlags[0] & 0x04) == 0 ? false : true;
					worksheet.Protection.AllowFormattingColumns = (protectionFlags[0] & 0x08) == 0 ? false : true;
					worksheet.Protection.AllowFormattingRows = (protectionFlags[0] & 0x10) == 0 ? false : true;
					worksheet.Protection.AllowInsertingColumns = (protectionFlags[0] & 0x20) == 0 ? false : true;
					worksheet.Protection.AllowInsertingRows = (protectionFlags[0] & 0x40) == 0 ? false : true;
					worksheet.Protection.AllowInsertingHyperlinks = (protectionFlags[0] & 0x80) == 0 ? false : true;
					worksheet.Protection.AllowDeletingColumns = (protectionFlags[1] & 0x01) == 0 ? false : true;
					worksheet.Protection.AllowDeletingRows = (protectionFlags[1] & 0x02) == 0 ? false : true;
					// The two selection bits are not set one by one but kept in locals and applied
					// together through InitializeSelectionMode.
					bool selectLockedCells = (protectionFlags[1] & 0x04) == 0 ? false : true;
					worksheet.Protection.AllowSorting = (protectionFlags[1] & 0x08) == 0 ? false : true;
					worksheet.Protection.AllowFiltering = (protectionFlags[1] & 0x10) == 0 ? false : true;
					worksheet.Protection.AllowUsingPivotTables = (protectionFlags[1] & 0x20) == 0 ? false : true;
					bool selectUnlockedCells = (protectionFlags[1] & 0x40) == 0 ? false : true;

					worksheet.Protection.InitializeSelectionMode(selectLockedCells,selectUnlockedCells);
				}
			}
		}

		public override void Save(WorkbookSaveManagerExcel2003 saveManager) {
			// Without a current worksheet nothing is written, not even the frt header.
			Worksheet worksheet = saveManager.ContextStack.Get<Worksheet>();
			if (worksheet == null)
				return;
			/*foutStart*/
			saveManager.CurrentRecordStream.WriteFrtHeader();
			/*isf*/
			/* The shared feature type (isf) MUST be isfProtection (0x0002).*/
			saveManager.CurrentRecordStream.Write((ushort)SharedFeatureType.Protection);
			/*fbAll - Whether worksheet unprotection does not require user authentication*/
			saveManager.CurrentRecordStream.WriteByte((byte)1);
			/*unused reserved (4 bytes) -This value MUST be 0xFFFFFFFF.*/
			saveManager.CurrentRecordStream.Write(-1);
			
			// Bit positions mirror Load: for example, AllowFormattingCells and AllowInsertingRows
			// alone give a first byte of 4 | 64 = 68.
			WorksheetProtection p = worksheet.Protection;

			// bit:0 -1Locked objects cannot be edited.
			byte firstFlags = (byte)((p.AllowEditObjects ? 1:0) | (p.AllowEditScenarios ? 2:0) | (p.AllowFormattingCells ? 4 : 0) |
						(p.AllowFormattingColumns ? 8 : 0) | (p.AllowFormattingRows ? 16 : 0) | (p.AllowInsertingColumns ? 32 : 0) | (p.AllowInsertingRows ? 64 : 0) | (p.AllowInsertingHyperlinks ? 128 : 0));
			// SelectLockedCells and SelectUnlockedCells go to bits 0x04 and 0x40, the same bits
			// Load passes to InitializeSelectionMode.
			byte secondFlags = (byte)((p.AllowDeletingColumns ? 1 : 0) | (p.AllowDeletingRows ? 2 : 0) | (p.SelectLockedCells ? 4 : 0) | (p.AllowSorting ? 8 : 0) | (p.AllowFiltering ? 16 : 0) | (p.AllowUsingPivotTables ? 32 : 0) | (p.SelectUnlockedCells? 64:0));
			
			saveManager.CurrentRecordStream.WriteByte(firstFlags);
			saveManager.CurrentRecordStream.WriteByte(secondFlags);
			// Two zero bytes follow the two flag bytes, making the flag field four bytes long.
			saveManager.CurrentRecordStream.WriteByte(0x00);
			saveManager.CurrentRecordStream.WriteByte(0x00);
		}

		public override BIFF8RecordType Type {
			get { return BIFF8RecordType.FEATHEADR; }
		}

		#endregion
	}
}
