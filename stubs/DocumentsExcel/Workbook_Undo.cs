// Stand-in for the undo manager and transaction host of a workbook: a workbook has no owner, so no transaction is
// started or ended.
namespace Infragistics.Documents.Excel
{
	public partial class Workbook
	{
		internal bool HasOwner
		{
			get { return false; }
		}

		internal object OnTransactionalChangeBegin( Worksheet worksheet, ExcelChangeAction action )
		{
			return null;
		}

		internal void OnTransactionalChangeEnd( object transaction ) { }
	}
}
