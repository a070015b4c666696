/*
 * Checks how a worksheet turns address text into a zero-based rectangular region, in A1 and R1C1
 * notation and within the row and column limits of the workbook format. It also checks which
 * malformed or unanchored addresses are refused with ArgumentException. Each test builds a fresh
 * sheet through NewSheet and compares regions through Bounds.
 */
using System;
using Infragistics.Documents.Excel;
using Xunit;

namespace Documents.Excel.Tests
{
	public class AddressTests
	{
		private static Worksheet NewSheet(WorkbookFormat format = WorkbookFormat.Excel2007, string name = "Sheet1")
		{
			return new Workbook(format).Worksheets.Add(name);
		}

		/// <summary>
		/// Flattens a region into first row, first column, last row and last column, all
		/// zero-based, so one array comparison checks all four; B3 gives 2, 1, 2, 1.
		/// </summary>
		private static int[] Bounds(WorksheetRegion region)
		{
			return new[] { region.FirstRow, region.FirstColumn, region.LastRow, region.LastColumn };
		}

		[Fact]
		public void GetRegionReadsA1CellsRangesColumnsAndRows()
		{
			Worksheet sheet = NewSheet();

			Assert.Equal(new[] { 2, 1, 2, 1 }, Bounds(sheet.GetRegion("B3")));
			Assert.Equal(new[] { 0, 0, 3, 2 }, Bounds(sheet.GetRegion("A1:C4")));
			Assert.Equal(new[] { 0, 0, 3, 2 }, Bounds(sheet.GetRegion("C4:A1")));
			// A column range spans every row, so the last row is 1048575, the final zero-based row
			// of the default format.
			Assert.Equal(new[] { 0, 0, 1048575, 2 }, Bounds(sheet.GetRegion("A:C")));
			Assert.Equal(new[] { 1, 0, 4, 16383 }, Bounds(sheet.GetRegion("2:5")));
			// Letters are read without regard to case, and dollar signs are allowed; AB is column
			// 27, since A to Z take 0 to 25 and AA is 26.
			Assert.Equal(new[] { 2, 27, 2, 27 }, Bounds(sheet.GetRegion("$ab$3")));
			Assert.Same(sheet, sheet.GetRegion("B3").Worksheet);
		}

		[Fact]
		public void GetRegionReadsR1C1AbsoluteAndRelativeAddresses()
		{
			Worksheet sheet = NewSheet();
			WorksheetCell b2 = sheet.Rows[1].Cells[1];

			Assert.Equal(new[] { 2, 1, 2, 1 }, Bounds(sheet.GetRegion("R3C2", CellReferenceMode.R1C1)));
			Assert.Equal(new[] { 0, 0, 3, 2 }, Bounds(sheet.GetRegion("R4C3:R1C1", CellReferenceMode.R1C1)));
			Assert.Equal(new[] { 0, 0, 1048575, 2 }, Bounds(sheet.GetRegion("C1:C3", CellReferenceMode.R1C1)));
			Assert.Equal(new[] { 1, 0, 4, 16383 }, Bounds(sheet.GetRegion("R2:R5", CellReferenceMode.R1C1)));
			// Brackets are offsets from the origin B2, at row 1 and column 1: one row down and one
			// column left gives row 2, column 0.
			Assert.Equal(new[] { 2, 0, 2, 0 }, Bounds(sheet.GetRegion("R[1]C[-1]", CellReferenceMode.R1C1, b2)));
			Assert.Equal(new[] { 1, 1, 1, 1 }, Bounds(sheet.GetRegion("RC", CellReferenceMode.R1C1, b2)));
			Assert.Equal(new[] { 0, 1, 3, 3 }, Bounds(sheet.GetRegion("R[-1]C:R[2]C[2]", CellReferenceMode.R1C1, b2)));
			Assert.Equal(new[] { 0, 2, 1048575, 2 }, Bounds(sheet.GetRegion("C[1]", CellReferenceMode.R1C1, b2)));
			// an offset past the first row wraps around to the last rows
			Assert.Equal(new[] { 1048575, 1, 1048575, 1 }, Bounds(sheet.GetRegion("R[-2]C", CellReferenceMode.R1C1, b2)));
		}

		[Fact]
		public void TheWorkbookReferenceModeChoosesTheParser()
		{
			Worksheet sheet = NewSheet();
			// GetRegion without a mode argument follows this workbook setting, so A1 text now
			// fails.
			sheet.Workbook.CellReferenceMode = CellReferenceMode.R1C1;

			Assert.Equal(new[] { 2, 1, 2, 1 }, Bounds(sheet.GetRegion("R3C2")));
			Assert.Throws<ArgumentException>(() => sheet.GetRegion("B3"));
		}

		[Fact]
		public void TheFormatLimitsTheAddresses()
		{
			Worksheet old = NewSheet(WorkbookFormat.Excel97To2003);
			// The older format allows 65536 rows and 256 columns, so IV65536 is its last cell,
			// zero-based 65535 and 255.
			Assert.Equal(new[] { 65535, 255, 65535, 255 }, Bounds(old.GetRegion("IV65536")));
			Assert.Throws<ArgumentException>(() => old.GetRegion("IW1"));
			Assert.Throws<ArgumentException>(() => old.GetRegion("A65537"));
			Assert.Equal(new[] { 0, 0, 65535, 0 }, Bounds(old.GetRegion("A:A")));

			Worksheet sheet = NewSheet();
			Assert.Equal(new[] { 1048575, 16383, 1048575, 16383 }, Bounds(sheet.GetRegion("XFD1048576")));
			Assert.Throws<ArgumentException>(() => sheet.GetRegion("XFE1"));
		}

		/// <summary>
		/// Covers empty text, a column or a row part alone, a row of 0, a colon with no second
		/// cell, a four-letter column, two cells split by a space, and R1C1 text.
		/// </summary>
		[Theory]
		[InlineData("")]
		[InlineData("B")]
		[InlineData("3B")]
		[InlineData("A0")]
		[InlineData("A1:")]
		[InlineData("A1:B")]
		[InlineData("ABCD1")]
		[InlineData("A1 B2")]
		[InlineData("R1C1")]
		public void AnA1AddressThatDoesNotParseIsRejected(string address)
		{
			Worksheet sheet = NewSheet();
			Assert.Throws<ArgumentException>(() => sheet.GetRegion(address));
		}

		[Theory]
		[InlineData("R0C1")]
		[InlineData("R1C0")]
		[InlineData("R[1C1")]
		[InlineData("B3")]
		[InlineData("R1C1:")]
		public void AnR1C1AddressThatDoesNotParseIsRejected(string address)
		{
			Worksheet sheet = NewSheet();
			Assert.Throws<ArgumentException>(() => sheet.GetRegion(address, CellReferenceMode.R1C1, sheet.Rows[0].Cells[0]));
		}

		[Fact]
		public void RelativeR1C1NeedsAnOriginCellOnTheSheet()
		{
			Worksheet sheet = NewSheet();
			// A relative offset has nothing to count from without an origin, and an origin on
			// another worksheet is refused even with zero offsets.
			Assert.Throws<ArgumentException>(() => sheet.GetRegion("R[1]C", CellReferenceMode.R1C1));
			Assert.Throws<ArgumentException>(() => sheet.GetRegion("RC", CellReferenceMode.R1C1, NewSheet().Rows[0].Cells[0]));
			Assert.Throws<ArgumentNullException>(() => sheet.GetRegion(null));
		}
	}
}
