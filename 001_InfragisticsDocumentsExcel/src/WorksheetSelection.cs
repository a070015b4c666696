/*
 * Keeps a worksheet's per-pane selections in a list that is looked up by pane location.
 * GetSelection and IndexOf find a pane's entry with a linear scan that returns the first match.
 * InitializeFrom merges another selection into this one by copying each source pane into the entry
 * with the same location, and creates that entry when it is absent. Panes that exist here but not
 * in the source are left unchanged.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
    internal class WorksheetSelection
    {
        #region Constructor

        internal WorksheetSelection()
        {
            this._paneSelections = new List<WorksheetPaneSelection>();
        } 

        #endregion // Constructor

        #region Properties

        #region PaneSelections

        internal IList<WorksheetPaneSelection> PaneSelections
        {
            get
            {
                return this._paneSelections;
            }
        } 

        #endregion // PaneSelections

        #endregion // Properties

        #region Methods

        #region GetSelection

        internal WorksheetPaneSelection GetSelection(PaneLocation location)
        {
            // Returns null rather than throwing when no entry has this location, so callers must
            // check the result.
            int index = this.IndexOf(location);
            if (index >= 0)
                return this._paneSelections[index];
            return null;
        } 

        #endregion // GetSelection

        #region IndexOf

        internal int IndexOf(PaneLocation location)
        {
            // If two entries share a location, only the first is ever found.
            for (int i = 0; i < this.PaneSelections.Count; i++)
            {
                if (this._paneSelections[i].Location == location)
                    return i;
            }
            return -1;
        }		

        #endregion // IndexOf

        #region InitializeFrom

        internal void InitializeFrom(WorksheetSelection source)
        {
            foreach (WorksheetPaneSelection ps in source.PaneSelections)
            {
                // Reusing the existing entry avoids adding a duplicate. For example, if this holds
                // only TopLeft and the source holds TopLeft plus one other pane, TopLeft is
                // overwritten and one entry is appended, giving two.
                int index = this.IndexOf(ps.Location);
                WorksheetPaneSelection target;
                if (index >= 0)
                {
                    target = this.PaneSelections[index];
                }
                else
                {
                    // The new entry starts empty and gets all of its values from the source pane
                    // in the call below.
                    target = new WorksheetPaneSelection();
                    this.PaneSelections.Add(target);
                }
                target.InitializeFrom(ps);
            }
        }	

        #endregion // InitializeFrom

        #endregion // Methods

        #region Fields

        private List<WorksheetPaneSelection> _paneSelections; 

        #endregion // Fields
    }
}
