// Stand-in for undo recording: a processed change is not recorded, so it cannot be undone.
namespace Infragistics.Documents.Excel
{
	internal sealed partial class ChangeInfo<TContext, TValue>
	{
		internal void OnChange( TContext context, TValue oldValue, TValue newValue )
		{
		}
	}
}
