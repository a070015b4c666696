/*
 * Tests OfficeDocumentManager loading and saving against packages built in memory. The first test
 * registers LoggingPartManager instances for a small graph of relationships and checks the order
 * parts are read, the parent part seen while each is read, and the data kept per part. The second
 * loads a control part with its binary part through RawPartManager and hands the loaded data to a
 * second manager that saves it. It then reopens the output to check that the relationship, the
 * binary part and the control XML come back unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Infragistics.Documents.Core;
using Infragistics.Documents.Core.Packaging;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Xunit;

namespace Documents.Core.Tests
{
	/// <summary>
	/// Loads a part as BinaryData, or keeps a control part's XML and binary parts to write them back.
	/// </summary>
	internal sealed class RawPartManager : PartManagerBase
	{
		/// <summary>
		/// The content type picks both the branch Load takes and the relationship type the manager
		/// reports.
		/// </summary>
		private readonly string _contentType;

		public RawPartManager(string contentType) { this._contentType = contentType; }

		public override string ContentType { get { return this._contentType; } }

		/// <summary>
		/// Every instance gives the same part name, so saving writes the control part to
		/// /ctrl/control.xml.
		/// </summary>
		public override string GetPartName(OfficeApplication application) { return "/ctrl/control.xml"; }

		/// <summary>
		/// Gives "urn:rel:" plus the content type, the same form the tests use when writing
		/// relationships, e.g. "urn:rel:application/bin".
		/// </summary>
		public override string GetRelationshipType(ST_ConformanceClass conformance) { return "urn:rel:" + this._contentType; }

		public override WorkItem<object> Load()
		{
			// A binary part is read whole into BinaryData; any other content type is loaded as
			// RoundTripControlData, which the save side expects back.
			if (this._contentType == "application/bin")
				return WorkItem.FromResult<object>(new BinaryData(this.PartStream.StreamToArray()));

			return WorkItem.FromResult<object>(RoundTripControlData.Load(this.DocumentManager, this.PartStream, this._contentType));
		}

		public override WorkItem Save(object context)
		{
			// The context must be the RoundTripControlData from Load; any other object makes the
			// cast throw InvalidCastException.
			return ((RoundTripControlData)context).Save(this.DocumentManager, this.PartStream, true);
		}
	}

	public class DocumentManagerTests
	{
		/// <summary>
		/// GetBytes adds no byte-order mark, so the part holds exactly the given text;
		/// FileMode.Create replaces any earlier content.
		/// </summary>
		private static void Write(IPackagePart part, string text)
		{
			using (Stream stream = part.GetStream(FileMode.Create, FileAccess.Write))
			{
				byte[] bytes = Encoding.UTF8.GetBytes(text);
				stream.Write(bytes, 0, bytes.Length);
			}
		}

		/// <summary>
		/// Logs root and item callbacks; the root hook stores "data of &lt;part uri&gt;" as the
		/// part's loaded data and logs the top of ParentPartStack, or "-" when it is empty.
		/// </summary>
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
				// Two relationships to the same sheet, one to a part that does not exist and one
				// external link; the sheet must still be loaded only once and the others skipped.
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

				// The sheet's entries come before the book's, and while the sheet loads the book
				// is on the parent stack; the book itself has no parent.
				Assert.Equal(new[] { "root#0", "parent /book.xml", "item#0 id=sheet", "/item", "/root", "loaded",
					"root#0", "parent -", "item#0 id=book", "/item", "/root", "loaded" }, log);
				Assert.Equal("data of /sheets/s.xml", documentManager.GetPartData(documentManager.GetPart(new Uri("/sheets/s.xml", UriKind.Relative))));
				// Once loading ends no part is left active.
				Assert.Null(documentManager.ActivePart);
			}
		}

		[Fact]
		public void ControlDataComesBackUnchangedWithItsBinaryPartsEvenOfUnregisteredTypes()
		{
			var stream = new MemoryStream();
			using (IPackage package = new PackageFactory().Open(stream, FileMode.Create))
			{
				IPackagePart control = package.CreatePart(new Uri("/ctrl/control.xml", UriKind.Relative), "application/control");
				// The control XML names rId5, the id of its relationship to the binary part, so
				// the id has to survive the round trip.
				Write(control, "<c r='rId5'/>");
				Write(package.CreatePart(new Uri("/ctrl/data.bin", UriKind.Relative), "application/bin"), "BIN");
				package.CreateRelationship(new Uri("ctrl/control.xml", UriKind.Relative), RelationshipTargetMode.Internal, "urn:rel:application/control", "rId1");
				control.CreateRelationship(new Uri("data.bin", UriKind.Relative), RelationshipTargetMode.Internal, "urn:rel:application/bin", "rId5");
				// An external relationship that the saved output is expected not to keep (see the
				// Single call below).
				control.CreateRelationship(new Uri("http://example.com/", UriKind.Absolute), RelationshipTargetMode.External, "urn:rel:link", "rId6");
			}

			stream.Position = 0;
			object data;
			using (var loading = new TestDocumentManager(new PackageFactory(), stream))
			{
				loading.Register(new RawPartManager("application/control"));
				// Only the loading side registers a manager for the binary type; the saving side
				// registers none and must still write the binary part.
				loading.Register(new RawPartManager("application/bin"));
				loading.Load().Wait();
				data = loading.GetPartData(loading.GetPart(new Uri("/ctrl/control.xml", UriKind.Relative)));
			}

			var output = new MemoryStream();
			// false makes this manager a saving one.
			using (var saving = new TestDocumentManager(new PackageFactory(), output, false))
			{
				// Becomes SaveCore: writes a new control part from the data loaded above.
				saving.SaveAction = m => m.CreatePart(new RawPartManager("application/control"), data);
				saving.Save().Wait();
			}

			output.Position = 0;
			using (IPackage package = new PackageFactory().Open(output, FileMode.Open))
			{
				IPackagePart control = package.GetPart(new Uri("/ctrl/control.xml", UriKind.Relative));
				// Single requires exactly one relationship on the saved control part, the binary
				// one.
				IPackageRelationship binary = control.GetRelationships().Single();
				// The id, relative target and relationship type are all kept as they were loaded.
				Assert.Equal(new[] { "rId5", "data.bin", "urn:rel:application/bin" }, new[] { binary.Id, binary.TargetUri.OriginalString, binary.RelationshipType });
				Assert.Equal("application/bin", package.GetPart(binary.GetTargetPartPath()).ContentType);
				using (var reader = new StreamReader(package.GetPart(binary.GetTargetPartPath()).GetStream(FileMode.Open, FileAccess.Read)))
					Assert.Equal("BIN", reader.ReadToEnd());
				using (var reader = new StreamReader(control.GetStream(FileMode.Open, FileAccess.Read)))
					Assert.Equal("<c r='rId5'/>", reader.ReadToEnd());
			}
		}
	}
}
