// Stand-in for the custom view's named reference of hidden columns: it builds no defined name (that needs the formula
// engine), so CreateNamedReference gives null and no name is saved.
namespace Infragistics.Documents.Excel
{
	public sealed partial class HiddenColumnCollection
	{
		internal NamedReference CreateNamedReference()
		{
			return null;
		}
	}
}
