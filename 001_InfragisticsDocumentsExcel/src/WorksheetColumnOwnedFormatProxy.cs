/*
 * Keeps a worksheet column's cell format in step with the column block that stores it, looked up
 * by the column's index on the worksheet. Reads of Element fetch the format from that block each
 * time. A change runs in two halves: BeforeSet asks the column to prepare and binds to the
 * returned block's format. AfterSet writes the result back, lets the column finish, rebinds to the
 * block it returns and marks row heights for re-measuring.
 */
#region Using directives


#endregion Using directives

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Proxy class to represent the format of a worksheet column.
	/// </summary>
	internal sealed class WorksheetColumnOwnedFormatProxy : WorksheetCellFormatProxy
	{
		/// <summary>
		/// Built once and returned by ChangeInfos for every instance.
		/// </summary>
		private static readonly ChangeInfo[] _ChangeInfos = CreateChangeInfos(ExcelChangeAction.ColumnFormat, WorksheetPermissions.FormatColumns);

		#region Constructor

		public WorksheetColumnOwnedFormatProxy(Infragistics.Shared.GenericCachedCollectionEx<WorksheetCellFormatData> collection, WorksheetColumn column)
			: base(column.Worksheet.GetColumnBlock(column.IndexInternal).CellFormat, collection, column)
		{ }

		#endregion Constructor

		#region Overrides

		#region AfterSet

		public override void AfterSet(Shared.GenericCachedCollection<WorksheetCellFormatData> collection)
		{
			base.AfterSet(collection);

			// Write the edited format into the current block before OnAfterColumnChange runs, so
			// that call sees it.
			this.GetColumnBlock().CellFormat = this.element;

			WorksheetColumnBlock newColumnBlock = ((WorksheetColumn)this.Owner).OnAfterColumnChange();

			// Later reads use the format of the block returned after the change.
			this.element = newColumnBlock.CellFormat;


			((WorksheetColumn)this.Owner).Worksheet.DirtyMeasuredRowHeight();
		}

		#endregion AfterSet

		#region BeforeSet

		public override Shared.GenericCachedCollection<WorksheetCellFormatData> BeforeSet(bool willModifyElement)
		{
			// The column must be notified first, so the base prepares the format held by the block
			// this call returns.
			WorksheetColumnBlock originalColumnBlock = ((WorksheetColumn)this.Owner).OnBeforeColumnChange();

			this.element = originalColumnBlock.CellFormat;

			Shared.GenericCachedCollection<WorksheetCellFormatData> retValue = base.BeforeSet(willModifyElement);

			// Store whatever element the base left back into that same block.
			originalColumnBlock.CellFormat = element;

			return retValue;
		}

		#endregion BeforeSet

		#region ChangeInfos

		protected override ChangeInfo[] ChangeInfos
		{
			get { return WorksheetColumnOwnedFormatProxy._ChangeInfos; }
		}

		#endregion ChangeInfos

		#region ChangeType

		protected internal override ExcelChangeAction ChangeType
		{
			get { return ExcelChangeAction.ColumnFormat; }
		}

		#endregion ChangeType

		#region Element

		public override WorksheetCellFormatData Element
		{
			get
			{
				// Refreshed on every read rather than cached.
				this.element = this.GetColumnBlock().CellFormat;

				return this.element;
			}
		}

		#endregion Element

		#region Worksheet

		protected internal override Worksheet Worksheet
		{
			get
			{
				WorksheetColumn column = this.Owner as WorksheetColumn;

				// Unlike GetColumnBlock, which casts directly, this returns null for a non-column
				// owner.
				if (null == column)
					return null;

				return column.Worksheet;
			}
		}

		#endregion Worksheet

		#endregion Overrides

		#region Methods

		#region GetColumnBlock (private)

		private WorksheetColumnBlock GetColumnBlock()
		{
			WorksheetColumn column = (WorksheetColumn)this.Owner;

			return column.Worksheet.GetColumnBlock(column.IndexInternal);
		}

		#endregion GetColumnBlock (private)

		#endregion Methods
	}
}
