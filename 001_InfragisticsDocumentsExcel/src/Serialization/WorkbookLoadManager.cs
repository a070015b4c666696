using System;
using Infragistics.Documents.Core;

namespace Infragistics.Documents.Excel.Serialization
{
	/// <summary>
	/// The base of the workbook load managers: drives the loading of a format and keeps what the loaders share, such as
	/// the names and the default cell format read from the file.
	/// </summary>
	internal abstract partial class WorkbookLoadManager : WorkbookSerializationManager
	{
		#region Constructor

		protected WorkbookLoadManager( Workbook workbook, string filePath )
			: base( workbook, filePath ) { }

		#endregion //Constructor

		#region Methods

		#region AddInternalNamedReference

		/// <summary>
		/// Adds a name read from the file to the workbook: to its hidden names when it is hidden, else to its names.
		/// </summary>
		public void AddInternalNamedReference( NamedReference reference, bool hidden )
		{
			reference.Hidden = hidden;
			if ( hidden )
				this.Workbook.HiddenNamedReferences.Add( reference );
			else
				this.Workbook.NamedReferences.Add( reference );

			this.Workbook.CurrentWorkbookReference.AddNamedReference( reference );
		}

		#endregion //AddInternalNamedReference

		#region CombineHyperlinkTargetAndLocation

		/// <summary>
		/// Gives the target of a loaded hyperlink from its address and its location in the document. A location alone
		/// which names a cell or region of a worksheet ("Sheet2!B3", "'My sheet'!A1:C4") gives that cell or region, one
		/// which is a defined name of the workbook gives the name; any other location is given back as text. An address
		/// with a location gives "address#location".
		/// </summary>
		public static object CombineHyperlinkTargetAndLocation( Workbook workbook, string path, string location )
		{
			if ( string.IsNullOrEmpty( location ) )
				return path;

			if ( path != null )
				return path + "#" + location;

			return WorkbookLoadManager.ResolveHyperlinkLocation( workbook, location ) ?? location;
		}

		private static object ResolveHyperlinkLocation( Workbook workbook, string location )
		{
			int separator = location.LastIndexOf( '!' );
			if ( separator < 0 )
			{
				foreach ( NamedReference name in workbook.NamedReferences )
				{
					if ( !( name.Scope is Worksheet ) && string.Equals( name.Name, location, StringComparison.OrdinalIgnoreCase ) )
						return name;
				}

				return null;
			}

			string worksheetName = location.Substring( 0, separator );
			if ( worksheetName.Length > 1 && worksheetName[ 0 ] == '\'' && worksheetName[ worksheetName.Length - 1 ] == '\'' )
				worksheetName = worksheetName.Substring( 1, worksheetName.Length - 2 ).Replace( "''", "'" );

			foreach ( Worksheet worksheet in workbook.Worksheets )
			{
				if ( string.Equals( worksheet.Name, worksheetName, StringComparison.CurrentCultureIgnoreCase ) == false )
					continue;

				WorksheetRegion region;
				try
				{
					region = worksheet.GetRegion( location.Substring( separator + 1 ), CellReferenceMode.A1 );
				}
				catch ( ArgumentException )
				{
					return null;
				}

				if ( region.IsSingleCell )
					return region.TopRow.Cells[ region.FirstColumnInternal ];

				return region;
			}

			return null;
		}

		#endregion //CombineHyperlinkTargetAndLocation

		#region GetLoadedDefaultCellFormat

		/// <summary>
		/// The cell format the file gives as the default of its cells, or null when it gives none.
		/// </summary>
		public virtual WorksheetCellFormatData GetLoadedDefaultCellFormat()
		{
			return null;
		}

		#endregion //GetLoadedDefaultCellFormat

		#region Load

		/// <summary>
		/// Loads the file into the workbook.
		/// </summary>
		public WorkItem Load()
		{
			return this.LoadCore();
		}

		protected abstract WorkItem LoadCore();

		#endregion //Load

		#region OnAfterLoadGlobalSettings

		/// <summary>
		/// Called once the settings of the whole workbook (styles, names, the list of worksheets) are loaded and before
		/// the worksheets are: the loaded default cell format becomes the workbook's.
		/// </summary>
		public virtual void OnAfterLoadGlobalSettings()
		{
			WorksheetCellFormatData defaultCellFormat = this.GetLoadedDefaultCellFormat();
			if ( defaultCellFormat != null )
				this.Workbook.CellFormats.DefaultElement = defaultCellFormat;
		}

		#endregion //OnAfterLoadGlobalSettings

		#endregion //Methods
	}
}
