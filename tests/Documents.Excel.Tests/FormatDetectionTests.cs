/*
 * Checks Workbook.GetWorkbookFormat, which picks a workbook format from a file extension, from a
 * stream's content or from a file's content. CreatePackage builds in-memory OPC packages whose
 * main part content type and relationship type choose the expected format. The tests also cover
 * the stream position after detection, the rejection of unknown input with the parameter name, and
 * reading a file that another reader holds open.
 */
using System;
using System.IO;
using System.IO.Packaging;
using Infragistics.Documents.Excel;
using Xunit;

namespace Documents.Excel.Tests
{
	public class FormatDetectionTests
	{
		/// <summary>
		/// The content type of a workbook main part and the transitional and strict relationship
		/// types that point at it. Only the relationship type separates Excel2007 from
		/// StrictOpenXml.
		/// </summary>
		private const string SheetMain = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml";
		private const string OfficeDocument = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
		private const string StrictOfficeDocument = "http://purl.oclc.org/ooxml/officeDocument/relationships/officeDocument";

		private static readonly byte[] CompoundFileSignature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };

		/// <summary>
		/// Writes one /xl/workbook.xml part with the given content type and a package-level
		/// relationship of the given type. The stream is rewound after the package is disposed,
		/// because writing leaves it at the end and detection reads from the current position.
		/// </summary>
		private static MemoryStream CreatePackage(string mainContentType, string relationshipType)
		{
			MemoryStream stream = new MemoryStream();
			using (Package package = Package.Open(stream, FileMode.Create, FileAccess.ReadWrite))
			{
				Uri mainPart = new Uri("/xl/workbook.xml", UriKind.Relative);
				using (Stream partStream = package.CreatePart(mainPart, mainContentType).GetStream())
				{
					byte[] xml = System.Text.Encoding.UTF8.GetBytes("<workbook/>");
					partStream.Write(xml, 0, xml.Length);
				}
				package.CreateRelationship(mainPart, TargetMode.Internal, relationshipType);
			}
			stream.Position = 0;
			return stream;
		}

		[Fact]
		public void FormatComesFromFileNameOrContent()
		{
			Assert.Equal(WorkbookFormat.Excel97To2003, Workbook.GetWorkbookFormat("a.xls"));
			// The extension is matched without regard to case or folder, so a full path ending in
			// .XLSX still counts.
			Assert.Equal(WorkbookFormat.Excel2007, Workbook.GetWorkbookFormat(@"c:\x\Book.XLSX"));
			Assert.Equal(WorkbookFormat.Excel2007MacroEnabled, Workbook.GetWorkbookFormat("a.xlsm"));
			Assert.Equal(WorkbookFormat.Excel2007Template, Workbook.GetWorkbookFormat("a.xltx"));
			Assert.Equal(WorkbookFormat.Excel2007MacroEnabledTemplate, Workbook.GetWorkbookFormat("a.xltm"));

			MemoryStream package = CreatePackage(SheetMain, OfficeDocument);
			Assert.Equal(WorkbookFormat.Excel2007, Workbook.GetWorkbookFormat(package));
			// Detection leaves the caller's stream open, so the same stream can then be passed to
			// a load.
			Assert.True(package.CanRead); // left open, to be loaded next
			Assert.Equal(WorkbookFormat.StrictOpenXml, Workbook.GetWorkbookFormat(CreatePackage(SheetMain, StrictOfficeDocument)));
			Assert.Equal(WorkbookFormat.Excel2007MacroEnabled, Workbook.GetWorkbookFormat(CreatePackage("application/vnd.ms-excel.sheet.macroEnabled.main+xml", OfficeDocument)));
			Assert.Equal(WorkbookFormat.Excel2007Template, Workbook.GetWorkbookFormat(CreatePackage("application/vnd.openxmlformats-officedocument.spreadsheetml.template.main+xml", OfficeDocument)));
			Assert.Equal(WorkbookFormat.Excel2007MacroEnabledTemplate, Workbook.GetWorkbookFormat(CreatePackage("application/vnd.ms-excel.template.macroEnabled.main+xml", OfficeDocument)));
		}

		[Fact]
		public void CompoundFileStreamIsExcel97To2003AndKeepsItsPosition()
		{
			// The compound-file signature is placed at offset 8 with the stream positioned there.
			// This shows that detection reads from the current position and seeks back to it
			// afterwards.
			byte[] bytes = new byte[520];
			CompoundFileSignature.CopyTo(bytes, 8);
			MemoryStream stream = new MemoryStream(bytes);
			stream.Position = 8;

			Assert.Equal(WorkbookFormat.Excel97To2003, Workbook.GetWorkbookFormat(stream));
			Assert.Equal(8, stream.Position);
		}

		[Fact]
		public void UnknownNamesAndContentAreRejected()
		{
			Assert.Null(Workbook.GetWorkbookFormat("a.txt"));
			Assert.Null(Workbook.GetWorkbookFormat("noextension"));
			// An empty stream gives Undefined, while unrecognised names give null. The two kinds
			// of input report "unknown" differently.
			Assert.Equal(WorkbookFormat.Undefined, Workbook.GetWorkbookFormat(new MemoryStream()));

			// the signature cut short, and a package whose main part is not a workbook
			ArgumentException e = Assert.Throws<ArgumentException>(() => Workbook.GetWorkbookFormat(new MemoryStream(CompoundFileSignature, 0, 7)));
			Assert.Equal("stream", e.ParamName);
			Assert.Throws<ArgumentException>(() => Workbook.GetWorkbookFormat(CreatePackage("application/xml", OfficeDocument)));
		}

		[Fact]
		public void FileWithOtherExtensionIsReadWhileAnotherReaderHoldsIt()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dat");
			try
			{
				File.WriteAllBytes(path, CreatePackage(SheetMain, OfficeDocument).ToArray());
				// The file is marked read-only and opened by a second reader that shares only
				// reading. Detection must therefore open it for reading with compatible sharing.
				File.SetAttributes(path, FileAttributes.ReadOnly);

				// a reader which shares the file for reading only
				using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
					Assert.Equal(WorkbookFormat.Excel2007, Workbook.GetWorkbookFormat(path, null));

				File.SetAttributes(path, FileAttributes.Normal);
				File.WriteAllText(path, "plain text");
				// A file whose content is neither a package nor a compound file is rejected with
				// fileName as the parameter name.
				Assert.Equal("fileName", Assert.Throws<ArgumentException>(() => Workbook.GetWorkbookFormat(path, null)).ParamName);
			}
			finally
			{
				// Clears read-only before deleting, because File.Delete fails on a read-only file.
				File.SetAttributes(path, FileAttributes.Normal);
				File.Delete(path);
			}
		}
	}
}
