using System;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Represents a column in a Microsoft Excel worksheet. Its settings are kept in the worksheet's column blocks.
	/// </summary>
	public partial class WorksheetColumn : RowColumnBase, IWorksheetCellFormatProxyOwner
	{
		#region Member Variables

		private short index;

		#endregion //Member Variables

		#region Constructor

		internal WorksheetColumn( Worksheet worksheet, short index )
			: base( worksheet )
		{
			this.index = index;
		}

		#endregion //Constructor

		#region Properties

		internal override bool HiddenInternal
		{
			get { return this.Worksheet.GetColumnBlock( this.index ).Hidden; }
		}

		/// <summary>
		/// Gets the 0-based index of the column in the worksheet.
		/// </summary>
		public override int Index
		{
			get { return this.index; }
		}

		internal short IndexInternal
		{
			get { return this.index; }
		}

		/// <summary>
		/// Gets or sets the width of the column in 1/256ths of the width of the default font's '0' character, or -1 for the
		/// worksheet's default column width.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">The value is less than -1 or greater than 65535.</exception>
		public int Width
		{
			get { return this.Worksheet.GetColumnBlock( this.index ).Width; }
			set
			{
				if ( value < -1 || value > UInt16.MaxValue )
					throw new ArgumentOutOfRangeException( "value", value, Utilities.GetString( "LE_ArgumentOutOfRangeException_ColumnWidth" ) );

				if ( this.Width == value )
					return;

				WorksheetElementResizeContext context = WorksheetElementResizeContext.Create( this );
				WorksheetColumnBlock block = this.OnBeforeColumnChange();
				block.Width = value;
				block.IsCustomWidth = value >= 0;
				this.OnAfterColumnChange();
				context.Close();
			}
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Gives the column a block of its own and returns it, so that a setting can change for this column alone.
		/// </summary>
		internal WorksheetColumnBlock OnBeforeColumnChange()
		{
			return this.Worksheet.SplitColumnBlock( this.index );
		}

		/// <summary>
		/// Merges the column's block with its neighbours when their settings agree and returns the block now holding the column.
		/// </summary>
		internal WorksheetColumnBlock OnAfterColumnChange()
		{
			return this.Worksheet.MergeColumnBlock( this.index );
		}

		internal override void SetHiddenInternal( bool value )
		{
			this.OnBeforeColumnChange().Hidden = value;
			this.OnAfterColumnChange();
		}

		#endregion //Methods
	}
}
