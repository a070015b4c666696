namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The settings shared by a run of adjacent columns. The blocks of a worksheet cover all its columns in order.
	/// </summary>
	internal sealed class WorksheetColumnBlock
	{
		#region Constructor

		internal WorksheetColumnBlock( short firstColumnIndex, short lastColumnIndex, WorksheetCellFormatData cellFormat )
		{
			this.FirstColumnIndex = firstColumnIndex;
			this.LastColumnIndex = lastColumnIndex;
			this.CellFormat = cellFormat;
			this.Width = -1;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// The format of the cells of the columns which have none of their own.
		/// </summary>
		internal WorksheetCellFormatData CellFormat { get; set; }

		internal short FirstColumnIndex { get; set; }

		internal bool Hidden { get; set; }

		internal bool IsCustomWidth { get; set; }

		/// <summary>
		/// True when the columns have the default settings of the worksheet.
		/// </summary>
		internal bool IsEmpty
		{
			get { return this.Width < 0 && this.Hidden == false && this.OutlineLevel == 0 && this.IsCustomWidth == false && this.HasDefaultFormat; }
		}

		/// <summary>
		/// True while the block has the worksheet's default cell format.
		/// </summary>
		internal bool HasDefaultFormat { get; set; } = true;

		internal short LastColumnIndex { get; set; }

		internal byte OutlineLevel { get; set; }

		/// <summary>
		/// The width in 1/256ths of the default font's '0' character, or -1 for the worksheet's default width.
		/// </summary>
		internal int Width { get; set; }

		#endregion //Properties

		#region Methods

		internal WorksheetColumnBlock Clone( short firstColumnIndex, short lastColumnIndex )
		{
			WorksheetColumnBlock clone = new WorksheetColumnBlock( firstColumnIndex, lastColumnIndex, this.CellFormat );
			clone.Hidden = this.Hidden;
			clone.IsCustomWidth = this.IsCustomWidth;
			clone.HasDefaultFormat = this.HasDefaultFormat;
			clone.OutlineLevel = this.OutlineLevel;
			clone.Width = this.Width;
			return clone;
		}

		internal bool HasSameSettings( WorksheetColumnBlock other )
		{
			return this.Width == other.Width && this.Hidden == other.Hidden && this.IsCustomWidth == other.IsCustomWidth &&
				this.OutlineLevel == other.OutlineLevel && this.CellFormat == other.CellFormat && this.HasDefaultFormat == other.HasDefaultFormat;
		}

		#endregion //Methods
	}
}
