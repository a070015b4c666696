// Stand-in for the check of the pane split against the window before saving: the split is saved as it is,
// however small it leaves the primary pane.
namespace Infragistics.Documents.Excel
{
	public abstract partial class DisplayOptions
	{
		internal void VerifySelectionInfo()
		{
		}
	}
}
