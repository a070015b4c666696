/*
 * Tests how text is measured for row heights and auto-fit widths: the sheet's measured default row
 * height, auto-fit widths of single-line and wrapped text, and the height that underline styles
 * add. Most tests measure through a WinFormsTextMetricsProvider in a using block, some through a
 * CellSizeMeasurementContext built on it. Format builds cell format data with a given font height,
 * wrapping and underline.
 */
using System.Drawing;
using Infragistics.Documents.Excel;
using Xunit;

namespace Documents.Excel.Tests
{
	// Sizes depend on the fonts of the machine, so they are compared with each other, not with fixed values.
	public class TextMeasureTests
	{
		private readonly Workbook workbook = new Workbook();

		/// <summary>
		/// Font height is in twentieths of a point, so 220 is 11 points.
		/// </summary>
		private WorksheetCellFormatData Format(int fontHeight, bool wrap = false, FontUnderlineStyle underline = FontUnderlineStyle.None)
		{
			var format = new WorksheetCellFormatData(this.workbook);
			format.Font.Height = fontHeight;
			format.Font.UnderlineStyle = underline;
			format.WrapText = wrap ? ExcelDefaultableBoolean.True : ExcelDefaultableBoolean.False;
			return format;
		}

		// The row height measured from the default font grows with the font.
		[Fact]
		public void DefaultRowHeightGrowsWithTheFont()
		{
			Worksheet worksheet = this.workbook.Worksheets.Add("Sheet1");
			int height11 = worksheet.MeasuredRowHeight;
			Assert.True(height11 > 0);

			this.workbook.CellFormats.DefaultElement.Font.Height = 20 * 20;
			// MeasuredRowHeight keeps its earlier value after the default font changes, until
			// DirtyMeasuredRowHeight makes it measure again.
			Assert.Equal(height11, worksheet.MeasuredRowHeight);

			worksheet.DirtyMeasuredRowHeight();
			Assert.True(worksheet.MeasuredRowHeight > height11);
		}

		[Fact]
		public void AutoFitWidthGrowsWithTheText()
		{
			using (var provider = new WinFormsTextMetricsProvider(this.workbook))
			{
				var context = new CellSizeMeasurementContext(this.workbook, provider);
				WorksheetCellFormatData format = this.Format(220);

				double shortWidth = context.GetAutoFitWidth(format, "abc", 300, 64);
				double longWidth = context.GetAutoFitWidth(format, "abcabcabcabc", 300, 64);
				Assert.True(shortWidth > 0);
				Assert.True(longWidth > shortWidth);

				// a cell that does not wrap shows its lines on one line, with 8 pixels for each line break
				double brokenWidth = context.GetAutoFitWidth(format, "abc\r\nabc", 300, 64);
				Assert.Equal(context.GetAutoFitWidth(format, "abcabc", 300, 64) + 8, brokenWidth);
			}
		}

		[Fact]
		public void WrappedTextFitsTheRowHeight()
		{
			using (var provider = new WinFormsTextMetricsProvider(this.workbook))
			{
				var context = new CellSizeMeasurementContext(this.workbook, provider);
				WorksheetCellFormatData format = this.Format(220, wrap: true);
				string text = "one two three four five six seven eight nine ten eleven twelve";

				int lineHeight = provider.MeasureText(format, "0").Height;
				// The height of three lines, converted from pixels to twips, is the row height the
				// wrapped text must fit.
				int rowHeightInTwips = (int)Workbook.ConvertPixelsToTwips(this.workbook, lineHeight * 3, true);
				// GetAutoFitWidth then picks a width at which the text wraps into no more lines
				// than that row holds.
				double width = context.GetAutoFitWidth(format, text, rowHeightInTwips, 20);

				Size wrapped = provider.MeasureText(format, text, new Size((int)width, int.MaxValue));
				Assert.True(wrapped.Height <= lineHeight * 3, wrapped.Height + " > " + (lineHeight * 3));
				// That width is narrower than the text on a single line, which shows the text
				// wrapped.
				Assert.True(width < provider.MeasureText(format, text).Width);

				int twoLines = context.GetHeightInTwips(format, text, (int)width);
				int oneLine = context.GetHeightInTwips(format, "one", (int)width);
				// At that width the long text needs more height than a single word.
				Assert.True(twoLines > oneLine);
			}
		}

		[Fact]
		public void EmptyTextHasNoWidthAndTheHeightOfALine()
		{
			using (var provider = new WinFormsTextMetricsProvider(this.workbook))
			{
				WorksheetCellFormatData format = this.Format(220);
				Size empty = provider.MeasureText(format, string.Empty);

				// Empty text measures zero wide but one line high, the same height as a single
				// character.
				Assert.Equal(0, empty.Width);
				Assert.Equal(provider.MeasureText(format, "0").Height, empty.Height);
			}
		}

		[Fact]
		public void OnlyAccountingUnderlinesAddHeight()
		{
			using (var provider = new WinFormsTextMetricsProvider(this.workbook))
			{
				int plain = provider.MeasureText(this.Format(220), "Text").Height;

				// Single and double accounting underlines add height, while a plain single
				// underline does not.
				Assert.True(provider.MeasureText(this.Format(220, underline: FontUnderlineStyle.SingleAccounting), "Text").Height > plain);
				Assert.True(provider.GetDefaultRowHeight(this.Format(220, underline: FontUnderlineStyle.DoubleAccounting)) > provider.GetDefaultRowHeight(this.Format(220)));
				Assert.Equal(plain, provider.MeasureText(this.Format(220, underline: FontUnderlineStyle.Single), "Text").Height);
			}
		}
	}
}
