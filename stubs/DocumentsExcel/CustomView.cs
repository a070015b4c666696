// Stand-in for the hidden columns a custom view keeps: none are kept, so the lookup answers null.
namespace Infragistics.Documents.Excel
{
	public partial class CustomView
	{
		internal HiddenColumnCollection GetHiddenColumns( Worksheet worksheet, bool createIfNull )
		{
			return null;
		}
	}
}
