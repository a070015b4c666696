using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Represents a row in a Microsoft Excel worksheet.
	/// </summary>
	public partial class WorksheetRow : RowColumnBase, IWorksheetCellFormatProxyOwner
	{
		#region Constants

		private const int MaxHeight = 8192;

		#endregion //Constants

		#region Member Variables

		private int index;
		private int height = -1;
		private bool hidden;
		private bool wasRemoved;
		private SortedList<short, WorksheetCellBlock> cellBlocks;
		private WorksheetCellCollection cells;
		private Dictionary<short, WorksheetCellFormatData> cellFormats;
		private int outlineLevel;

		#endregion //Member Variables

		#region Constructor

		internal WorksheetRow( Worksheet worksheet, int index )
			: base( worksheet )
		{
			this.index = index;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets the collection of cells in the row.
		/// </summary>
		public WorksheetCellCollection Cells
		{
			get
			{
				if ( this.cells == null )
					this.cells = new WorksheetCellCollection( this );

				return this.cells;
			}
		}

		/// <summary>
		/// Gets or sets the height of the row in twips (1/20th of a point), or -1 to use the worksheet's default row height.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">The value is less than -1 or greater than 8192.</exception>
		public int Height
		{
			get { return this.height; }
			set
			{
				if ( value < -1 || value > MaxHeight )
					throw new ArgumentOutOfRangeException( "value", value, Utilities.GetString( "LE_ArgumentOutOfRangeException_RowHeight" ) );

				this.HasCustomHeight = value >= 0;

				if ( this.height == value )
					return;

				WorksheetElementResizeContext context = WorksheetElementResizeContext.Create( this );
				this.height = value;
				this.OnExtentChanged( false );
				context.Close();
			}
		}

		/// <summary>
		/// True when the height was set for the row (through <see cref="Height"/>) rather than measured or loaded as measured.
		/// </summary>
		internal bool HasCustomHeight { get; set; }

		/// <summary>
		/// The height in twips, set without making it a custom height (a height measured from the row's contents).
		/// </summary>
		internal short HeightInternal
		{
			get { return (short)this.height; }
			set
			{
				this.height = value;
				this.OnExtentChanged( false );
			}
		}

		/// <summary>
		/// Gets the 0-based index of the row in the worksheet.
		/// </summary>
		public override int Index
		{
			get { return this.index; }
		}

		/// <summary>
		/// True when the row has settings of its own other than its hidden state.
		/// </summary>
		internal bool HasDataIgnoreHidden
		{
			get { return this.height >= 0 || this.outlineLevel != 0; }
		}

		internal bool HasCellFormats
		{
			get { return this.cellFormats != null && this.cellFormats.Count != 0; }
		}

		internal override bool HiddenInternal
		{
			get { return this.hidden; }
		}

		/// <summary>
		/// Gets or sets the outline (grouping) level of the row, from 0 to 7.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">The value is less than 0 or greater than 7.</exception>
		public int OutlineLevel
		{
			get { return this.outlineLevel; }
			set
			{
				if ( value < 0 || value > 7 )
					throw new ArgumentOutOfRangeException( "value", value, Utilities.GetString( "LE_ArgumentOutOfRangeException_OutlineLevel" ) );

				this.outlineLevel = value;
			}
		}

		internal byte OutlineLevelInternal
		{
			get { return (byte)this.outlineLevel; }
		}

		internal bool WasRemoved
		{
			get { return this.wasRemoved; }
		}

		#endregion //Properties

		#region Methods

		#region Cell values

		internal WorksheetCellBlock GetCellBlock( short columnIndex )
		{
			WorksheetCellBlock block = this.TryGetCellBlock( columnIndex );
			if ( block == null )
			{
				short blockStart = WorksheetCellBlock.GetBlockStart( columnIndex );

				if ( this.cellBlocks == null )
					this.cellBlocks = new SortedList<short, WorksheetCellBlock>();

				block = new WorksheetCellBlock( blockStart );
				this.cellBlocks.Add( blockStart, block );
			}

			return block;
		}

		/// <summary>
		/// The cells in [firstColumnIndex, lastColumnIndex] which have a value or a format of their own, in column order.
		/// </summary>
		internal IEnumerable<CellDataContext> GetCellsWithData( int firstColumnIndex, int lastColumnIndex )
		{
			SortedSet<short> columns = new SortedSet<short>();

			if ( this.cellBlocks != null )
			{
				foreach ( WorksheetCellBlock block in this.cellBlocks.Values )
				{
					for ( int i = 0; i < WorksheetCellBlock.BlockSize; i++ )
					{
						short column = (short)( block.FirstColumnIndex + i );
						if ( block.DoesCellHaveValue( column ) )
							columns.Add( column );
					}
				}
			}

			if ( this.cellFormats != null )
				columns.UnionWith( this.cellFormats.Keys );

			foreach ( short column in columns )
			{
				if ( column < firstColumnIndex || column > lastColumnIndex )
					continue;

				WorksheetCellBlock block = this.TryGetCellBlock( column );
				object value = block != null ? block.GetCellValueRaw( this, column ) : null;
				WorksheetCellFormatData format = this.TryGetCellFormat( column );

				yield return new CellDataContext( column, block, format, format != null, WorksheetCellBlock.GetDataType( value ), new WorksheetCellBlock.CellValue() );
			}
		}

		/// <summary>
		/// The values of the cells which have one, in column order.
		/// </summary>
		internal IEnumerable<object> GetCellValues()
		{
			if ( this.cellBlocks == null )
				yield break;

			foreach ( WorksheetCellBlock block in new List<WorksheetCellBlock>( this.cellBlocks.Values ) )
			{
				for ( int i = 0; i < WorksheetCellBlock.BlockSize; i++ )
				{
					object value = block.GetCellValueRaw( this, (short)( block.FirstColumnIndex + i ) );
					if ( value != null )
						yield return value;
				}
			}
		}

		/// <summary>
		/// The address of a cell of the row, as <see cref="WorksheetRegion.ToString(CellReferenceMode, bool, bool, bool)"/> writes it.
		/// </summary>
		internal string GetCellAddressString( short columnIndex, CellReferenceMode cellReferenceMode, bool includeWorksheetName, bool useRelativeColumn, bool useRelativeRow )
		{
			return Utilities.CreateRegionAddress( this.Worksheet, this.Index, columnIndex, this.Index, columnIndex,
				cellReferenceMode, includeWorksheetName, useRelativeColumn, useRelativeRow );
		}

		internal object GetCellValueInternal( short columnIndex )
		{
			return this.GetCellValueRaw( columnIndex );
		}

		internal object GetCellValueRaw( short columnIndex )
		{
			WorksheetCellBlock block = this.TryGetCellBlock( columnIndex );
			return block != null ? block.GetCellValueRaw( this, columnIndex ) : null;
		}

		internal void SetCellValue( short columnIndex, object value )
		{
			if ( value == null && this.TryGetCellBlock( columnIndex ) == null )
				return;

			WorksheetCellBlock block = this.GetCellBlock( columnIndex );
			block.SetCellValueRaw( this, columnIndex, value );

			if ( block.IsEmpty )
				this.cellBlocks.Remove( block.FirstColumnIndex );
		}

		internal WorksheetCellBlock TryGetCellBlock( short columnIndex )
		{
			if ( this.cellBlocks == null )
				return null;

			WorksheetCellBlock block;
			this.cellBlocks.TryGetValue( WorksheetCellBlock.GetBlockStart( columnIndex ), out block );
			return block;
		}

		#endregion //Cell values

		#region Cell formats

		/// <summary>
		/// The format of a cell, to be changed for that cell alone: a copy of the format it has (loaded cells share one format
		/// per style), or a new one when it has none yet.
		/// </summary>
		internal WorksheetCellFormatData GetCellFormat( short columnIndex )
		{
			WorksheetCellFormatData format = this.TryGetCellFormat( columnIndex );
			if ( this.cellFormats == null )
				this.cellFormats = new Dictionary<short, WorksheetCellFormatData>();

			format = format != null ? format.CloneInternal() : new WorksheetCellFormatData( this.Worksheet != null ? this.Worksheet.Workbook : null );
			this.cellFormats[ columnIndex ] = format;
			return format;
		}

		internal WorksheetCellOwnedFormatProxy GetCellFormatInternal( short columnIndex )
		{
			return new WorksheetCellOwnedFormatProxy( this, columnIndex );
		}

		/// <summary>
		/// The format proxy of a cell whose format data the caller already looked up (the proxy reads it from the row).
		/// </summary>
		internal WorksheetCellFormatProxy GetCellFormatProxyFromData( short columnIndex, WorksheetCellFormatData cellFormatData, WorksheetCellFormatData[] cellFormatBlock, bool ignored )
		{
			return new WorksheetCellOwnedFormatProxy( this, columnIndex );
		}

		/// <summary>
		/// Gives the cells copies of the formats the cells of another row have.
		/// </summary>
		internal void InitializeCellFormatsFrom( WorksheetRow source )
		{
			if ( source.cellFormats == null )
				return;

			foreach ( KeyValuePair<short, WorksheetCellFormatData> pair in source.cellFormats )
			{
				if ( this.cellFormats == null )
					this.cellFormats = new Dictionary<short, WorksheetCellFormatData>();

				this.cellFormats[ pair.Key ] = pair.Value.CloneInternal();
			}
		}

		/// <summary>
		/// The format of a cell, or null when the cell has none of its own.
		/// </summary>
		internal WorksheetCellFormatData TryGetCellFormat( short columnIndex )
		{
			WorksheetCellFormatData format = null;
			if ( this.cellFormats != null )
				this.cellFormats.TryGetValue( columnIndex, out format );

			return format;
		}

		#endregion //Cell formats

		#region GetResolvedHeight

		/// <summary>
		/// The height in twips: 0 when hidden (unless <paramref name="ignoreHidden"/>), or a negative value when the row
		/// has the worksheet's default height.
		/// </summary>
		internal int GetResolvedHeight( bool ignoreHidden )
		{
			if ( ignoreHidden == false && this.HiddenInternal )
				return 0;

			return this.height;
		}

		#endregion //GetResolvedHeight

		#region InitializeFrom

		/// <summary>
		/// Copies the row properties (height, outline level and hidden state) of another row.
		/// </summary>
		internal void InitializeFrom( WorksheetRow source )
		{
			this.height = source.height;
			this.outlineLevel = source.outlineLevel;
			this.SetHiddenInternal( source.HiddenInternal );
		}

		#endregion //InitializeFrom

		#region InitializeIndex

		internal void InitializeIndex( int index, bool applyingChangesToTree )
		{
			this.index = index;
		}

		#endregion //InitializeIndex

		#region OnHiddenChanged

		internal override void OnHiddenChanged()
		{
			this.OnExtentChanged( true );
		}

		#endregion //OnHiddenChanged

		#region SetHiddenInternal

		internal override void SetHiddenInternal( bool value )
		{
			this.hidden = value;
		}

		#endregion //SetHiddenInternal

		#region OnRemovedFromCollection

		internal void OnRemovedFromCollection( Dictionary<WorksheetCellAddress, SingleTargetFormula> cellFormulas )
		{
			this.wasRemoved = true;
		}

		internal void OnBeforeReAddedToCollection( Worksheet worksheet, int changeVersion )
		{
			this.wasRemoved = false;
			this.SetWorksheetInternal( worksheet );
		}

		internal void OnReAddedToCollection( Worksheet worksheet, Dictionary<WorksheetCellAddress, SingleTargetFormula> cellFormulas )
		{
		}

		#endregion //OnRemovedFromCollection

		#region Private Methods

		private void OnExtentChanged( bool onlyVisibilityChanged )
		{
			Worksheet worksheet = this.Worksheet;
			if ( worksheet != null && this.wasRemoved == false )
				worksheet.Rows.ResetHeightCache( this.index, onlyVisibilityChanged );
		}

		#endregion //Private Methods

		#endregion //Methods
	}
}
