namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The format of a cell: its font, wrapping, fill and number format. Each setting left at its default is resolved from the workbook's
	/// defaults (the Calibri 11 point font, no wrapping, no fill).
	/// </summary>
	internal sealed partial class WorksheetCellFormatData
	{
		#region Constants

		internal const string DefaultFontName = "Calibri";
		internal const int DefaultFontHeight = 220;

		#endregion //Constants

		#region Member Variables

		private readonly Workbook workbook;
		private readonly WorkbookFontData font = new WorkbookFontData();

		#endregion //Member Variables

		#region Constructor

		internal WorksheetCellFormatData(Workbook workbook)
		{
			this.workbook = workbook;
		}

		#endregion //Constructor

		#region Properties

		public CellFill Fill { get; set; }

		public WorkbookFontData Font
		{
			get { return this.font; }
		}

		/// <summary>
		/// The number format, as a format code such as "0.00" or "m/d/yyyy", or null for the General format.
		/// </summary>
		public string FormatString { get; set; }

		public WorkbookStyle Style { get; set; }

		public ExcelDefaultableBoolean WrapText { get; set; }

		public Workbook Workbook
		{
			get { return this.workbook; }
		}

		#region Resolved values

		public bool ComputedWrapText
		{
			get { return this.WrapText == ExcelDefaultableBoolean.True; }
		}

		public CellFill FillResolved
		{
			get { return this.Fill ?? CellFill.NoColor; }
		}

		public ExcelDefaultableBoolean FontBoldResolved
		{
			get { return ResolveBoolean(this.font.Bold); }
		}

		public WorkbookColorInfo FontColorInfoResolved
		{
			get { return this.font.ColorInfo ?? WorkbookColorInfo.Automatic; }
		}

		/// <summary>
		/// The font height in twips.
		/// </summary>
		public int FontHeightResolved
		{
			get { return this.font.Height < 0 ? DefaultFontHeight : this.font.Height; }
		}

		public ExcelDefaultableBoolean FontItalicResolved
		{
			get { return ResolveBoolean(this.font.Italic); }
		}

		public string FontNameResolved
		{
			get { return string.IsNullOrEmpty(this.font.Name) ? DefaultFontName : this.font.Name; }
		}

		public ExcelDefaultableBoolean FontStrikeoutResolved
		{
			get { return ResolveBoolean(this.font.Strikeout); }
		}

		public FontUnderlineStyle FontUnderlineStyleResolved
		{
			get { return this.font.UnderlineStyle == FontUnderlineStyle.Default ? FontUnderlineStyle.None : this.font.UnderlineStyle; }
		}

		#endregion //Resolved values

		#endregion //Properties

		#region Methods

		private static ExcelDefaultableBoolean ResolveBoolean(ExcelDefaultableBoolean value)
		{
			return value == ExcelDefaultableBoolean.Default ? ExcelDefaultableBoolean.False : value;
		}

		#endregion //Methods
	}
}
