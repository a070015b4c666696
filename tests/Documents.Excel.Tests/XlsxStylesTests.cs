using System;
using System.IO;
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
				sheet.Rows[i].Cells[0].Value = i;
				sheet.Rows[i].GetCellFormat(0).Font.Bold = ExcelDefaultableBoolean.True;
				sheet.Hyperlinks.Add(new WorksheetHyperlink(sheet.Rows[i].Cells[1], "http://example.com/" + i, "link"));
			}

			byte[] package = Save(workbook);

			XmlDocument sheetPart = ReadPart(package, "/xl/worksheets/sheet1.xml");
			Func<string, string> styleOf = address => ((XmlElement)Select(sheetPart, "//x:c[@r='" + address + "']")[0]).GetAttribute("s");
			Assert.Equal(styleOf("A1"), styleOf("A2"));
			Assert.Equal(styleOf("B1"), styleOf("B2"));

			XmlDocument styles = ReadPart(package, "/xl/styles.xml");
			XmlNodeList cellXfs = Select(styles, "/x:styleSheet/x:cellXfs/x:xf");
			Assert.Equal(3, cellXfs.Count);

			XmlElement boldXf = (XmlElement)cellXfs[int.Parse(styleOf("A1"))];
			Assert.Equal(1, Select(styles, "/x:styleSheet/x:fonts/x:font")[int.Parse(boldXf.GetAttribute("fontId"))].SelectNodes("*[local-name()='b']").Count);

			XmlElement linkXf = (XmlElement)cellXfs[int.Parse(styleOf("B1"))];
			XmlElement linkStyle = (XmlElement)Select(styles, "/x:styleSheet/x:cellStyles/x:cellStyle[@xfId='" + linkXf.GetAttribute("xfId") + "']")[0];
			Assert.Equal("Hyperlink", linkStyle.GetAttribute("name"));
			Assert.Equal("8", linkStyle.GetAttribute("builtinId"));
		}
	}
}
