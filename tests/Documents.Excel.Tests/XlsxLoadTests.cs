/*
 * Tests that the workbook loader reads spreadsheet packages, both ones saved by the library itself
 * and ones assembled by hand with System.IO.Packaging to mimic other writers. The hand-built
 * packages come from CreateExcelPackage and CreateSheetPackage. Both route each part through
 * AddPart so that relationship ids match the r:id references in the XML text, and both rewind the
 * stream before returning it. Several tests save the loaded workbook again and read single parts
 * back with Part and CellStyleName, which use XPath over the main spreadsheet namespace to check
 * the written XML.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using System.Xml;
using Infragistics.Documents.Excel;
using Xunit;

namespace Documents.Excel.Tests
{
	public class XlsxLoadTests
	{
		/// <summary>
		/// The main spreadsheet namespace, which Part binds to the prefix x for XPath queries.
		/// </summary>
		private const string Main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
		private const string Relationships = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
		/// <summary>
		/// Relationship types are this namespace plus a trailing slash and a short name, such as
		/// worksheet or styles.
		/// </summary>
		private const string RelationshipType = Relationships + "/";

		// A package in the layout Excel writes: two sheets, shared and inline strings, two fonts, a theme, document
		// properties, a row without a height, a formula with its cached value, a web hyperlink and unknown elements.
		private static MemoryStream CreateExcelPackage()
		{
			// The package writes its zip into this stream when the using block disposes it, and
			// the stream is returned after that, so it must outlive the package.
			MemoryStream stream = new MemoryStream();
			using (Package package = Package.Open(stream, FileMode.Create))
			{
				// Each AddPart call with the workbook as source takes the next rId, so these calls
				// must come in the order of the r:id values: sheet1 is rId1, sheet2 is rId2. In
				// the XML, activeTab 1 selects the second sheet, futureSetting is an element the
				// loader has to skip, and the Print_Titles name, local to sheet 0, covers column A
				// and row 1.
				PackagePart workbook = AddPart(package, null, "/xl/workbook.xml", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml", RelationshipType + "officeDocument",
					"<workbook xmlns=\"" + Main + "\" xmlns:r=\"" + Relationships + "\"><fileVersion appName=\"xl\"/><workbookPr defaultThemeVersion=\"124226\"/>"
					+ "<bookViews><workbookView xWindow=\"0\" yWindow=\"0\" activeTab=\"1\"/></bookViews><futureSetting val=\"1\"/>"
					+ "<sheets><sheet name=\"Data\" sheetId=\"1\" r:id=\"rId1\"/><sheet name=\"Notes\" sheetId=\"2\" r:id=\"rId2\"/></sheets>"
					+ "<definedNames><definedName name=\"_xlnm.Print_Titles\" localSheetId=\"0\">Data!$A:$A,Data!$1:$1</definedName><definedName name=\"Total\">Data!$B$1</definedName></definedNames>"
					+ "<calcPr calcId=\"145621\"/></workbook>");
				// Row 2's height of 30 points is the 600 twips the test expects (30 × 20), while
				// row 1 has no height. A2 holds a formula with cached value 5, B2 a shared string
				// in style 1, which uses the bold font, and futureElement is unknown content at
				// the end of the sheet.
				PackagePart data = AddPart(package, workbook, "/xl/worksheets/sheet1.xml", "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml", RelationshipType + "worksheet",
					"<worksheet xmlns=\"" + Main + "\" xmlns:r=\"" + Relationships + "\"><dimension ref=\"A1:C2\"/><sheetViews><sheetView workbookViewId=\"0\"/></sheetViews>"
					+ "<sheetFormatPr defaultRowHeight=\"15\"/><sheetData>"
					+ "<row r=\"1\" spans=\"1:3\"><c r=\"A1\" t=\"s\"><v>0</v></c><c r=\"B1\"><v>2.5</v></c><c r=\"C1\" t=\"inlineStr\"><is><t>inline</t></is></c></row>"
					+ "<row r=\"2\" spans=\"1:3\" ht=\"30\" customHeight=\"1\"><c r=\"A2\"><f>B1*2</f><v>5</v></c><c r=\"B2\" s=\"1\" t=\"s\"><v>1</v></c></row>"
					+ "</sheetData><hyperlinks><hyperlink ref=\"B2\" r:id=\"rId1\"/></hyperlinks>"
					+ "<pageMargins left=\"0.7\" right=\"0.7\" top=\"0.75\" bottom=\"0.75\" header=\"0.3\" footer=\"0.3\"/><futureElement/></worksheet>");
				// The hyperlink relationship belongs to the sheet part, so its rId1 does not
				// collide with the workbook's rId1. The id is given explicitly because the sheet
				// XML refers to it by that value.
				data.CreateRelationship(new Uri("https://example.com/notes", UriKind.Absolute), TargetMode.External, RelationshipType + "hyperlink", "rId1");
				AddPart(package, workbook, "/xl/worksheets/sheet2.xml", "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml", RelationshipType + "worksheet",
					"<worksheet xmlns=\"" + Main + "\"><sheetData><row r=\"1\"><c r=\"A1\"><v>7</v></c></row></sheetData></worksheet>");
				AddPart(package, workbook, "/xl/theme/theme1.xml", "application/vnd.openxmlformats-officedocument.theme+xml", RelationshipType + "theme",
					"<a:theme xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" name=\"Office Theme\"><a:themeElements/></a:theme>");
				AddPart(package, workbook, "/xl/styles.xml", "application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml", RelationshipType + "styles",
					"<styleSheet xmlns=\"" + Main + "\"><fonts count=\"2\"><font><sz val=\"11\"/><name val=\"Calibri\"/></font><font><b/><sz val=\"11\"/><name val=\"Calibri\"/></font></fonts>"
					+ "<fills count=\"2\"><fill><patternFill patternType=\"none\"/></fill><fill><patternFill patternType=\"gray125\"/></fill></fills>"
					+ "<borders count=\"1\"><border><left/><right/><top/><bottom/><diagonal/></border></borders>"
					+ "<cellStyleXfs count=\"1\"><xf numFmtId=\"0\" fontId=\"0\" fillId=\"0\" borderId=\"0\"/></cellStyleXfs>"
					+ "<cellXfs count=\"2\"><xf numFmtId=\"0\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\"/><xf numFmtId=\"0\" fontId=\"1\" fillId=\"0\" borderId=\"0\" xfId=\"0\" applyFont=\"1\"/></cellXfs>"
					+ "<cellStyles count=\"1\"><cellStyle name=\"Normal\" xfId=\"0\" builtinId=\"0\"/></cellStyles></styleSheet>");
				AddPart(package, workbook, "/xl/sharedStrings.xml", "application/vnd.openxmlformats-officedocument.spreadsheetml.sharedStrings+xml", RelationshipType + "sharedStrings",
					"<sst xmlns=\"" + Main + "\" count=\"2\" uniqueCount=\"2\"><si><t>shared</t></si><si><t>notes link</t></si></sst>");
				// Core and extended properties hang off the package root rather than the workbook,
				// so AddPart is given a null source.
				AddPart(package, null, "/docProps/core.xml", "application/vnd.openxmlformats-package.core-properties+xml", "http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties",
					"<cp:coreProperties xmlns:cp=\"http://schemas.openxmlformats.org/package/2006/metadata/core-properties\" xmlns:dc=\"http://purl.org/dc/elements/1.1/\">"
					+ "<dc:title>From elsewhere</dc:title><dc:creator>Someone</dc:creator></cp:coreProperties>");
				AddPart(package, null, "/docProps/app.xml", "application/vnd.openxmlformats-officedocument.extended-properties+xml", RelationshipType + "extended-properties",
					"<Properties xmlns=\"http://schemas.openxmlformats.org/officeDocument/2006/extended-properties\"><Application>Microsoft Excel</Application><Company>Elsewhere Inc</Company></Properties>");
			}

			stream.Position = 0;
			return stream;
		}

		private static PackagePart AddPart(Package package, PackagePart source, string name, string contentType, string relationshipType, string xml)
		{
			Uri uri = new Uri(name, UriKind.Relative);
			PackagePart part = package.CreatePart(uri, contentType);
			// An XML declaration is put in front, and the whole text is written as UTF-8.
			byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml);
			using (Stream stream = part.GetStream())
				stream.Write(bytes, 0, bytes.Length);

			// With no source, the relationship is made at package level with an id the package
			// chooses. Otherwise the target is made relative to the source (for example
			// worksheets/sheet1.xml from /xl/workbook.xml), and the id is rId followed by one more
			// than the number of relationships the source already has.
			if (source == null)
				package.CreateRelationship(uri, TargetMode.Internal, relationshipType);
			else
				source.CreateRelationship(PackUriHelper.GetRelativeUri(source.Uri, uri), TargetMode.Internal, relationshipType, "rId" + (source.GetRelationships().Count() + 1));

			return part;
		}

		[Fact]
		public void ASavedWorkbookLoadsBackWithItsValuesAndSettings()
		{
			Workbook workbook;
			// The workbook comes from the save tests' builder and is saved to memory and loaded
			// back, so each assertion checks that one setting survived the round trip.
			using (MemoryStream stream = XlsxSaveTests.Save(XlsxSaveTests.CreateWorkbookWithSavedSettings()))
				workbook = Workbook.Load(stream);

			Worksheet data = workbook.Worksheets[0];
			Worksheet other = workbook.Worksheets[1];
			Assert.Equal(new[] { "Data", "Other Sheet" }, workbook.Worksheets.Select(w => w.Name));
			Assert.Equal(WorksheetVisibility.Hidden, other.DisplayOptions.Visibility);
			Assert.Same(data, workbook.WindowOptions.SelectedWorksheet);
			Assert.True(workbook.IsProtected);
			Assert.False(workbook.Protection.AllowEditStructure);

			Assert.Equal(1.5, data.GetCell("A1").Value);
			Assert.Equal("twice", data.GetCell("B1").Value?.ToString());
			Assert.Equal("twice", data.GetCell("C1").Value?.ToString());
			Assert.Equal(true, data.GetCell("D1").Value);
			Assert.Same(ErrorValue.DivisionByZero, data.GetCell("E1").Value);
			Assert.Equal(45352.0, data.GetCell("F1").Value);
			Assert.Equal(42.0, other.GetCell("B3").Value);

			// Rows and Columns are zero-based, so Rows[2] is the third row.
			Assert.Equal(600, data.Rows[2].Height);
			Assert.True(data.Rows[3].Hidden);
			Assert.Equal(5000, data.Columns[1].Width);
			Assert.True(data.Columns[2].Hidden);
			Assert.True(data.DisplayOptions.PanesAreFrozen);
			Assert.Equal(1, data.DisplayOptions.FrozenPaneSettings.FrozenRows);
			Assert.Equal(new WorksheetCellAddress(4, 1), data.DisplayOptions.Selection.GetSelection(PaneLocation.BottomLeft).ActiveCell);

			Assert.True(data.IsProtected);
			WorksheetProtectedRange range = data.Protection.AllowedEditRanges.Single();
			Assert.Equal("Inputs", range.Title);
			Assert.Equal("B2:B10", range.Ranges.Single().ToString(CellReferenceMode.A1, false, true, true));

			WorksheetHyperlink web = data.Hyperlinks.Single(h => h.SourceAddress == "A5");
			Assert.Equal("https://example.com/figures", web.TargetAddress);
			// A link to a place inside the workbook resolves to the same cell object of the other
			// sheet, not to a copy or to a text address.
			Assert.Same(other.GetCell("B3"), data.Hyperlinks.Single(h => h.SourceAddress == "A6").TargetCell);

			Assert.Equal("Quarterly figures", workbook.DocumentProperties.Title);
			Assert.Equal("A. Writer", workbook.DocumentProperties.Author);
			Assert.Equal("Example Ltd", workbook.DocumentProperties.Company);
			Assert.Equal(new RepeatTitleRange(0, 1), data.PrintOptions.RowsToRepeatAtTop);
		}

		[Fact]
		public void APackageWrittenByAnotherProgramLoadsWithItsValuesFormulaHyperlinkAndNames()
		{
			Workbook workbook;
			using (MemoryStream stream = CreateExcelPackage())
				workbook = Workbook.Load(stream);

			Assert.Equal(new[] { "Data", "Notes" }, workbook.Worksheets.Select(w => w.Name));
			// activeTab="1" in the package selects the second sheet.
			Assert.Same(workbook.Worksheets[1], workbook.WindowOptions.SelectedWorksheet);
			Worksheet data = workbook.Worksheets[0];
			Assert.Equal("shared", data.GetCell("A1").Value?.ToString());
			Assert.Equal(2.5, data.GetCell("B1").Value);
			Assert.Equal("inline", data.GetCell("C1").Value?.ToString());
			// The formula cell's value formats as its formula text with a leading =, not as the
			// cached 5.
			Assert.Equal("=B1*2", data.GetCell("A2").Value?.ToString());
			Assert.Equal(7.0, workbook.Worksheets[1].GetCell("A1").Value);
			// Rows[1] is row 2, whose height of 30 points becomes 600 twips.
			Assert.Equal(600, data.Rows[1].Height);
			Assert.Equal("https://example.com/notes", data.Hyperlinks.Single().TargetAddress);
			// Print_Titles with $A:$A and $1:$1 yields a row range and a column range that each
			// hold only index 0.
			Assert.Equal(new RepeatTitleRange(0, 0), data.PrintOptions.RowsToRepeatAtTop);
			Assert.Equal(new RepeatTitleRange(0, 0), data.PrintOptions.ColumnsToRepeatAtLeft);
			// The defined name's text has no leading =, but FormulaInternal prints with one.
			Assert.Equal("=Data!$B$1", workbook.NamedReferences.Single(n => n.Name == "Total").FormulaInternal.ToString());
			Assert.Equal("From elsewhere", workbook.DocumentProperties.Title);
			// The title comes from core.xml and the company from app.xml.
			Assert.Equal("Elsewhere Inc", workbook.DocumentProperties.Company);
		}

		[Fact]
		public void AHyperlinkLocationBecomesACellARegionOrANamedReference()
		{
			Workbook workbook = new Workbook(WorkbookFormat.Excel2007);
			// The apostrophe in the sheet name forces the sheet name to be quoted in references,
			// with the apostrophe doubled, which the lookups below must undo.
			Worksheet sheet = workbook.Worksheets.Add("My 'Sheet");
			NamedReference name = new NamedReference(workbook, "Totals", workbook);
			workbook.NamedReferences.Add(name);

			// A single cell resolves to that cell, a range to a region, and a bare name to the
			// NamedReference. A sheet that does not exist leaves the text as it is, and with a
			// target file the file and the location are joined by #.
			Assert.Same(sheet.GetCell("B3"), Infragistics.Documents.Excel.Serialization.WorkbookLoadManager.CombineHyperlinkTargetAndLocation(workbook, null, "'My ''Sheet'!$B$3"));
			Assert.Equal("B3:C4", ((WorksheetRegion)Infragistics.Documents.Excel.Serialization.WorkbookLoadManager.CombineHyperlinkTargetAndLocation(workbook, null, "'My ''Sheet'!B3:C4")).ToString(CellReferenceMode.A1, false, true, true));
			Assert.Same(name, Infragistics.Documents.Excel.Serialization.WorkbookLoadManager.CombineHyperlinkTargetAndLocation(workbook, null, "Totals"));
			Assert.Equal("Missing!A1", Infragistics.Documents.Excel.Serialization.WorkbookLoadManager.CombineHyperlinkTargetAndLocation(workbook, null, "Missing!A1"));
			Assert.Equal("book.xlsx#Sheet1!A1", Infragistics.Documents.Excel.Serialization.WorkbookLoadManager.CombineHyperlinkTargetAndLocation(workbook, "book.xlsx", "Sheet1!A1"));
		}

		[Fact]
		public void ACutShortPackageOrAStreamWhichIsNoWorkbookFails()
		{
			// Half the bytes of a valid package lose the end of the zip, including its central
			// directory. Load reports that as an ArgumentException, as it does for plain text.
			byte[] bytes = XlsxSaveTests.Save(XlsxSaveTests.CreateWorkbookWithSavedSettings()).ToArray();
			using (MemoryStream cut = new MemoryStream(bytes, 0, bytes.Length / 2))
				Assert.Throws<ArgumentException>(() => Workbook.Load(cut));

			using (MemoryStream text = new MemoryStream(Encoding.ASCII.GetBytes("not a workbook at all")))
				Assert.Throws<ArgumentException>(() => Workbook.Load(text));
		}

		// A package of one sheet, S, holding the rows given and the elements after them, with the shared strings given and
		// the Normal style alone; the sheet's relationship rId1 is a link to https://example.com.
		private static MemoryStream CreateSheetPackage(string rows, string afterRows = "", string sharedStrings = "")
		{
			MemoryStream stream = new MemoryStream();
			using (Package package = Package.Open(stream, FileMode.Create))
			{
				PackagePart workbook = AddPart(package, null, "/xl/workbook.xml", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml", RelationshipType + "officeDocument",
					"<workbook xmlns=\"" + Main + "\" xmlns:r=\"" + Relationships + "\"><sheets><sheet name=\"S\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
				// rows and afterRows are pasted in raw, so callers must pass well-formed markup.
				// afterRows goes after sheetData, where elements such as hyperlinks belong.
				PackagePart sheet = AddPart(package, workbook, "/xl/worksheets/sheet1.xml", "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml", RelationshipType + "worksheet",
					"<worksheet xmlns=\"" + Main + "\" xmlns:r=\"" + Relationships + "\"><sheetData>" + rows + "</sheetData>" + afterRows + "</worksheet>");
				// rId1 on the sheet is the external link that r:id attributes in afterRows refer
				// to.
				sheet.CreateRelationship(new Uri("https://example.com", UriKind.Absolute), TargetMode.External, RelationshipType + "hyperlink", "rId1");
				AddPart(package, workbook, "/xl/styles.xml", "application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml", RelationshipType + "styles",
					"<styleSheet xmlns=\"" + Main + "\"><fonts count=\"1\"><font><sz val=\"11\"/><name val=\"Calibri\"/></font></fonts>"
					+ "<fills count=\"1\"><fill><patternFill patternType=\"none\"/></fill></fills><borders count=\"1\"><border/></borders>"
					+ "<cellStyleXfs count=\"1\"><xf numFmtId=\"0\" fontId=\"0\" fillId=\"0\" borderId=\"0\"/></cellStyleXfs>"
					+ "<cellXfs count=\"1\"><xf numFmtId=\"0\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\"/></cellXfs>"
					+ "<cellStyles count=\"1\"><cellStyle name=\"Normal\" xfId=\"0\" builtinId=\"0\"/></cellStyles></styleSheet>");
				AddPart(package, workbook, "/xl/sharedStrings.xml", "application/vnd.openxmlformats-officedocument.spreadsheetml.sharedStrings+xml", RelationshipType + "sharedStrings",
					"<sst xmlns=\"" + Main + "\">" + sharedStrings + "</sst>");
			}

			stream.Position = 0;
			return stream;
		}

		private static XmlDocument Part(Stream package, string partName, out XmlNamespaceManager ns)
		{
			XmlDocument document = new XmlDocument();
			// The package is opened read-only and only long enough to load one part. Afterwards
			// the stream is rewound, so a later Part call or Workbook.Load can read it again from
			// the start.
			using (Package opened = Package.Open(package, FileMode.Open, FileAccess.Read))
			using (Stream stream = opened.GetPart(new Uri(partName, UriKind.Relative)).GetStream())
				document.Load(stream);

			package.Position = 0;
			// The elements sit in a default namespace that XPath cannot match without a prefix, so
			// queries must use x.
			ns = new XmlNamespaceManager(document.NameTable);
			ns.AddNamespace("x", Main);
			return document;
		}

		// The name of the cell style of a cell in the first sheet of a saved package.
		private static string CellStyleName(MemoryStream saved, string cell)
		{
			XmlNamespaceManager ns;
			// If the cell has no s attribute, it uses the first cell format, index 0.
			XmlNode s = Part(saved, "/xl/worksheets/sheet1.xml", out ns).SelectSingleNode("//x:c[@r='" + cell + "']/@s", ns);
			XmlDocument styles = Part(saved, "/xl/styles.xml", out ns);
			// s is a zero-based index into cellXfs, but XPath positions start at 1, so s="1"
			// selects xf[2]. That format's xfId then leads to the cell style.
			string xfId = styles.SelectSingleNode("//x:cellXfs/x:xf[" + (int.Parse(s == null ? "0" : s.Value) + 1) + "]/@xfId", ns).Value;
			return styles.SelectSingleNode("//x:cellStyle[@xfId='" + xfId + "']/@name", ns).Value;
		}

		[Fact]
		public void LoadedHyperlinksLeaveTheirCellsAsTheyAreAndALaterLinkStylesItsOwnCellAlone()
		{
			Workbook workbook;
			// A2 has an external link whose display text differs from its value, and the empty A3
			// has an internal location link. The test checks that neither link changes its cell.
			using (MemoryStream stream = CreateSheetPackage(
				"<row r=\"1\"><c r=\"A1\" t=\"inlineStr\"><is><t>plain</t></is></c></row>"
				+ "<row r=\"2\"><c r=\"A2\" t=\"inlineStr\"><is><t>Click here</t></is></c></row>"
				+ "<row r=\"3\"><c r=\"A3\"/><c r=\"B3\" t=\"inlineStr\"><is><t>later</t></is></c></row>",
				"<hyperlinks><hyperlink ref=\"A2\" r:id=\"rId1\" display=\"Example\"/><hyperlink ref=\"A3\" location=\"S!A1\"/></hyperlinks>"))
				workbook = Workbook.Load(stream);

			Worksheet sheet = workbook.Worksheets[0];
			Assert.Equal("Click here", sheet.GetCell("A2").Value?.ToString());
			// The link on the empty A3 leaves its value null, because the display text is not
			// written into the cell.
			Assert.Null(sheet.GetCell("A3").Value);
			Assert.Equal(2, sheet.Hyperlinks.Count);

			sheet.Hyperlinks.Add(new WorksheetHyperlink(sheet.GetCell("B3"), "https://example.org", null));
			MemoryStream saved = XlsxSaveTests.Save(workbook);
			Assert.Equal("Normal", CellStyleName(saved, "A1"));
			Assert.Equal("Normal", CellStyleName(saved, "A2"));
			// Only B3, linked after loading, gets the Hyperlink style on save. The loaded links on
			// A2 keep Normal, like the unlinked A1.
			Assert.Equal("Hyperlink", CellStyleName(saved, "B3"));
		}

		[Fact]
		public void EscapedCharactersInSharedAndInlineStringsAndRunsAreRead()
		{
			Workbook workbook;
			// _x000D_ is the escape for a carriage return and _x005F_ escapes an underscore, so
			// _x005F_x0041_ must come out as the literal text _x0041_ rather than being unescaped
			// twice.
			using (MemoryStream stream = CreateSheetPackage(
				"<row r=\"1\"><c r=\"A1\" t=\"s\"><v>0</v></c><c r=\"B1\" t=\"inlineStr\"><is><t>c_x000D_d</t></is></c>"
				+ "<c r=\"C1\" t=\"inlineStr\"><is><r><t>e_x000D_</t></r><r><rPr><b/></rPr><t>f_x005F_x0041_</t></r></is></c></row>",
				"", "<si><t>a_x000D_b</t></si>"))
				workbook = Workbook.Load(stream);

			Worksheet sheet = workbook.Worksheets[0];
			Assert.Equal("a\rb", sheet.GetCell("A1").Value?.ToString());
			Assert.Equal("c\rd", sheet.GetCell("B1").Value?.ToString());
			// Both runs of C1 are joined into one string value.
			Assert.Equal("e\rf_x0041_", sheet.GetCell("C1").Value?.ToString());
		}

		[Fact]
		public void ACellOfTheDateTypeHoldsItsIsoDate()
		{
			Workbook workbook;
			// t="d" marks an ISO 8601 date, where a time part is kept and a date alone means
			// midnight.
			using (MemoryStream stream = CreateSheetPackage("<row r=\"1\"><c r=\"A1\" t=\"d\"><v>2024-01-01T09:30:00</v></c><c r=\"B1\" t=\"d\"><v>2024-03-01</v></c></row>"))
				workbook = Workbook.Load(stream);

			Assert.Equal(new DateTime(2024, 1, 1, 9, 30, 0), workbook.Worksheets[0].GetCell("A1").Value);
			Assert.Equal(new DateTime(2024, 3, 1), workbook.Worksheets[0].GetCell("B1").Value);
		}

		[Fact]
		public void LoadedSharedFormulasAreSavedEachWithItsOwnGroupAndCell()
		{
			Workbook workbook;
			// B1 starts shared formula 0 over B1:B2, and C1 starts shared formula 1 over C1:D1. B2
			// and D1 carry only the si reference to their master.
			using (MemoryStream stream = CreateSheetPackage(
				"<row r=\"1\"><c r=\"A1\"><v>1</v></c><c r=\"B1\"><f t=\"shared\" ref=\"B1:B2\" si=\"0\">A1*2</f><v>2</v></c><c r=\"C1\"><f t=\"shared\" ref=\"C1:D1\" si=\"1\">A1+1</f><v>2</v></c><c r=\"D1\"><f t=\"shared\" si=\"1\"/><v>3</v></c></row>"
				+ "<row r=\"2\"><c r=\"A2\"><v>2</v></c><c r=\"B2\"><f t=\"shared\" si=\"0\"/><v>4</v></c></row>"))
				workbook = Workbook.Load(stream);

			MemoryStream saved = XlsxSaveTests.Save(workbook);

			XmlNamespaceManager ns;
			XmlNodeList formulas = Part(saved, "/xl/worksheets/sheet1.xml", out ns).SelectNodes("//x:f[@t='shared']", ns);
			// After saving, exactly two shared formula elements remain.
			Assert.Equal(2, formulas.Count);
			foreach (XmlElement formula in formulas)
			{
				// Each element's ref covers only the cell holding it, and each carries formula
				// text rather than being empty.
				Assert.Equal(((XmlElement)formula.ParentNode).GetAttribute("r"), formula.GetAttribute("ref"));
				Assert.NotEqual("", formula.InnerText);
			}

			// The two groups keep distinct si values.
			Assert.NotEqual(((XmlElement)formulas[0]).GetAttribute("si"), ((XmlElement)formulas[1]).GetAttribute("si"));
			Assert.Equal("=A1*2", Workbook.Load(saved).Worksheets[0].GetCell("B1").Value?.ToString());
		}
	}
}
