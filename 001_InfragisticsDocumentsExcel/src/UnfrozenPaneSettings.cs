/*
 * Keeps the settings of a split, unfrozen worksheet window: the row and column where scrolling
 * starts and the left and top pane sizes in pixels. Public setters check their input, skip
 * unchanged values and pass changes through a static ChangeInfo table whose slots are indexed by
 * the ID constants. The width and height entries use SetWidthOrHeight as their core setter, and it
 * clears the zoom cache. UpdateExtentsForZoomChange rescales both pane sizes from a cached
 * baseline, so repeated zoom changes do not pile up rounding error.
 */
using System;
using Infragistics.Documents.Excel.Serialization;
using Infragistics.Documents.Excel.Serialization.Xlsb;
using Infragistics.Serialization;


namespace Infragistics.Documents.Excel
{
	using System.Runtime.CompilerServices;

	/// <summary>
	/// Returns an object with settings for an unfrozen pane configuration.
	/// </summary>
	public class UnfrozenPaneSettings : PaneSettingsBase
	{
		private const int FirstColumnInLeftPaneID = 0;
		private const int FirstRowInTopPaneID = 1;
		private const int LeftPaneWidthID = 2;
		private const int TopPaneHeightID = 3;
		private const int NextID = 4;

		private int leftPaneWidth;
		private int topPaneHeight;
		private int firstColumnInLeftPane;
		private int firstRowInTopPane;
		/// <summary>
		/// Null means there is no zoom baseline yet; otherwise it holds the zoom and pane sizes
		/// from the first zoom change since the sizes were last set directly.
		/// </summary>
		private System.Tuple<int, int, int> cachedZoomExtents; //this is oldZoomLevel, leftPaneWidth and topPaneHeight

		#region Constructor

        internal UnfrozenPaneSettings(DisplayOptions displayOptions)
            : base(displayOptions)
        {}

		#endregion Constructor

		#region Base Class Overrides

		#region CreateInstance

		/// <summary>
		/// The new instance shares this instance's DisplayOptions but starts with all pane values
		/// at zero.
		/// </summary>
		internal override PaneSettingsBase CreateInstance()
		{
			return new UnfrozenPaneSettings(this.DisplayOptions);
		} 

		#endregion // CreateInstance

        #region HasHorizontalSplit
        internal override bool HasHorizontalSplit
        {
            // A nonzero top pane height means the window is split into upper and lower panes.
            get { return this.topPaneHeight > 0; }
        }
        #endregion HasHorizontalSplit

        #region HasVerticalSplit
        internal override bool HasVerticalSplit
        {
            get { return this.leftPaneWidth > 0; }
        }
        #endregion HasVerticalSplit

        #region InitializeFrom
        internal override void InitializeFrom(PaneSettingsBase paneSettings)
		{
			// The cast below throws if paneSettings is another kind of pane settings.
			base.InitializeFrom(paneSettings);

			// At this point, this class and the specified instance must be of same type
			UnfrozenPaneSettings up = (UnfrozenPaneSettings)paneSettings;
			this.leftPaneWidth = up.leftPaneWidth;
			this.topPaneHeight = up.topPaneHeight;
			this.firstColumnInLeftPane = up.firstColumnInLeftPane;
			this.firstRowInTopPane = up.firstRowInTopPane;
		    // The baseline is dropped, not copied, so the copied sizes begin a new zoom history.
		    this.cachedZoomExtents = null;
		}
		#endregion // InitializeFrom

		#region ResetCore
		/// <summary>
		/// Resets the state of this object to the default state it had when a new instance of this object is created.
		/// </summary>
		protected internal override void ResetCore()
		{
			base.ResetCore();

			// These zeros match the tests in ShouldSerialize, so a reset instance adds nothing of
			// its own to the output.
			this.leftPaneWidth = 0;
			this.topPaneHeight = 0;
			this.firstColumnInLeftPane = 0;
			this.firstRowInTopPane = 0;
            this.cachedZoomExtents = null;
		} 
		#endregion // ResetCore
		#endregion // Base Class Overrides

		#region Properties
		#region FirstColumnInLeftPane

		/// <summary>
		/// Gets/sets the column in the left pane from which horizontal scrolling will begin. (Corresponds to the hscrollbar.)
		/// </summary>
		public int FirstColumnInLeftPane
		{
			get { return this.firstColumnInLeftPane; }
			set
			{
				// An unchanged value returns early, before any worksheet check; a new value must
				// be a valid column index for the owning worksheet.
				if (this.firstColumnInLeftPane != value)
				{
					Utilities.VerifyColumnIndex(this.DisplayOptions.Worksheet, value, "value");
					_ChangeInfos[FirstColumnInLeftPaneID].UpdateField(this, ref this.firstColumnInLeftPane, value);
				}
			}
		}
		#endregion // FirstColumnInLeftPane

		#region FirstRowInTopPane

		/// <summary>
		/// Gets/sets the row in the upper pane from which vertical scrolling will begin. (Corresponds to the vscrollbar.)
		/// </summary>
		public int FirstRowInTopPane
		{
			get { return this.firstRowInTopPane; }
			set
			{
				// A new value must be a valid row index for the owning worksheet.
				if (this.firstRowInTopPane != value)
				{
					Utilities.VerifyRowIndex(this.DisplayOptions.Worksheet, value, "value");
					_ChangeInfos[FirstRowInTopPaneID].UpdateField(this, ref this.firstRowInTopPane, value);
				}
			}
		}
		#endregion // FirstRowInTopPane

		#region LeftPaneWidth

		/// <summary>
		/// Gets/sets the width of the left pane in pixels.
		/// </summary>
		public int LeftPaneWidth
		{
			get { return this.leftPaneWidth; }
			set
			{
				if (this.leftPaneWidth != value)
				{
					// Pixel sizes must fit an unsigned 16-bit value, 0 to 65535, which is the same
					// cap that UpdateExtentsForZoomChange applies.
					if (value < 0 || 65535 < value)
					{
                        throw Utilities.CreateArgumentOutOfRangeException("value", value, Utilities.GetString("LE_ArgumentOutOfRangeException_LeftPaneWidth", (ushort)0, (ushort)65535));
					}

					// The index properties update their field by reference, but this goes through
					// the change info that has SetWidthOrHeight as its core setter.
					_ChangeInfos[LeftPaneWidthID].UpdateProperty(this, value);
				}
			}
		}
		#endregion // LeftPaneWidth

		#region TopPaneHeight

		/// <summary>
		/// Gets/sets the height of the top pane in pixels.
		/// </summary>
		public int TopPaneHeight
		{
			get { return this.topPaneHeight; }
			set
			{
				if (this.topPaneHeight != value)
				{
					if (value < 0 || 65535 < value)
					{
                        throw Utilities.CreateArgumentOutOfRangeException("value", value, Utilities.GetString("LE_ArgumentOutOfRangeException_TopPaneHeight", (ushort)0, (ushort)65535));
					}

					_ChangeInfos[TopPaneHeightID].UpdateProperty(this, value);
				}
			}
		}
		#endregion TopPaneHeight
		#endregion Properties

		#region Methods
		#region CreateChangeInfo
		/// <summary>
		/// Every entry is tagged as a display options change, is not undoable by default and needs
		/// no worksheet permissions by default.
		/// </summary>
		private static ChangeInfo CreateChangeInfo<TValue>(
			string name,
			Func<UnfrozenPaneSettings, TValue> getter,
			Action<UnfrozenPaneSettings, TValue> setter,
			Action<UnfrozenPaneSettings, TValue> setterCore = null,
			bool isUndoable = false,
			WorksheetPermissions permissionsRequired = WorksheetPermissions.None)
		{
			return new ChangeInfo<UnfrozenPaneSettings, TValue>(
				name,
				ExcelChangeAction.DisplayOptions,
				getter,
				setter,
				setterCore,
				isUndoable,
				permissionsRequired,
				false,
				null,
				null
				);
		}
		#endregion // CreateChangeInfo

		#region CreateChangeInfos
		private static ChangeInfo[] CreateChangeInfos()
		{
			// NextID gives one slot for each ID constant, so each property's ID indexes its own
			// entry.
			var changeInfos = new ChangeInfo[NextID];

			Utilities.PopulateArray(changeInfos, FirstColumnInLeftPaneID, CreateChangeInfo<int>("FirstColumnInLeftPane",
				d => d.FirstColumnInLeftPane,
				(d, v) => d.FirstColumnInLeftPane = v));

			Utilities.PopulateArray(changeInfos, FirstRowInTopPaneID, CreateChangeInfo<int>("FirstRowInTopPane",
				d => d.FirstRowInTopPane,
				(d, v) => d.FirstRowInTopPane = v));

			// Width and height also get a core setter, so that writing them clears the zoom
			// baseline.
			Utilities.PopulateArray(changeInfos, LeftPaneWidthID, CreateChangeInfo<int>("LeftPaneWidth",
				d => d.LeftPaneWidth,
				(d, v) => d.LeftPaneWidth = v,
				(d, v) => d.SetWidthOrHeight(ref d.leftPaneWidth, v)));

			Utilities.PopulateArray(changeInfos, TopPaneHeightID, CreateChangeInfo<int>("TopPaneHeight",
				d => d.TopPaneHeight,
				(d, v) => d.TopPaneHeight = v,
				(d, v) => d.SetWidthOrHeight(ref d.topPaneHeight, v)));

			return changeInfos;
		}
		#endregion // CreateChangeInfos

		#region SetWidthOrHeight
		private void SetWidthOrHeight(ref int member, int newValue)
		{
			// A direct size write makes the baseline stale, so the next zoom change rescales from
			// this new size.
			this.cachedZoomExtents = null;
			member = newValue;
		}
		#endregion // SetWidthOrHeight
		#endregion // Methods

		#region Serialization

		/// <summary>
		/// This is built once, when the type is initialized, and shared by all instances.
		/// </summary>
		private static readonly ChangeInfo[] _ChangeInfos = CreateChangeInfos();

		#region ShouldSerialize
		internal override bool ShouldSerialize()
		{
			// True when the base has state to write or any pane value differs from its default of
			// zero.
			return base.ShouldSerialize() || 
				this.leftPaneWidth != 0 || 
				this.topPaneHeight != 0 || 
				this.firstColumnInLeftPane != 0 || 
				this.firstRowInTopPane != 0;
		}
		#endregion // ShouldSerialize

		#endregion Serialization

        #region UpdateExtentsForZoomChange
        internal void UpdateExtentsForZoomChange(int oldZoom, int newZoom)
        {
            // These start as the current zoom and sizes and are replaced below if a baseline is
            // cached.
            int zoom = oldZoom;
            int leftPane = this.leftPaneWidth;
            int topPane = this.topPaneHeight;

            var cachedExtents = this.cachedZoomExtents;
            // This is the first zoom change since the sizes were set directly, so the current zoom
            // and sizes become the baseline.
            if (null == cachedExtents)
                cachedExtents = Tuple.Create(oldZoom, leftPane, topPane);
            else
            {
                // Later changes rescale from the baseline, not from the rounded current sizes. For
                // example, a 3 px pane at zoom 100 set to 50 becomes 1.5, rounded to 2; going back
                // to 100 gives 3 from the baseline instead of 2/50*100 = 4.
                zoom = cachedExtents.Item1;
                leftPane = cachedExtents.Item2;
                topPane = cachedExtents.Item3;
            }

            // Each size is scaled by newZoom/zoom, rounded half away from zero and capped at 65535
            // so the setters' range check does not reject it.
            int newTopPaneHeight = (int)Math.Min(65535d, MathUtilities.MidpointRoundingAwayFromZero((double)topPane / zoom * newZoom));
            int newLeftPaneWidth = (int)Math.Min(65535d, MathUtilities.MidpointRoundingAwayFromZero((double)leftPane / zoom * newZoom));
            this.TopPaneHeight = newTopPaneHeight;
            this.LeftPaneWidth = newLeftPaneWidth;
            // This is stored after the property sets, since their core setter SetWidthOrHeight
            // nulls the cache; storing it last keeps the baseline for the next zoom change.
            this.cachedZoomExtents = cachedExtents;
        }
        #endregion UpdateExtentsForZoomChange
    }
}
