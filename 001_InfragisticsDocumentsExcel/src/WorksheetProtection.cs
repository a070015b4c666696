using System;
using System.ComponentModel;
using System.Linq;

namespace Infragistics.Documents.Excel
{
    /// <summary>
    /// Exposes the protection options of a worksheet.  When a worksheet is protected in Excel, 
    /// one can select which elements of the worksheet remain editable.  
    /// </summary>
    public class WorksheetProtection : IChangeInfoContext, INotifyPropertyChanged, IRaisePropChangeEvent
    {
        #region Private Members

        private Worksheet _worksheet;
        private WorksheetProtectedSelectionMode _selectionMode;
        private WorksheetProtectedRangeCollection _allowedEditRanges;
        /// <summary>
        /// Bit mask of features allowed while protected. A set bit means allowed. It starts with no
        /// bits set, so nothing is allowed until Protect or the setters turn bits on.
        /// </summary>
        private WorksheetProtectionType _flags;

        /// <summary>
        /// Reports every change of protection state through OnIsProtectedChanged.
        /// </summary>
        internal readonly WorkbookPasswordInfo PasswordInfo;
        #endregion
        #region Private Properties
        #region IChangeInfoContext Properties
        Workbook IChangeInfoContext.Workbook { get { return _worksheet.Workbook; } }
        Worksheet IChangeInfoContext.Worksheet { get { return _worksheet; } }
        object IChangeInfoContext.Source { get { return this; } }
        #endregion
        #endregion

        #region WorksheetProtection

        internal WorksheetProtection(Worksheet worksheet)
        {
            _worksheet = worksheet;
            _allowedEditRanges = new WorksheetProtectedRangeCollection(worksheet);
            PasswordInfo = new WorkbookPasswordInfo(this.OnIsProtectedChanged);
        }

        #endregion WorksheetProtection

        #region AllowDeletingColumns

        /// <summary>
        /// Gets/sets a value indicating whether deleting columns is allowed when the current worksheet is protected.
        /// </summary>
        public bool AllowDeletingColumns
        {
            get { return this.GetFlag(WorksheetProtectionType.DeleteColumns); }
            internal set { this.SetFlag(WorksheetProtectionType.DeleteColumns, value); }
        }

        #endregion

        #region AllowDeletingRows

        /// <summary>
        /// Gets/sets a value indicating whether deleting rows is allowed when the current worksheet is protected.
        /// </summary>
        public bool AllowDeletingRows
        {
            get { return this.GetFlag(WorksheetProtectionType.DeleteRows); }
            internal set { this.SetFlag(WorksheetProtectionType.DeleteRows, value); }
        }

        #endregion

        #region AllowedEditRanges

        /// <summary>
        /// Gets a collection of ranges that are excluded from being protected when the current worksheet is protected.
        /// </summary>
        public WorksheetProtectedRangeCollection AllowedEditRanges
        {
            get { return _allowedEditRanges; }
        }

        #endregion

        #region AllowEditObjects

        /// <summary>
        /// Gets/sets a value indicating whether objects are editable when the current worksheet is protected.
        /// </summary>
        public bool AllowEditObjects
        {
            get { return this.GetFlag(WorksheetProtectionType.Objects); }
            internal set { this.SetFlag(WorksheetProtectionType.Objects, value); }
        }

        #endregion

        #region AllowEditScenarios

        /// <summary>
        /// Gets/sets a value indicating whether scenarios are editable when the current worksheet is protected.
        /// </summary>
        public bool AllowEditScenarios
        {
            get { return this.GetFlag(WorksheetProtectionType.Scenarios); }
            internal set { this.SetFlag(WorksheetProtectionType.Scenarios, value); }
        }

        #endregion


        #region AllowFiltering
        /// <summary>
        /// Gets/sets a value indicating whether filtering is allowed when the current worksheet is protected.
        /// </summary>
        public bool AllowFiltering
        {
            get { return this.GetFlag(WorksheetProtectionType.AutoFilter); }
            internal set { this.SetFlag(WorksheetProtectionType.AutoFilter, value); }
        }

        #endregion

        #region AllowFormattingCells

        /// <summary>
        /// Gets/sets a value indicating whether formatting cells is allowed when the current worksheet is protected.
        /// </summary>
        public bool AllowFormattingCells
        {
            get { return this.GetFlag(WorksheetProtectionType.FormatCells); }
            internal set { this.SetFlag(WorksheetProtectionType.FormatCells, value); }
        }

        #endregion

        #region AllowFormattingColumns

        /// <summary>
        /// Gets/sets a value indicating whether formatting columns is allowed when the current worksheet is protected.
        /// </summary>
        public bool AllowFormattingColumns
        {
            get { return this.GetFlag(WorksheetProtectionType.FormatColumns); }
            internal set { this.SetFlag(WorksheetProtectionType.FormatColumns, value); }
        }

        #endregion

        #region AllowFormattingRows

        /// <summary>
        /// Gets/sets a value indicating whether formatting rows is allowed when the current worksheet is protected.
        /// </summary>
        public bool AllowFormattingRows
        {
            get { return this.GetFlag(WorksheetProtectionType.FormatRows); }
            internal set { this.SetFlag(WorksheetProtectionType.FormatRows, value); }
        }

        #endregion

        #region AllowInsertingColumns

        /// <summary>
        /// Gets/sets a value indicating whether inserting columns is allowed when the current worksheet is protected.
        /// </summary>
        public bool AllowInsertingColumns
        {
            get { return this.GetFlag(WorksheetProtectionType.InsertColumns); }
            internal set { this.SetFlag(WorksheetProtectionType.InsertColumns, value); }
        }

        #endregion

        #region AllowInsertingHyperlinks

        /// <summary>
        /// Gets/sets a value indicating whether inserting hyperlinks is allowed when the current worksheet is protected.
        /// </summary>
        public bool AllowInsertingHyperlinks
        {
            get { return this.GetFlag(WorksheetProtectionType.InsertHyperlinks); }
            internal set { this.SetFlag(WorksheetProtectionType.InsertHyperlinks, value); }
        }

        #endregion

        #region AllowInsertingRows

        /// <summary>
        /// Gets/sets a value indicating whether inserting rows is allowed when the current worksheet is protected.
        /// </summary>
        public bool AllowInsertingRows
        {
            get { return this.GetFlag(WorksheetProtectionType.InsertRows); }
            internal set { this.SetFlag(WorksheetProtectionType.InsertRows, value); }
        }

        #endregion

        #region AllowSorting
        /// <summary>
        /// Gets/sets a value indicating whether sorting is allowed when the current worksheet is protected.
        /// </summary>
        public bool AllowSorting
        {
            get { return this.GetFlag(WorksheetProtectionType.Sort); }
            internal set { this.SetFlag(WorksheetProtectionType.Sort, value); }
        }
        #endregion

        #region AllowUsingPivotTables

        /// <summary>
        /// Gets/sets a value indicating whether using pivot tables is allowed when the current worksheet is protected.
        /// </summary>
        public bool AllowUsingPivotTables
        {
            get { return this.GetFlag(WorksheetProtectionType.PivotTables); }
            internal set { this.SetFlag(WorksheetProtectionType.PivotTables, value); }
        }

        #endregion

        #region SelectionMode

        /// <summary>
        /// Gets/sets a value indicating whether locked cells and/or unlocked cells can be selected when the current worksheet is protected.
        /// </summary>
        public WorksheetProtectedSelectionMode SelectionMode
        {
            get { return _selectionMode; }
            // Equal values return early, so a no-op assignment produces no change. Real changes go
            // through the change-info entry at SelectionModeID rather than writing the field
            // directly.
            set { if (value != _selectionMode) _ChangeInfos[SelectionModeID].UpdateField(this, ref _selectionMode, value); }
        }

        #endregion

        #region Helpers

        internal WorksheetProtectionType AllowedFeatures { get { return _flags; } }

        /// <summary>
        /// Only AllCells permits selecting locked cells.
        /// </summary>
        internal bool SelectLockedCells { get { return this.SelectionMode == WorksheetProtectedSelectionMode.AllCells; } }

        /// <summary>
        /// AllCells and UnlockedCells both permit selecting unlocked cells. Only NoCells forbids
        /// it.
        /// </summary>
        internal bool SelectUnlockedCells { get { return this.SelectionMode != WorksheetProtectedSelectionMode.NoCells; } }
        #endregion

        #region Internal Methods

        internal void InitializeIsProtectedOfRanges()
        {
            foreach (WorksheetProtectedRange range in this.AllowedEditRanges)
            {
                range.IsProtected = _worksheet.IsProtected && range.HasPassword;
            }
        }

        /// <summary>
        /// The inverse of SelectLockedCells/SelectUnlockedCells. selectLockedCells wins regardless
        /// of the other flag. For example (true, false) gives AllCells, which then reads back as
        /// (true, true).
        /// </summary>
        internal void InitializeSelectionMode(bool selectLockedCells, bool selectUnlockedCells)
        {
            WorksheetProtectedSelectionMode mode = WorksheetProtectedSelectionMode.NoCells;

            if (selectLockedCells)
            {
                mode = WorksheetProtectedSelectionMode.AllCells;
            }
            else if (selectUnlockedCells)
            {
                mode = WorksheetProtectedSelectionMode.UnlockedCells;
            }

            this.SelectionMode = mode;
        }

        /// <summary>
        /// A null argument leaves that flag unchanged. Does nothing if the sheet is already
        /// protected. Flags are set before PasswordInfo.Protect, so the protection-changed callback
        /// sees the final flags.
        /// </summary>
        internal void Protect(object password,
                                                bool? allowDeletingColumns = null,
                                                bool? allowDeletingRows = null,
                                                bool? allowEditObjects = null,
                                                bool? allowEditScenarios = null,
                                                bool? allowFiltering = null,
                                                bool? allowFormattingCells = null,
                                                bool? allowFormattingColumns = null,
                                                bool? allowFormattingRows = null,
                                                bool? allowInsertingColumns = null,
                                                bool? allowInsertingHyperlinks = null,
                                                bool? allowInsertingRows = null,
                                                bool? allowSorting = null,
                                                bool? allowUsingPivotTables = null)
        {
            if (!PasswordInfo.IsProtected)
            {
                SetProperty(WorksheetProtectionType.DeleteColumns, allowDeletingColumns);
                SetProperty(WorksheetProtectionType.DeleteRows, allowDeletingRows);
                SetProperty(WorksheetProtectionType.Objects, allowEditObjects);
                SetProperty(WorksheetProtectionType.Scenarios, allowEditScenarios);
                SetProperty(WorksheetProtectionType.AutoFilter, allowFiltering);
                SetProperty(WorksheetProtectionType.FormatCells, allowFormattingCells);
                SetProperty(WorksheetProtectionType.FormatColumns, allowFormattingColumns);
                SetProperty(WorksheetProtectionType.FormatRows, allowFormattingRows);
                SetProperty(WorksheetProtectionType.InsertColumns, allowInsertingColumns);
                SetProperty(WorksheetProtectionType.InsertHyperlinks, allowInsertingHyperlinks);
                SetProperty(WorksheetProtectionType.InsertRows, allowInsertingRows);
                SetProperty(WorksheetProtectionType.Sort, allowSorting);
                SetProperty(WorksheetProtectionType.PivotTables, allowUsingPivotTables);
                PasswordInfo.Protect(password);
            }
        }
        #endregion

        #region Private Methods

        #region IChangeInfo

        /// <summary>
        /// One entry per ID from 0 to NextID - 1. Adding a tracked property means adding an ID
        /// below NextID and raising NextID.
        /// </summary>
        private static readonly ChangeInfo[] _ChangeInfos = CreateChangeInfos();
        private const int SelectionModeID = 0x0;
        private const int NextID = 0x1;
        private static ChangeInfo CreateChangeInfo<TValue>(string name,
            System.Func<WorksheetProtection, TValue> getter,
            System.Action<WorksheetProtection, TValue> setter,
            System.Action<WorksheetProtection, TValue> setterCore = null,
            bool isUndoable = false,
            bool isTransactional = false,
            WorksheetPermissions permissionsRequired = WorksheetPermissions.None)
        {
            return new ChangeInfo<WorksheetProtection, TValue>(name,
                ExcelChangeAction.WorksheetProtection,
                getter,
                setter,
                setterCore,
                isUndoable,
                permissionsRequired,
                isTransactional);
        }
        private static ChangeInfo[] CreateChangeInfos()
        {
            // Array length equals NextID, so SelectionModeID 0 fills the only slot.
            var res = new ChangeInfo[NextID];
            Utilities.PopulateArray(res, SelectionModeID,
                CreateChangeInfo("SelectionMode",
                    (d) => d.SelectionMode,
                    (d, v) => d.SelectionMode = v));
            return res;
        }
        #endregion
        #region PropertyChanged
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propname)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propname));
        }
        #endregion
        #region Flag
        private bool GetFlag(WorksheetProtectionType flag)
        {
            // For a value with several bits, this returns true only when all of them are set.
            return (_flags & flag) == flag;
        }

        private void SetFlag(WorksheetProtectionType flag, bool value)
        {
            if (value)
                _flags |= flag;
            else
                _flags &= ~flag;
        }

        private void SetProperty(WorksheetProtectionType flag, bool? newValue)
        {
            // Null means no change. Also skips calling SetFlag when the flag already has the
            // requested value.
            if (newValue.HasValue && newValue != GetFlag(flag))
                SetFlag(flag, newValue.Value);
        }
        #endregion
        #region IRaisePropChangeEvent
        void IRaisePropChangeEvent.RaisePropertyChanged(string property)
        {
            this.RaisePropertyChanged(property);
        }
        #endregion

        private void OnIsProtectedChanged()
        {
            // Range protection is recomputed before the worksheet is told. Anything reacting to
            // the worksheet then sees ranges that already match the new state.
            InitializeIsProtectedOfRanges();

            _worksheet.OnIsProtectedChanged();
        }
        #endregion
    }
}
