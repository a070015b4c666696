using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// A collection of worksheets in a workbook.
	/// </summary>
	public sealed class WorksheetCollection : IEnumerable<Worksheet>
	{
		private readonly Workbook workbook;
		private readonly List<Worksheet> worksheets = new List<Worksheet>();

		internal WorksheetCollection( Workbook workbook )
		{
			this.workbook = workbook;
		}

		/// <summary>
		/// Gets the number of worksheets in the collection.
		/// </summary>
		public int Count
		{
			get { return this.worksheets.Count; }
		}

		/// <summary>
		/// Gets the worksheet at the specified index.
		/// </summary>
		public Worksheet this[ int index ]
		{
			get { return this.worksheets[ index ]; }
		}

		/// <summary>
		/// Creates a new worksheet with the specified name and adds it to the end of the collection.
		/// </summary>
		public Worksheet Add( string name )
		{
			if ( String.IsNullOrEmpty( name ) )
				throw new ArgumentNullException( "name" );

			foreach ( Worksheet existing in this.worksheets )
			{
				if ( String.Equals( existing.Name, name, StringComparison.CurrentCultureIgnoreCase ) )
					throw new ArgumentException( Utilities.GetString( "LE_ArgumentException_WorksheetNameAlreadyExists", name ), "name" );
			}

			Worksheet worksheet = new Worksheet( name, this.workbook );
			this.worksheets.Add( worksheet );
			return worksheet;
		}

		/// <summary>
		/// Removes the specified worksheet from the collection.
		/// </summary>
		public bool Remove( Worksheet worksheet )
		{
			if ( this.worksheets.Remove( worksheet ) == false )
				return false;

			worksheet.OnRemoved();
			return true;
		}

		/// <summary>
		/// Gets the enumerator of the worksheets in the collection.
		/// </summary>
		public IEnumerator<Worksheet> GetEnumerator()
		{
			return this.worksheets.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
