/*
 * Saves workbooks built in memory and checks the resulting Open XML package, either by opening its
 * parts with System.IO.Packaging and querying them with XPath, or by loading the saved bytes back
 * into a Workbook. Save hands back a stream rewound to the start, and Part parses one part as XML.
 * Value reads one attribute or element text under fixed namespace prefixes, and SharedString
 * follows a cell's shared-string index into the shared-strings part. The builder of the fully set
 * workbook is internal and static, so it can be called from outside this class; the other tests
 * each build their own small workbook.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml;
using Infragistics.Documents.Excel;
using Xunit;

namespace Documents.Excel.Tests
{
	public class XlsxSaveTests
	{
		/// <summary>
		/// Namespace of SpreadsheetML elements; Value binds it to the x prefix, so each XPath here
		/// names workbook and sheet elements as x:name.
		/// </summary>
		private const string Main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";

		// A workbook holding every kind of value and setting a save writes, built through the public members (the selection
		// has none).
		internal static Workbook CreateWorkbookWithSavedSettings()
		{
			Workbook workbook = new Workbook(WorkbookFormat.Excel2007);
			Worksheet data = workbook.Worksheets.Add("Data");
			Worksheet other = workbook.Worksheets.Add("Other Sheet");

			// B1 and C1 hold the same text, so the save can store it once in the shared-strings
			// table; the test checks that B1 is typed as a shared string and that C1 resolves back
			// to the text.
			data.GetCell("A1").Value = 1.5;
			data.GetCell("B1").Value = "twice";
			data.GetCell("C1").Value = "twice";
			data.GetCell("D1").Value = true;
			data.GetCell("E1").Value = ErrorValue.DivisionByZero;
			data.GetCell("F1").Value = new DateTime(2024, 3, 1);
			// Row and column indexes are zero-based while the XML numbers from one, and heights
			// are in twentieths of a point: row index 2 at 600 is written as row r='3' with ht 30,
			// since 600 / 20 = 30.
			data.Rows[2].Height = 600;
			data.Rows[3].Hidden = true;
			data.Columns[1].Width = 5000;
			data.Columns[2].Hidden = true;

			data.DisplayOptions.PanesAreFrozen = true;
			data.DisplayOptions.FrozenPaneSettings.FrozenRows = 1;
			// WorksheetCellAddress(4, 1) is row index 4 and column index 1, which the sheet part
			// writes as active cell B5.
			WorksheetPaneSelection selection = new WorksheetPaneSelection { Location = PaneLocation.BottomLeft, ActiveCell = new WorksheetCellAddress(4, 1) };
			selection.Ranges.Add(new WorksheetRegionAddress(4, 4, 1, 1));
			data.DisplayOptions.Selection.PaneSelections.Add(selection);

			WorksheetProtectedRange inputs = new WorksheetProtectedRange("Inputs");
			inputs.Ranges.Add(data.GetRegion("B2:B10"));
			data.Protection.AllowedEditRanges.Add(inputs);
			// Only the presence of a password attribute is checked for both passwords, not its
			// value.
			data.Protect("sheet-password");
			workbook.Protect("book-password", allowEditStructure: false);

			data.Hyperlinks.Add(new WorksheetHyperlink(data.GetCell("A5"), "https://example.com/figures", "Figures"));
			data.Hyperlinks.Add(new WorksheetHyperlink(data.GetCell("A6"), other.GetCell("B3"), "To B3"));
			other.GetCell("B3").Value = 42.0;
			other.DisplayOptions.Visibility = WorksheetVisibility.Hidden;

			workbook.DocumentProperties.Title = "Quarterly figures";
			workbook.DocumentProperties.Author = "A. Writer";
			workbook.DocumentProperties.Company = "Example Ltd";
			// RepeatTitleRange(0, 1) covers zero-based rows 0 and 1, which the workbook part
			// writes as the Print_Titles name local to sheet 0 with the value 'Data'!$1:$2.
			data.PrintOptions.RowsToRepeatAtTop = new RepeatTitleRange(0, 1);
			workbook.WindowOptions.SelectedWorksheet = data;
			return workbook;
		}

		/// <summary>
		/// Rewinds to position 0 so that Package.Open and Workbook.Load read from the start; the
		/// caller owns and disposes the stream.
		/// </summary>
		internal static MemoryStream Save(Workbook workbook)
		{
			MemoryStream stream = new MemoryStream();
			workbook.Save(stream);
			stream.Position = 0;
			return stream;
		}

		/// <summary>
		/// The part is named by its absolute path, such as /xl/workbook.xml; GetPart throws if the
		/// package has no such part.
		/// </summary>
		private static XmlDocument Part(Package package, string partName)
		{
			XmlDocument document = new XmlDocument();
			using (Stream stream = package.GetPart(new Uri(partName, UriKind.Relative)).GetStream())
				document.Load(stream);

			return document;
		}

		private static string Value(XmlDocument document, string xpath)
		{
			XmlNamespaceManager ns = new XmlNamespaceManager(document.NameTable);
			ns.AddNamespace("x", Main);
			ns.AddNamespace("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
			ns.AddNamespace("dc", "http://purl.org/dc/elements/1.1/");
			ns.AddNamespace("ap", "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties");
			XmlNode node = document.SelectSingleNode(xpath, ns);
			// An attribute node carries its text in Value, while an element has a null Value and
			// its text in InnerText; a missing node yields null, which lets Assert.Null test for
			// absence.
			return node == null ? null : node.Value ?? node.InnerText;
		}

		private static string SharedString(Package package, XmlDocument sheet, string cell)
		{
			// The cell's v element holds a zero-based index into the table, but XPath positions
			// start at 1, hence index + 1: index 0 selects x:si[1]. int.Parse throws if the cell
			// has no v.
			int index = int.Parse(Value(sheet, "//x:c[@r='" + cell + "']/x:v"));
			return Value(Part(package, "/xl/sharedStrings.xml"), "/x:sst/x:si[" + (index + 1) + "]/x:t");
		}

		[Fact]
		public void ASavedWorkbookHoldsItsValuesAndSettingsInThePartsOfItsPackage()
		{
			Workbook saved = CreateWorkbookWithSavedSettings();
			using (MemoryStream stream = Save(saved))
			using (Package package = Package.Open(stream, FileMode.Open, FileAccess.Read))
			{
				XmlDocument workbook = Part(package, "/xl/workbook.xml");
				Assert.Equal("Data", Value(workbook, "//x:sheet[1]/@name"));
				Assert.Equal("Other Sheet", Value(workbook, "//x:sheet[2]/@name"));
				Assert.Equal("hidden", Value(workbook, "//x:sheet[2]/@state"));
				Assert.Equal("1", Value(workbook, "//x:workbookProtection/@lockStructure"));
				Assert.NotNull(Value(workbook, "//x:workbookProtection/@workbookPassword"));
				Assert.Equal("'Data'!$1:$2", Value(workbook, "//x:definedName[@name='_xlnm.Print_Titles' and @localSheetId='0']"));

				// The sheet's part path is not assumed: the r:id on the sheet element names a
				// relationship of the workbook part, and its target is resolved against
				// /xl/workbook.xml to get the absolute path.
				PackageRelationship sheetRelationship = package.GetPart(new Uri("/xl/workbook.xml", UriKind.Relative))
					.GetRelationship(Value(workbook, "//x:sheet[1]/@r:id"));
				string sheetPath = PackUriHelper.ResolvePartUri(new Uri("/xl/workbook.xml", UriKind.Relative), sheetRelationship.TargetUri).ToString();
				XmlDocument sheet = Part(package, sheetPath);

				Assert.Equal("1.5", Value(sheet, "//x:c[@r='A1']/x:v"));
				Assert.Equal("s", Value(sheet, "//x:c[@r='B1']/@t"));
				Assert.Equal("twice", SharedString(package, sheet, "C1"));
				Assert.Equal("1", Value(sheet, "//x:c[@r='D1' and @t='b']/x:v"));
				Assert.Equal("#DIV/0!", Value(sheet, "//x:c[@r='E1' and @t='e']/x:v"));
				// The date is stored as its serial number in v; only the number format reached
				// through s marks it as a date.
				Assert.Equal("45352", Value(sheet, "//x:c[@r='F1']/x:v"));
				int dateXf = int.Parse(Value(sheet, "//x:c[@r='F1']/@s"));
				// The s index is zero-based into cellXfs, hence + 1; the chosen xf must use
				// built-in number format 14, the standard short-date format.
				Assert.Equal("14", Value(Part(package, "/xl/styles.xml"), "//x:cellXfs/x:xf[" + (dateXf + 1) + "]/@numFmtId"));
				Assert.Equal("30", Value(sheet, "//x:row[@r='3']/@ht"));
				Assert.Equal("1", Value(sheet, "//x:row[@r='4']/@hidden"));
				// Column index 1 is written as a col element with min and max 2; only the presence
				// of a width is checked, not its converted value.
				Assert.NotNull(Value(sheet, "//x:col[@min='2' and @max='2']/@width"));
				Assert.Equal("1", Value(sheet, "//x:col[@min='3' and @max='3']/@hidden"));
				Assert.Equal("frozen", Value(sheet, "//x:pane/@state"));
				Assert.Equal("1", Value(sheet, "//x:pane/@ySplit"));
				Assert.Equal("B5", Value(sheet, "//x:selection[@pane='bottomLeft']/@activeCell"));
				Assert.Equal("1", Value(sheet, "//x:sheetProtection/@sheet"));
				Assert.NotNull(Value(sheet, "//x:sheetProtection/@password"));
				Assert.Equal("B2:B10", Value(sheet, "//x:protectedRange[@name='Inputs']/@sqref"));

				PackageRelationship link = package.GetPart(new Uri(sheetPath, UriKind.Relative)).GetRelationship(Value(sheet, "//x:hyperlink[@ref='A5']/@r:id"));
				// The URL link is an external relationship of the sheet part, while the link to
				// the other sheet is kept in the location attribute, with the sheet name quoted
				// because it contains a space.
				Assert.Equal(TargetMode.External, link.TargetMode);
				Assert.Equal("https://example.com/figures", link.TargetUri.OriginalString);
				Assert.Equal("'Other Sheet'!B3", Value(sheet, "//x:hyperlink[@ref='A6']/@location"));

				Assert.Equal("Quarterly figures", Value(Part(package, "/docProps/core.xml"), "//dc:title"));
				Assert.Equal("A. Writer", Value(Part(package, "/docProps/core.xml"), "//dc:creator"));
				Assert.Equal("Example Ltd", Value(Part(package, "/docProps/app.xml"), "//ap:Company"));
			}

			// the date cell's own format is not changed by the save
			Assert.Null(saved.Worksheets[0].Rows[0].TryGetCellFormat(5));
		}

		/// <summary>
		/// A sheet with no cells still writes an empty sheetData element and no row elements;
		/// local-name() lets these queries run without a namespace manager.
		/// </summary>
		[Fact]
		public void AnEmptySheetHasSheetDataWithoutRows()
		{
			Workbook workbook = new Workbook(WorkbookFormat.Excel2007);
			workbook.Worksheets.Add("Empty");

			using (MemoryStream stream = Save(workbook))
			using (Package package = Package.Open(stream, FileMode.Open, FileAccess.Read))
			{
				XmlDocument empty = Part(package, "/xl/worksheets/sheet1.xml");
				Assert.NotNull(empty.SelectSingleNode("//*[local-name()='sheetData']"));
				Assert.Null(empty.SelectSingleNode("//*[local-name()='row']"));
			}
		}

		/// <summary>
		/// Each format is saved under its matching extension and must load back as the same format
		/// with A1 intact; LoadingPath is the directory of the loaded file, not its full name. The
		/// finally block removes the fixed temp file even when an assertion fails.
		/// </summary>
		[Theory]
		[InlineData(WorkbookFormat.Excel2007, ".xlsx")]
		[InlineData(WorkbookFormat.Excel2007MacroEnabled, ".xlsm")]
		[InlineData(WorkbookFormat.Excel2007Template, ".xltx")]
		[InlineData(WorkbookFormat.Excel2007MacroEnabledTemplate, ".xltm")]
		public void TheWorkbookPartFollowsTheFormatAndAFileLoadsBackInIt(WorkbookFormat format, string extension)
		{
			Workbook workbook = new Workbook(format);
			workbook.Worksheets.Add("Sheet1").GetCell("A1").Value = 2.0;
			string fileName = Path.Combine(Path.GetTempPath(), "xlsx-save-test" + extension);
			try
			{
				workbook.Save(fileName);
				Workbook loaded = Workbook.Load(fileName);
				Assert.Equal(format, loaded.CurrentFormat);
				Assert.Equal(2.0, loaded.Worksheets[0].GetCell("A1").Value);
				Assert.Equal(Path.GetDirectoryName(Path.GetFullPath(fileName)), loaded.LoadingPath);
			}
			finally
			{
				File.Delete(fileName);
			}
		}

		[Fact]
		public void CustomViewsSaveAndLoadBackWithTheSettingsTheyHoldForEachSheet()
		{
			Workbook workbook = new Workbook(WorkbookFormat.Excel2007);
			Worksheet data = workbook.Worksheets.Add("Data");
			data.DisplayOptions.PanesAreFrozen = true;
			data.DisplayOptions.FrozenPaneSettings.FrozenRows = 1;
			data.DisplayOptions.Selection.PaneSelections.Add(WorksheetPaneSelection.CreateDefault());
			// The two bool arguments become SavePrintOptions and SaveHiddenRowsAndColumns, as the
			// loaded views assert: Review saves print options only, and Frozen saves hidden rows
			// and columns only.
			CustomView review = workbook.CustomViews.Add("Review", true, false);
			CustomView frozen = workbook.CustomViews.Add("Frozen", false, true);
			// Later is added after both views exist, yet Frozen still takes display options for it
			// below.
			Worksheet later = workbook.Worksheets.Add("Later");

			review.GetDisplayOptions(data).MagnificationInCurrentView = 150;
			review.GetDisplayOptions(data).PanesAreFrozen = false;
			review.GetPrintOptions(data, true).LeftMargin = 1.5;
			frozen.GetDisplayOptions(data).FrozenPaneSettings.FrozenRows = 2;
			frozen.GetDisplayOptions(data).FrozenPaneSettings.FrozenColumns = 1;
			frozen.GetDisplayOptions(later).MagnificationInCurrentView = 75;

			Workbook loaded;
			using (MemoryStream stream = Save(workbook))
				loaded = Workbook.Load(stream);

			Assert.Equal(new[] { "Review", "Frozen" }, loaded.CustomViews.Select(v => v.Name));
			CustomView loadedReview = loaded.CustomViews[0];
			CustomView loadedFrozen = loaded.CustomViews[1];
			Assert.Equal(review.Id, loadedReview.Id);
			Assert.True(loadedReview.SavePrintOptions);
			Assert.False(loadedReview.SaveHiddenRowsAndColumns);
			Assert.False(loadedFrozen.SavePrintOptions);
			Assert.True(loadedFrozen.SaveHiddenRowsAndColumns);

			Worksheet loadedData = loaded.Worksheets[0];
			Worksheet loadedLater = loaded.Worksheets[1];
			CustomViewDisplayOptions reviewData = loadedReview.GetDisplayOptions(loadedData, false);
			Assert.Equal(150, reviewData.MagnificationInCurrentView);
			Assert.False(reviewData.PanesAreFrozen);
			Assert.Single(reviewData.Selection.PaneSelections);
			Assert.Equal(1.5, loadedReview.GetPrintOptions(loadedData, false).LeftMargin);
			// Review never set anything for Later, so GetDisplayOptions with false returns null
			// for that sheet after the load.
			Assert.Null(loadedReview.GetDisplayOptions(loadedLater, false));

			CustomViewDisplayOptions frozenData = loadedFrozen.GetDisplayOptions(loadedData, false);
			Assert.True(frozenData.PanesAreFrozen);
			Assert.Equal(2, frozenData.FrozenPaneSettings.FrozenRows);
			Assert.Equal(1, frozenData.FrozenPaneSettings.FrozenColumns);
			Assert.Equal(75, loadedFrozen.GetDisplayOptions(loadedLater, false).MagnificationInCurrentView);

			// The sheet's own settings keep their values: one frozen row and a left margin of 0.7,
			// untouched by Frozen's two rows and Review's 1.5 margin.
			Assert.Equal(1, loadedData.DisplayOptions.FrozenPaneSettings.FrozenRows);
			Assert.Equal(0.7, loadedData.PrintOptions.LeftMargin);
		}

		[Fact]
		public void DatesAreSavedAsSerialDatesOfTheWorkbooksDateSystem()
		{
			// From1904 counts days from the start of 1904, so the A1 date is written as 43830. A
			// DateTime in year 1 carries only its time, so it is written as a fraction of a day:
			// 9:30 is 9.5 / 24.
			Workbook from1904 = new Workbook(WorkbookFormat.Excel2007) { DateSystem = DateSystem.From1904 };
			Worksheet dates1904 = from1904.Worksheets.Add("Dates");
			dates1904.GetCell("A1").Value = new DateTime(2024, 1, 1);
			dates1904.GetCell("A2").Value = new DateTime(1, 1, 1, 9, 30, 0);
			Workbook from1900 = new Workbook(WorkbookFormat.Excel2007);
			Worksheet sheet = from1900.Worksheets.Add("Dates");
			// In the 1900 system the fifteenth day of that year is serial 15, while the first of
			// March is 61, one more than its plain day count, because the serial numbers include a
			// 29 February for 1900. DateTime.MinValue plus 18 hours has no date part and is
			// written as 0.75.
			sheet.GetCell("A1").Value = new DateTime(1900, 1, 15);
			sheet.GetCell("A2").Value = new DateTime(1900, 3, 1);
			sheet.GetCell("A3").Value = DateTime.MinValue.AddHours(18);

			using (Package package = Package.Open(Save(from1904), FileMode.Open, FileAccess.Read))
			{
				XmlDocument dates = Part(package, "/xl/worksheets/sheet1.xml");
				Assert.Equal("43830", Value(dates, "//x:c[@r='A1']/x:v"));
				// The fraction is parsed with the invariant culture and compared as a double,
				// because 9.5 / 24 has no short exact decimal text.
				Assert.Equal(9.5 / 24, double.Parse(Value(dates, "//x:c[@r='A2']/x:v"), CultureInfo.InvariantCulture));
			}

			using (Package package = Package.Open(Save(from1900), FileMode.Open, FileAccess.Read))
			{
				XmlDocument dates = Part(package, "/xl/worksheets/sheet1.xml");
				Assert.Equal("15", Value(dates, "//x:c[@r='A1']/x:v"));
				Assert.Equal("61", Value(dates, "//x:c[@r='A2']/x:v"));
				Assert.Equal("0.75", Value(dates, "//x:c[@r='A3']/x:v"));
			}
		}

		[Fact]
		public void AHyperlinkToALocationAloneIsSavedWithoutARelationship()
		{
			Workbook workbook = new Workbook(WorkbookFormat.Excel2007);
			Worksheet data = workbook.Worksheets.Add("Data");
			// A target starting with # is a place in this workbook. It is saved without the # in
			// the location attribute, with no r:id, and it loads back with TargetCell set to that
			// cell.
			data.Hyperlinks.Add(new WorksheetHyperlink(data.GetCell("A1"), "#Data!B2", "x", null));

			MemoryStream stream = Save(workbook);
			using (Package package = Package.Open(stream, FileMode.Open, FileAccess.Read))
			{
				XmlDocument sheet = Part(package, "/xl/worksheets/sheet1.xml");
				Assert.Equal("Data!B2", Value(sheet, "//x:hyperlink[@ref='A1']/@location"));
				Assert.Null(Value(sheet, "//x:hyperlink[@ref='A1']/@r:id"));
			}

			stream.Position = 0;
			Worksheet loaded = Workbook.Load(stream).Worksheets[0];
			Assert.Same(loaded.GetCell("B2"), loaded.Hyperlinks.Single().TargetCell);
		}

		[Fact]
		public void AFileThatCannotBeOpenedForSavingIsLeftAsItWas()
		{
			Workbook workbook = new Workbook(WorkbookFormat.Excel2007);
			workbook.Worksheets.Add("Sheet1");
			string fileName = Path.Combine(Path.GetTempPath(), "xlsx-save-held.xlsx");
			File.WriteAllText(fileName, "kept");
			try
			{
				// A FileStream opened with FileShare.None holds the file, so Save must fail with
				// IOException, and the earlier text must still be there afterwards, so the save
				// did not truncate or replace the file first.
				using (new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None))
					Assert.Throws<IOException>(() => workbook.Save(fileName));

				Assert.Equal("kept", File.ReadAllText(fileName));
			}
			finally
			{
				File.Delete(fileName);
			}
		}

		[Fact]
		public void TextsXmlCannotHoldAndLiteralEscapesAreEscapedAndComeBackWhenLoaded()
		{
			Workbook workbook = new Workbook(WorkbookFormat.Excel2007);
			Worksheet sheet = workbook.Worksheets.Add("Texts");
			// Control characters, including the carriage return, are written as _xHHHH_ escapes.
			// Text that already looks like such an escape has its leading underscore escaped as
			// _x005F_, so a load decodes each string back exactly.
			sheet.GetCell("A1").Value = "a\u0001b\rc";
			sheet.GetCell("A2").Value = "literal _x0041_";
			sheet.PrintOptions.Header = "h\u0002";
			workbook.DocumentProperties.Title = "t\u0003";

			MemoryStream stream = Save(workbook);
			using (Package package = Package.Open(stream, FileMode.Open, FileAccess.Read))
			{
				XmlDocument texts = Part(package, "/xl/worksheets/sheet1.xml");
				Assert.Equal("a_x0001_b_x000D_c", SharedString(package, texts, "A1"));
				Assert.Equal("literal _x005F_x0041_", SharedString(package, texts, "A2"));
				Assert.Equal("h_x0002_", Value(texts, "//x:oddHeader"));
				Assert.Equal("t_x0003_", Value(Part(package, "/docProps/core.xml"), "//dc:title"));
			}

			stream.Position = 0;
			// Loading the same bytes reverses every escape, in cell text, in the header and in the
			// document title alike.
			Workbook loaded = Workbook.Load(stream);
			Assert.Equal("a\u0001b\rc", loaded.Worksheets[0].GetCell("A1").Value?.ToString());
			Assert.Equal("literal _x0041_", loaded.Worksheets[0].GetCell("A2").Value?.ToString());
			Assert.Equal("h\u0002", loaded.Worksheets[0].PrintOptions.Header);
			Assert.Equal("t\u0003", loaded.DocumentProperties.Title);
		}
	}
}
