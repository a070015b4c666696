/*
 * Tests the row collection of a worksheet. It covers rows made on first access, the index limits
 * of each file format, and how Insert and Remove shift rows, cell values, formats and hyperlinks.
 * It also covers the helpers that add up row heights in twips. Each test starts from a new Excel
 * 2007 format sheet made by NewSheet, and Value reads column A of a row.
 */
using System;
using System.Linq;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.FormulaUtilities.CalcEngine;
using Xunit;

namespace Documents.Excel.Tests
{
	public class RowTests
	{
		private static Worksheet NewSheet()
		{
			return new Workbook(WorkbookFormat.Excel2007).Worksheets.Add("Sheet1");
		}

		private static object Value(Worksheet sheet, int row)
		{
			return sheet.Rows[row].Cells[0].Value;
		}

		[Fact]
		public void RowsAreMadeOnDemandAndEnumeratedInIndexOrder()
		{
			Worksheet sheet = NewSheet();
			// GetIfCreated looks up a row without creating it. The indexer creates the row and
			// returns the same object on later calls, and enumeration yields only created rows,
			// sorted by index.
			Assert.Null(sheet.Rows.GetIfCreated(40));

			WorksheetRow row40 = sheet.Rows[40];
			sheet.Rows[7].Cells[2].Value = "x";
			sheet.Rows[2].Hidden = true;

			Assert.Same(row40, sheet.Rows[40]);
			Assert.Same(row40, sheet.Rows.GetIfCreated(40));
			Assert.Equal(new[] { 2, 7, 40 }, sheet.Rows.Select(r => r.Index).ToArray());
			Assert.Equal("x", sheet.Rows[7].Cells[2].Value);
		}

		[Fact]
		public void RowIndexerChecksBounds()
		{
			Worksheet sheet = NewSheet();
			// A negative index and an index past the last row throw different exceptions. The last
			// row index is 1048575 in the 2007 format and 65535 in the 97-2003 format.
			Assert.Throws<IndexOutOfRangeException>(() => sheet.Rows[-1]);
			Assert.Throws<InvalidOperationException>(() => sheet.Rows[1048576]);
			Assert.Equal(1048575, sheet.Rows[1048575].Index);

			Worksheet old = new Workbook(WorkbookFormat.Excel97To2003).Worksheets.Add("Old");
			Assert.Throws<InvalidOperationException>(() => old.Rows[65536]);
		}

		[Fact]
		public void InsertMovesRowsAndValuesDownAndRemoveBringsThemBack()
		{
			Worksheet sheet = NewSheet();
			for (int i = 2; i <= 5; i++)
				sheet.Rows[i].Cells[0].Value = "r" + i;
			WorksheetRow row3 = sheet.Rows[3];

			// Inserting two rows at index 3 moves rows 3 and above down by two: r3 goes from 3 to
			// 5, r5 from 5 to 7, and the row object moves with its index.
			sheet.Rows.Insert(3, 2);

			Assert.Equal("r2", Value(sheet, 2));
			Assert.Null(Value(sheet, 3));
			Assert.Null(Value(sheet, 4));
			Assert.Equal("r3", Value(sheet, 5));
			Assert.Equal("r5", Value(sheet, 7));
			Assert.Equal(5, row3.Index);
			Assert.Same(row3, sheet.Rows[5]);

			// Removing the same two rows shifts everything back. Index 6 now holds what was at 8,
			// which was empty, so the last value is null.
			sheet.Rows.Remove(3, 2);

			Assert.Equal(new object[] { "r2", "r3", "r4", "r5", null }, Enumerable.Range(2, 5).Select(i => Value(sheet, i)).ToArray());
			Assert.Equal(3, row3.Index);
		}

		[Fact]
		public void RemovedRowsLeaveTheCollection()
		{
			Worksheet sheet = NewSheet();
			WorksheetRow row4 = sheet.Rows[4];
			sheet.Rows[9].Cells[0].Value = 9.0;
			CellCalcReference movedUp = sheet.Rows[5].GetCellCalcReference(0);

			// Removing row 4 puts a new row object at 4, moves row 9's value to 8 and marks the
			// moved cell's calc reference dirty. Index 9 is left uncreated because no created row
			// below it moved up.
			sheet.Rows.Remove(4);

			Assert.NotSame(row4, sheet.Rows[4]);
			Assert.True(movedUp.IsDirty);
			Assert.Equal(9.0, Value(sheet, 8));
			Assert.Null(sheet.Rows.GetIfCreated(9));
		}

		[Fact]
		public void InsertedRowsCopyTheRowAboveAndItsCellFormats()
		{
			Worksheet sheet = NewSheet();
			sheet.Rows[2].Height = 500;
			sheet.Rows[2].Hidden = true;
			sheet.Hyperlinks.Add(new WorksheetHyperlink("B3", "http://b/"));

			// The new row copies height and hidden state from the row above, and also its cell
			// formats. Column B gets the Hyperlink style that the hyperlink gave B3, but not its
			// value, and column A keeps the Normal style. Row 0 was never set, so its Height reads
			// -1.
			sheet.Rows.Insert(3);

			Assert.Equal(500, sheet.Rows[3].Height);
			Assert.True(sheet.Rows[3].Hidden);
			Assert.Equal(-1, sheet.Rows[0].Height);
			Assert.Null(sheet.Rows[3].Cells[1].Value);
			Assert.Same(sheet.Workbook.Styles.GetBuiltInStyle(BuiltInStyleType.Hyperlink), sheet.Rows[3].GetCellFormatInternal(1).Style);
			Assert.Same(sheet.Workbook.Styles.NormalStyle, sheet.Rows[3].GetCellFormatInternal(0).Style);
		}

		[Fact]
		public void HyperlinksMoveWithTheirRows()
		{
			Worksheet sheet = NewSheet();
			WorksheetHyperlink single = new WorksheetHyperlink("B5", "http://b/");
			WorksheetHyperlink spanning = new WorksheetHyperlink(sheet.GetRegion("D2:D6"), "http://d/");
			WorksheetHyperlink doomed = new WorksheetHyperlink("F9", "http://f/");
			sheet.Hyperlinks.Add(single);
			sheet.Hyperlinks.Add(spanning);
			sheet.Hyperlinks.Add(doomed);

			// Indexes 3 and above shift by two: B5 (index 4) becomes B7, and F9 becomes F11. D2:D6
			// spans indexes 1 to 5, so the insertion falls inside it and it grows to D2:D8.
			sheet.Rows.Insert(3, 2);

			Assert.Equal("B7", single.SourceAddress);
			Assert.Equal("http://b/", sheet.Rows[6].Cells[1].Value);
			Assert.Equal("D2:D8", spanning.SourceAddress);
			Assert.Equal("F11", doomed.SourceAddress);

			// Removing indexes 9 to 11 deletes F11 together with its hyperlink, which leaves the
			// collection and is detached from the sheet.
			sheet.Rows.Remove(9, 3);

			Assert.Equal(new[] { single, spanning }, sheet.Hyperlinks.ToArray());
			Assert.Null(doomed.Worksheet);
			Assert.Equal("B7", single.SourceAddress);

			// Removing indexes 0 to 5 moves B7 to B1. Of D2:D8 only D7:D8 survives, and it becomes
			// D1:D2.
			sheet.Rows.Remove(0, 6);

			Assert.Equal("B1", single.SourceAddress);
			Assert.Equal("D1:D2", spanning.SourceAddress);
		}

		[Fact]
		public void InsertAndRemoveCheckTheirArguments()
		{
			Worksheet sheet = NewSheet();
			Assert.Throws<IndexOutOfRangeException>(() => sheet.Rows.Insert(-1));
			Assert.Throws<ArgumentOutOfRangeException>(() => sheet.Rows.Insert(0, 0));
			// Any insert or remove that would reach past the last row throws, and a count of zero
			// is out of range.
			Assert.Throws<InvalidOperationException>(() => sheet.Rows.Insert(1048575, 2));
			Assert.Throws<IndexOutOfRangeException>(() => sheet.Rows.Remove(-1));
			Assert.Throws<ArgumentOutOfRangeException>(() => sheet.Rows.Remove(3, 0));
			Assert.Throws<InvalidOperationException>(() => sheet.Rows.Remove(1048570, 7));

			// Once its sheet has left the workbook, the row collection refuses Insert and Remove.
			sheet.Workbook.Worksheets.Remove(sheet);
			Assert.Throws<InvalidOperationException>(() => sheet.Rows.Insert(0));
			Assert.Throws<InvalidOperationException>(() => sheet.Rows.Remove(0));
		}

		[Fact]
		public void InsertThatWouldPushDataOffTheSheetChangesNothing()
		{
			Worksheet sheet = NewSheet();
			sheet.Rows[1048575].Cells[3].Value = "last";
			sheet.Rows[0].Cells[0].Value = "first";

			// Inserting at row 0 would push the value in the last row off the sheet, so the insert
			// throws and nothing moves.
			Assert.Throws<InvalidOperationException>(() => sheet.Rows.Insert(0));

			Assert.Equal("first", Value(sheet, 0));
			Assert.Equal("last", sheet.Rows[1048575].Cells[3].Value);
		}

		[Fact]
		public void DistancesToRowTopsCountHiddenAndDefaultHeightRows()
		{
			Worksheet sheet = NewSheet();
			sheet.DefaultRowHeight = 300;
			sheet.Rows[1].Height = 600;
			sheet.Rows[2].Hidden = true;
			WorksheetRow row3 = sheet.Rows[3];	// created, default height

			long toTop2, toTop5, toTop40;
			// Row 0 is 300 and row 1 is 600, which gives 900 to row 2. Hidden row 2 adds 0, and
			// rows 3 and 4 add 300 each.
			sheet.Rows.GetDistanceToTopOfRows(2, 5, out toTop2, out toTop5);
			Assert.Equal(900, toTop2);
			Assert.Equal(300 + 600 + 0 + 300 + 300, toTop5);

			// Forty default rows give 12000. Row 1 adds 300 more and hidden row 2 takes 300 away.
			sheet.Rows.GetDistanceToTopOfRows(0, 40, out _, out toTop40);
			Assert.Equal(40 * 300 + 300 - 300, toTop40);

			// Counting row 2 as visible gives 300 + 600 + 300 + 300 + 300 = 1800.
			sheet.Rows.GetDistanceToTopOfRows(0, 5, out _, out toTop5, treatAllAsVisible: true);
			Assert.Equal(1800, toTop5);

			sheet.DefaultRowHidden = true;
			// Only rows never created become hidden, so rows 0 and 4 count 0, row 2 stays hidden,
			// and rows 1 and 3 give 600 + 300.
			sheet.Rows.GetDistanceToTopOfRows(0, 5, out _, out toTop5);
			Assert.Equal(600 + 300, toTop5);
		}

		[Fact]
		public void RowAtADistanceInsideADefaultHeightRowIsThatRow()
		{
			Worksheet sheet = NewSheet();
			sheet.DefaultRowHeight = 300;
			sheet.Rows[1].Height = 600;
			sheet.Rows[2].Hidden = true;
			WorksheetRow row3 = sheet.Rows[3];	// created, default height: rows 0..3 cover 0-300, 300-900, -, 900-1200

			long top = 950, bottom = 1250;
			int topRow, bottomRow;
			// 950 lies 50 twips into row 3 (900-1200). 1250 lies 50 twips into row 4, which starts
			// at 1200, and it counts at default height although it was never created. Both offsets
			// come back in the ref arguments.
			sheet.Rows.GetIndexesOfRows(ref top, ref bottom, out topRow, out bottomRow);

			Assert.Equal(3, topRow);
			Assert.Equal(50, top);
			Assert.Equal(4, bottomRow);
			Assert.Equal(50, bottom);
		}
	}
}
