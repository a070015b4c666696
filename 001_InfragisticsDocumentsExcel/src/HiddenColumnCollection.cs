using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The columns of one worksheet which a custom view hides.
	/// </summary>
	public sealed partial class HiddenColumnCollection : ICollection<WorksheetColumn>
	{
		private readonly Worksheet worksheet;
		private readonly SortedDictionary<int, WorksheetColumn> columns = new SortedDictionary<int, WorksheetColumn>();

		internal HiddenColumnCollection( Worksheet worksheet )
		{
			this.worksheet = worksheet;
		}

		/// <summary>
		/// Gets the number of hidden columns.
		/// </summary>
		public int Count
		{
			get { return this.columns.Count; }
		}

		bool ICollection<WorksheetColumn>.IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the worksheet of the columns.
		/// </summary>
		public Worksheet Worksheet
		{
			get { return this.worksheet; }
		}

		/// <summary>
		/// Adds a column of the collection's worksheet.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="column"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="column"/> is on another worksheet.</exception>
		public void Add( WorksheetColumn column )
		{
			Utilities.VerifyNotNull( column, "column" );

			if ( column.Worksheet != this.worksheet )
				throw new ArgumentException( Utilities.GetString( "LE_ArgumentException_ColumnFromOtherWorksheet" ), "column" );

			this.columns[ column.Index ] = column;
		}

		/// <summary>
		/// Removes all columns.
		/// </summary>
		public void Clear()
		{
			this.columns.Clear();
		}

		/// <summary>
		/// Gets the value indicating whether the column is hidden in the view.
		/// </summary>
		public bool Contains( WorksheetColumn column )
		{
			WorksheetColumn existing;
			return column != null && this.columns.TryGetValue( column.Index, out existing ) && existing == column;
		}

		void ICollection<WorksheetColumn>.CopyTo( WorksheetColumn[] array, int arrayIndex )
		{
			this.columns.Values.CopyTo( array, arrayIndex );
		}

		/// <summary>
		/// Gets the enumerator of the columns in index order.
		/// </summary>
		public IEnumerator<WorksheetColumn> GetEnumerator()
		{
			return this.columns.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		/// <summary>
		/// Removes a column; false if it was not in the collection.
		/// </summary>
		public bool Remove( WorksheetColumn column )
		{
			return this.Contains( column ) && this.columns.Remove( column.Index );
		}
	}
}
