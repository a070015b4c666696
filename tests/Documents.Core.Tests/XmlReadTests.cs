/*
 * Tests how XML parts are read. TestDocumentManager is a minimal Excel, transitional document
 * manager that exposes part manager registration and takes its save step from a delegate.
 * LoggingPartManager registers element-loaded and children-loaded callbacks for chosen local names
 * in urn:t and logs each callback, each unknown XML and unknown structure, and the end of Load;
 * hooks keyed by local name let a test act in the middle of reading. Load clones a prototype onto
 * a stream of the XML, runs it to completion and returns the log, which each test compares with an
 * expected sequence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Infragistics.Documents.Core;
using Infragistics.Documents.Core.Packaging;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Xunit;

namespace Documents.Core.Tests
{
	internal sealed class TestDocumentManager : OfficeDocumentManager
	{
		/// <summary>
		/// Must be set before Save: SaveCore invokes it directly, and a null delegate throws
		/// NullReferenceException.
		/// </summary>
		public Func<OfficeDocumentManager, WorkItem> SaveAction;

		/// <summary>
		/// All arguments are optional; the XML tests pass none and call Initialize, while the
		/// loading tests pass a factory and stream.
		/// </summary>
		public TestDocumentManager(IPackageFactory factory = null, Stream stream = null, bool isLoading = true)
			: base(factory, stream, isLoading, null)
		{
		}

		public override OfficeApplication Application { get { return OfficeApplication.Excel; } }

		public override DrawingNamespaceDefinitionBase DrawingPropertiesNamespace { get { return null; } }

		protected override ST_ConformanceClass GetConformance() { return ST_ConformanceClass.transitional; }

		protected override WorkItem SaveCore() { return this.SaveAction(this); }

		/// <summary>
		/// Makes the protected prototype registration reachable from the tests.
		/// </summary>
		public void Register(PartManagerBase partManager) { this.RegisterPartManagerPrototype(partManager); }
	}

	/// <summary>
	/// Logs the callbacks of the elements in namespace urn:t whose local names it is given.
	/// </summary>
	internal sealed class LoggingPartManager : XmlPartManagerBase
	{
		/// <summary>
		/// Callback keys are this namespace, a slash and the local name, e.g. "urn:t/item".
		/// </summary>
		public const string Ns = "urn:t";
		public List<string> Log = new List<string>();
		public readonly Dictionary<string, UnknownElementAction> Actions = new Dictionary<string, UnknownElementAction>();
		public readonly Dictionary<string, Action<LoggingPartManager>> Hooks = new Dictionary<string, Action<LoggingPartManager>>();
		private readonly string _contentType;

		public LoggingPartManager(string contentType, params string[] localNames)
		{
			this._contentType = contentType;
			foreach (string name in localNames)
			{
				// The start callback writes the element's entry and runs its hook; the
				// children-loaded callback writes "/" plus the local name.
				this.RegisterOnElementLoadedCallback(Ns + "/" + name, m => ((LoggingPartManager)m).OnStart());
				this.RegisterOnChildrenLoadedCallback(Ns + "/" + name, m => ((LoggingPartManager)m).Log.Add("/" + m.XmlReadManager.CurrentElementName.LocalName));
			}
		}

		private void OnStart()
		{
			XmlReadManager reader = this.XmlReadManager;
			string name = reader.CurrentElementName.LocalName;
			// The entry is name#index, then " name=value" per attribute and " =text" when the
			// element has a value, e.g. "item#0 id=1 =text".
			var text = new StringBuilder(name + "#" + reader.CurrentElementIndex);
			foreach (AttributeValue attribute in reader.CurrentElementAttributes)
				text.Append(" " + attribute.AttributeName + "=" + attribute.Value);
			if (reader.CurrentElementValue != null)
				text.Append(" =" + reader.CurrentElementValue);
			this.Log.Add(text.ToString());

			Action<LoggingPartManager> hook;
			// The hook runs after the entry is logged, so its own entries follow the element's.
			if (this.Hooks.TryGetValue(name, out hook))
				hook(this);
		}

		public override UnknownElementAction GetUnknownElementAction(string strictElementName)
		{
			UnknownElementAction action;
			// Keys on the part after the last '/', e.g. "urn:t/raw" gives "raw"; names with no
			// entry are ignored.
			return this.Actions.TryGetValue(strictElementName.Substring(strictElementName.LastIndexOf('/') + 1), out action) ? action : UnknownElementAction.Ignore;
		}

		public override void OnUnknownXmlLoaded(string xml) { this.Log.Add("xml " + xml); }

		public override void OnUnknownStructureLoaded(UnknownStructure unknownStructure)
		{
			UnknownElementCache root = unknownStructure.RootElement;
			// Logs the root's name, its k attribute and each child as name=value joined by commas,
			// e.g. "structure cached k=v [child=t,child=]".
			this.Log.Add("structure " + root.ElementName.LocalName + " k=" + root.GetAttribute("k", this.DocumentManager).Value.Value + " [" +
				string.Join(",", root.Children.Select(c => c.ElementName.LocalName + "=" + c.Value)) + "]");
		}

		public override string ContentType { get { return this._contentType; } }

		public override string GetPartName(OfficeApplication application) { return "/part.xml"; }

		public override string GetRelationshipType(ST_ConformanceClass conformance) { return "urn:rel:" + this._contentType; }

		public override WorkItem<object> Load()
		{
			// Appends "loaded" once the base load completes and passes its result on, so it is
			// always the last entry.
			return base.Load().Then(t => { this.Log.Add("loaded"); return t.GetResult(); });
		}
	}

	public class XmlReadTests
	{
		private const string Mc = "xmlns:mc='http://schemas.openxmlformats.org/markup-compatibility/2006'";
		/// <summary>
		/// Default namespace urn:t; x is bound to a namespace the tests expect the reader not to
		/// support, a to DrawingML main which it supports, mc to markup compatibility.
		/// </summary>
		private const string Names = "xmlns='urn:t' xmlns:x='urn:unknown' xmlns:a='http://schemas.openxmlformats.org/drawingml/2006/main' " + Mc;

		internal static List<string> Load(string xml, LoggingPartManager prototype)
		{
			var documentManager = new TestDocumentManager();
			documentManager.Initialize();
			// The clone, not the prototype, reads the stream, and its log is returned.
			var manager = (LoggingPartManager)prototype.CloneForSerialization(documentManager, new MemoryStream(Encoding.UTF8.GetBytes(xml)));
			// GetResult drives every slice of the read to completion.
			manager.Load().GetResult();
			return manager.Log;
		}

		private static LoggingPartManager Manager(params string[] names)
		{
			return new LoggingPartManager("application/test+xml", names);
		}

		[Fact]
		public void CallbacksSeeTheElementsOfThePartInOrder()
		{
			// The comment and whitespace give no entries; the Choice requiring x is skipped, the
			// one requiring a is read, and the Fallback is skipped.
			string xml = "<?xml version='1.0'?><root " + Names + " mc:Ignorable='x'>\n  <!-- c --><item id='1'>text</item>\n" +
				"  <mc:AlternateContent><mc:Choice Requires='x'><item id='unsupported'/></mc:Choice>" +
				"<mc:Choice Requires='a'><item id='chosen'/></mc:Choice><mc:Fallback><item id='fallback'/></mc:Fallback></mc:AlternateContent>\n" +
				"  <item id='2' x:extra='e'/>\n</root>";

			// The second plain item has index 2 because AlternateContent counts as sibling 1;
			// x:extra is logged as a normal attribute.
			Assert.Equal(new[] { "root#0", "item#0 id=1 =text", "/item", "item#0 id=chosen", "/item", "item#2 id=2 x:extra=e", "/item", "/root", "loaded" },
				Load(xml, Manager("root", "item")));
		}

		[Fact]
		public void FallbackIsLoadedWhenNoChoiceIsSupportedOrTheChoiceIsMarkedUnsupported()
		{
			// The first choice requires x, so its Fallback is read; the second choice is read
			// until mark flags it unsupported, and then its Fallback is read too.
			string xml = "<root " + Names + "><mc:AlternateContent><mc:Choice Requires='x'><item id='c'/></mc:Choice>" +
				"<mc:Fallback><item id='f'/></mc:Fallback></mc:AlternateContent><mc:AlternateContent>" +
				"<mc:Choice Requires='a'><item id='in'/><mark/></mc:Choice><mc:Fallback><item id='g'/></mc:Fallback></mc:AlternateContent><item id='end'/></root>";

			var manager = Manager("root", "item", "mark");
			bool wasInChoice = false;
			manager.Hooks["mark"] = m => { wasInChoice = m.XmlReadManager.IsInAlternateContentChoice; m.XmlReadManager.MarkCurrentAlternateContentChoiceUnsupported(); };

			// Entries already logged from the rejected choice stay, and the fallback's entries
			// follow.
			Assert.Equal(new[] { "root#0", "item#0 id=f", "/item", "item#0 id=in", "/item", "mark#1", "/mark", "item#0 id=g", "/item", "item#2 id=end", "/item", "/root", "loaded" },
				Load(xml, manager));
			Assert.True(wasInChoice);
		}

		[Fact]
		public void AnEmptyRejectedChoiceLeavesTheFallback()
		{
			// An empty choice with an unsupported requirement still lets the Fallback load; the
			// final item has index 1.
			string xml = "<root " + Names + "><mc:AlternateContent><mc:Choice Requires='x'/><mc:Fallback><item id='f'/></mc:Fallback></mc:AlternateContent><item id='end'/></root>";
			Assert.Equal(new[] { "root#0", "item#0 id=f", "/item", "item#1 id=end", "/item", "/root", "loaded" }, Load(xml, Manager("root", "item")));
		}

		[Fact]
		public void AChoiceMarkedUnsupportedAfterANestedAlternateContentFallsBack()
		{
			// mark comes after a nested AlternateContent has closed, so marking applies to the
			// outer choice and its Fallback is read.
			string xml = "<root " + Names + "><mc:AlternateContent><mc:Choice Requires='a'>" +
				"<mc:AlternateContent><mc:Choice Requires='a'><item id='nested'/></mc:Choice></mc:AlternateContent><mark/></mc:Choice>" +
				"<mc:Fallback><item id='f'/></mc:Fallback></mc:AlternateContent></root>";

			var manager = Manager("root", "item", "mark");
			manager.Hooks["mark"] = m => m.XmlReadManager.MarkCurrentAlternateContentChoiceUnsupported();

			Assert.Equal(new[] { "root#0", "item#0 id=nested", "/item", "mark#1", "/mark", "item#0 id=f", "/item", "/root", "loaded" }, Load(xml, manager));
		}

		[Fact]
		public void IgnorableNamespacesHoldForTheElementAndItsDescendantsOnly()
		{
			// Ignorable on group covers the item inside it but not the item after group.
			string xml = "<root " + Names + "><group mc:Ignorable='x a'><item/></group><item/></root>";
			var manager = Manager("root", "group", "item");
			manager.Hooks["item"] = m => m.Log.Add("ignorable " + m.XmlReadManager.CanNamespaceBeIgnored("urn:unknown") + " " +
				m.XmlReadManager.CanNamespaceBeIgnored("http://schemas.openxmlformats.org/drawingml/2006/main"));

			Assert.Equal(new[] { "root#0", "group#0", "item#0", "ignorable True True", "/item", "/group", "item#1", "ignorable False False", "/item", "/root", "loaded" },
				Load(xml, manager));
		}

		[Fact]
		public void ElementsWithoutCallbacksFollowTheirUnknownElementAction()
		{
			// skipped has no action, so it and its item are skipped; raw is cached as XML, cached
			// as a structure, wrapper's children are read normally, and the last item has index 4.
			string xml = "<root xmlns='urn:t'><skipped><item id='no'/></skipped>\n<raw><b/></raw>\n" +
				"<cached k='v'><child>t</child><child/></cached><wrapper><item id='inner'/></wrapper><item id='last'/></root>";
			var manager = Manager("root", "item");
			manager.Actions["raw"] = UnknownElementAction.CacheXml;
			manager.Actions["cached"] = UnknownElementAction.CacheStructure;
			manager.Actions["wrapper"] = UnknownElementAction.LoadChildrenNormally;

			// The cached XML comes back re-serialized, with double quotes and "<b />".
			Assert.Equal(new[] { "root#0", "xml <raw xmlns=\"urn:t\"><b /></raw>", "structure cached k=v [child=t,child=]", "item#0 id=inner", "/item",
				"item#4 id=last", "/item", "/root", "loaded" }, Load(xml, manager));
		}

		[Fact]
		public void FastLoadingResumesWithTheSiblingsOfTheFastElement()
		{
			string xml = "<root " + Names + "><a/><fast><item id='f1'><v>1</v></item><mc:AlternateContent><mc:Choice Requires='a'><item id='c'/></mc:Choice>" +
				"</mc:AlternateContent><item id='f2'/></fast><item id='after'/><b/></root>";
			var manager = Manager("root", "a", "fast", "item", "v", "b");
			// Fast loading from fast's hook still produces the same callbacks for its descendants,
			// including the chosen item in AlternateContent, and reading goes on normally with
			// fast's siblings.
			manager.Hooks["fast"] = m => m.XmlReadManager.UseFastLoadingForDescendants();

			Assert.Equal(new[] { "root#0", "a#0", "/a", "fast#1", "item#0 id=f1", "v#0 =1", "/v", "/item", "item#0 id=c", "/item", "item#2 id=f2", "/item", "/fast",
				"item#2 id=after", "/item", "b#3", "/b", "/root", "loaded" }, Load(xml, manager));
		}

		[Fact]
		public void LongPartsAreReadAcrossSlices()
		{
			// 2500 items inside fast and 2500 after it, enough to be read across several slices.
			var xml = new StringBuilder("<root xmlns='urn:t'><fast>");
			for (int i = 0; i < 2500; i++)
				xml.Append("<item/>");
			xml.Append("</fast>");
			for (int i = 0; i < 2500; i++)
				xml.Append("<item/>");
			xml.Append("<end/></root>");

			var manager = Manager("root", "fast", "item", "end");
			manager.Hooks["fast"] = m => m.XmlReadManager.UseFastLoadingForDescendants();
			List<string> log = Load(xml.ToString(), manager);

			// Each item gives a start and an end entry: 5000 items, 10000 entries.
			Assert.Equal(10000, log.Count(e => e.StartsWith("item") || e == "/item"));
			// Skipping root#0, fast#1 and the 4998 entries of items 0 to 2498 lands on the last
			// item inside fast; the first item after fast has index 1 because fast is sibling 0.
			Assert.Equal(new[] { "item#2499", "/item", "/fast", "item#1", "/item" }, log.Skip(2 + 5000 - 2).Take(5));
			// The last item after fast is sibling 2500 and end is 2501.
			Assert.Equal(new[] { "item#2500", "/item", "end#2501", "/end", "/root", "loaded" }, log.Skip(log.Count - 6));
		}

		[Fact]
		public void ContextPushedByAnElementIsPoppedWhenItEnds()
		{
			string xml = "<root xmlns='urn:t'><row><item/></row><item/></root>";
			var manager = Manager("root", "row", "item");
			// row pushes a context entry; the item inside sees it, while the item after row sees
			// an empty stack, and Get<string> then gives null, which concatenates as nothing.
			manager.Hooks["row"] = m => m.ContextStack.Push("row");
			manager.Hooks["item"] = m => m.Log.Add("context " + m.ContextStack.Count + " " + m.ContextStack.Get<string>());

			Assert.Equal(new[] { "root#0", "row#0", "item#0", "context 1 row", "/item", "/row", "item#1", "context 0 ", "/item", "/root", "loaded" }, Load(xml, manager));
		}

		[Fact]
		public void StrictNamesUseTheStrictNamespaceOfRegisteredNamespaces()
		{
			var documentManager = new TestDocumentManager();
			documentManager.Initialize();
			// The transitional DrawingML namespace is swapped for its strict one plus "/t"; an
			// unregistered namespace is kept as is, and an empty namespace gives only the local
			// name.
			Assert.Equal("http://purl.oclc.org/ooxml/drawingml/main/t", new QualifiedNameInfo("a", DrawingMLMain.Instance.GetNamespaceUri(ST_ConformanceClass.transitional), "t").GetStrictQualifiedName(documentManager));
			Assert.Equal("urn:t/x", new QualifiedNameInfo("", "urn:t", "x").GetStrictQualifiedName(documentManager));
			Assert.Equal("sqref", new QualifiedNameInfo("", "", "sqref").GetStrictQualifiedName(documentManager));
		}
	}
}
