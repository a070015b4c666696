using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Infragistics.Documents.Core;
using Infragistics.Documents.Core.Packaging;
using Infragistics.Documents.OfficeOpenXml.Core;
using Xunit;

namespace Documents.Core.Tests
{
	public class DocumentManagerTests
	{
		private static void Write(IPackagePart part, string text)
		{
			using (Stream stream = part.GetStream(FileMode.Create, FileAccess.Write))
			{
				byte[] bytes = Encoding.UTF8.GetBytes(text);
				stream.Write(bytes, 0, bytes.Length);
			}
		}

		private static LoggingPartManager Manager(string contentType, List<string> log)
		{
			var manager = new LoggingPartManager(contentType, "root", "item");
			manager.Log = log;
			manager.Hooks["root"] = m =>
			{
				OfficeDocumentManager documentManager = m.DocumentManager;
				m.LoadedData = "data of " + documentManager.ActivePart.Uri;
				m.Log.Add("parent " + (documentManager.ParentPartStack.Count == 0 ? "-" : documentManager.ParentPartStack.Peek().Uri.ToString()));
			};
			return manager;
		}

		[Fact]
		public void LoadReadsEachReachablePartOnceTargetsFirst()
		{
			var stream = new MemoryStream();
			using (IPackage package = new PackageFactory().Open(stream, FileMode.Create))
			{
				IPackagePart book = package.CreatePart(new Uri("/book.xml", UriKind.Relative), "application/book+xml");
				Write(book, "<root xmlns='urn:t'><item id='book'/></root>");
				IPackagePart sheet = package.CreatePart(new Uri("/sheets/s.xml", UriKind.Relative), "application/sheet+xml");
				Write(sheet, "<root xmlns='urn:t'><item id='sheet'/></root>");
				package.CreateRelationship(new Uri("book.xml", UriKind.Relative), RelationshipTargetMode.Internal, "urn:rel:application/book+xml", "rId1");
				book.CreateRelationship(new Uri("sheets/s.xml", UriKind.Relative), RelationshipTargetMode.Internal, "urn:rel:application/sheet+xml", "rId1");
				book.CreateRelationship(new Uri("sheets/s.xml", UriKind.Relative), RelationshipTargetMode.Internal, "urn:rel:application/sheet+xml", "rId2");
				book.CreateRelationship(new Uri("missing.xml", UriKind.Relative), RelationshipTargetMode.Internal, "urn:rel:application/sheet+xml", "rId3");
				book.CreateRelationship(new Uri("http://example.com/", UriKind.Absolute), RelationshipTargetMode.External, "urn:rel:link", "rId4");
			}

			stream.Position = 0;
			var log = new List<string>();
			var documentManager = new TestDocumentManager(new PackageFactory(), stream);
			using (documentManager)
			{
				documentManager.Register(Manager("application/book+xml", log));
				documentManager.Register(Manager("application/sheet+xml", log));
				documentManager.Load().Wait();

				Assert.Equal(new[] { "root#0", "parent /book.xml", "item#0 id=sheet", "/item", "/root", "loaded",
					"root#0", "parent -", "item#0 id=book", "/item", "/root", "loaded" }, log);
				Assert.Equal("data of /sheets/s.xml", documentManager.GetPartData(documentManager.GetPart(new Uri("/sheets/s.xml", UriKind.Relative))));
				Assert.Null(documentManager.ActivePart);
			}
		}
	}
}
