/*
 * Checks the package layer (PackageFactory, IPackage, IPackagePart, IPackageRelationship and
 * OverrideContentTypePart) against zip packages written directly with System.IO.Packaging.
 * MakePackage writes a workbook part and a sheet part with content. It adds a root relationship to
 * the workbook and, from the workbook, relationships to the sheet and to an external link, then
 * rewinds the stream for reading. Tests cover navigation by relationship, the same wrapper being
 * returned for a part, null for missing items, read-only open, relative paths and content-type
 * overrides.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using Infragistics.Documents.Core.Packaging;
using Xunit;

namespace Documents.Core.Tests
{
	public class PackageTests
	{
		/// <summary>
		/// Office Open XML spreadsheet content and relationship types, compared against what the
		/// wrappers report.
		/// </summary>
		internal const string WorkbookType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml";
		internal const string SheetType = "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml";
		internal const string DocumentRel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
		internal const string SheetRel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet";
		internal const string LinkRel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/hyperlink";

		internal static MemoryStream MakePackage()
		{
			var stream = new MemoryStream();
			using (Package package = Package.Open(stream, FileMode.Create, FileAccess.ReadWrite))
			{
				package.GetRelationships(); // see PackageWrapper's constructor
				PackagePart workbook = package.CreatePart(new Uri("/xl/workbook.xml", UriKind.Relative), WorkbookType);
				PackagePart sheet = package.CreatePart(new Uri("/xl/worksheets/sheet1.xml", UriKind.Relative), SheetType);
				using (Stream s = sheet.GetStream())
					s.Write(Encoding.UTF8.GetBytes("<sheet/>"), 0, 8);

				package.CreateRelationship(new Uri("xl/workbook.xml", UriKind.Relative), TargetMode.Internal, DocumentRel, "rId1");
				// The target is relative to the workbook's folder /xl/, so it resolves to
				// /xl/worksheets/sheet1.xml.
				workbook.CreateRelationship(new Uri("worksheets/sheet1.xml", UriKind.Relative), TargetMode.Internal, SheetRel, "rId1");
				workbook.CreateRelationship(new Uri("http://example.com/", UriKind.Absolute), TargetMode.External, LinkRel, "rId2");
			}

			// Rewound so the factory reads the package from its start.
			stream.Position = 0;
			return stream;
		}

		[Fact]
		public void PackageFactoryOpensAZipPackageWithItsPartsAndRelationships()
		{
			using (IPackage package = new PackageFactory().Open(MakePackage(), FileMode.Open))
			{
				IPackageRelationship root = package.GetRelationships().Single();
				Assert.Equal(DocumentRel, root.RelationshipType);
				// The relative target "xl/workbook.xml" resolves against the package root to the
				// absolute part path.
				Assert.Equal("/xl/workbook.xml", root.GetTargetPartPath().OriginalString);

				IPackagePart workbook = package.GetPart(root.GetTargetPartPath());
				Assert.Equal(WorkbookType, workbook.ContentType);
				Assert.Same(package, workbook.Package);
				// Looking the part up by path gives the same wrapper object as navigation did.
				Assert.Same(workbook, package.GetPart(new Uri("/xl/workbook.xml", UriKind.Relative)));

				IPackageRelationship sheetRel = workbook.GetRelationship("rId1");
				Assert.Equal(RelationshipTargetMode.Internal, sheetRel.TargetMode);
				IPackagePart sheet = package.GetPart(sheetRel.GetTargetPartPath());
				Assert.Equal("/xl/worksheets/sheet1.xml", sheet.Uri.ToString());
				using (var reader = new StreamReader(sheet.GetStream(FileMode.Open, FileAccess.Read)))
					Assert.Equal("<sheet/>", reader.ReadToEnd());

				IPackageRelationship link = workbook.GetRelationships().Single(r => r.Id == "rId2");
				Assert.Equal(RelationshipTargetMode.External, link.TargetMode);
				Assert.Equal("http://example.com/", link.TargetUri.ToString());

				// Relationship parts ending in .rels are filtered out and the rest sorted, so only
				// the two content parts are compared.
				Assert.Equal(new[] { "/xl/workbook.xml", "/xl/worksheets/sheet1.xml" }, package.GetParts().Select(p => p.Uri.ToString()).Where(u => !u.EndsWith(".rels")).OrderBy(u => u));
				Assert.Same(workbook, package.GetParts().First(p => p.Uri.ToString() == "/xl/workbook.xml"));
			}
		}

		[Fact]
		public void MissingPartsAndRelationshipsGiveNull()
		{
			using (IPackage package = new PackageFactory().Open(MakePackage(), FileMode.Open))
			{
				// Missing parts and relationship ids give null or false, not an exception.
				Assert.Null(package.GetPart(new Uri("/xl/missing.xml", UriKind.Relative)));
				Assert.False(package.PartExists(new Uri("/xl/missing.xml", UriKind.Relative)));
				Assert.Null(package.GetRelationship("rId9"));
				Assert.Null(package.GetPart(new Uri("/xl/workbook.xml", UriKind.Relative)).GetRelationship("rId9"));
			}
		}

		[Fact]
		public void FileModeOpenIsReadOnlyAndOtherModesCanWrite()
		{
			using (IPackage package = new PackageFactory().Open(MakePackage(), FileMode.Open))
				Assert.ThrowsAny<Exception>(() => package.CreatePart(new Uri("/new.xml", UriKind.Relative), "application/xml"));

			var stream = new MemoryStream();
			using (IPackage package = new PackageFactory().Open(stream, FileMode.Create))
			{
				// Paths made with UriKind.RelativeOrAbsolute (absolute file URIs on Mono) name parts too.
				IPackagePart part = package.CreatePart(new Uri("/a/b.xml", UriKind.RelativeOrAbsolute), "application/xml");
				package.CreateRelationship(PackageUtilities.GetRelativePath(new Uri("/", UriKind.Relative), part.Uri), RelationshipTargetMode.Internal, DocumentRel, "rId1");
				// From /a/b.xml to /c/d.xml gives "../c/d.xml"; /c/d.xml is never created, only
				// the stored target is checked.
				part.CreateRelationship(PackageUtilities.GetRelativePath(part.Uri, new Uri("/c/d.xml", UriKind.RelativeOrAbsolute)), RelationshipTargetMode.Internal, SheetRel, "rId1");
			}

			stream.Position = 0;
			using (IPackage package = new PackageFactory().Open(stream, FileMode.Open))
			{
				IPackageRelationship root = package.GetRelationship("rId1");
				Assert.Equal("a/b.xml", root.TargetUri.OriginalString);
				IPackageRelationship child = package.GetPart(root.GetTargetPartPath()).GetRelationship("rId1");
				Assert.Equal("../c/d.xml", child.TargetUri.OriginalString);
				// Resolving "../c/d.xml" against /a/b.xml gives back /c/d.xml.
				Assert.Equal("/c/d.xml", child.GetTargetPartPath().OriginalString);
			}
		}

		[Fact]
		public void OverrideContentTypePartChangesOnlyTheContentType()
		{
			using (IPackage package = new PackageFactory().Open(MakePackage(), FileMode.Open))
			{
				IPackagePart inner = package.GetPart(new Uri("/xl/workbook.xml", UriKind.Relative));
				// Wraps an existing part and replaces only its content type; Uri, Package and
				// relationships pass through to the inner part.
				IPackagePart part = new OverrideContentTypePart(inner, "application/xml");
				Assert.Equal("application/xml", part.ContentType);
				Assert.Equal(inner.Uri, part.Uri);
				Assert.Same(package, part.Package);
				Assert.Equal(SheetRel, part.GetRelationship("rId1").RelationshipType);
				// The workbook's two relationships, to the sheet and to the link.
				Assert.Equal(2, part.GetRelationships().Count());

				// A null content type falls back to the inner part's own type.
				Assert.Equal(WorkbookType, new OverrideContentTypePart(inner, null).ContentType);
				// A null inner part throws NullReferenceException at construction.
				Assert.Throws<NullReferenceException>(() => new OverrideContentTypePart(null, null));
			}
		}
	}
}
