namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Base class of the frozen and unfrozen pane settings of a worksheet or custom view.
	/// </summary>
	public abstract class PaneSettingsBase : IChangeInfoContext
	{
		#region Member Variables

		private readonly DisplayOptions displayOptions;
		private int firstColumnInRightPane;
		private int firstRowInBottomPane;

		#endregion //Member Variables

		#region Constructor

		internal PaneSettingsBase( DisplayOptions displayOptions )
		{
			this.displayOptions = displayOptions;
		}

		#endregion //Constructor

		#region Properties

		internal DisplayOptions DisplayOptions
		{
			get { return this.displayOptions; }
		}

		/// <summary>
		/// Gets or sets the first column shown in the right pane.
		/// </summary>
		public int FirstColumnInRightPane
		{
			get { return this.firstColumnInRightPane; }
			set
			{
				if ( this.firstColumnInRightPane != value )
				{
					Utilities.VerifyColumnIndex( this.displayOptions.Worksheet, value, "value" );
					this.firstColumnInRightPane = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the first row shown in the bottom pane.
		/// </summary>
		public int FirstRowInBottomPane
		{
			get { return this.firstRowInBottomPane; }
			set
			{
				if ( this.firstRowInBottomPane != value )
				{
					Utilities.VerifyRowIndex( this.displayOptions.Worksheet, value, "value" );
					this.firstRowInBottomPane = value;
				}
			}
		}

		internal abstract bool HasHorizontalSplit { get; }

		internal abstract bool HasVerticalSplit { get; }

		#endregion //Properties

		#region Methods

		internal abstract PaneSettingsBase CreateInstance();

		internal virtual void InitializeFrom( PaneSettingsBase paneSettings )
		{
			this.firstColumnInRightPane = paneSettings.firstColumnInRightPane;
			this.firstRowInBottomPane = paneSettings.firstRowInBottomPane;
		}

		/// <summary>
		/// Resets the settings to the state of a new instance.
		/// </summary>
		public void Reset()
		{
			this.ResetCore();
		}

		/// <summary>
		/// Resets the state of this object to the default state it had when a new instance of this object is created.
		/// </summary>
		protected internal virtual void ResetCore()
		{
			this.firstColumnInRightPane = 0;
			this.firstRowInBottomPane = 0;
		}

		internal virtual bool ShouldSerialize()
		{
			return this.firstColumnInRightPane != 0 || this.firstRowInBottomPane != 0;
		}

		#endregion //Methods

		#region IChangeInfoContext Members

		Workbook IChangeInfoContext.Workbook
		{
			get { return this.displayOptions.Worksheet == null ? null : this.displayOptions.Worksheet.Workbook; }
		}

		Worksheet IChangeInfoContext.Worksheet
		{
			get { return this.displayOptions.Worksheet; }
		}

		object IChangeInfoContext.Source
		{
			get { return this; }
		}

		#endregion //IChangeInfoContext Members
	}
}
