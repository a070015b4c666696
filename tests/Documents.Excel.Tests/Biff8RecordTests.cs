/*
 * Round-trips single BIFF8 records: a record is saved through a save manager for one workbook, its
 * bytes are read back as a new stream, and it is loaded through a load manager for a second
 * workbook, whose state is then inspected. Both managers hold a context stack that supplies the
 * object a record saves from or fills, such as print options, a worksheet or a font. For that
 * reason, Save and Load push the context before the call and pop it afterwards. The last test
 * checks the stream's own little-endian encoding and its end-of-record checks.
 */
using System;
using System.Linq;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Serialization.BIFF8;
using Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords;
using Xunit;

namespace Documents.Excel.Tests
{
	public class Biff8RecordTests
	{
		/// <summary>
		/// Kept apart from the loaded workbook, so a value read back can only have come through the
		/// saved bytes.
		/// </summary>
		private readonly Workbook saved = new Workbook();
		private readonly Workbook loaded = new Workbook();
		private readonly WorkbookSaveManagerExcel2003 saveManager;
		private readonly WorkbookLoadManagerExcel2003 loadManager;

		public Biff8RecordTests()
		{
			this.saved.Worksheets.Add("Sheet1");
			this.saved.Worksheets.Add("Sheet2");
			this.loaded.Worksheets.Add("Sheet1");
			this.loaded.Worksheets.Add("Sheet2");
			this.saveManager = new WorkbookSaveManagerExcel2003(this.saved);
			this.loadManager = new WorkbookLoadManagerExcel2003(this.loaded);
		}

		// Saves the record with the context pushed and gives its bytes (header and payload) as a record to read.
		private Biff8RecordStream Save(Biff8RecordBase record, params object[] context)
		{
			// Context objects are pushed in argument order and popped the same number of times
			// after the save, which leaves the stack as it was.
			foreach (object item in context)
				this.saveManager.ContextStack.Push(item);

			this.saveManager.CurrentRecordStream = new Biff8RecordStream(record.Type);
			record.Save(this.saveManager);

			foreach (object item in context)
				this.saveManager.ContextStack.Pop();

			// ToArray gives header plus payload, and the constructor with offset 0 parses that
			// header again, so the returned stream reads the payload from its start.
			Biff8RecordStream stream = new Biff8RecordStream(this.saveManager.CurrentRecordStream.ToArray(), 0);
			Assert.Equal(record.Type, stream.RecordType);
			return stream;
		}

		// Loads the record with the context pushed; the whole payload must be read.
		private void Load(Biff8RecordBase record, Biff8RecordStream stream, params object[] context)
		{
			foreach (object item in context)
				this.loadManager.ContextStack.Push(item);

			this.loadManager.CurrentRecordStream = stream;
			record.Load(this.loadManager);

			foreach (object item in context)
				this.loadManager.ContextStack.Pop();

			// Length counts payload bytes only, so this fails when a record leaves bytes unread.
			Assert.Equal(stream.Length, stream.Position);
		}

		[Fact]
		public void RecordsWriteTheirPayloadAndReadItBack()
		{
			Worksheet sheet = this.saved.Worksheets[0];
			Worksheet loadedSheet = this.loaded.Worksheets[0];

			// EOF, EXCEL9FILE: no payload
			Assert.Equal(new byte[] { 0x0A, 0, 0, 0 }, new Biff8RecordStream(BIFF8RecordType.EOF).ToArray());
			this.Load(new EXCEL9FILERecord(), this.Save(new EXCEL9FILERecord()));

			// FNGROUPCOUNT
			Biff8RecordStream stream = this.Save(new FNGROUPCOUNTRecord());
			Assert.Equal(2, stream.Length);
			this.Load(new FNGROUPCOUNTRecord(), stream);

			// FOOTER
			sheet.PrintOptions.Footer = "&CPage &P of \u00E9\u4E00";
			// The footer holds an accented letter and a CJK character, so the round trip covers
			// text beyond ASCII.
			this.Load(new FOOTERRecord(), this.Save(new FOOTERRecord(), sheet.PrintOptions), loadedSheet.PrintOptions);
			Assert.Equal(sheet.PrintOptions.Footer, loadedSheet.PrintOptions.Footer);

			// FORMAT
			this.Load(new FORMATRecord(), this.Save(new FORMATRecord(), new WorkbookSaveManagerExcel2003.FormatHolder(170, "0.0%")));
			Assert.Equal("0.0%", this.loaded.Formats[170]);

			// FONT
			WorkbookFontData font = this.saved.CreateNewWorkbookFont();
			font.Name = "Arial";
			font.Height = 240;
			font.Bold = ExcelDefaultableBoolean.True;
			font.Italic = ExcelDefaultableBoolean.True;
			font.Strikeout = ExcelDefaultableBoolean.False;
			font.ColorInfo = new WorkbookColorInfo(this.saved, 10);
			// The loaded font becomes the single entry in the load manager's Fonts list, with
			// name, height and flags intact.
			this.Load(new FONTRecord(), this.Save(new FONTRecord(), font));
			this.loadManager.VerifyFormatsLoaded();
			WorkbookFontData loadedFont = this.loadManager.Fonts.Single();
			Assert.Equal("Arial", loadedFont.Name);
			Assert.Equal(240, loadedFont.Height);
			Assert.Equal(ExcelDefaultableBoolean.True, loadedFont.Bold);
			Assert.Equal(ExcelDefaultableBoolean.True, loadedFont.Italic);
			Assert.Equal(ExcelDefaultableBoolean.False, loadedFont.Strikeout);

			// FEATHEADR11
			this.saved.NextTableId = 7;
			this.Load(new FEATHEADR11Record(), this.Save(new FEATHEADR11Record()));
			Assert.Equal(7u, this.loaded.NextTableId);

			// FEATHEADR
			sheet.Protection.AllowDeletingRows = true;
			sheet.Protection.AllowFiltering = true;
			sheet.Protection.AllowInsertingHyperlinks = true;
			this.Load(new FEATHEADRRecord(), this.Save(new FEATHEADRRecord(), sheet), loadedSheet);
			Assert.True(loadedSheet.Protection.AllowDeletingRows && loadedSheet.Protection.AllowFiltering && loadedSheet.Protection.AllowInsertingHyperlinks);
			// Options never set on the saved sheet must come back cleared.
			Assert.False(loadedSheet.Protection.AllowDeletingColumns || loadedSheet.Protection.AllowSorting || loadedSheet.Protection.AllowEditObjects);
			Assert.Equal(sheet.Protection.SelectionMode, loadedSheet.Protection.SelectionMode);

			// FEAT
			WorksheetProtectedRange range = new WorksheetProtectedRange("Area 1");
			range.Ranges.Add(new WorksheetRegion(sheet, 1, 1, 2, 3));
			range.Ranges.Add(new WorksheetRegion(sheet, 9, 0, 9, 0));
			range.PasswordInfo.PendingValidationInfo = ProtectionValidationInfo.Create((ushort)0xCC3D);
			this.Load(new FEATRecord(), this.Save(new FEATRecord(), range), loadedSheet);
			WorksheetProtectedRange loadedRange = loadedSheet.Protection.AllowedEditRanges.Single();
			Assert.Equal("Area 1", loadedRange.Title);
			Assert.Equal((ushort)0xCC3D, loadedRange.PasswordInfo.GetXorPasswordValue());
			Assert.Equal(new[] { "1 1 2 3", "9 0 9 0" }, loadedRange.Ranges.Select(r => r.FirstRow + " " + r.FirstColumn + " " + r.LastRow + " " + r.LastColumn));
			// Regions are rebuilt against the worksheet in the load context, not the sheet they
			// were saved from.
			Assert.Same(loadedSheet, loadedRange.Ranges.First().Worksheet);

			// EXTERNSHEET: a sheet, two sheets and the workbook level
			WorkbookReferenceBase current = this.saved.CurrentWorkbookReference;
			this.saveManager.WorkbookReferences.Add(current);
			this.saveManager.WorksheetReferences.Add(current.GetWorksheetReference(1));
			this.saveManager.WorksheetReferences.Add(current.GetMultiSheetReference(current.GetWorksheetReference(0), current.GetWorksheetReference(1)));
			this.saveManager.WorksheetReferences.Add(current.GetWorksheetReference(EXTERNSHEETRecord.WorkbookLevelReferenceIndex));
			// EXTERNSHEET takes no context: it writes the save manager's WorksheetReferences, and
			// on load maps each entry's workbook index through the load manager's
			// WorkbookReferences, which must be filled first.
			this.loadManager.WorkbookReferences.Add(this.loaded.CurrentWorkbookReference);
			this.Load(new EXTERNSHEETRecord(), this.Save(new EXTERNSHEETRecord()));
			// The single sheet gives 1 and 1, the two-sheet span 0 and 1, and the workbook-level
			// reference -2 for both indexes.
			Assert.Equal(new[] { "1 1", "0 1", "-2 -2" }, this.loadManager.WorksheetReferences.Select(r => r.FirstWorksheetIndex + " " + r.LastWorksheetIndex));
			Assert.All(this.loadManager.WorksheetReferences, r => Assert.Same(this.loaded.CurrentWorkbookReference, r.WorkbookReference));
		}

		[Fact]
		public void OleNameIsWrittenAndReadBackAsAnOleItem()
		{
			Uri link = new Uri("file:///c:/data/book.xls");
			OleLinkWorkbookReference saveReference = this.saved.GetWorkbookReference("Excel.Sheet.8", link);
			NamedReferenceBase name = saveReference.GetNamedReference("Sheet1!R1C1", saveReference, true);
			Biff8RecordStream stream = this.Save(new EXTERNNAMERecord(), name);

			OleLinkWorkbookReference loadReference = this.loaded.GetWorkbookReference("Excel.Sheet.8", link);
			// EXTERNNAME loads into the current external workbook reference, so that must be set
			// before Load.
			this.loadManager.CurrentExternalWorkbookReference = loadReference;
			this.Load(new EXTERNNAMERecord(), stream);

			OleItem item = loadReference.Items.Single();
			Assert.Equal("Sheet1!R1C1", item.Name);
			Assert.True(item.Advise);
			Assert.False(item.PreferPic);
			Assert.NotNull(loadReference.GetNamedReference("Sheet1!R1C1", loadReference, false));
		}

		[Fact]
		public void EofPopsTheSheetContext()
		{
			this.loadManager.ContextStack.Push(this.loaded);
			this.loadManager.ContextStack.Push(this.loaded.Worksheets[0].PrintOptions);
			this.loadManager.ContextStack.Push(this.loaded.Worksheets[0]);
			EOFRecord eof = new EOFRecord();
			Assert.True(eof.IsAsyncLoadingSupported);

			// A worksheet EOF clears all three entries and advances the next worksheet index from
			// 0 to 1.
			eof.LoadAsync(this.loadManager);

			Assert.Equal(0, this.loadManager.ContextStack.Count);
			Assert.Equal(1, this.loadManager.NextWorksheetIndex);
		}

		[Fact]
		public void ProtectionHeaderOutsideASheetIsSkipped()
		{
			// no worksheet in the context, as in a chart sheet's substream
			this.loadManager.CurrentRecordStream = this.Save(new FEATHEADRRecord(), this.saved.Worksheets[0]);
			Assert.Null(Record.Exception(() => new FEATHEADRRecord().Load(this.loadManager)));
		}

		[Fact]
		public void EmptyFooterWritesNothingAndLeavesTheLoadedFooter()
		{
			this.loaded.Worksheets[0].PrintOptions.Footer = "kept";
			Biff8RecordStream stream = this.Save(new FOOTERRecord(), this.saved.Worksheets[0].PrintOptions);

			Assert.Equal(0, stream.Length);
			// The saved sheet's footer was never set, so the payload is empty, and loading it
			// leaves the footer already on the loaded sheet.
			this.Load(new FOOTERRecord(), stream, this.loaded.Worksheets[0].PrintOptions);
			Assert.Equal("kept", this.loaded.Worksheets[0].PrintOptions.Footer);
		}

		[Fact]
		public void ExtSstBeforeTheSstOnlyNotesWhereItStarts()
		{
			byte[] eof = new Biff8RecordStream(BIFF8RecordType.EOF).ToArray();
			byte[] extSst = this.Save(new EXTSSTRecord()).ToArray();
			Assert.Equal(new byte[] { 0xFF, 0, 2, 0, 8, 0 }, extSst);

			// the second record of the workbook stream
			this.loadManager.CurrentRecordStream = new Biff8RecordStream(eof.Concat(extSst).ToArray(), eof.Length);
			// With the SST position known, the load only records where the EXTSST record starts,
			// here 4.
			this.loadManager.DeferredSstRecordPosition = 0;
			new EXTSSTRecord().Load(this.loadManager);
			Assert.Equal(eof.Length, this.loadManager.DeferredExtSstRecordPosition);

			// without the SST's position it reads the bucket size and stops at the end of the record
			this.loadManager.DeferredSstRecordPosition = null;
			this.loadManager.SharedStringTable.Add(new StringElement("a"));
			this.loadManager.CurrentRecordStream = new Biff8RecordStream(extSst, 0);
			new EXTSSTRecord().Load(this.loadManager);
			Assert.Equal(2, this.loadManager.CurrentRecordStream.Position);
		}

		[Fact]
		public void StringsAndIntegersAreLittleEndianAndCheckedAgainstTheRecordEnd()
		{
			Biff8RecordStream stream = new Biff8RecordStream(BIFF8RecordType.FORMAT);
			stream.Write((short)-2);
			stream.Write(0x01020304);
			stream.Write("ab", LengthType.EightBit);
			stream.Write("ab", LengthType.EightBit, false);
			// The header is the type, then the payload length of 16; -2 is FE FF and the Int32
			// comes low byte first. "ab" is written as its length, then option byte 0 and one byte
			// per character, or with false as option byte 1 and two bytes per character.
			Assert.Equal(new byte[] { 0x1E, 0x04, 16, 0, 0xFE, 0xFF, 4, 3, 2, 1, 2, 0, (byte)'a', (byte)'b', 2, 1, (byte)'a', 0, (byte)'b', 0 }, stream.ToArray());
			Assert.Throws<ArgumentOutOfRangeException>(() => stream.Write(new string('x', 256), LengthType.EightBit));

			Biff8RecordStream read = new Biff8RecordStream(stream.ToArray(), 0);
			Assert.Equal(-2, read.ReadInt16());
			Assert.Equal(0x01020304, read.ReadInt32());

			// the FromBuffer forms take the buffer's bytes first, then the record's
			Assert.Equal(2, read.ReadByte());
			// The length byte already read is handed back through the buffer, so the length comes
			// from the buffer and the option byte and characters come from the record; index moves
			// past the one buffered byte.
			byte[] buffer = { 2 };
			int index = 0;
			Assert.Equal("ab", read.ReadFormattedStringFromBuffer(LengthType.EightBit, ref buffer, ref index).UnformattedString);
			Assert.Equal(1, index);
			Assert.Equal("ab", read.ReadFormattedString(LengthType.EightBit).UnformattedString);
			// Both bytes of this UInt16 come from the buffer, low byte first, so the record stays
			// at its end and the next ReadByte throws.
			buffer = new byte[] { 0x34, 0x12 };
			index = 0;
			Assert.Equal(0x1234, read.ReadUInt16FromBuffer(ref buffer, ref index));
			Assert.Throws<System.IO.EndOfStreamException>(() => read.ReadByte());
			// The header claims a 5-byte payload but only one byte follows, so building the stream
			// already fails.
			Assert.Throws<System.IO.EndOfStreamException>(() => new Biff8RecordStream(new byte[] { 0x1E, 0x04, 5, 0, 1 }, 0));
		}
	}
}
