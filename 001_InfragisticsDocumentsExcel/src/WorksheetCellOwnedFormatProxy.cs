namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The format of one cell, stored in its row. The row keeps a format for the cell only once one is set.
	/// </summary>
	internal sealed class WorksheetCellOwnedFormatProxy : WorksheetCellFormatProxy
	{
		#region Static Members

		private static readonly ChangeInfo[] _ChangeInfos = CreateChangeInfos(ExcelChangeAction.CellFormat, WorksheetPermissions.FormatCells);

		#endregion Static Members

		#region Member Variables

		private readonly short columnIndex;

		#endregion Member Variables

		#region Constructor

		public WorksheetCellOwnedFormatProxy(WorksheetRow row, short columnIndex)
			: base(row.TryGetCellFormat(columnIndex), null, row)
		{
			this.columnIndex = columnIndex;
		}

		#endregion Constructor

		#region Base class overrides

		public override Shared.GenericCachedCollection<WorksheetCellFormatData> BeforeSet(bool willModifyElement)
		{
			this.element = this.Row.GetCellFormat(this.columnIndex);
			return base.BeforeSet(willModifyElement);
		}

		protected override ChangeInfo[] ChangeInfos
		{
			get { return _ChangeInfos; }
		}

		protected internal override ExcelChangeAction ChangeType
		{
			get { return ExcelChangeAction.CellFormat; }
		}

		public override WorksheetCellFormatData Element
		{
			get { return this.Row.TryGetCellFormat(this.columnIndex); }
		}

		protected internal override Worksheet Worksheet
		{
			get { return this.Row.Worksheet; }
		}

		#endregion Base class overrides

		#region Properties

		private WorksheetRow Row
		{
			get { return (WorksheetRow)this.Owner; }
		}

		/// <summary>
		/// Gets or sets the cell's style; a cell with no style of its own has the workbook's Normal style.
		/// </summary>
		public WorkbookStyle Style
		{
			get
			{
				WorksheetCellFormatData format = this.Element;
				if (format != null && format.Style != null)
					return format.Style;

				Workbook workbook = this.Worksheet != null ? this.Worksheet.Workbook : null;
				return workbook != null ? workbook.Styles.NormalStyle : null;
			}
			set
			{
				Shared.GenericCachedCollection<WorksheetCellFormatData> collection = this.BeforeSet(true);
				this.element.Style = value;
				this.AfterSet(collection);
			}
		}

		#endregion Properties
	}
}
