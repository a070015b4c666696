/*
 * Format proxy for a row's cell format: its changes are reported as row format changes, need
 * FormatCells or FormatRows permission, and find their worksheet through the owner when that owner
 * is a row.
 */
using Infragistics.Shared;

namespace Infragistics.Documents.Excel
{
	internal sealed class WorksheetRowOwnedCellFormatProxy : WorksheetCellFormatProxy
	{
		#region Static Members

		/// <summary>
		/// Built once and shared by every instance, since the action and permissions never vary per
		/// row.
		/// </summary>
		private static readonly ChangeInfo[] _ChangeInfos = CreateChangeInfos(ExcelChangeAction.RowFormat, WorksheetPermissions.FormatCells | WorksheetPermissions.FormatRows);

		#endregion Static Members

		#region Constructor
		
		public WorksheetRowOwnedCellFormatProxy(GenericCachedCollectionEx<WorksheetCellFormatData> data, IWorksheetCellFormatProxyOwner owner) : base(data, owner)
		{
		}
		#endregion Constructor

		#region Base class overrides

		
		
		protected override ChangeInfo[] ChangeInfos
		{
			get { return _ChangeInfos; }
		}

		
        
		protected internal override ExcelChangeAction ChangeType
		{
			get { return ExcelChangeAction.RowFormat; }
		}

		
		
		protected internal override Worksheet Worksheet
		{
			get
			{
				// An owner that is not a WorksheetRow gives a null worksheet instead of throwing.
				WorksheetRow row = this.Owner as WorksheetRow;
                
				return row != null ? row.Worksheet : null;
			}
		}

		#endregion Base class overrides
	}
}
