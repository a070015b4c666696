using System;
using System.IO;
using System.IO.Packaging;
using System.Text;
using System.Xml;
using Infragistics.Documents.Excel;
using Xunit;

namespace Documents.Excel.Tests
{
	// The worksheet part (xl/worksheets/sheetN.xml) of an .xlsx package: what it writes and what it reads back.
	public class XlsxWorksheetPartTests
	{
		private const string MainNamespace = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
		private static readonly Uri Sheet1Uri = new Uri("/xl/worksheets/sheet1.xml", UriKind.Relative);
		private static readonly Uri Sheet2Uri = new Uri("/xl/worksheets/sheet2.xml", UriKind.Relative);

		private static byte[] Save(Workbook workbook)
		{
			using (var stream = new MemoryStream())
			{
				workbook.Save(stream);
				return stream.ToArray();
			}
		}

		private static Workbook Load(byte[] package)
		{
			return Workbook.Load(new MemoryStream(package));
		}

		private static XmlDocument ReadPart(byte[] package, Uri partUri, out XmlNamespaceManager namespaces)
		{
			using (Package opened = Package.Open(new MemoryStream(package), FileMode.Open, FileAccess.Read))
			using (Stream stream = opened.GetPart(partUri).GetStream())
			{
				var document = new XmlDocument();
				document.Load(stream);
				namespaces = new XmlNamespaceManager(document.NameTable);
				namespaces.AddNamespace("x", MainNamespace);
				return document;
			}
		}

		// A package of one empty worksheet whose sheet part is replaced by the given sheetData and the elements around it.
		private static Workbook LoadSheetXml(string sheetFormatPr, string sheetData)
		{
			var workbook = new Workbook(WorkbookFormat.Excel2007);
			workbook.Worksheets.Add("Sheet1");
			byte[] saved = Save(workbook);
			var stream = new MemoryStream();
			stream.Write(saved, 0, saved.Length);

			using (Package package = Package.Open(stream, FileMode.Open, FileAccess.ReadWrite))
			using (Stream partStream = package.GetPart(Sheet1Uri).GetStream(FileMode.Create, FileAccess.Write))
			{
				byte[] xml = Encoding.UTF8.GetBytes("<worksheet xmlns=\"" + MainNamespace + "\">" + sheetFormatPr + "<sheetData>" + sheetData + "</sheetData></worksheet>");
				partStream.Write(xml, 0, xml.Length);
			}

			return Load(stream.ToArray());
		}

		// An unprotected sheet beside a protected one writes no sheetProtection and loads unprotected.
		[Fact]
		public void SheetProtectionIsWrittenOnlyForAProtectedSheet()
		{
			var workbook = new Workbook(WorkbookFormat.Excel2007);
			workbook.Worksheets.Add("Locked").Protect("secret");
			workbook.Worksheets.Add("Open");

			byte[] package = Save(workbook);

			XmlNamespaceManager ns;
			Assert.Null(ReadPart(package, Sheet2Uri, out ns).SelectSingleNode("/x:worksheet/x:sheetProtection", ns));
			Assert.False(Load(package).Worksheets[1].IsProtected);
		}

		// Rows and cells without r follow the last row or cell read, explicit or not.
		[Fact]
		public void RowsAndCellsWithoutPositionFollowTheLastOne()
		{
			Workbook loaded = LoadSheetXml(string.Empty,
				"<row r=\"2\"><c r=\"B2\"><v>1</v></c><c><v>2</v></c></row>" +
				"<row><c t=\"inlineStr\"><is><t>x</t></is></c></row>");

			Worksheet sheet = loaded.Worksheets[0];
			Assert.Equal(1d, sheet.Rows[1].Cells[1].Value);
			Assert.Equal(2d, sheet.Rows[1].Cells[2].Value);
			Assert.Equal("x", sheet.Rows[2].Cells[0].Value.ToString());
			Assert.Null(sheet.Rows[0].Cells[0].Value);
		}

		// A split of the columns only keeps the first column of its right pane; a tab colour is kept.
		[Fact]
		public void SheetViewSettingsRoundTrip()
		{
			var workbook = new Workbook(WorkbookFormat.Excel2007);
			WorksheetDisplayOptions splitSheet = workbook.Worksheets.Add("Split").DisplayOptions;
			splitSheet.TabColorInfo = new WorkbookColorInfo(System.Drawing.Color.Red);
			UnfrozenPaneSettings split = splitSheet.UnfrozenPaneSettings;
			split.LeftPaneWidth = 2000;
			split.FirstColumnInRightPane = 5;

			WorksheetDisplayOptions loaded = Load(Save(workbook)).Worksheets[0].DisplayOptions;

			Assert.Equal(System.Drawing.Color.Red.ToArgb(), loaded.TabColorInfo.Color.Value.ToArgb());
			Assert.Equal(2000, loaded.UnfrozenPaneSettings.LeftPaneWidth);
			Assert.Equal(5, loaded.UnfrozenPaneSettings.FirstColumnInRightPane);
		}

		// A formula cell keeps its text and its cached value through a load and a save.
		[Fact]
		public void FormulaKeepsItsTextAndCachedValue()
		{
			Workbook loaded = LoadSheetXml(string.Empty, "<row r=\"1\"><c r=\"A1\"><f>SUM(1,2)</f><v>3</v></c></row>");
			Assert.Equal("=SUM(1,2)", loaded.Worksheets[0].Rows[0].Cells[0].Value.ToString());

			XmlNamespaceManager ns;
			XmlDocument xml = ReadPart(Save(loaded), Sheet1Uri, out ns);
			Assert.Equal("SUM(1,2)", xml.SelectSingleNode("//x:c[@r='A1']/x:f", ns).InnerText);
			Assert.Equal("3", xml.SelectSingleNode("//x:c[@r='A1']/x:v", ns).InnerText);
		}

		// On a sheet with a custom default height, a row without a height takes the height measured from the default font.
		[Fact]
		public void RowWithoutHeightTakesTheMeasuredHeight()
		{
			Workbook loaded = LoadSheetXml("<sheetFormatPr defaultRowHeight=\"20\" customHeight=\"1\"/>",
				"<row r=\"1\"><c r=\"A1\"><v>1</v></c></row><row r=\"2\" ht=\"30\" customHeight=\"1\"/><row r=\"3\"><c r=\"A3\"><v>1</v></c></row>");

			Worksheet sheet = loaded.Worksheets[0];
			Assert.Equal(400, sheet.DefaultRowHeight);
			Assert.Equal(sheet.MeasuredRowHeight, sheet.Rows[0].Height);
			Assert.Equal(600, sheet.Rows[1].Height);
			Assert.Equal(sheet.MeasuredRowHeight, sheet.Rows[2].Height);
		}
	}
}
