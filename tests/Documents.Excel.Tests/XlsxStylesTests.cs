/*
 * Checks how a save writes the shared-strings and styles parts of a package and how a load reads
 * them, both by querying the saved bytes with XPath and by loading a package assembled by hand.
 * ReadPart opens the byte array as a package once for each part it reads, and Select binds the
 * SpreadsheetML namespace to the x prefix. AddPart writes one part and links it either to the
 * package root or to a given part. The last test builds its package from parts written as other
 * programs write them, then asserts on the cells and fonts of the loaded sheet.
 */
using System;
using System.IO;
using System.Linq;
using System.IO.Packaging;
using System.Xml;
using Infragistics.Documents.Excel;
using Xunit;

namespace Documents.Excel.Tests
{
	// The shared-strings and styles parts of a saved .xlsx package, and their loading.
	public class XlsxStylesTests
	{
		private const string Main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";

		/// <summary>
		/// Opens a new read-only package over the bytes on each call; the document is loaded in
		/// full before the package and stream are disposed, so it stays usable after return.
		/// </summary>
		private static XmlDocument ReadPart(byte[] package, string partName)
		{
			using (Package zip = Package.Open(new MemoryStream(package), FileMode.Open, FileAccess.Read))
			using (Stream stream = zip.GetPart(new Uri(partName, UriKind.Relative)).GetStream())
			{
				XmlDocument document = new XmlDocument();
				document.Load(stream);
				return document;
			}
		}

		private static XmlNodeList Select(XmlDocument document, string xpath)
		{
			XmlNamespaceManager namespaces = new XmlNamespaceManager(document.NameTable);
			namespaces.AddNamespace("x", Main);
			return document.SelectNodes(xpath, namespaces);
		}

		/// <summary>
		/// ToArray copies the saved bytes, so each ReadPart can open its own stream over them.
		/// </summary>
		private static byte[] Save(Workbook workbook)
		{
			MemoryStream stream = new MemoryStream();
			workbook.Save(stream);
			return stream.ToArray();
		}

		[Fact]
		public void ATextUsedTwiceIsWrittenOnceAndBothCellsPointAtIt()
		{
			Workbook workbook = new Workbook(WorkbookFormat.Excel2007);
			Worksheet sheet = workbook.Worksheets.Add("Sheet1");
			sheet.Rows[0].Cells[0].Value = "twice";
			sheet.Rows[1].Cells[0].Value = " other ";
			sheet.Rows[2].Cells[1].Value = "twice";

			byte[] package = Save(workbook);

			// count is the number of cell references to the table (3) and uniqueCount the number
			// of entries (2); the spaces around "other" are kept in the stored text.
			XmlDocument sst = ReadPart(package, "/xl/sharedStrings.xml");
			XmlNodeList strings = Select(sst, "/x:sst/x:si/x:t");
			Assert.Equal(new[] { "twice", " other " }, new[] { strings[0].InnerText, strings[1].InnerText });
			Assert.Equal("3", sst.DocumentElement.GetAttribute("count"));
			Assert.Equal("2", sst.DocumentElement.GetAttribute("uniqueCount"));

			XmlDocument sheetPart = ReadPart(package, "/xl/worksheets/sheet1.xml");
			foreach (string address in new[] { "A1", "B3" })
			{
				XmlElement cell = (XmlElement)Select(sheetPart, "//x:c[@r='" + address + "']")[0];
				Assert.Equal("s", cell.GetAttribute("t"));
				// Both cells holding "twice" refer to entry 0, the first stored text.
				Assert.Equal("0", cell.InnerText);
			}
		}

		[Fact]
		public void AFormatUsedByManyCellsIsIndexedOnceAndHyperlinkCellsGetTheHyperlinkStyle()
		{
			Workbook workbook = new Workbook(WorkbookFormat.Excel2007);
			Worksheet sheet = workbook.Worksheets.Add("Sheet1");
			for (int i = 0; i < 2; i++)
			{
				// Both rows get the same bold font and 0.000 number format in column A and a
				// hyperlink in column B, so each column has one combination shared by two cells.
				sheet.Rows[i].Cells[0].Value = i;
				sheet.Rows[i].GetCellFormat(0).Font.Bold = ExcelDefaultableBoolean.True;
				sheet.Rows[i].GetCellFormat(0).FormatString = "0.000";
				sheet.Hyperlinks.Add(new WorksheetHyperlink(sheet.Rows[i].Cells[1], "http://example.com/" + i, "link"));
			}

			byte[] package = Save(workbook);

			XmlDocument sheetPart = ReadPart(package, "/xl/worksheets/sheet1.xml");
			Func<string, string> styleOf = address => ((XmlElement)Select(sheetPart, "//x:c[@r='" + address + "']")[0]).GetAttribute("s");
			Assert.Equal(styleOf("A1"), styleOf("A2"));
			Assert.Equal(styleOf("B1"), styleOf("B2"));

			XmlDocument styles = ReadPart(package, "/xl/styles.xml");
			XmlNodeList cellXfs = Select(styles, "/x:styleSheet/x:cellXfs/x:xf");
			// Three xf entries: the default one, the bold formatted one shared by A1 and A2, and
			// the hyperlink one shared by B1 and B2.
			Assert.Equal(3, cellXfs.Count);

			XmlElement boldXf = (XmlElement)cellXfs[int.Parse(styleOf("A1"))];
			Assert.Equal(1, Select(styles, "/x:styleSheet/x:fonts/x:font")[int.Parse(boldXf.GetAttribute("fontId"))].SelectNodes("*[local-name()='b']").Count);
			XmlElement numberFormat = (XmlElement)Select(styles, "/x:styleSheet/x:numFmts/x:numFmt")[0];
			// Custom number formats get ids from 164 up because lower ids are reserved for
			// built-in formats, so the single custom format here is 164.
			Assert.Equal(new[] { "164", "164", "0.000" }, new[] { boldXf.GetAttribute("numFmtId"), numberFormat.GetAttribute("numFmtId"), numberFormat.GetAttribute("formatCode") });

			XmlElement linkXf = (XmlElement)cellXfs[int.Parse(styleOf("B1"))];
			// The hyperlink xf points through xfId at a cell style; builtinId 8 is the built-in
			// Hyperlink style.
			XmlElement linkStyle = (XmlElement)Select(styles, "/x:styleSheet/x:cellStyles/x:cellStyle[@xfId='" + linkXf.GetAttribute("xfId") + "']")[0];
			Assert.Equal("Hyperlink", linkStyle.GetAttribute("name"));
			Assert.Equal("8", linkStyle.GetAttribute("builtinId"));
		}

		/// <summary>
		/// Writes xml as the part's content and links the part with a relationship type under the
		/// officeDocument relationships namespace. With a null source the relationship belongs to
		/// the package itself, as the workbook part needs. Otherwise it belongs to source, with id
		/// rId plus one more than the relationships source already has. The first part linked to
		/// the workbook therefore gets rId1, the id the workbook XML names for its sheet, so the
		/// sheet part must be added first.
		/// </summary>
		private static void AddPart(Package package, PackagePart source, string name, string contentType, string relationshipType, string xml)
		{
			PackagePart part = package.CreatePart(new Uri(name, UriKind.Relative), contentType);
			using (StreamWriter writer = new StreamWriter(part.GetStream()))
				writer.Write(xml);

			string relationships = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/" + relationshipType;
			if (source == null)
				package.CreateRelationship(part.Uri, TargetMode.Internal, relationships);
			else
				source.CreateRelationship(part.Uri, TargetMode.Internal, relationships, "rId" + (source.GetRelationships().Count() + 1));
		}

		// A package as another program writes it: a theme, fonts with theme colours, unknown style elements, rich text.
		[Fact]
		public void AStylesPartWithTwoFontsGivesTheCellsTheirFontsAndRichTextLoadsAsItsText()
		{
			// Prefix shared by the content type of every part added below.
			const string ContentType = "application/vnd.openxmlformats-officedocument.";
			MemoryStream stream = new MemoryStream();
			using (Package package = Package.Open(stream, FileMode.Create))
			{
				AddPart(package, null, "/xl/workbook.xml", ContentType + "spreadsheetml.sheet.main+xml", "officeDocument",
					"<workbook xmlns='" + Main + "' xmlns:r='http://schemas.openxmlformats.org/officeDocument/2006/relationships'>" +
					"<sheets><sheet name='Sheet1' sheetId='1' r:id='rId1'/></sheets></workbook>");
				PackagePart workbookPart = package.GetPart(new Uri("/xl/workbook.xml", UriKind.Relative));
				AddPart(package, workbookPart, "/xl/worksheets/sheet1.xml", ContentType + "spreadsheetml.worksheet+xml", "worksheet",
					"<worksheet xmlns='" + Main + "'><sheetData><row r='1'><c r='A1' s='1' t='s'><v>0</v></c><c r='B1' t='s'><v>1</v></c>" +
					"<c r='C1' t='inlineStr'><is><r><t>in</t></r><r><t>line</t></r></is></c></row></sheetData></worksheet>");
				AddPart(package, workbookPart, "/xl/theme/theme1.xml", ContentType + "theme+xml", "theme",
					"<a:theme xmlns:a='http://schemas.openxmlformats.org/drawingml/2006/main' name='Office Theme'><a:themeElements/></a:theme>");
				AddPart(package, workbookPart, "/xl/styles.xml", ContentType + "spreadsheetml.styles+xml", "styles",
					"<styleSheet xmlns='" + Main + "'><fonts count='2'>" +
					"<font><sz val='11'/><color theme='1'/><name val='Calibri'/><family val='2'/><scheme val='minor'/></font>" +
					"<font><b/><i/><sz val='14'/><color rgb='FFFF0000'/><name val='Arial'/></font></fonts>" +
					"<fills count='2'><fill><patternFill patternType='none'/></fill><fill><patternFill patternType='gray125'/></fill></fills>" +
					"<borders count='1'><border><left/><right/><top/><bottom/><diagonal/></border></borders>" +
					"<cellStyleXfs count='1'><xf numFmtId='0' fontId='0' fillId='0' borderId='0'/></cellStyleXfs>" +
					"<cellXfs count='2'><xf numFmtId='0' fontId='0' fillId='0' borderId='0' xfId='0'/>" +
					"<xf numFmtId='0' fontId='1' fillId='0' borderId='0' xfId='0' applyFont='1'/></cellXfs>" +
					"<cellStyles count='1'><cellStyle name='Normal' xfId='0' builtinId='0'/></cellStyles>" +
					"<dxfs count='0'/><tableStyles count='0'/></styleSheet>");
				// The second entry is rich text of two runs, the first bold with a preserved
				// trailing space, plus a phonetic rPh block; only the run texts make up the loaded
				// value, "rich text".
				AddPart(package, workbookPart, "/xl/sharedStrings.xml", ContentType + "spreadsheetml.sharedStrings+xml", "sharedStrings",
					"<sst xmlns='" + Main + "' count='2' uniqueCount='2'><si><t>plain</t></si>" +
					"<si><r><rPr><b/><sz val='11'/></rPr><t xml:space='preserve'>rich </t></r><r><t>text</t></r>" +
					"<rPh sb='0' eb='1'><t>phonetic</t></rPh></si></sst>");
			}

			// Loads from a copy of the bytes taken after the package is disposed, since disposing
			// writes the package out to the stream.
			Worksheet sheet = Workbook.Load(new MemoryStream(stream.ToArray())).Worksheets[0];

			WorksheetRow row = sheet.Rows[0];
			Assert.Equal(new object[] { "plain", "rich text", "inline" }, new[] { row.Cells[0].Value, row.Cells[1].Value, row.Cells[2].Value });

			// A1's s='1' selects the second cellXfs entry and, through fontId 1, the bold italic
			// 14-point red Arial font. Height is in twentieths of a point, so 14 × 20 = 280, and
			// rgb FFFF0000 is alpha 255, red 255.
			WorkbookFontData font = row.TryGetCellFormat(0).Font;
			Assert.Equal(ExcelDefaultableBoolean.True, font.Bold);
			Assert.Equal(ExcelDefaultableBoolean.True, font.Italic);
			Assert.Equal("Arial", font.Name);
			Assert.Equal(280, font.Height);
			Assert.Equal(System.Drawing.Color.FromArgb(255, 255, 0, 0), font.ColorInfo.Color);

			// B1 has no s, so it uses the first xf; its font is reported with no name and with
			// Bold at Default, even though font 0 in the XML names Calibri.
			WorkbookFontData defaultFont = row.TryGetCellFormat(1).Font;
			Assert.Null(defaultFont.Name);
			Assert.Equal(ExcelDefaultableBoolean.Default, defaultFont.Bold);
		}
	}
}
