/*
 * Holds the selection state of one worksheet pane: the pane location, the active cell, an integer
 * ActiveCellRangesId and a list of selected region addresses. CreateDefault builds a single-cell
 * selection at the origin. InitializeFrom overwrites each of these values on an existing instance
 * from another one.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
    internal class WorksheetPaneSelection
    {
        #region Constructor

        internal WorksheetPaneSelection()
        {
            // The list is created only here and never reassigned, so Ranges always returns this
            // same instance, and callers edit it in place.
            this._ranges = new List<WorksheetRegionAddress>();
        }

        #endregion // Constructor

        #region Properties

        #region ActiveCell

        internal WorksheetCellAddress ActiveCell { get; set; }

        #endregion // ActiveCell

        #region ActiveCellRangesId

        internal int ActiveCellRangesId { get; set; }

        #endregion // ActiveCellRangesId

        #region Location

        internal PaneLocation Location { get; set; }

        #endregion // Location

        #region Ranges

        internal IList<WorksheetRegionAddress> Ranges
        {
            get
            {
                return this._ranges;
            }
        } 

        #endregion // Ranges

        #endregion // Properties

        #region Methods

        #region CreateDefault

        /// <summary>
        /// Ranges has no setter, so the collection initializer calls Add on the existing list. The
        /// result has the active cell at (0, 0), one region (0, 0, 0, 0), ActiveCellRangesId left
        /// at 0, and the given pane, TopLeft by default.
        /// </summary>
        internal static WorksheetPaneSelection CreateDefault(PaneLocation location = PaneLocation.TopLeft)
        {
            return new WorksheetPaneSelection()
            {
                ActiveCell = new WorksheetCellAddress(0, 0),
                Location = location,
                Ranges = { new WorksheetRegionAddress(0, 0, 0, 0) }
            };
        }

        #endregion // CreateDefault

        #region InitializeFrom

        internal void InitializeFrom(WorksheetPaneSelection source)
        {
            this.Location = source.Location;
            this.ActiveCell = source.ActiveCell;
            this.ActiveCellRangesId = source.ActiveCellRangesId;
            // Clearing before AddRange makes this a replace rather than an append; without it, two
            // calls with a one-range source would leave two ranges.
            this.Ranges.Clear();
            this._ranges.AddRange(source.Ranges);
        }

        #endregion // InitializeFrom

        #endregion // Methods

        #region Fields

        private List<WorksheetRegionAddress> _ranges;

        #endregion // Fields
    }
}
