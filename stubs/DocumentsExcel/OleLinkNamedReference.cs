// Stand-in for the name of an item of an OLE link; it keeps the link and the name.
namespace Infragistics.Documents.Excel
{
	internal class OleLinkNamedReference : NamedReferenceBase
	{
		public OleLinkNamedReference(OleLinkWorkbookReference workbookReference, string name)
			: base(name, workbookReference, NameType.OleObject, workbookReference)
		{
		}
	}
}
