using System;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// A collection of the cells of a row.
	/// </summary>
	public sealed class WorksheetCellCollection
	{
		private readonly WorksheetRow row;

		internal WorksheetCellCollection( WorksheetRow row )
		{
			this.row = row;
		}

		/// <summary>
		/// Gets the cell at the specified column index.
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

				return new WorksheetCell( this.row, (short)index );
			}
		}
	}
}
