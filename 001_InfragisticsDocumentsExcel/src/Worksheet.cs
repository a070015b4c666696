using System;
using System.Collections.Generic;
using System.Globalization;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Represents one worksheet in a Microsoft Excel workbook.
	/// </summary>
	public partial class Worksheet
	{
		#region Member Variables

		private Workbook workbook;
		private string name;
		private WorksheetRowCollection rows;
		private WorksheetColumnCollection columns;
		private WorksheetHyperlinkCollection hyperlinks;
		private int defaultRowHeight = Worksheet.DefaultRowHeightInTwips;
		private bool defaultRowHidden;
		private Dictionary<WorksheetRegionAddress, WeakReference> cachedRegions;
		private HashSet<WorksheetCell> visitedHyperlinkCells;
		private List<WorksheetColumnBlock> columnBlocks;
		private int defaultColumnWidth;

		/// <summary>
		/// The width of a column of the default font in 1/256ths of its '0' character (8.43 characters and the padding).
		/// </summary>
		private const int StandardColumnWidth = 2340;
		private WorksheetProtection protection;
		private WorksheetDisplayOptions displayOptions;
		private PrintOptions printOptions;

		/// <summary>
		/// The height of a row of the default font (Calibri 11) in twips.
		/// </summary>
		private const int DefaultRowHeightInTwips = 300;

		#endregion //Member Variables

		#region Constructor

		internal Worksheet( string name, Workbook parentWorkbook )
		{
			this.name = name;
			this.workbook = parentWorkbook;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets the way cells are referenced in the workbook which owns the worksheet.
		/// </summary>
		public CellReferenceMode CellReferenceMode
		{
			get { return this.workbook != null ? this.workbook.CellReferenceMode : CellReferenceMode.A1; }
		}

		/// <summary>
		/// The blocks of columns with the same settings, in column order, covering all columns.
		/// </summary>
		internal List<WorksheetColumnBlock> ColumnBlocks
		{
			get
			{
				if ( this.columnBlocks == null )
				{
					this.columnBlocks = new List<WorksheetColumnBlock>();
					this.columnBlocks.Add( new WorksheetColumnBlock( 0, (short)( Workbook.GetMaxColumnCount( this.CurrentFormat ) - 1 ), this.workbook.CellFormats.DefaultElement ) );
				}

				return this.columnBlocks;
			}
		}

		/// <summary>
		/// Gets the collection of columns in the worksheet.
		/// </summary>
		public WorksheetColumnCollection Columns
		{
			get
			{
				if ( this.columns == null )
					this.columns = new WorksheetColumnCollection( this );

				return this.columns;
			}
		}

		/// <summary>
		/// Gets or sets the width, in 1/256ths of the default font's '0' character, of the columns which have no width of their
		/// own; 0 means the standard width.
		/// </summary>
		public int DefaultColumnWidth
		{
			get { return this.defaultColumnWidth; }
			set
			{
				if ( value < 0 || value > UInt16.MaxValue )
					throw new ArgumentOutOfRangeException( "value", value, Utilities.GetString( "LE_ArgumentOutOfRangeException_DefaultColumnWidth" ) );

				this.defaultColumnWidth = value;
			}
		}

		/// <summary>
		/// Gets or sets the height in twips (1/20th of a point) of the rows which have no height of their own.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">The value is less than 0 or greater than 8192.</exception>
		public int DefaultRowHeight
		{
			get { return this.defaultRowHeight; }
			set
			{
				if ( value < 0 || value > 8192 )
					throw new ArgumentOutOfRangeException( "value", value, Utilities.GetString( "LE_ArgumentOutOfRangeException_DefaultRowHeight" ) );

				if ( this.defaultRowHeight == value )
					return;

				this.defaultRowHeight = value;
				this.Rows.OnDefaultRowHeightChanged();
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the rows which have not been created are hidden.
		/// </summary>
		public bool DefaultRowHidden
		{
			get { return this.defaultRowHidden; }
			set
			{
				if ( this.defaultRowHidden == value )
					return;

				WorksheetElementResizeContext context = WorksheetElementResizeContext.CreateForMultiRowsVisibilityChange( this, 0, this.Rows.MaxCount - 1, null, true );
				this.defaultRowHidden = value;
				this.Rows.ResetHeightCache( true );
				context.Close();
			}
		}

		/// <summary>
		/// The culture of the workbook, used to read and write addresses and values.
		/// </summary>
		internal CultureInfo Culture
		{
			get { return this.workbook != null ? this.workbook.CultureResolved : CultureInfo.CurrentCulture; }
		}

		internal WorkbookFormat CurrentFormat
		{
			get { return this.workbook != null ? this.workbook.CurrentFormat : WorkbookFormat.Excel2007; }
		}

		/// <summary>
		/// Gets the collection of hyperlinks on the worksheet.
		/// </summary>
		public WorksheetHyperlinkCollection Hyperlinks
		{
			get
			{
				if ( this.hyperlinks == null )
					this.hyperlinks = new WorksheetHyperlinkCollection( this );

				return this.hyperlinks;
			}
		}

		/// <summary>
		/// True while the worksheet is being loaded from a file.
		/// </summary>
		internal bool IsLoading { get; set; }

		/// <summary>
		/// Gets or sets the name of the worksheet.
		/// </summary>
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		/// <summary>
		/// Gets the collection of rows in the worksheet.
		/// </summary>
		public WorksheetRowCollection Rows
		{
			get
			{
				if ( this.rows == null )
					this.rows = new WorksheetRowCollection( this );

				return this.rows;
			}
		}

		/// <summary>
		/// The source cells of the sealed hyperlinks which have been visited.
		/// </summary>
		internal HashSet<WorksheetCell> VisitedHyperlinkCells
		{
			get
			{
				if ( this.visitedHyperlinkCells == null )
					this.visitedHyperlinkCells = new HashSet<WorksheetCell>();

				return this.visitedHyperlinkCells;
			}
		}

		/// <summary>
		/// Gets the workbook which owns the worksheet, or null if the worksheet was removed.
		/// </summary>
		public Workbook Workbook
		{
			get { return this.workbook; }
		}

		/// <summary>
		/// Gets the display settings of the worksheet.
		/// </summary>
		public WorksheetDisplayOptions DisplayOptions
		{
			get
			{
				if ( this.displayOptions == null )
					this.displayOptions = new WorksheetDisplayOptions( this );

				return this.displayOptions;
			}
		}

		/// <summary>
		/// Gets whether the worksheet is protected.
		/// </summary>
		public bool IsProtected
		{
			get { return this.Protection.PasswordInfo.IsProtected; }
		}

		/// <summary>
		/// Gets the print settings of the worksheet.
		/// </summary>
		public PrintOptions PrintOptions
		{
			get
			{
				if ( this.printOptions == null )
					this.printOptions = new PrintOptions( this );

				return this.printOptions;
			}
		}

		/// <summary>
		/// Gets the protection settings of the worksheet: what stays allowed while it is protected.
		/// </summary>
		public WorksheetProtection Protection
		{
			get
			{
				if ( this.protection == null )
					this.protection = new WorksheetProtection( this );

				return this.protection;
			}
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Gets the hyperlinks collection of the worksheet.
		/// </summary>
		public WorksheetHyperlinkCollection GetHyperlinks()
		{
			return this.Hyperlinks;
		}

		#region Column blocks

		internal WorksheetColumnBlock GetColumnBlock( short columnIndex )
		{
			return this.ColumnBlocks[ this.GetColumnBlockIndex( columnIndex ) ];
		}

		private int GetColumnBlockIndex( short columnIndex )
		{
			List<WorksheetColumnBlock> blocks = this.ColumnBlocks;
			int low = 0;
			int high = blocks.Count - 1;

			while ( low < high )
			{
				int mid = ( low + high ) / 2;
				if ( blocks[ mid ].LastColumnIndex < columnIndex )
					low = mid + 1;
				else
					high = mid;
			}

			return low;
		}

		/// <summary>
		/// The width of a column in 1/256ths of a character: 0 when hidden (unless <paramref name="treatAllAsVisible"/>).
		/// </summary>
		internal int GetColumnWidthIn256ths( int columnIndex, bool treatAllAsVisible )
		{
			WorksheetColumnBlock block = this.GetColumnBlock( (short)columnIndex );

			if ( treatAllAsVisible == false && block.Hidden )
				return 0;

			if ( block.Width >= 0 )
				return block.Width;

			return this.defaultColumnWidth > 0 ? this.defaultColumnWidth : StandardColumnWidth;
		}

		internal bool IsColumnHidden( short columnIndex )
		{
			return this.GetColumnBlock( columnIndex ).Hidden;
		}

		/// <summary>
		/// Merges the block holding the column with the blocks next to it whose settings agree, and returns the block.
		/// </summary>
		internal WorksheetColumnBlock MergeColumnBlock( short columnIndex )
		{
			List<WorksheetColumnBlock> blocks = this.ColumnBlocks;
			int index = this.GetColumnBlockIndex( columnIndex );
			WorksheetColumnBlock block = blocks[ index ];

			if ( index + 1 < blocks.Count && blocks[ index + 1 ].HasSameSettings( block ) )
			{
				block.LastColumnIndex = blocks[ index + 1 ].LastColumnIndex;
				blocks.RemoveAt( index + 1 );
			}

			if ( index > 0 && blocks[ index - 1 ].HasSameSettings( block ) )
			{
				blocks[ index - 1 ].LastColumnIndex = block.LastColumnIndex;
				blocks.RemoveAt( index );
				block = blocks[ index - 1 ];
			}

			return block;
		}

		/// <summary>
		/// Stores the settings of a run of columns read from a file.
		/// </summary>
		internal void OnColumnBlockLoaded( short firstColumnIndex, short lastColumnIndex, int width, bool hidden, byte outlineLevel, WorksheetCellFormatData cellFormat, bool hasCollapseIndicator )
		{
			this.StartColumnBlockAt( firstColumnIndex );
			this.StartColumnBlockAt( lastColumnIndex + 1 );

			int first = this.GetColumnBlockIndex( firstColumnIndex );
			int last = this.GetColumnBlockIndex( lastColumnIndex );
			WorksheetColumnBlock block = this.ColumnBlocks[ first ];
			block.LastColumnIndex = lastColumnIndex;
			this.ColumnBlocks.RemoveRange( first + 1, last - first );

			block.Width = width;
			block.IsCustomWidth = width >= 0 && width != this.defaultColumnWidth;
			block.Hidden = hidden;
			block.OutlineLevel = outlineLevel;
			if ( cellFormat != null )
			{
				block.CellFormat = cellFormat;
				block.HasDefaultFormat = false;
			}

			this.MergeColumnBlock( firstColumnIndex );
		}

		/// <summary>
		/// Splits the block holding the column so that the column has a block of its own, and returns that block.
		/// </summary>
		internal WorksheetColumnBlock SplitColumnBlock( short columnIndex )
		{
			this.StartColumnBlockAt( columnIndex );
			this.StartColumnBlockAt( columnIndex + 1 );
			return this.GetColumnBlock( columnIndex );
		}

		private void StartColumnBlockAt( int columnIndex )
		{
			List<WorksheetColumnBlock> blocks = this.ColumnBlocks;
			if ( columnIndex > blocks[ blocks.Count - 1 ].LastColumnIndex )
				return;

			int index = this.GetColumnBlockIndex( (short)columnIndex );
			WorksheetColumnBlock block = blocks[ index ];
			if ( block.FirstColumnIndex == columnIndex )
				return;

			blocks.Insert( index + 1, block.Clone( (short)columnIndex, block.LastColumnIndex ) );
			block.LastColumnIndex = (short)( columnIndex - 1 );
		}

		#endregion //Column blocks

		#region Row heights

		/// <summary>
		/// The height of a row in twips: 0 when hidden (unless <paramref name="treatAllAsVisible"/>), the default row height
		/// when the row has no height of its own.
		/// </summary>
		internal int GetRowHeightInTwips( int rowIndex, bool treatAllAsVisible )
		{
			WorksheetRow row = this.Rows.GetIfCreated( rowIndex );

			if ( row == null )
				return treatAllAsVisible == false && this.defaultRowHidden ? 0 : this.defaultRowHeight;

			int height = row.GetResolvedHeight( treatAllAsVisible );
			return height < 0 ? this.defaultRowHeight : height;
		}

		internal bool IsRowHidden( int rowIndex )
		{
			WorksheetRow row = this.Rows.GetIfCreated( rowIndex );
			return row != null ? row.HiddenInternal : this.defaultRowHidden;
		}

		#endregion //Row heights

		#region CleanCachedRegions

		/// <summary>
		/// Forgets the cached regions which are no longer in use.
		/// </summary>
		internal void CleanCachedRegions()
		{
			if ( this.cachedRegions == null )
				return;

			List<WorksheetRegionAddress> unused = new List<WorksheetRegionAddress>();
			foreach ( KeyValuePair<WorksheetRegionAddress, WeakReference> pair in this.cachedRegions )
			{
				if ( pair.Value.IsAlive == false )
					unused.Add( pair.Key );
			}

			foreach ( WorksheetRegionAddress address in unused )
				this.cachedRegions.Remove( address );
		}

		#endregion //CleanCachedRegions

		#region GetCachedRegion

		/// <summary>
		/// Gets the region with the specified bounds, giving the same instance while it is in use.
		/// </summary>
		internal WorksheetRegion GetCachedRegion( int firstRow, int firstColumn, int lastRow, int lastColumn )
		{
			WorksheetRegionAddress address = new WorksheetRegionAddress( firstRow, lastRow, (short)firstColumn, (short)lastColumn );

			if ( this.cachedRegions == null )
				this.cachedRegions = new Dictionary<WorksheetRegionAddress, WeakReference>();

			WeakReference reference;
			WorksheetRegion region = null;
			if ( this.cachedRegions.TryGetValue( address, out reference ) )
				region = reference.Target as WorksheetRegion;

			if ( region == null )
			{
				region = new WorksheetRegion( this, firstRow, firstColumn, lastRow, lastColumn );
				this.cachedRegions[ address ] = new WeakReference( region );
			}

			return region;
		}

		#endregion //GetCachedRegion

		#region GetCell

		/// <summary>
		/// Gets the cell at the specified address, in the workbook's <see cref="Workbook.CellReferenceMode"/>.
		/// </summary>
		/// <exception cref="ArgumentException"><paramref name="address"/> is not the address of a single cell.</exception>
		public WorksheetCell GetCell( string address )
		{
			return this.GetCell( address, this.CellReferenceMode );
		}

		/// <summary>
		/// Gets the cell at the specified address in the specified reference mode.
		/// </summary>
		/// <exception cref="ArgumentException"><paramref name="address"/> is not the address of a single cell.</exception>
		public WorksheetCell GetCell( string address, CellReferenceMode cellReferenceMode )
		{
			WorksheetRegion region = this.GetRegion( address, cellReferenceMode );

			if ( region.IsSingleCell == false )
				throw new ArgumentException( Utilities.GetString( "LE_ArgumentException_InvalidRegionAddress" ), "address" );

			return region.TopRow.Cells[ region.FirstColumnInternal ];
		}

		#endregion //GetCell

		#region GetRegion

		/// <summary>
		/// Gets the region at the specified address, in the workbook's <see cref="Workbook.CellReferenceMode"/>.
		/// </summary>
		/// <param name="address">The address of a cell or a range of cells, such as "B3", "A1:C4", "A:C" or "2:5".</param>
		/// <exception cref="ArgumentNullException"><paramref name="address"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="address"/> is not a valid address.</exception>
		public WorksheetRegion GetRegion( string address )
		{
			return this.GetRegion( address, this.CellReferenceMode, null );
		}

		/// <summary>
		/// Gets the region at the specified address in the specified reference mode.
		/// </summary>
		/// <param name="address">The address of a cell or a range of cells.</param>
		/// <param name="cellReferenceMode">The way the address is written.</param>
		/// <exception cref="ArgumentNullException"><paramref name="address"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="address"/> is not a valid address.</exception>
		public WorksheetRegion GetRegion( string address, CellReferenceMode cellReferenceMode )
		{
			return this.GetRegion( address, cellReferenceMode, null );
		}

		/// <summary>
		/// Gets the region at the specified address, resolving relative R1C1 references against an origin cell.
		/// </summary>
		/// <param name="address">The address of a cell or a range of cells.</param>
		/// <param name="cellReferenceMode">The way the address is written.</param>
		/// <param name="originCell">The cell relative R1C1 references are resolved from, or null.</param>
		/// <exception cref="ArgumentNullException"><paramref name="address"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="address"/> is not a valid address, or <paramref name="originCell"/> is on another worksheet.</exception>
		public WorksheetRegion GetRegion( string address, CellReferenceMode cellReferenceMode, WorksheetCell originCell )
		{
			Utilities.VerifyNotNull( address, "address" );

			if ( originCell != null && originCell.Worksheet != this )
				throw new ArgumentException( Utilities.GetString( "LE_ArgumentException_OriginCellFromOtherWorksheet" ), "originCell" );

			int firstRow;
			short firstColumn;
			int lastRow;
			short lastColumn;
			Utilities.ParseRegionAddress( address, this.CurrentFormat, cellReferenceMode, this.Culture,
				originCell != null ? originCell.Row : null, originCell != null ? originCell.ColumnIndexInternal : (short)-1,
				out firstRow, out firstColumn, out lastRow, out lastColumn );

			if ( firstRow < 0 )
				throw new ArgumentException( Utilities.GetString( "LE_ArgumentException_InvalidRegionAddress" ), "address" );

			return this.GetCachedRegion( firstRow, firstColumn, lastRow, lastColumn );
		}

		#endregion //GetRegion

		#region OnRemoved

		internal void OnRemoved()
		{
			this.workbook = null;
		}

		#endregion //OnRemoved

		#region RemoveDisconnectedVisitedHyperlinks

		/// <summary>
		/// Forgets the visited cells whose row was removed.
		/// </summary>
		internal void RemoveDisconnectedVisitedHyperlinks()
		{
			if ( this.visitedHyperlinkCells != null )
				this.visitedHyperlinkCells.RemoveWhere( cell => cell.Row.WasRemoved );
		}

		#endregion //RemoveDisconnectedVisitedHyperlinks

		#region ShiftCells

		/// <summary>
		/// Moves the cells of <paramref name="operation"/> by its shift amount. The caller's override moves the rows
		/// (the cell values and formats are stored in the rows, so they move with them); inserted rows can take the cell
		/// formats of the row above. When cells holding data would be pushed off the worksheet, nothing changes and the
		/// operation's Result says so. Hyperlink sources move with their rows; merged regions and other ranges on the worksheet
		/// do not move.
		/// </summary>
		internal CellShiftOperation ShiftCells( CellShiftOperation operation, CellShiftInitializeFormatType initializeFormatType, ICellShiftOperationOverride shiftOverride )
		{
			WorksheetRegionAddress region = operation.RegionAddress;

			if ( operation.ShiftAmount > 0 )
			{
				// the cells below the moving range which have no room left
				int firstLostRow = Math.Max( region.LastRowIndex + 1, region.FirstRowIndex );
				int lastLostRow = region.LastRowIndex + operation.ShiftAmount;

				foreach ( WorksheetRow row in this.Rows.GetItemsInRange( firstLostRow, lastLostRow ) )
				{
					for ( short column = region.FirstColumnIndex; column <= region.LastColumnIndex; column = (short)( column + WorksheetCellBlock.BlockSize - ( column % WorksheetCellBlock.BlockSize ) ) )
					{
						WorksheetCellBlock block = row.TryGetCellBlock( column );
						if ( block != null && block.IsEmpty == false )
						{
							operation.Result = CellShiftResult.ErrorLossOfData;
							return operation;
						}
					}
				}
			}

			if ( shiftOverride != null )
			{
				shiftOverride.OnBeforeShift( operation );

				if ( shiftOverride.PerformsShift )
					shiftOverride.PerformShift( operation );
			}

			if ( this.hyperlinks != null )
			{
				for ( int i = this.hyperlinks.Count - 1; i >= 0; i-- )
				{
					// the cells of a deleted source left with their rows, so there is no style to take back
					if ( this.hyperlinks[ i ].ShiftSourceRows( operation ).IsDeleted )
						this.hyperlinks.RemoveAtHelper( i, false );
				}
			}

			// inserted cells take the formats of the cells above them
			if ( operation.ShiftAmount > 0 && initializeFormatType == CellShiftInitializeFormatType.FromStationaryCellsAdjacentToInsertRegion && region.FirstRowIndex > 0 )
			{
				WorksheetRow template = this.Rows.GetIfCreated( region.FirstRowIndex - 1 );
				if ( template != null && template.HasCellFormats )
				{
					for ( int i = region.FirstRowIndex; i < region.FirstRowIndex + operation.ShiftAmount; i++ )
						this.Rows[ i ].InitializeCellFormatsFrom( template );
				}
			}

			operation.Result = CellShiftResult.Success;
			return operation;
		}

		#endregion //ShiftCells

		#region Protect

		/// <summary>
		/// Protects the worksheet, allowing the features whose argument is true; a null argument leaves that
		/// setting as it is. Does nothing when the worksheet is already protected.
		/// </summary>
		/// <param name="password">The password, or null for none.</param>
		public void Protect( string password = null,
			bool? allowDeletingColumns = null,
			bool? allowDeletingRows = null,
			bool? allowEditObjects = null,
			bool? allowEditScenarios = null,
			bool? allowFiltering = null,
			bool? allowFormattingCells = null,
			bool? allowFormattingColumns = null,
			bool? allowFormattingRows = null,
			bool? allowInsertingColumns = null,
			bool? allowInsertingHyperlinks = null,
			bool? allowInsertingRows = null,
			bool? allowSorting = null,
			bool? allowUsingPivotTables = null )
		{
			this.Protection.Protect( password, allowDeletingColumns, allowDeletingRows, allowEditObjects, allowEditScenarios,
				allowFiltering, allowFormattingCells, allowFormattingColumns, allowFormattingRows, allowInsertingColumns,
				allowInsertingHyperlinks, allowInsertingRows, allowSorting, allowUsingPivotTables );
		}

		/// <summary>
		/// Removes the protection of the worksheet and its password.
		/// </summary>
		public void Unprotect()
		{
			this.Protection.PasswordInfo.Unprotect();
		}

		/// <summary>
		/// Called after the protection state changed, once the allowed edit ranges follow it.
		/// </summary>
		internal void OnIsProtectedChanged()
		{
			EventHandler handler = this.IsProtectedChanged;
			if ( handler != null )
				handler( this, EventArgs.Empty );
		}

		/// <summary>
		/// Occurs when the worksheet is protected or unprotected.
		/// </summary>
		public event EventHandler IsProtectedChanged;

		#endregion //Protect

		#endregion //Methods
	}
}
