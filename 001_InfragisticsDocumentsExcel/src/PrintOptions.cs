using System;
using Infragistics.Documents.Core;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The print settings of a worksheet or of a worksheet within a custom view.
	/// </summary>
	public partial class PrintOptions
	{
		#region Constants

		private const int DefaultScalingFactor = 100;
		private const double DefaultHorizontalMargin = 0.7;
		private const double DefaultVerticalMargin = 0.75;
		private const double DefaultHeaderFooterMargin = 0.3;

		#endregion //Constants

		#region Member Variables

		private readonly Worksheet worksheet;
		private HorizontalPageBreakCollection horizontalPageBreaks;
		private VerticalPageBreakCollection verticalPageBreaks;
		private PrintAreasCollection printAreas;
		private int scalingFactor = DefaultScalingFactor;

		#endregion //Member Variables

		#region Constructor

		internal PrintOptions( Worksheet worksheet )
		{
			this.worksheet = worksheet;

			this.AlignHeadersAndFootersWithMargins = true;
			this.ScaleHeadersAndFootersWithDocument = true;
			this.LeftMargin = DefaultHorizontalMargin;
			this.RightMargin = DefaultHorizontalMargin;
			this.TopMargin = DefaultVerticalMargin;
			this.BottomMargin = DefaultVerticalMargin;
			this.HeaderMargin = DefaultHeaderFooterMargin;
			this.FooterMargin = DefaultHeaderFooterMargin;
			this.PaperSize = PaperSize.Letter;
			this.StartPageNumber = 1;
			this.MaxPagesHorizontally = 1;
			this.MaxPagesVertically = 1;
			this.NumberOfCopies = 1;
			this.Resolution = 600;
			this.VerticalResolution = 600;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>Gets or sets whether the header and footer are aligned with the page margins.</summary>
		public bool AlignHeadersAndFootersWithMargins { get; set; }

		/// <summary>Gets or sets the bottom margin, in inches.</summary>
		public double BottomMargin { get; set; }

		/// <summary>Gets or sets whether the printed content is centered horizontally on the page.</summary>
		public bool CenterHorizontally { get; set; }

		/// <summary>Gets or sets whether the printed content is centered vertically on the page.</summary>
		public bool CenterVertically { get; set; }

		/// <summary>Gets or sets the columns repeated at the left of every printed page, or null.</summary>
		public RepeatTitleRange ColumnsToRepeatAtLeft { get; set; }

		/// <summary>Gets or sets whether the worksheet is printed in draft quality.</summary>
		public bool DraftQuality { get; set; }

		/// <summary>Gets or sets the footer text.</summary>
		public string Footer { get; set; }

		/// <summary>Gets or sets the footer margin, in inches.</summary>
		public double FooterMargin { get; set; }

		internal bool HasHorizontalPageBreaks
		{
			get { return this.horizontalPageBreaks != null && this.horizontalPageBreaks.Count > 0; }
		}

		internal bool HasPrintAreas
		{
			get { return this.printAreas != null && this.printAreas.Count > 0; }
		}

		internal bool HasVerticalPageBreaks
		{
			get { return this.verticalPageBreaks != null && this.verticalPageBreaks.Count > 0; }
		}

		/// <summary>Gets or sets the header text.</summary>
		public string Header { get; set; }

		/// <summary>Gets or sets the header margin, in inches.</summary>
		public double HeaderMargin { get; set; }

		/// <summary>Gets the page breaks between rows.</summary>
		public HorizontalPageBreakCollection HorizontalPageBreaks
		{
			get
			{
				if ( this.horizontalPageBreaks == null )
					this.horizontalPageBreaks = new HorizontalPageBreakCollection();

				return this.horizontalPageBreaks;
			}
		}

		/// <summary>Gets or sets the left margin, in inches.</summary>
		public double LeftMargin { get; set; }

		/// <summary>Gets or sets the number of pages across that the worksheet is fitted to.</summary>
		public int MaxPagesHorizontally { get; set; }

		/// <summary>Gets or sets the number of pages down that the worksheet is fitted to.</summary>
		public int MaxPagesVertically { get; set; }

		/// <summary>Gets or sets the number of copies to print.</summary>
		public int NumberOfCopies { get; set; }

		/// <summary>Gets or sets the orientation of the printed pages.</summary>
		public Orientation Orientation { get; set; }

		/// <summary>Gets or sets how pages are numbered.</summary>
		public PageNumbering PageNumbering { get; set; }

		/// <summary>Gets or sets the order in which pages are printed.</summary>
		public PageOrder PageOrder { get; set; }

		/// <summary>Gets or sets the paper size.</summary>
		public PaperSize PaperSize { get; set; }

		internal PrintAreasCollection PrintAreas
		{
			get
			{
				if ( this.printAreas == null )
					this.printAreas = new PrintAreasCollection();

				return this.printAreas;
			}
		}

		internal BinaryData PrinterSettings { get; set; }

		/// <summary>Gets or sets how cell errors are printed.</summary>
		public PrintErrors PrintErrors { get; set; }

		/// <summary>Gets or sets whether gridlines are printed.</summary>
		public bool PrintGridlines { get; set; }

		/// <summary>Gets or sets whether the worksheet is printed in black and white.</summary>
		public bool PrintInBlackAndWhite { get; set; }

		/// <summary>Gets or sets how cell comments are printed.</summary>
		public PrintNotes PrintNotes { get; set; }

		/// <summary>Gets or sets whether row and column headers are printed.</summary>
		public bool PrintRowAndColumnHeaders { get; set; }

		/// <summary>Gets or sets the horizontal print resolution, in dots per inch.</summary>
		public int Resolution { get; set; }

		/// <summary>Gets or sets the right margin, in inches.</summary>
		public double RightMargin { get; set; }

		/// <summary>Gets or sets the rows repeated at the top of every printed page, or null.</summary>
		public RepeatTitleRange RowsToRepeatAtTop { get; set; }

		/// <summary>Gets or sets whether the header and footer scale with the document.</summary>
		public bool ScaleHeadersAndFootersWithDocument { get; set; }

		/// <summary>
		/// Gets or sets the scaling factor, in percent (10 to 400), used when <see cref="ScalingType"/> is
		/// <see cref="Excel.ScalingType.UseScalingFactor"/>.
		/// </summary>
		public int ScalingFactor
		{
			get { return this.scalingFactor; }
			set { this.SetScalingFactor( value, true ); }
		}

		/// <summary>Gets or sets whether the worksheet is printed at a scaling factor or fitted to pages.</summary>
		public ScalingType ScalingType { get; set; }

		/// <summary>Gets or sets the number of the first printed page.</summary>
		public int StartPageNumber { get; set; }

		/// <summary>Gets or sets the top margin, in inches.</summary>
		public double TopMargin { get; set; }

		/// <summary>Gets the page breaks between columns.</summary>
		public VerticalPageBreakCollection VerticalPageBreaks
		{
			get
			{
				if ( this.verticalPageBreaks == null )
					this.verticalPageBreaks = new VerticalPageBreakCollection();

				return this.verticalPageBreaks;
			}
		}

		/// <summary>Gets or sets the vertical print resolution, in dots per inch.</summary>
		public int VerticalResolution { get; set; }

		/// <summary>Gets the worksheet these options belong to.</summary>
		public Worksheet Worksheet
		{
			get { return this.worksheet; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Sets the scaling factor; a loader passes false to keep a stored value outside 10 to 400.
		/// </summary>
		internal void SetScalingFactor( int value, bool verifyValue )
		{
			if ( verifyValue && ( value < 10 || 400 < value ) )
				throw Utilities.CreateArgumentOutOfRangeException( "value", value, Utilities.GetString( "LE_ArgumentOutOfRangeException_ScalingFactor" ) );

			this.scalingFactor = value;
		}

		/// <summary>
		/// True when a page setup value differs from its default.
		/// </summary>
		internal bool ShouldSerializePageSetupInfo()
		{
			return this.PaperSize != PaperSize.Letter
				|| this.scalingFactor != DefaultScalingFactor
				|| this.StartPageNumber != 1
				|| this.MaxPagesHorizontally != 1
				|| this.MaxPagesVertically != 1
				|| this.PageOrder != PageOrder.DownThenOver
				|| this.Orientation != Orientation.Default
				|| this.PrintInBlackAndWhite
				|| this.DraftQuality
				|| this.PrintNotes != PrintNotes.DontPrint
				|| this.PageNumbering != PageNumbering.AutomaticallyNumber
				|| this.PrintErrors != PrintErrors.PrintAsDisplayed
				|| this.Resolution != 600
				|| this.VerticalResolution != 600
				|| this.NumberOfCopies != 1
				|| this.PrinterSettings != null;
		}

		#endregion //Methods
	}
}
