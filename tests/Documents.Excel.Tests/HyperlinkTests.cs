/*
 * Checks WorksheetHyperlink and the worksheet's Hyperlinks collection. Adding a link writes text
 * into its source cells and gives them the Hyperlink style, removing it restores Normal, and the
 * link's source and worksheet follow whether it is attached. The helpers build a fresh sheet, find
 * a cell by A1 address and read a cell's built-in style type. Other tests check address formatting
 * in each reference mode, length limits, which targets are allowed, collection checks and sealed
 * links.
 */
using System;
using Infragistics.Documents.Excel;
using Xunit;

namespace Documents.Excel.Tests
{
	public class HyperlinkTests
	{
		private static Worksheet NewSheet()
		{
			// Each call makes a new workbook, so two sheets from separate calls belong to
			// different workbooks, as the target tests need.
			return new Workbook(WorkbookFormat.Excel2007).Worksheets.Add("Sheet1");
		}

		private static WorksheetCell Cell(Worksheet sheet, string address)
		{
			WorksheetRegion region = sheet.GetRegion(address, CellReferenceMode.A1);
			// Resolves the address in A1 mode whatever the workbook's mode is, and takes the
			// region's top-left cell.
			return sheet.Rows[region.FirstRow].Cells[region.FirstColumn];
		}

		private static BuiltInStyleType? StyleOf(Worksheet sheet, string address)
		{
			WorksheetCell cell = Cell(sheet, address);
			// Reads the format stored for that column on the row. The result is null when the
			// style is not a built-in one.
			WorkbookBuiltInStyle style = cell.Row.GetCellFormatInternal((short)cell.ColumnIndex).Style as WorkbookBuiltInStyle;
			return style != null ? style.Type : (BuiltInStyleType?)null;
		}

		[Fact]
		public void LinksAddedToASheetShowTheirTextAndTheHyperlinkStyle()
		{
			Worksheet sheet = NewSheet();
			Worksheet other = sheet.Workbook.Worksheets.Add("Data");
			NamedReference name = new NamedReference(sheet.Workbook, "Totals", sheet.Workbook);

			// Four constructor forms: a cell with a URL and display text, a region targeting a
			// cell, an address targeting a region with only a tooltip, and an address targeting a
			// named reference.
			WorksheetHyperlink byCell = new WorksheetHyperlink(Cell(sheet, "B2"), "http://example.com/", "Example");
			WorksheetHyperlink byRegion = new WorksheetHyperlink(sheet.GetRegion("D1:E2"), Cell(other, "C5"));
			WorksheetHyperlink byAddress = new WorksheetHyperlink("A7", other.GetRegion("A1:B3"), null, "tip");
			WorksheetHyperlink toName = new WorksheetHyperlink("A9", name);
			Cell(sheet, "A9").Value = 12.0;

			sheet.Hyperlinks.Add(byCell);
			sheet.Hyperlinks.Add(byRegion);
			sheet.Hyperlinks.Add(byAddress);
			sheet.Hyperlinks.Insert(0, toName);

			Assert.Equal("Example", Cell(sheet, "B2").Value);
			// With no display text, an empty cell is filled with the target's sheet-qualified
			// address. A9 already holds a number, so that value is kept.
			Assert.Equal("Data!C5", Cell(sheet, "D1").Value);
			Assert.Equal("Data!A1:B3", Cell(sheet, "A7").Value);
			Assert.Equal(12.0, Cell(sheet, "A9").Value);
			// Insert at 0 places toName ahead of the links that were added before it.
			Assert.Equal(new[] { toName, byCell, byRegion, byAddress }, new[] { sheet.Hyperlinks[0], sheet.Hyperlinks[1], sheet.Hyperlinks[2], sheet.Hyperlinks[3] });
			Assert.Same(sheet, byAddress.Worksheet);
			Assert.Same(Cell(sheet, "A7"), byAddress.SourceCell);
			Assert.Equal(name.ToString(), toName.TargetAddress);
			// Every cell of a region source gets the Hyperlink style, D1 through E2. Neighbouring
			// cells such as C2 stay Normal.
			foreach (string address in new[] { "B2", "D1", "E1", "D2", "E2", "A7", "A9" })
				Assert.Equal(BuiltInStyleType.Hyperlink, StyleOf(sheet, address));
			Assert.Equal(BuiltInStyleType.Normal, StyleOf(sheet, "C2"));
			Assert.Equal("Hyperlink: Example [http://example.com/]", byCell.ToString());
			Assert.Equal("Hyperlink: Data!C5", byRegion.ToString());
		}

		[Fact]
		public void RemoveGivesTheNormalStyleBackAndClearEmptiesTheSheet()
		{
			Worksheet sheet = NewSheet();
			WorksheetHyperlink byAddress = new WorksheetHyperlink("A1:B1", "http://a/");
			WorksheetHyperlink byCell = new WorksheetHyperlink(Cell(sheet, "C3"), "http://c/");
			sheet.Hyperlinks.Add(byAddress);
			sheet.Hyperlinks.Add(byCell);

			// Remove returns true only while the link is in the collection, so a second call gives
			// false.
			Assert.True(sheet.Hyperlinks.Remove(byAddress));
			Assert.False(sheet.Hyperlinks.Remove(byAddress));
			Assert.Equal(BuiltInStyleType.Normal, StyleOf(sheet, "A1"));
			Assert.Equal(BuiltInStyleType.Normal, StyleOf(sheet, "B1"));
			// A detached link loses its worksheet and region but keeps its address text. The text
			// it wrote into the cell also stays.
			Assert.Null(byAddress.Worksheet);
			Assert.Null(byAddress.SourceRegion);
			Assert.Equal("A1:B1", byAddress.SourceAddress);
			Assert.Equal("http://a/", Cell(sheet, "A1").Value);

			sheet.Hyperlinks.Clear();
			Assert.Equal(0, sheet.Hyperlinks.Count);
			Assert.Equal(BuiltInStyleType.Normal, StyleOf(sheet, "C3"));
			// Clear resets the styles, yet a link built from a cell still reports that cell after
			// it leaves the collection.
			Assert.Same(Cell(sheet, "C3"), byCell.SourceCell);
		}

		[Fact]
		public void SourceAndTargetAddressesFollowTheReferenceMode()
		{
			Worksheet sheet = NewSheet();
			Worksheet data = sheet.Workbook.Worksheets.Add("My Data");
			WorksheetHyperlink link = new WorksheetHyperlink(sheet.GetRegion("B2:C3"), Cell(sheet, "D4"));
			WorksheetHyperlink toColumns = new WorksheetHyperlink(Cell(sheet, "F1"), data.GetRegion("A:C"));
			sheet.Hyperlinks.Add(link);
			sheet.Hyperlinks.Add(toColumns);

			Assert.Equal("B2:C3", link.SourceAddress);
			Assert.Equal("Sheet1!D4", link.TargetAddress);
			Assert.Equal("F1", toColumns.SourceAddress);
			// A sheet name with a space is quoted in the target, and a column-only region stays as
			// A:C.
			Assert.Equal("'My Data'!A:C", toColumns.TargetAddress);

			sheet.Workbook.CellReferenceMode = CellReferenceMode.R1C1;
			// Source addresses are formatted in the workbook's current reference mode. Target
			// addresses stay in A1 form.
			Assert.Equal("R2C2:R3C3", link.SourceAddress);
			Assert.Equal("R1C6", toColumns.SourceAddress);
			Assert.Equal("Sheet1!D4", link.TargetAddress);

			// The new address is parsed in R1C1 mode. The link moves, so B2 returns to Normal and
			// A5 takes the Hyperlink style.
			link.SourceAddress = "R5C1";
			Assert.Same(Cell(sheet, "A5"), link.SourceCell);
			Assert.Equal(BuiltInStyleType.Normal, StyleOf(sheet, "B2"));
			Assert.Equal(BuiltInStyleType.Hyperlink, StyleOf(sheet, "A5"));

			link.SourceRegion = sheet.GetRegion("B6", CellReferenceMode.A1);
			Assert.Same(Cell(sheet, "B6"), link.SourceCell);
			Assert.Equal("R6C2", link.SourceAddress);
		}

		[Fact]
		public void SettingTheSourceAddressOfAnAttachedLinkToItsOwnTextKeepsTheSource()
		{
			Worksheet sheet = NewSheet();
			WorksheetHyperlink link = new WorksheetHyperlink(Cell(sheet, "B2"), "http://b/");
			sheet.Hyperlinks.Add(link);

			// Setting an attached link's address to its current text leaves the same cell as the
			// source.
			link.SourceAddress = "B2";

			Assert.Same(Cell(sheet, "B2"), link.SourceCell);
			Assert.Equal("B2", link.SourceAddress);
			Assert.True(sheet.Hyperlinks.Remove(link));
			Assert.Equal(BuiltInStyleType.Normal, StyleOf(sheet, "B2"));

			// a detached link made from a cell keeps the address alone, so another sheet takes it
			WorksheetHyperlink moved = new WorksheetHyperlink(Cell(sheet, "C3"), "http://c/");
			// Setting the address on a detached link keeps only the text, so adding the link to
			// another sheet resolves C3 there.
			moved.SourceAddress = "C3";
			Worksheet other = sheet.Workbook.Worksheets.Add("Other");
			other.Hyperlinks.Add(moved);
			Assert.Same(Cell(other, "C3"), moved.SourceCell);
		}

		[Fact]
		public void LengthLimitsApplyToEveryConstructorAndSetter()
		{
			Worksheet sheet = NewSheet();
			// The limits are 2084 characters for display text and 256 for tooltips and string
			// targets. Each value here is one over.
			string longText = new string('x', 2085);
			string longTip = new string('x', 257);

			Assert.Throws<ArgumentException>(() => new WorksheetHyperlink("A1", "http://a/", longText));
			Assert.Throws<ArgumentException>(() => new WorksheetHyperlink("A1", new string('x', 257)));
			Assert.Throws<ArgumentException>(() => new WorksheetHyperlink("A1", "http://a/", null, longTip));
			Assert.Throws<ArgumentException>(() => new WorksheetHyperlink(Cell(sheet, "A1"), "http://a/", longText));
			Assert.Throws<ArgumentException>(() => new WorksheetHyperlink(Cell(sheet, "A1"), "http://a/", null, longTip));
			Assert.Throws<ArgumentException>(() => new WorksheetHyperlink(sheet.GetRegion("A1:B2"), "http://a/", longText));
			Assert.Throws<ArgumentException>(() => new WorksheetHyperlink(sheet.GetRegion("A1:B2"), "http://a/", null, longTip));

			// Values exactly at the limits are accepted, and the setters apply the same limits
			// afterwards.
			WorksheetHyperlink link = new WorksheetHyperlink("A1", "http://a/", new string('x', 2084), new string('x', 256));
			Assert.Throws<ArgumentException>(() => link.DisplayText = longText);
			Assert.Throws<ArgumentException>(() => link.ToolTip = longTip);
			Assert.Throws<ArgumentException>(() => link.Target = new string('x', 257));
		}

		[Fact]
		public void TargetsMustBeTextCellsRegionsOrNamesOfTheSameWorkbook()
		{
			Worksheet sheet = NewSheet();
			Worksheet elsewhere = NewSheet();

			// Targets may be strings, cells, regions or named references of the same workbook.
			// Other types, such as an int or a DateTime, throw ArgumentException.
			Assert.Throws<ArgumentException>(() => new WorksheetHyperlink("A1", 5));
			Assert.Throws<ArgumentException>(() => new WorksheetHyperlink(Cell(sheet, "A1"), Cell(elsewhere, "A1")));
			Assert.Throws<ArgumentException>(() => new WorksheetHyperlink(Cell(sheet, "A1"), elsewhere.GetRegion("A1:B2")));
			Assert.Throws<ArgumentException>(() => new WorksheetHyperlink(Cell(sheet, "A1"), new NamedReference(elsewhere.Workbook, "N", elsewhere.Workbook)));

			WorksheetHyperlink link = new WorksheetHyperlink(Cell(sheet, "A1"), "http://a/");
			Assert.Throws<ArgumentException>(() => link.Target = DateTime.Now);
			// A null source address is reported as ArgumentNullException, not as a plain
			// ArgumentException.
			Assert.Throws<ArgumentNullException>(() => new WorksheetHyperlink((string)null, "http://a/"));
		}

		[Fact]
		public void TheCollectionRejectsOwnedLinksForeignSourcesAndBadAddresses()
		{
			Worksheet sheet = NewSheet();
			Worksheet other = sheet.Workbook.Worksheets.Add("Other");

			WorksheetHyperlink owned = new WorksheetHyperlink("A1", "http://a/");
			sheet.Hyperlinks.Add(owned);
			// A link already owned by one sheet cannot be added to another, and a link whose
			// source lies on another sheet cannot be added either.
			Assert.Throws<ArgumentException>(() => other.Hyperlinks.Add(owned));
			Assert.Throws<ArgumentException>(() => sheet.Hyperlinks.Add(new WorksheetHyperlink(Cell(other, "A1"), "http://a/")));
			Assert.Throws<ArgumentException>(() => sheet.Hyperlinks.Add(new WorksheetHyperlink(other.GetRegion("A1:B2"), "http://a/")));
			Assert.Throws<ArgumentNullException>(() => sheet.Hyperlinks.Add(null));
			// The collection holds one link here, so index 3 is out of range for Insert and index
			// 1 is out of range for RemoveAt.
			Assert.Throws<ArgumentOutOfRangeException>(() => sheet.Hyperlinks.Insert(3, new WorksheetHyperlink("A2", "http://a/")));
			Assert.Throws<ArgumentOutOfRangeException>(() => sheet.Hyperlinks.RemoveAt(1));

			// "A1:" is only checked when the link is added. The failed Add leaves the count,
			// membership and the link's worksheet unchanged.
			WorksheetHyperlink bad = new WorksheetHyperlink("A1:", "http://a/");
			Assert.Throws<ArgumentException>(() => sheet.Hyperlinks.Add(bad));
			Assert.Equal(1, sheet.Hyperlinks.Count);
			Assert.False(sheet.Hyperlinks.Contains(bad));
			Assert.Null(bad.Worksheet);

			WorksheetHyperlink link = new WorksheetHyperlink(Cell(sheet, "C1"), "http://c/");
			sheet.Hyperlinks.Add(link);
			// An attached link's source cell cannot be moved to another sheet.
			Assert.Throws<ArgumentException>(() => link.SourceCell = Cell(other, "A1"));
		}

		[Fact]
		public void SealedLinksCannotBeChanged()
		{
			Worksheet sheet = NewSheet();
			// The trailing true seals the link. A sealed link built from a cell already has its
			// worksheet without being added to the collection.
			WorksheetHyperlink sealedLink = new WorksheetHyperlink(Cell(sheet, "A1"), "http://a/", "A", true);

			Assert.True(sealedLink.IsSealed);
			Assert.Same(sheet, sealedLink.Worksheet);
			// Every setter of a sealed link throws InvalidOperationException.
			Assert.Throws<InvalidOperationException>(() => sealedLink.DisplayText = "B");
			Assert.Throws<InvalidOperationException>(() => sealedLink.Target = "http://b/");
			Assert.Throws<InvalidOperationException>(() => sealedLink.ToolTip = "t");
			Assert.Throws<InvalidOperationException>(() => sealedLink.SourceAddress = "B1");
			Assert.Throws<InvalidOperationException>(() => sealedLink.SourceCell = Cell(sheet, "B1"));
			Assert.Throws<InvalidOperationException>(() => sealedLink.SourceRegion = sheet.GetRegion("B1:B2"));
		}

		[Fact]
		public void DisplayTextReplacesTextButNotOtherValues()
		{
			Worksheet sheet = NewSheet();
			Cell(sheet, "A1").Value = "old";
			Cell(sheet, "A2").Value = "old";
			Cell(sheet, "A3").Value = 3.0;

			sheet.Hyperlinks.Add(new WorksheetHyperlink("A1", "http://a/", "new"));
			sheet.Hyperlinks.Add(new WorksheetHyperlink("A2", "http://a/"));
			sheet.Hyperlinks.Add(new WorksheetHyperlink("A3", "http://a/", "new"));

			Assert.Equal("new", Cell(sheet, "A1").Value);
			// Without display text, an existing string is left alone. With display text, only
			// string values are replaced and the number 3.0 stays.
			Assert.Equal("old", Cell(sheet, "A2").Value);
			Assert.Equal(3.0, Cell(sheet, "A3").Value);
		}
	}
}
