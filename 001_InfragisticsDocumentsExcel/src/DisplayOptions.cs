using System;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Base class of the display settings of a worksheet and of a worksheet within a custom view.
	/// </summary>
	public abstract partial class DisplayOptions : IChangeInfoContext
	{
		#region Constants

		private const int AutomaticGridlineColorIndex = 64;

		#endregion //Constants

		#region Member Variables

		private readonly Worksheet worksheet;
		private FrozenPaneSettings frozenPaneSettings;
		private UnfrozenPaneSettings unfrozenPaneSettings;
		private WorksheetSelection selection;
		private PaneLocation activePane;
		private bool panesAreFrozen;
		private int gridlineColorIndex = AutomaticGridlineColorIndex;
		private bool useAutomaticGridlineColor = true;
		private bool showFormulasInCells;
		private bool showGridlines = true;
		private bool showOutlineSymbols = true;
		private bool showRowAndColumnHeaders = true;
		private bool showRulerInPageLayoutView = true;
		private bool showZeroValues = true;
		private WorksheetView view;
		private WorksheetVisibility visibility;

		#endregion //Member Variables

		#region Constructor

		internal DisplayOptions( Worksheet worksheet )
		{
			this.worksheet = worksheet;
		}

		#endregion //Constructor

		#region Properties

		internal PaneLocation ActivePane
		{
			get { return this.activePane; }
			set { this.activePane = value; }
		}

		/// <summary>
		/// Gets the settings used while the panes are frozen.
		/// </summary>
		public FrozenPaneSettings FrozenPaneSettings
		{
			get
			{
				if ( this.frozenPaneSettings == null )
					this.frozenPaneSettings = new FrozenPaneSettings( this );

				return this.frozenPaneSettings;
			}
		}

		internal int GridlineColorIndex
		{
			get { return this.gridlineColorIndex; }
			set { this.gridlineColorIndex = value; }
		}

		internal bool HasSelection
		{
			get { return this.selection != null && this.selection.PaneSelections.Count > 0; }
		}

		/// <summary>
		/// Gets or sets whether the panes are frozen (<see cref="FrozenPaneSettings"/> apply) or split
		/// (<see cref="UnfrozenPaneSettings"/> apply).
		/// </summary>
		public bool PanesAreFrozen
		{
			get { return this.panesAreFrozen; }
			set { this.panesAreFrozen = value; }
		}

		internal WorksheetSelection Selection
		{
			get
			{
				if ( this.selection == null )
					this.selection = new WorksheetSelection();

				return this.selection;
			}
		}

		/// <summary>
		/// Gets or sets whether cells show their formulas instead of their values.
		/// </summary>
		public bool ShowFormulasInCells
		{
			get { return this.showFormulasInCells; }
			set { this.showFormulasInCells = value; }
		}

		/// <summary>
		/// Gets or sets whether gridlines are shown between cells.
		/// </summary>
		public bool ShowGridlines
		{
			get { return this.showGridlines; }
			set { this.showGridlines = value; }
		}

		/// <summary>
		/// Gets or sets whether outline symbols are shown for grouped rows and columns.
		/// </summary>
		public bool ShowOutlineSymbols
		{
			get { return this.showOutlineSymbols; }
			set { this.showOutlineSymbols = value; }
		}

		/// <summary>
		/// Gets or sets whether row and column headers are shown.
		/// </summary>
		public bool ShowRowAndColumnHeaders
		{
			get { return this.showRowAndColumnHeaders; }
			set { this.showRowAndColumnHeaders = value; }
		}

		/// <summary>
		/// Gets or sets whether the ruler is shown in the page layout view.
		/// </summary>
		public bool ShowRulerInPageLayoutView
		{
			get { return this.showRulerInPageLayoutView; }
			set { this.showRulerInPageLayoutView = value; }
		}

		/// <summary>
		/// Gets or sets whether zero values are shown in cells.
		/// </summary>
		public bool ShowZeroValues
		{
			get { return this.showZeroValues; }
			set { this.showZeroValues = value; }
		}

		/// <summary>
		/// Gets the settings used while the panes are split but not frozen.
		/// </summary>
		public UnfrozenPaneSettings UnfrozenPaneSettings
		{
			get
			{
				if ( this.unfrozenPaneSettings == null )
					this.unfrozenPaneSettings = new UnfrozenPaneSettings( this );

				return this.unfrozenPaneSettings;
			}
		}

		/// <summary>
		/// Gets or sets whether gridlines use the automatic color.
		/// </summary>
		public bool UseAutomaticGridlineColor
		{
			get { return this.useAutomaticGridlineColor; }
			set { this.useAutomaticGridlineColor = value; }
		}

		/// <summary>
		/// Gets or sets the way the worksheet is shown.
		/// </summary>
		public WorksheetView View
		{
			get { return this.view; }
			set { this.view = value; }
		}

		/// <summary>
		/// Gets or sets the visibility of the worksheet.
		/// </summary>
		public WorksheetVisibility Visibility
		{
			get { return this.visibility; }
			set { this.visibility = value; }
		}

		/// <summary>
		/// Gets the worksheet these options belong to.
		/// </summary>
		public Worksheet Worksheet
		{
			get { return this.worksheet; }
		}

		#endregion //Properties

		#region Methods

		internal abstract DisplayOptions CreateInstance();

		/// <summary>
		/// Copies the settings of another instance, its pane settings and selection included.
		/// </summary>
		internal virtual void InitializeFrom( DisplayOptions displayOptions )
		{
			this.activePane = displayOptions.activePane;
			this.panesAreFrozen = displayOptions.panesAreFrozen;
			this.gridlineColorIndex = displayOptions.gridlineColorIndex;
			this.useAutomaticGridlineColor = displayOptions.useAutomaticGridlineColor;
			this.showFormulasInCells = displayOptions.showFormulasInCells;
			this.showGridlines = displayOptions.showGridlines;
			this.showOutlineSymbols = displayOptions.showOutlineSymbols;
			this.showRowAndColumnHeaders = displayOptions.showRowAndColumnHeaders;
			this.showRulerInPageLayoutView = displayOptions.showRulerInPageLayoutView;
			this.showZeroValues = displayOptions.showZeroValues;
			this.view = displayOptions.view;
			this.visibility = displayOptions.visibility;

			if ( displayOptions.frozenPaneSettings != null )
				this.FrozenPaneSettings.InitializeFrom( displayOptions.frozenPaneSettings );
			else if ( this.frozenPaneSettings != null )
				this.frozenPaneSettings.ResetCore();

			if ( displayOptions.unfrozenPaneSettings != null )
				this.UnfrozenPaneSettings.InitializeFrom( displayOptions.unfrozenPaneSettings );
			else if ( this.unfrozenPaneSettings != null )
				this.unfrozenPaneSettings.ResetCore();

			this.selection = null;
			if ( displayOptions.HasSelection )
				this.Selection.InitializeFrom( displayOptions.selection );
		}

		/// <summary>
		/// Resets all settings to their defaults.
		/// </summary>
		public void Reset()
		{
			this.ResetCore();
		}

		/// <summary>
		/// Resets all properties of the display options to their defaults.
		/// </summary>
		protected virtual void ResetCore()
		{
			this.activePane = PaneLocation.TopLeft;
			this.panesAreFrozen = false;
			this.gridlineColorIndex = AutomaticGridlineColorIndex;
			this.useAutomaticGridlineColor = true;
			this.showFormulasInCells = false;
			this.showGridlines = true;
			this.showOutlineSymbols = true;
			this.showRowAndColumnHeaders = true;
			this.showRulerInPageLayoutView = true;
			this.showZeroValues = true;
			this.view = WorksheetView.Normal;
			this.visibility = WorksheetVisibility.Visible;
			this.selection = null;

			if ( this.frozenPaneSettings != null )
				this.frozenPaneSettings.ResetCore();

			if ( this.unfrozenPaneSettings != null )
				this.unfrozenPaneSettings.ResetCore();
		}

		internal bool ShouldSerializeFrozenPaneSettings()
		{
			return this.panesAreFrozen && this.frozenPaneSettings != null && this.frozenPaneSettings.ShouldSerialize();
		}

		internal bool ShouldSerializeUnfrozenPaneSettings()
		{
			return !this.panesAreFrozen && this.unfrozenPaneSettings != null && this.unfrozenPaneSettings.ShouldSerialize();
		}

		#endregion //Methods

		#region IChangeInfoContext Members

		Workbook IChangeInfoContext.Workbook
		{
			get { return this.worksheet == null ? null : this.worksheet.Workbook; }
		}

		Worksheet IChangeInfoContext.Worksheet
		{
			get { return this.worksheet; }
		}

		object IChangeInfoContext.Source
		{
			get { return this; }
		}

		#endregion //IChangeInfoContext Members
	}
}
