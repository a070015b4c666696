using System;
using System.Collections.Generic;
using System.Globalization;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Represents a Microsoft Excel workbook.
	/// </summary>
	public partial class Workbook
	{
		#region Member Variables

		private CellReferenceMode cellReferenceMode;
		private CultureInfo culture;
		private WorkbookFormat currentFormat;
		private WorksheetCollection worksheets;
		private WorkbookStyleCollection styles;
		private WorkbookProtection protection;
		private DocumentProperties documentProperties;
		private CustomViewCollection customViews;
		private WorkbookWindowOptions windowOptions;
		private string openPassword;
		private System.Security.SecureString openPasswordSecure;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates a new <see cref="Workbook"/> in the Excel 97-2003 format.
		/// </summary>
		public Workbook()
			: this( WorkbookFormat.Excel97To2003 ) { }

		/// <summary>
		/// Creates a new <see cref="Workbook"/> in the specified format.
		/// </summary>
		public Workbook( WorkbookFormat format )
		{
			if ( format == WorkbookFormat.Undefined )
				throw new ArgumentException( Utilities.GetString( "LE_ArgumentException_InvalidWorkbookFormat" ), "format" );

			this.currentFormat = format;
			this.worksheets = new WorksheetCollection( this );
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets or sets the way cells are referenced in the workbook.
		/// </summary>
		public CellReferenceMode CellReferenceMode
		{
			get { return this.cellReferenceMode; }
			set { this.cellReferenceMode = value; }
		}

		/// <summary>
		/// Gets or sets the date system of the workbook: whether serial dates count from 1900 or from 1904.
		/// </summary>
		public DateSystem DateSystem { get; set; }

		/// <summary>
		/// Gets or sets the culture used to read and write addresses and values, or null for the current culture.
		/// </summary>
		public CultureInfo Culture
		{
			get { return this.culture; }
			set { this.culture = value; }
		}

		internal CultureInfo CultureResolved
		{
			get { return this.culture ?? CultureInfo.CurrentCulture; }
		}

		/// <summary>
		/// Gets the current format of the workbook.
		/// </summary>
		public WorkbookFormat CurrentFormat
		{
			get { return this.currentFormat; }
		}

		internal int MaxColumnCountInternal
		{
			get { return Workbook.GetMaxColumnCountInternal( this.currentFormat ); }
		}

		/// <summary>
		/// The culture numbers and addresses are written and read with in saved files.
		/// </summary>
		internal static System.Globalization.CultureInfo InvariantCultureForSerialization
		{
			get { return System.Globalization.CultureInfo.InvariantCulture; }
		}

		/// <summary>
		/// Gets the maximum number of rows in each worksheet of the workbook.
		/// </summary>
		public int MaxRowCount
		{
			get { return Workbook.GetMaxRowCount( this.currentFormat ); }
		}

		/// <summary>
		/// True while changes must not be recorded as undo units.
		/// </summary>
		internal bool PreventUndoUnitCreation { get; set; }

		/// <summary>
		/// Gets the collection of cell styles of the workbook.
		/// </summary>
		public WorkbookStyleCollection Styles
		{
			get
			{
				if ( this.styles == null )
					this.styles = new WorkbookStyleCollection( this );

				return this.styles;
			}
		}

		/// <summary>
		/// Gets the options of the workbook's window, such as its selected worksheet.
		/// </summary>
		public WorkbookWindowOptions WindowOptions
		{
			get
			{
				if ( this.windowOptions == null )
					this.windowOptions = new WorkbookWindowOptions();

				return this.windowOptions;
			}
		}

		/// <summary>
		/// Gets the collection of worksheets in the workbook.
		/// </summary>
		public WorksheetCollection Worksheets
		{
			get { return this.worksheets; }
		}

		/// <summary>
		/// Gets the custom views of the workbook.
		/// </summary>
		public CustomViewCollection CustomViews
		{
			get
			{
				if ( this.customViews == null )
					this.customViews = new CustomViewCollection( this );

				return this.customViews;
			}
		}

		/// <summary>
		/// Gets the document properties (metadata) of the workbook.
		/// </summary>
		public DocumentProperties DocumentProperties
		{
			get
			{
				if ( this.documentProperties == null )
					this.documentProperties = new DocumentProperties( this );

				return this.documentProperties;
			}
		}

		internal bool HasCustomViews
		{
			get { return this.customViews != null && this.customViews.Count > 0; }
		}

		/// <summary>
		/// Gets whether the workbook is protected.
		/// </summary>
		public bool IsProtected
		{
			get { return this.Protection.PasswordInfo.IsProtected; }
		}

		/// <summary>
		/// Gets the protection settings of the workbook.
		/// </summary>
		public WorkbookProtection Protection
		{
			get
			{
				if ( this.protection == null )
					this.protection = new WorkbookProtection( this );

				return this.protection;
			}
		}

		/// <summary>
		/// Gets or sets the id the next table added to the workbook gets.
		/// </summary>
		internal uint NextTableId { get; set; }

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Gets the maximum number of columns allowed in each worksheet of a workbook in the specified format.
		/// </summary>
		public static int GetMaxColumnCount( WorkbookFormat format )
		{
			return Utilities.Is2003Format( format ) ? 256 : 16384;
		}

		internal static int GetMaxColumnCountInternal( WorkbookFormat format )
		{
			return Workbook.GetMaxColumnCount( format );
		}

		/// <summary>
		/// Gets the maximum number of rows allowed in each worksheet of a workbook in the specified format.
		/// </summary>
		public static int GetMaxRowCount( WorkbookFormat format )
		{
			return Utilities.Is2003Format( format ) ? 65536 : 1048576;
		}

		/// <summary>
		/// Gets the format of the workbook in the specified file: from the file's extension when it is a workbook
		/// extension, else from the file's content.
		/// </summary>
		/// <exception cref="ArgumentException">The file is neither an Excel 97-2003 compound file nor an Excel 2007 package.</exception>
		public static WorkbookFormat GetWorkbookFormat( string fileName, WorkbookLoadOptions loadOptions )
		{
			return Utilities.GetWorkbookFormat( fileName, "fileName", loadOptions ?? new WorkbookLoadOptions() );
		}

		/// <summary>
		/// Gets the format of the workbook in the stream from its content: an Excel 97-2003 compound file, or an
		/// Excel 2007 package whose main part's content type gives the format. An empty stream gives Undefined.
		/// The stream's position is kept for a compound file.
		/// </summary>
		/// <exception cref="ArgumentException">The stream holds neither a compound file nor an Excel 2007 package.</exception>
		public static WorkbookFormat GetWorkbookFormat( System.IO.Stream stream, WorkbookLoadOptions loadOptions = null )
		{
			return Utilities.GetWorkbookFormat( stream, "stream", loadOptions ?? new WorkbookLoadOptions() );
		}

		/// <summary>
		/// Gets the format that the extension of the file name stands for (.xls, .xlt, .xlsx, .xlsm, .xltx, .xltm,
		/// in any case), or null for any other extension.
		/// </summary>
		public static WorkbookFormat? GetWorkbookFormat( string fileName )
		{
			string extension = System.IO.Path.GetExtension( fileName );
			if ( extension == null )
				return null;

			switch ( extension.ToLowerInvariant() )
			{
				case ".xls": return WorkbookFormat.Excel97To2003;
				case ".xlt": return WorkbookFormat.Excel97To2003Template;
				case ".xlsx": return WorkbookFormat.Excel2007;
				case ".xlsm": return WorkbookFormat.Excel2007MacroEnabled;
				case ".xltx": return WorkbookFormat.Excel2007Template;
				case ".xltm": return WorkbookFormat.Excel2007MacroEnabledTemplate;
				default: return null;
			}
		}

		#region Protect

		/// <summary>
		/// Protects the structure and/or the windows of the workbook. When both stay allowed nothing is
		/// protected. Does nothing when the workbook is already protected.
		/// </summary>
		/// <param name="password">The password, or null for none.</param>
		/// <param name="allowEditStructure">Whether worksheets can still be added, moved, renamed or removed.</param>
		/// <param name="allowEditWindows">Whether the workbook windows can still be changed.</param>
		public void Protect( string password = null, bool allowEditStructure = false, bool allowEditWindows = true )
		{
			this.Protection.Protect( password, allowEditStructure, allowEditWindows );
		}

		/// <summary>
		/// Removes the protection of the workbook and its password.
		/// </summary>
		public void Unprotect()
		{
			this.Protection.PasswordInfo.Unprotect();
		}

		/// <summary>
		/// Called after the protection state changed.
		/// </summary>
		internal void OnIsProtectedChanged()
		{
			EventHandler handler = this.IsProtectedChanged;
			if ( handler != null )
				handler( this, EventArgs.Empty );
		}

		/// <summary>
		/// Occurs when the workbook is protected or unprotected.
		/// </summary>
		public event EventHandler IsProtectedChanged;

		#endregion //Protect

		#region SetOpenPassword

		/// <summary>
		/// Keeps the password the workbook was opened with.
		/// </summary>
		internal void SetOpenPassword( string password )
		{
			this.openPassword = password;
			this.openPasswordSecure = null;
		}

		internal void SetOpenPassword( System.Security.SecureString password )
		{
			this.openPassword = null;
			this.openPasswordSecure = password;
		}

		#endregion //SetOpenPassword

		#endregion //Methods
	}
}
