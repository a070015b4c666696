/*
 * Holds the display settings of a custom view, adding one zoom level on top of the base display
 * options. The zoom lives in a single field that starts at 100. On set it is checked against
 * 10–400 and written through a static change-info table that is built once and tagged with the
 * zoom change action. When copied from a worksheet's display options, the zoom comes from
 * whichever view-specific magnification matches that worksheet's current view, and pane selections
 * other than the active pane are dropped. When copied from another custom view's options, the zoom
 * is copied as is.
 */
using System;
using System.Diagnostics;

namespace Infragistics.Documents.Excel
{
    /// <summary>
    /// Provides members for getting and setting the display properties of a <see cref="CustomView"/>.
    /// </summary>
    public class CustomViewDisplayOptions : DisplayOptions
    {
        #region Private/Internal Methods/Properties

        #region ChangeInfos

        /// <summary>
        /// Index of the zoom entry within _ChangeInfos.
        /// </summary>
        private const int MagnificationInCurrentViewID = 0;

        /// <summary>
        /// Length of the change-info array, one past the last ID, so a new entry takes this value
        /// as its ID and this constant moves up by one.
        /// </summary>
        private const int NextID = 1;    // Base derived class on this

        /// <summary>
        /// Slot 0 gets a change info that reads and writes MagnificationInCurrentView through the
        /// public property, with no separate core setter, no undo and no required worksheet
        /// permissions.
        /// </summary>
        private static ChangeInfo[] CreateChangeInfos()
        {
            ChangeInfo[] changeInfos = new ChangeInfo[NextID];

            Utilities.PopulateArray(changeInfos, MagnificationInCurrentViewID,
                CreateChangeInfo<int>
                ("MagnificationInCurrentView",
                    delegate(CustomViewDisplayOptions d) { return d.MagnificationInCurrentView; },
                    delegate(CustomViewDisplayOptions d, int v) { d.MagnificationInCurrentView = v; },
                    null, false, WorksheetPermissions.None));

            return changeInfos;
        }

        /// <summary>
        /// Every entry made here carries ExcelChangeAction.Zoom, and the trailing false and null
        /// arguments are the same for all of them.
        /// </summary>
        private static ChangeInfo CreateChangeInfo<TValue>(string name, 
                                                           Func<CustomViewDisplayOptions, TValue> getter,
                                                           Action<CustomViewDisplayOptions, TValue> setter,
                                                           Action<CustomViewDisplayOptions, TValue> setterCore = null,
                                                           bool isUndoable = false,
                                                           WorksheetPermissions permissionsRequired = WorksheetPermissions.None)
        {
            return new ChangeInfo<CustomViewDisplayOptions, TValue>
                (name, ExcelChangeAction.Zoom, getter, setter, setterCore, isUndoable, permissionsRequired, false, null, null);
        }

        /// <summary>
        /// Static, so one table is shared by all instances and built when the type is first
        /// initialized.
        /// </summary>
        private static readonly ChangeInfo[] _ChangeInfos = CreateChangeInfos();

        #endregion //ChangeInfos

        #endregion //Private/Internal Methods/Properties

        #region Constructor

        /// <summary>
        /// The owner is kept so that CreateInstance can make a new object tied to the same custom
        /// view and worksheet.
        /// </summary>
        internal CustomViewDisplayOptions(Worksheet worksheet, CustomView owner)
            : base(worksheet)
        {
            this.Owner = owner;
        }
        #endregion //Constructor

        #region Base Class Overrides

        /// <summary>
        /// Returns a blank instance with the same worksheet and owner; no settings are copied here.
        /// </summary>
        internal override DisplayOptions CreateInstance()
        {
            return new CustomViewDisplayOptions(this.Worksheet, this.Owner);
        }

        /// <summary>
        /// The base copy runs first, so the selection loop below sees this object's selection as it
        /// stands after base initialization.
        /// </summary>
        internal override void InitializeFrom(DisplayOptions displayOptions)
        {
            base.InitializeFrom(displayOptions);

            var worksheetDisplayOptions = displayOptions as WorksheetDisplayOptions;
            if (null != worksheetDisplayOptions)
            {
                #region Initialize from WorksheetDisplayOptions

                // Only the magnification for the source's current view is used, e.g. a source in
                // page layout view with MagnificationInPageLayoutView at 150 gives a zoom of 150
                // here.
                switch (worksheetDisplayOptions.View)
                {
                    case WorksheetView.Normal:
                        this.magnificationInCurrentView = worksheetDisplayOptions.MagnificationInNormalView;
                        break;
                    case WorksheetView.PageBreakPreview:
                        this.magnificationInCurrentView = worksheetDisplayOptions.MagnificationInPageBreakView;
                        break;
                    case WorksheetView.PageLayout:
                        this.magnificationInCurrentView = worksheetDisplayOptions.MagnificationInPageLayoutView;
                        break;
                    // An unrecognised view leaves the zoom unchanged outside debug builds.
                    default:
                        Debug.Fail("What view is this?");
                        break;
                }

                if (this.HasSelection)
                {
                    // Walks backward so that RemoveAt does not shift the indexes of entries still
                    // to be visited.
                    for (int i = this.Selection.PaneSelections.Count - 1; 0 <= i; i--)
                    {
                        WorksheetPaneSelection paneSelection = this.Selection.PaneSelections[i];

                        if (paneSelection.Location != this.ActivePane)
                        {
                            this.Selection.PaneSelections.RemoveAt(i);
                        }
                    }
                }

                #endregion //Initialize from WorksheetDisplayOptions
            }
            else
            {
                // Any other DisplayOptions type gets only the base copy.
                var customViewDisplayOptions = displayOptions as CustomViewDisplayOptions;
                if (null != customViewDisplayOptions)
                {
                    // Written to the field directly, skipping the range check and the change-info
                    // update.
                    this.magnificationInCurrentView = customViewDisplayOptions.magnificationInCurrentView;
                }
            }

        }

        /// <summary>
        /// Resets all properties of the display options to their defaults.
        /// </summary>
        protected override void ResetCore()
        {
            base.ResetCore();

            // Resets the field directly, bypassing the setter's change-info path.
            this.magnificationInCurrentView = 100;
        }

        #endregion //Base Class Overrides

        #region Public Members

        /// <summary>
        /// Returns or sets the magnification level of the current view (normal, page layout, page break).
        /// </summary>
        /// <value>The magnification level of the current view.</value>
        /// <exception cref="ArgumentOutOfRangeException">When setting this property the magnification must be between 10 and 400.</exception>
        public int MagnificationInCurrentView
        {
            get
            {
                return this.magnificationInCurrentView;
            }
            set
            {
                // Assigning the current value does nothing: no range check and no change-info
                // update.
                if (this.magnificationInCurrentView != value)
                {
                    // The bounds are inclusive, so 10 and 400 are accepted while 9 and 401 throw.
                    if (value < 10 || 400 < value)
                    {
                        throw Utilities.CreateArgumentOutOfRangeException("value", value, Utilities.GetString("LE_ArgumentOutOfRangeException_MagnificationLevel"));
                    }

                    // The shared change info receives the field by reference together with the new
                    // value and performs the write.
                    CustomViewDisplayOptions._ChangeInfos[MagnificationInCurrentViewID].UpdateField(this, ref this.magnificationInCurrentView, value);
                }
            }
        }
        #endregion //Public Members

        #region Private Members
        internal readonly CustomView Owner;

        /// <summary>
        /// Same default that ResetCore restores.
        /// </summary>
        private int magnificationInCurrentView = 100;
        #endregion //Private Members
    }
}
