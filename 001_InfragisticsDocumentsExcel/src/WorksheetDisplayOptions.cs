using System;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The display settings of a worksheet.
	/// </summary>
	public class WorksheetDisplayOptions : DisplayOptions
	{
		#region Constants

		private const int DefaultMagnification = 100;
		private const int MinMagnification = 10;
		private const int MaxMagnification = 400;

		#endregion //Constants

		#region Member Variables

		private int magnificationInNormalView = DefaultMagnification;
		private int magnificationInPageBreakView = DefaultMagnification;
		private int magnificationInPageLayoutView = DefaultMagnification;
		private bool isTabSelected;
		private bool orderColumnsRightToLeft;
		private bool showWhitespaceInPageLayoutView = true;
		private ExcelDefaultableBoolean showExpansionIndicatorBelowGroupedRows;
		private ExcelDefaultableBoolean showExpansionIndicatorToRightOfGroupedColumns;
		private WorkbookColorInfo tabColorInfo;

		#endregion //Member Variables

		#region Constructor

		internal WorksheetDisplayOptions( Worksheet worksheet )
			: base( worksheet ) { }

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// The magnification of the view being shown.
		/// </summary>
		internal int CurrentMagnificationLevel
		{
			get
			{
				switch ( this.View )
				{
					case WorksheetView.PageBreakPreview: return this.magnificationInPageBreakView;
					case WorksheetView.PageLayout: return this.magnificationInPageLayoutView;
					default: return this.magnificationInNormalView;
				}
			}
			set
			{
				switch ( this.View )
				{
					case WorksheetView.PageBreakPreview: this.MagnificationInPageBreakView = value; break;
					case WorksheetView.PageLayout: this.MagnificationInPageLayoutView = value; break;
					default: this.MagnificationInNormalView = value; break;
				}
			}
		}

		internal bool IsTabSelected
		{
			get { return this.isTabSelected; }
			set { this.isTabSelected = value; }
		}

		/// <summary>
		/// Gets or sets the magnification, in percent (10 to 400), of the normal view.
		/// </summary>
		public int MagnificationInNormalView
		{
			get { return this.magnificationInNormalView; }
			set { this.SetMagnification( ref this.magnificationInNormalView, value, WorksheetView.Normal ); }
		}

		/// <summary>
		/// Gets or sets the magnification, in percent (10 to 400), of the page break preview.
		/// </summary>
		public int MagnificationInPageBreakView
		{
			get { return this.magnificationInPageBreakView; }
			set { this.SetMagnification( ref this.magnificationInPageBreakView, value, WorksheetView.PageBreakPreview ); }
		}

		/// <summary>
		/// Gets or sets the magnification, in percent (10 to 400), of the page layout view.
		/// </summary>
		public int MagnificationInPageLayoutView
		{
			get { return this.magnificationInPageLayoutView; }
			set { this.SetMagnification( ref this.magnificationInPageLayoutView, value, WorksheetView.PageLayout ); }
		}

		/// <summary>
		/// Gets or sets whether columns are ordered from right to left.
		/// </summary>
		public bool OrderColumnsRightToLeft
		{
			get { return this.orderColumnsRightToLeft; }
			set { this.orderColumnsRightToLeft = value; }
		}

		/// <summary>
		/// Gets or sets whether the expansion indicator of grouped rows is below them.
		/// </summary>
		public ExcelDefaultableBoolean ShowExpansionIndicatorBelowGroupedRows
		{
			get { return this.showExpansionIndicatorBelowGroupedRows; }
			set { this.showExpansionIndicatorBelowGroupedRows = value; }
		}

		internal bool ShowExpansionIndicatorBelowGroupedRowsResolved
		{
			get { return this.showExpansionIndicatorBelowGroupedRows != ExcelDefaultableBoolean.False; }
		}

		/// <summary>
		/// Gets or sets whether the expansion indicator of grouped columns is at their right.
		/// </summary>
		public ExcelDefaultableBoolean ShowExpansionIndicatorToRightOfGroupedColumns
		{
			get { return this.showExpansionIndicatorToRightOfGroupedColumns; }
			set { this.showExpansionIndicatorToRightOfGroupedColumns = value; }
		}

		internal bool ShowExpansionIndicatorToRightOfGroupedColumnsResolved
		{
			get { return this.showExpansionIndicatorToRightOfGroupedColumns != ExcelDefaultableBoolean.False; }
		}

		/// <summary>
		/// Gets or sets whether the space between pages is shown in the page layout view.
		/// </summary>
		public bool ShowWhitespaceInPageLayoutView
		{
			get { return this.showWhitespaceInPageLayoutView; }
			set { this.showWhitespaceInPageLayoutView = value; }
		}

		/// <summary>
		/// Gets or sets the color of the worksheet's tab, or null for the default.
		/// </summary>
		public WorkbookColorInfo TabColorInfo
		{
			get { return this.tabColorInfo; }
			set { this.tabColorInfo = value; }
		}

		#endregion //Properties

		#region Methods

		internal override DisplayOptions CreateInstance()
		{
			return new WorksheetDisplayOptions( this.Worksheet );
		}

		internal override void InitializeFrom( DisplayOptions displayOptions )
		{
			base.InitializeFrom( displayOptions );

			WorksheetDisplayOptions options = displayOptions as WorksheetDisplayOptions;
			if ( options == null )
				return;

			this.magnificationInNormalView = options.magnificationInNormalView;
			this.magnificationInPageBreakView = options.magnificationInPageBreakView;
			this.magnificationInPageLayoutView = options.magnificationInPageLayoutView;
			this.isTabSelected = options.isTabSelected;
			this.orderColumnsRightToLeft = options.orderColumnsRightToLeft;
			this.showWhitespaceInPageLayoutView = options.showWhitespaceInPageLayoutView;
			this.showExpansionIndicatorBelowGroupedRows = options.showExpansionIndicatorBelowGroupedRows;
			this.showExpansionIndicatorToRightOfGroupedColumns = options.showExpansionIndicatorToRightOfGroupedColumns;
			this.tabColorInfo = options.tabColorInfo;
		}

		/// <summary>
		/// Resets all properties of the display options to their defaults.
		/// </summary>
		protected override void ResetCore()
		{
			base.ResetCore();

			this.magnificationInNormalView = DefaultMagnification;
			this.magnificationInPageBreakView = DefaultMagnification;
			this.magnificationInPageLayoutView = DefaultMagnification;
			this.isTabSelected = false;
			this.orderColumnsRightToLeft = false;
			this.showWhitespaceInPageLayoutView = true;
			this.showExpansionIndicatorBelowGroupedRows = ExcelDefaultableBoolean.Default;
			this.showExpansionIndicatorToRightOfGroupedColumns = ExcelDefaultableBoolean.Default;
			this.tabColorInfo = null;
		}

		/// <summary>
		/// Stores a magnification (10 to 400). When it is the magnification of the view being shown, the
		/// split pane sizes, which are in pixels at that magnification, are rescaled with it.
		/// </summary>
		private void SetMagnification( ref int member, int value, WorksheetView view )
		{
			if ( member == value )
				return;

			if ( value < MinMagnification || MaxMagnification < value )
				throw Utilities.CreateArgumentOutOfRangeException( "value", value, Utilities.GetString( "LE_ArgumentOutOfRangeException_MagnificationLevel" ) );

			int oldValue = member;
			member = value;

			if ( this.View == view )
				this.UnfrozenPaneSettings.UpdateExtentsForZoomChange( oldValue, value );
		}

		#endregion //Methods
	}
}
