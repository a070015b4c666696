using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// A collection of the columns of a worksheet.
	/// </summary>
	public sealed class WorksheetColumnCollection
	{
		private readonly Worksheet worksheet;
		private readonly SortedDictionary<short, WorksheetColumn> columns = new SortedDictionary<short, WorksheetColumn>();

		internal WorksheetColumnCollection( Worksheet worksheet )
		{
			this.worksheet = worksheet;
		}

		/// <summary>
		/// Gets the column at the specified index, creating it if needed.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="index"/> is outside the columns of the worksheet's format.</exception>
		public WorksheetColumn this[ int index ]
		{
			get
			{
				Utilities.VerifyColumnIndex( this.worksheet, index, "index" );

				WorksheetColumn column;
				if ( this.columns.TryGetValue( (short)index, out column ) == false )
				{
					column = new WorksheetColumn( this.worksheet, (short)index );
					this.columns.Add( (short)index, column );
				}

				return column;
			}
		}

		/// <summary>
		/// The number of columns of the worksheet's format.
		/// </summary>
		internal int MaxCount
		{
			get { return Workbook.GetMaxColumnCount( this.worksheet.CurrentFormat ); }
		}

		/// <summary>
		/// The distances, in 1/256ths of a character, from the left of the worksheet to the left of two columns.
		/// </summary>
		internal void GetDistanceToLeftOfColumnsIn256ths( int leftColumnIndex, int rightColumnIndex, out int distanceToLeftColumn, out int distanceToRightColumn, bool treatAllAsVisible = false )
		{
			distanceToLeftColumn = 0;
			distanceToRightColumn = 0;

			foreach ( WorksheetColumnBlock block in this.worksheet.ColumnBlocks )
			{
				int width = this.worksheet.GetColumnWidthIn256ths( block.FirstColumnIndex, treatAllAsVisible );
				distanceToLeftColumn += width * Math.Max( 0, Math.Min( block.LastColumnIndex + 1, leftColumnIndex ) - block.FirstColumnIndex );
				distanceToRightColumn += width * Math.Max( 0, Math.Min( block.LastColumnIndex + 1, rightColumnIndex ) - block.FirstColumnIndex );
			}
		}
	}
}
