using System;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Settings for a frozen pane configuration: the rows at the top and the columns at the left that stay in view.
	/// </summary>
	public class FrozenPaneSettings : PaneSettingsBase
	{
		#region Member Variables

		private int frozenColumns;
		private int frozenRows;
		private bool keepSplitIfRemoveFreeze;

		#endregion //Member Variables

		#region Constructor

		internal FrozenPaneSettings( DisplayOptions displayOptions )
			: base( displayOptions ) { }

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets or sets the number of columns frozen at the left.
		/// </summary>
		public int FrozenColumns
		{
			get { return this.frozenColumns; }
			set
			{
				if ( this.frozenColumns != value )
				{
					Utilities.VerifyColumnIndex( this.DisplayOptions.Worksheet, value, "value" );
					this.frozenColumns = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of rows frozen at the top.
		/// </summary>
		public int FrozenRows
		{
			get { return this.frozenRows; }
			set
			{
				if ( this.frozenRows != value )
				{
					Utilities.VerifyRowIndex( this.DisplayOptions.Worksheet, value, "value" );
					this.frozenRows = value;
				}
			}
		}

		internal bool KeepSplitIfRemoveFreeze
		{
			get { return this.keepSplitIfRemoveFreeze; }
			set { this.keepSplitIfRemoveFreeze = value; }
		}

		internal override bool HasHorizontalSplit
		{
			get { return this.frozenRows > 0; }
		}

		internal override bool HasVerticalSplit
		{
			get { return this.frozenColumns > 0; }
		}

		#endregion //Properties

		#region Base Class Overrides

		internal override PaneSettingsBase CreateInstance()
		{
			return new FrozenPaneSettings( this.DisplayOptions );
		}

		internal override void InitializeFrom( PaneSettingsBase paneSettings )
		{
			base.InitializeFrom( paneSettings );

			FrozenPaneSettings frozen = (FrozenPaneSettings)paneSettings;
			this.frozenColumns = frozen.frozenColumns;
			this.frozenRows = frozen.frozenRows;
			this.keepSplitIfRemoveFreeze = frozen.keepSplitIfRemoveFreeze;
		}

		/// <summary>
		/// Resets the state of this object to the default state it had when a new instance of this object is created.
		/// </summary>
		protected internal override void ResetCore()
		{
			base.ResetCore();

			this.frozenColumns = 0;
			this.frozenRows = 0;
			this.keepSplitIfRemoveFreeze = false;
		}

		internal override bool ShouldSerialize()
		{
			return base.ShouldSerialize() || this.frozenColumns != 0 || this.frozenRows != 0;
		}

		#endregion //Base Class Overrides
	}
}
