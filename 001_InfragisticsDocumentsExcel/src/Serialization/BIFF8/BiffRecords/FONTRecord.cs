/*
 * Loads and saves font definitions. Load only parses the raw fields into a FONTRecordInfo and
 * queues it in DeferredFONTRecords. LoadHelper turns one queued info into a WorkbookFontData and
 * appends it to the load manager's Fonts list. Save writes the WorkbookFontData found on the
 * context stack.
 */
using System;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords {
    internal class FONTRecord : Biff8RecordBase
    {
		#region Overrides of Biff8RecordBase

		public override void Load(WorkbookLoadManagerExcel2003 loadManager) {
			FONTRecordInfo info = new FONTRecordInfo();
			info.dyHeight = loadManager.CurrentRecordStream.ReadUInt16();
			info.grbit = loadManager.CurrentRecordStream.ReadUInt16();
			info.icv = loadManager.CurrentRecordStream.ReadUInt16();
			info.bls = loadManager.CurrentRecordStream.ReadUInt16();
			info.sss = loadManager.CurrentRecordStream.ReadUInt16();
			info.uls = loadManager.CurrentRecordStream.ReadByte();
			info.bFamily = loadManager.CurrentRecordStream.ReadByte();
			info.bCharSet = loadManager.CurrentRecordStream.ReadByte();
			// Reserved byte, read so the stream reaches the name field.
			loadManager.CurrentRecordStream.ReadByte();	// ignore
			info.fontName = loadManager.CurrentRecordStream.ReadFormattedString(LengthType.EightBit).UnformattedString;

			loadManager.DeferredFONTRecords.Add(info);
		}

		public static void LoadHelper(WorkbookLoadManagerExcel2003 loadManager, FONTRecordInfo info) {
			WorkbookFontData font = loadManager.Workbook.CreateNewWorkbookFont();
			// Heights below 20 are raised to 20, so a stored 0 or 10 both load as 20.
			if (info.dyHeight < 20) {
				info.dyHeight = 20;
			}
			font.Height = info.dyHeight;
			font.Italic = (info.grbit & 2) == 2 ? ExcelDefaultableBoolean.True : ExcelDefaultableBoolean.False;
			font.Strikeout = (info.grbit & 8) == 8 ? ExcelDefaultableBoolean.True : ExcelDefaultableBoolean.False;
			font.ColorInfo = new WorkbookColorInfo(loadManager.Workbook, info.icv);
			// Any weight of 700 or more counts as bold, e.g. 400 loads as not bold and 800 as
			// bold; Save writes only 400 or 700.
			font.Bold = (info.bls < 700 ? ExcelDefaultableBoolean.False : ExcelDefaultableBoolean.True);
			font.SuperscriptSubscriptStyle = (FontSuperscriptSubscriptStyle)info.sss;
			font.UnderlineStyle = (FontUnderlineStyle)info.uls;
			font.Name = info.fontName;
   
			// When four fonts are present a null placeholder is added first, so the fifth loaded
			// font lands at position 5 and position 4 stays empty.
			if (loadManager.Fonts.Count == 4) {
				loadManager.Fonts.Add(null);
			}

			// The first font loaded becomes the workbook's default font.
			if (loadManager.Fonts.Count == 0) {
				loadManager.Workbook.Fonts.DefaultElement = font;
			}
			loadManager.Fonts.Add(font);
		}

		public override void Save(WorkbookSaveManagerExcel2003 saveManager) {
			WorkbookFontData font = saveManager.ContextStack.Get<WorkbookFontData>();
			if (font == null)
				return;

				// Height is written as stored, without the minimum of 20 that LoadHelper applies.
				saveManager.CurrentRecordStream.Write((ushort)font.Height);

				ushort flags = 0;
				if (font.Italic == ExcelDefaultableBoolean.True)
					flags |= 2;
				if (font.Strikeout == ExcelDefaultableBoolean.True)
					flags |= 8;
				saveManager.CurrentRecordStream.Write(flags);

				//User-defined default color: 0x7FFF
				//Automatic font color: 0x0000
				saveManager.CurrentRecordStream.Write((ushort)font.ColorInfo.GetIndex(saveManager.Workbook, ColorableItem.CellFont));

				ushort weight = (ushort)(font.Bold == ExcelDefaultableBoolean.True ? 700 : 400);
				saveManager.CurrentRecordStream.Write(weight); //  700 --If True
				saveManager.CurrentRecordStream.Write((ushort)font.SuperscriptSubscriptStyle);

				saveManager.CurrentRecordStream.Write((byte)font.UnderlineStyle);
				// The family byte is derived from the font name rather than stored, and the
				// character set is always written as 0.
				saveManager.CurrentRecordStream.Write(Utilities.GetFontFamilyInternal(font.Name));
				saveManager.CurrentRecordStream.Write((byte)0); // chCharSet
				saveManager.CurrentRecordStream.Write((byte)0);		// unused
				saveManager.CurrentRecordStream.Write(font.Name, LengthType.EightBit, false);
		}

		public override BIFF8RecordType Type {
			get { return BIFF8RecordType.FONT; }
		}

		#endregion
    }

	/// <summary>
	/// Raw FONT record fields kept as read, so LoadHelper can build the font from them later.
	/// </summary>
	internal class FONTRecordInfo {
		public ushort dyHeight;
		public ushort grbit;
		public ushort icv;
		public ushort bls;
		public ushort sss;
		public byte uls;
		public byte bFamily;
		public byte bCharSet;
		public string fontName;
	}
}
