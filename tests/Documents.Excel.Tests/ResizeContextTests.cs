using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Infragistics.Documents.Excel;
using Xunit;

namespace Documents.Excel.Tests
{
	public class ResizeContextTests
	{
		private static string Ranges(IEnumerable<IndexRange> ranges)
		{
			return string.Join(" ", ranges.Select(r => r.FirstIndex + "-" + r.LastIndex));
		}

		private static Worksheet SheetWithHiddenRows(params int[] hiddenRows)
		{
			Worksheet worksheet = new Workbook().Worksheets.Add("Sheet1");
			foreach (int index in hiddenRows)
				worksheet.Rows[index].Hidden = true;

			return worksheet;
		}

		// Showing rows 0..10 of a sheet whose rows 2-4 and 7 are hidden changes two ranges; while the change is made
		// the context still gives the extents from before it.
		[Fact]
		public void ShowingRowsGivesChangedRangesAndOriginalExtents()
		{
			Worksheet worksheet = SheetWithHiddenRows(2, 3, 4, 7);

			List<IndexRange> ranges = WorksheetElementResizeContext.GetChangeRangesForMultiRowsVisibilityChange(worksheet, 0, 10, false, false);
			Assert.Equal("2-4 7-7", Ranges(ranges));

			WorksheetElementResizeContext context = WorksheetElementResizeContext.CreateForMultiRowsVisibilityChange(worksheet, 0, 10, false, false, ranges);
			foreach (int index in new[] { 2, 3, 4, 7 })
				worksheet.Rows[index].Hidden = false;

			Assert.True(context.GetOriginalHiddenState(3));
			Assert.False(context.GetOriginalHiddenState(5));
			Assert.Equal(0, context.GetOriginalNativeExtent(3));
			Assert.Equal(300, context.GetOriginalNativeExtent(3, true));
			Assert.Equal(7 * 300, context.GetOriginalNativeExtent(0, 10));
			Assert.Equal(11 * 300, context.GetCurrentNativeExtent(0, 10));
			context.Close();
		}

		[Fact]
		public void HidingRowsChangesOnlyTheVisibleOnes()
		{
			Worksheet worksheet = SheetWithHiddenRows(2, 3, 4, 7);

			Assert.Equal("0-1 5-6 8-10", Ranges(WorksheetElementResizeContext.GetChangeRangesForMultiRowsVisibilityChange(worksheet, 0, 10, true, false)));
			Assert.Equal("", Ranges(WorksheetElementResizeContext.GetChangeRangesForMultiRowsVisibilityChange(worksheet, 2, 4, true, false)));
		}

		[Fact]
		public void HidingColumnsChangesTheirBlocks()
		{
			Worksheet worksheet = new Workbook().Worksheets.Add("Sheet1");
			worksheet.Columns[1].Hidden = true;
			worksheet.Columns[2].Hidden = true;

			Assert.Equal("0-0 3-5", Ranges(WorksheetElementResizeContext.GetChangeRangesForMultiColumnsVisibilityChange(worksheet, 0, 5, true)));
			Assert.Equal("1-2", Ranges(WorksheetElementResizeContext.GetChangeRangesForMultiColumnsVisibilityChange(worksheet, 0, 5, false)));
		}

		// Resizing one row changes the original extent only of ranges holding it.
		[Fact]
		public void ResizingOneRowKeepsTheExtentOfOtherRanges()
		{
			Worksheet worksheet = new Workbook().Worksheets.Add("Sheet1");
			WorksheetRow row = worksheet.Rows[5];

			WorksheetElementResizeContext context = WorksheetElementResizeContext.Create(row);
			row.Height = 600;

			Assert.Equal(300, context.GetOriginalNativeExtent(5));
			Assert.Equal(11 * 300, context.GetOriginalNativeExtent(0, 10));
			Assert.Equal(11 * 300, context.GetOriginalNativeExtent(10, 20));
			Assert.Equal("5-5", Ranges(context.ChangedRanges));
			context.Close();
		}

		private static WorksheetImage PictureNotMovingWithCells(Worksheet worksheet, Rectangle bounds)
		{
			var image = new WorksheetImage(new Bitmap(10, 10)) { PositioningMode = ShapePositioningMode.DontMoveOrSizeWithCells };
			worksheet.Shapes.Add(image);
			image.SetBoundsInTwips(worksheet, bounds);
			Assert.Equal(bounds, image.GetBoundsInTwips());
			return image;
		}

		// A picture that does not move or size with cells stays where it is when rows above it are resized or hidden, one
		// at a time or all rows with no settings of their own at once.
		[Fact]
		public void PictureStaysWhenRowsAboveChange()
		{
			Worksheet worksheet = new Workbook().Worksheets.Add("Sheet1");
			foreach (int index in new[] { 0, 1, 4, 5, 6, 7, 8, 9 })
				worksheet.Rows[index].Height = 300;
			WorksheetImage image = PictureNotMovingWithCells(worksheet, new Rectangle(1000, 1500, 900, 500));

			worksheet.DefaultRowHidden = true;
			worksheet.Rows[1].Height = 900;
			worksheet.Rows[4].Hidden = true;

			Assert.Equal(new Rectangle(1000, 1500, 900, 500), image.GetBoundsInTwips());
		}

		// The same when columns to its left are widened or hidden, whose widths in twips are not whole numbers.
		[Fact]
		public void PictureStaysWhenColumnsToItsLeftChange()
		{
			Worksheet worksheet = new Workbook().Worksheets.Add("Sheet1");
			WorksheetImage image = PictureNotMovingWithCells(worksheet, new Rectangle(5000, 700, 900, 500));

			worksheet.Columns[0].Width = 4000;
			worksheet.Columns[1].Hidden = true;

			Assert.Equal(new Rectangle(5000, 700, 900, 500), image.GetBoundsInTwips());
		}
	}
}
