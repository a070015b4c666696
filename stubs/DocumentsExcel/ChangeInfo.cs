// Stand-in for the undo and scripting side of change tracking: no undo unit or scripting context is
// started or finished; OnBeforeChange always answers null.
namespace Infragistics.Documents.Excel
{
	internal abstract partial class ChangeInfo
	{
		internal object OnBeforeChange( Workbook workbook, Worksheet worksheet, object source )
		{
			return null;
		}

		internal void OnAfterChange( Workbook workbook, object context )
		{
		}
	}
}
