using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// A named set of display settings (and optionally print settings and hidden rows and columns) of the
	/// worksheets of a workbook.
	/// </summary>
	public class CustomView
	{
		#region Member Variables

		private readonly Workbook workbook;
		private readonly Guid id;
		private readonly Dictionary<Worksheet, CustomViewDisplayOptions> displayOptions = new Dictionary<Worksheet, CustomViewDisplayOptions>();
		private readonly Dictionary<Worksheet, PrintOptions> printOptions = new Dictionary<Worksheet, PrintOptions>();
		private readonly Dictionary<Worksheet, HiddenColumnCollection> hiddenColumns = new Dictionary<Worksheet, HiddenColumnCollection>();
		private readonly Dictionary<Worksheet, HiddenRowCollection> hiddenRows = new Dictionary<Worksheet, HiddenRowCollection>();
		private string name;

		#endregion //Member Variables

		#region Constructor

		internal CustomView( Workbook workbook, Guid id, string name, bool savePrintOptions, bool saveHiddenRowsAndColumns )
		{
			this.workbook = workbook;
			this.id = id;
			this.name = name;
			this.SavePrintOptions = savePrintOptions;
			this.SaveHiddenRowsAndColumns = saveHiddenRowsAndColumns;
		}

		#endregion //Constructor

		#region Properties

		internal Guid Id
		{
			get { return this.id; }
		}

		/// <summary>
		/// Gets or sets the name of the custom view.
		/// </summary>
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		/// <summary>
		/// Gets whether the view keeps the hidden rows and columns of the worksheets.
		/// </summary>
		public bool SaveHiddenRowsAndColumns { get; private set; }

		/// <summary>
		/// Gets whether the view keeps the print settings of the worksheets.
		/// </summary>
		public bool SavePrintOptions { get; private set; }

		internal Workbook Workbook
		{
			get { return this.workbook; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Gets the display options the view holds for the worksheet.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="worksheet"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="worksheet"/> does not belong to the view's workbook.</exception>
		public CustomViewDisplayOptions GetDisplayOptions( Worksheet worksheet )
		{
			this.VerifyWorksheet( worksheet );
			return this.GetDisplayOptions( worksheet, true );
		}

		/// <summary>
		/// The view's display options for the worksheet; when it has none and <paramref name="createIfNull"/> is
		/// true, new ones are made from the worksheet's current display options.
		/// </summary>
		internal CustomViewDisplayOptions GetDisplayOptions( Worksheet worksheet, bool createIfNull )
		{
			CustomViewDisplayOptions options;
			if ( this.displayOptions.TryGetValue( worksheet, out options ) == false && createIfNull )
			{
				options = new CustomViewDisplayOptions( worksheet, this );
				options.InitializeFrom( worksheet.DisplayOptions );
				this.displayOptions.Add( worksheet, options );
			}

			return options;
		}

		/// <summary>
		/// The columns of the worksheet the view hides, or null when the view keeps no hidden rows and columns.
		/// </summary>
		internal HiddenColumnCollection GetHiddenColumns( Worksheet worksheet, bool createIfNull )
		{
			if ( this.SaveHiddenRowsAndColumns == false )
				return null;

			HiddenColumnCollection columns;
			if ( this.hiddenColumns.TryGetValue( worksheet, out columns ) == false && createIfNull )
			{
				columns = new HiddenColumnCollection( worksheet );
				this.hiddenColumns.Add( worksheet, columns );
			}

			return columns;
		}

		/// <summary>
		/// The rows of the worksheet the view hides, or null when the view keeps no hidden rows and columns.
		/// </summary>
		internal HiddenRowCollection GetHiddenRows( Worksheet worksheet, bool createIfNull )
		{
			if ( this.SaveHiddenRowsAndColumns == false )
				return null;

			HiddenRowCollection rows;
			if ( this.hiddenRows.TryGetValue( worksheet, out rows ) == false && createIfNull )
			{
				rows = new HiddenRowCollection( worksheet );
				this.hiddenRows.Add( worksheet, rows );
			}

			return rows;
		}

		/// <summary>
		/// The view's print options for the worksheet, or null when the view keeps no print settings.
		/// </summary>
		internal PrintOptions GetPrintOptions( Worksheet worksheet, bool createIfNull )
		{
			if ( this.SavePrintOptions == false )
				return null;

			PrintOptions options;
			if ( this.printOptions.TryGetValue( worksheet, out options ) == false && createIfNull )
			{
				options = new PrintOptions( worksheet );
				this.printOptions.Add( worksheet, options );
			}

			return options;
		}

		private void VerifyWorksheet( Worksheet worksheet )
		{
			if ( worksheet == null )
				throw new ArgumentNullException( "worksheet" );

			if ( worksheet.Workbook != this.workbook )
				throw new ArgumentException( Utilities.GetString( "LE_ArgumentException_WorksheetFromOtherWorkbook" ), "worksheet" );
		}

		#endregion //Methods
	}
}
