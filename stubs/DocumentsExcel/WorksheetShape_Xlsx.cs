// Stand-in for the cell a shape (such as a control) is linked to by a formula: it only keeps the cell it is given and
// nothing follows the link.
namespace Infragistics.Documents.Excel
{
	public abstract partial class WorksheetShape
	{
		internal WorksheetCell FormulaLinkCell { get; set; }
	}
}
