using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The rows of one worksheet which a custom view hides.
	/// </summary>
	public sealed partial class HiddenRowCollection : ICollection<WorksheetRow>
	{
		private readonly Worksheet worksheet;
		private readonly SortedDictionary<int, WorksheetRow> rows = new SortedDictionary<int, WorksheetRow>();

		internal HiddenRowCollection( Worksheet worksheet )
		{
			this.worksheet = worksheet;
		}

		/// <summary>
		/// Gets the number of hidden rows.
		/// </summary>
		public int Count
		{
			get { return this.rows.Count; }
		}

		bool ICollection<WorksheetRow>.IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the worksheet of the rows.
		/// </summary>
		public Worksheet Worksheet
		{
			get { return this.worksheet; }
		}

		/// <summary>
		/// Adds a row of the collection's worksheet.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="row"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="row"/> is on another worksheet.</exception>
		public void Add( WorksheetRow row )
		{
			Utilities.VerifyNotNull( row, "row" );

			if ( row.Worksheet != this.worksheet )
				throw new ArgumentException( Utilities.GetString( "LE_ArgumentException_RowFromOtherWorksheet" ), "row" );

			this.rows[ row.Index ] = row;
		}

		/// <summary>
		/// Removes all rows.
		/// </summary>
		public void Clear()
		{
			this.rows.Clear();
		}

		/// <summary>
		/// Gets the value indicating whether the row is hidden in the view.
		/// </summary>
		public bool Contains( WorksheetRow row )
		{
			WorksheetRow existing;
			return row != null && this.rows.TryGetValue( row.Index, out existing ) && existing == row;
		}

		void ICollection<WorksheetRow>.CopyTo( WorksheetRow[] array, int arrayIndex )
		{
			this.rows.Values.CopyTo( array, arrayIndex );
		}

		/// <summary>
		/// Gets the enumerator of the rows in index order.
		/// </summary>
		public IEnumerator<WorksheetRow> GetEnumerator()
		{
			return this.rows.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		/// <summary>
		/// Removes a row; false if it was not in the collection.
		/// </summary>
		public bool Remove( WorksheetRow row )
		{
			return this.Contains( row ) && this.rows.Remove( row.Index );
		}
	}
}
