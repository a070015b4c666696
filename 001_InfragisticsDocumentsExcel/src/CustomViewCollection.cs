using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The custom views of a workbook.
	/// </summary>
	public sealed class CustomViewCollection : IEnumerable<CustomView>
	{
		private readonly Workbook workbook;
		private readonly List<CustomView> views = new List<CustomView>();

		internal CustomViewCollection( Workbook workbook )
		{
			this.workbook = workbook;
		}

		/// <summary>
		/// Gets the number of custom views.
		/// </summary>
		public int Count
		{
			get { return this.views.Count; }
		}

		/// <summary>
		/// Gets the custom view at the index.
		/// </summary>
		public CustomView this[ int index ]
		{
			get
			{
				if ( index < 0 || this.views.Count <= index )
					throw Utilities.CreateArgumentOutOfRangeException( "index", index, Utilities.GetString( "LE_ArgumentOutOfRangeException_CollectionIndex" ) );

				return this.views[ index ];
			}
		}

		/// <summary>
		/// The view with the id, or null.
		/// </summary>
		internal CustomView this[ Guid id ]
		{
			get
			{
				foreach ( CustomView view in this.views )
				{
					if ( view.Id == id )
						return view;
				}

				return null;
			}
		}

		/// <summary>
		/// Creates a custom view from the current display settings of every worksheet and adds it.
		/// </summary>
		/// <param name="name">The name of the view.</param>
		/// <param name="savePrintOptions">Whether the view keeps print settings.</param>
		/// <param name="saveHiddenRowsAndColumns">Whether the view keeps hidden rows and columns.</param>
		/// <exception cref="ArgumentNullException"><paramref name="name"/> is null or empty.</exception>
		public CustomView Add( string name, bool savePrintOptions, bool saveHiddenRowsAndColumns )
		{
			if ( String.IsNullOrEmpty( name ) )
				throw new ArgumentNullException( "name" );

			CustomView view = this.Add( Guid.NewGuid(), name, savePrintOptions, saveHiddenRowsAndColumns );
			foreach ( Worksheet worksheet in this.workbook.Worksheets )
				view.GetDisplayOptions( worksheet, true );

			return view;
		}

		/// <summary>
		/// Adds a view with its id that holds no settings of any worksheet yet: a loaded view gets them as its worksheets load.
		/// </summary>
		internal CustomView Add( Guid id, string name, bool savePrintOptions, bool saveHiddenRowsAndColumns )
		{
			CustomView view = new CustomView( this.workbook, id, name, savePrintOptions, saveHiddenRowsAndColumns );
			this.views.Add( view );
			return view;
		}

		/// <summary>
		/// Returns an enumerator over the custom views.
		/// </summary>
		public IEnumerator<CustomView> GetEnumerator()
		{
			return this.views.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
