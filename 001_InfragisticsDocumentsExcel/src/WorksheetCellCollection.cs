using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// A collection of the cells of a row.
	/// </summary>
	public sealed class WorksheetCellCollection
	{
		private readonly WorksheetRow row;
		private Dictionary<short, WorksheetCell> cells;

		internal WorksheetCellCollection( WorksheetRow row )
		{
			this.row = row;
		}

		/// <summary>
		/// The column of the last cell a loader read in sequence.
		/// </summary>
		internal int LastLoadedIndex { get; set; } = -1;

		/// <summary>
		/// Gets the cell at the specified column index; the same cell object each time.
		/// </summary>
		public WorksheetCell this[ int index ]
		{
			get
			{
				Worksheet worksheet = this.row.Worksheet;
				if ( worksheet != null )
					Utilities.VerifyColumnIndex( worksheet, index, "index" );
				else if ( index < 0 )
					throw new ArgumentOutOfRangeException( "index" );

				if ( this.cells == null )
					this.cells = new Dictionary<short, WorksheetCell>();

				WorksheetCell cell;
				if ( this.cells.TryGetValue( (short)index, out cell ) == false )
				{
					cell = new WorksheetCell( this.row, (short)index );
					this.cells.Add( (short)index, cell );
				}

				return cell;
			}
		}
	}
}
