// Stand-in for a reference to an OLE link (a document of another program); it keeps the program id, the link and its items.
using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	internal class OleLinkWorkbookReference : WorkbookReferenceBase
	{
		private readonly List<OleItem> _items = new List<OleItem>();

		public OleLinkWorkbookReference(string progId, Uri objectLink)
			: base(objectLink == null ? null : objectLink.ToString())
		{
			this.ProgId = progId;
			this.ObjectLink = objectLink;
		}

		public override bool IsExternal { get { return true; } }
		public List<OleItem> Items { get { return _items; } }
		public Uri ObjectLink { get; private set; }
		public string ProgId { get; private set; }

		protected override NamedReferenceBase CreateNamedReference(string name, object scope)
		{
			return new OleLinkNamedReference(this, name);
		}
	}
}
