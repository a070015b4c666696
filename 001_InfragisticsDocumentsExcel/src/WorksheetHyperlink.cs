using System;
using Infragistics.Documents.Excel.Serialization;
using System.Linq;
using System.Text;

namespace Infragistics.Documents.Excel
{
    /// <summary>
    /// Represents a hyperlink on the worksheet.
    /// </summary>
    public sealed partial class WorksheetHyperlink : IChangeInfoContext
    {
        #region Constants

        private const int s_DisplayTextID = 0;
        private const int s_SourceAddressID = 1;
        private const int s_SourceCellID = 2;
        private const int s_SourceRegionID = 3;
        private const int s_TargetID = 4;
        private const int s_ToolTipID = 5;
        private const int s_OnVisitedID = 6;
        private const int s_NextID = 7;

        private const int s_MaxDisplayTextLength = 2084;
        private const int s_MaxTargetAddressLength = 256;
        private const int s_MaxToolTipLength = 256;
        #endregion // Constants

        #region Member Variables

        private string _displayText;
        private bool _isSourceSpecifiedAsString;
        private readonly bool _isSealed;
        private string _sourceAddress;
        private WorksheetCell _sourceCell;
        private WorksheetRegion _sourceRegion;
        private object _target;
        private string _toolTip;
        private Worksheet _worksheet;

        private static readonly ChangeInfo[] _ChangeInfos = CreateChangeInfos();

        #endregion //Member Variables

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="WorksheetHyperlink"/> class.
        /// </summary>
        /// <param name="sourceAddress">A non-null string representing the address of the worksheet range to which the hyperlink applies. The address can be a file name or a URI.</param>
        /// <param name="target">A string, <see cref="WorksheetCell"/> or a  <see cref="WorksheetRegion"/> representing the target to which the hyperlink jumps when the hyperlink is clicked.</param>
        /// <param name="displayText">A string that is displayed as a text including cell decorations such as text format. 
        /// If <paramref name="displayText"/> is null the the target address is displayed.</param>
        /// <param name="toolTip">A string that is display as a popup tooltip when the mouse hovers over the hyperlink.</param>
        public WorksheetHyperlink(string sourceAddress, object target, string displayText = null, string toolTip = null)
        {
            Utilities.VerifyNotNull(sourceAddress, "sourceAddress");

            this.VerifyTarget(target, "target");
            this.VerifyDisplayText(displayText, "displayText");
            this.VerifyToolTipText(toolTip, "toolTip");

            _displayText = displayText;
            _target = target;
            _toolTip = toolTip;

            this.SetSourceAddressCore(sourceAddress);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorksheetHyperlink"/> class.
        /// </summary>
        /// <param name="sourceCell">A <see cref="WorksheetCell"/> representing a cell in the worksheet to which the hyperlink applies.</param>
        /// <param name="target">A string, <see cref="WorksheetCell"/> or a  <see cref="WorksheetRegion"/> representing the target to which the hyperlink jumps when the hyperlink is clicked.</param>
        /// <param name="displayText">A string that is displayed as a text including cell decorations such as text format. 
        /// If <paramref name="displayText"/> is null the the target address is displayed.</param>
        /// <param name="toolTip">A string that is display as a popup tooltip when the mouse hovers over the hyperlink.</param>
        public WorksheetHyperlink(WorksheetCell sourceCell, object target, string displayText = null, string toolTip = null)
        {
            Utilities.VerifyNotNull(sourceCell, "sourceCell");
            this.VerifyDisplayText(displayText, "displayText"); // the length limits apply as in the string constructor
            this.VerifyToolTipText(toolTip, "toolTip");

            _displayText = displayText;
            _target = target;
            _toolTip = toolTip;

            this.SetSourceCellCore(sourceCell);

            this.VerifyTarget(target, "target");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorksheetHyperlink"/> class.
        /// </summary>
        /// <param name="sourceRegion">A <see cref="WorksheetRegion"/> representing a set of cells in the worksheet to which the hyperlink applies.</param>
        /// <param name="target">A string, <see cref="WorksheetCell"/> or a  <see cref="WorksheetRegion"/> representing the target to which the hyperlink jumps when the hyperlink is clicked.</param>
        /// <param name="displayText">A string that is displayed as a text including cell decorations such as text format. 
        /// If <paramref name="displayText"/> is null the the target address is displayed.</param>
        /// <param name="toolTip">A string that is display as a popup tooltip when the mouse hovers over the hyperlink.</param>
        public WorksheetHyperlink(WorksheetRegion sourceRegion, object target, string displayText = null, string toolTip = null)
        {
            Utilities.VerifyNotNull(sourceRegion, "sourceRegion");
            this.VerifyDisplayText(displayText, "displayText"); // the length limits apply as in the string constructor
            this.VerifyToolTipText(toolTip, "toolTip");

            _displayText = displayText;
            _target = target;
            _toolTip = toolTip;

            this.SetSourceRegionCore(sourceRegion);
            this.VerifyTarget(target, "target");
        }

        internal WorksheetHyperlink(WorksheetCell sourceCell, string target, string displayText, bool isSealed)
        {
            _displayText = displayText;
            _isSealed = isSealed;
            _target = target;

            this.SetSourceCellCore(sourceCell);

            if (isSealed &&
                sourceCell != null)
            {
                _worksheet = sourceCell.Worksheet;
            }
        }
        #endregion //Constructor

        #region IChangeInfoContext Members
        Workbook IChangeInfoContext.Workbook
        {
            get { return this.Worksheet == null ? null : this.Worksheet.Workbook; }
        }

        object IChangeInfoContext.Source
        {
            get { return this; }
        }
        #endregion // IChangeInfoContext Members

        #region ToString
        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            if (this.DisplayText != null)
            {
                return string.Format("Hyperlink: {0} [{1}]", this.DisplayText, this.TargetAddress);
            }

            return string.Format("Hyperlink: {0}", this.TargetAddress);
        }
        #endregion // ToString

        #region Private Methods
        private void ApplyToSourceRegion(bool applyCellValue = true, bool applyFormat = true)
        {
            if (_worksheet == null)
            {
                return;
            }

            if (_worksheet.IsLoading)
            {
                // don't change the sheet during load
                return;
            }

            if (applyCellValue)
            {
                WorksheetRow topRow = _sourceRegion.TopRow;
                short firstCol = _sourceRegion.FirstColumnInternal;

                object value = topRow.GetCellValueRaw(firstCol);
                if (Utilities.IsNullResolved(value) ||
                    this.DisplayText != null && WorksheetCellBlock.IsStringValue(value))
                {
                    topRow.SetCellValue(firstCol, this.DisplayText ?? this.TargetAddress);
                }
            }

            if (applyFormat)
            {
                ApplyHyperlinkStyleToRegion(_sourceRegion);
            }
        }

        internal static void ApplyHyperlinkStyleToRegion(WorksheetRegion region)
        {
            Worksheet worksheet = region.Worksheet;

            if (worksheet.Workbook == null)
            {
                return;
            }

            var styles = worksheet.Workbook.Styles;

            var hyperlinkStyle = styles.GetBuiltInStyle(BuiltInStyleType.Hyperlink);
            if (hyperlinkStyle == null)
            {
                hyperlinkStyle = styles.Add(WorkbookStyleCollection.PresetCellStyles.First(
                    s => s.Type == BuiltInStyleType.Hyperlink).Clone(worksheet.Workbook));
            }

            for (int row = region.FirstRow; row <= region.LastRow; row++)
            {
                var cellFormats = worksheet.Rows[row];
                for (short col = region.FirstColumnInternal; col <= region.LastColumnInternal; col++)
                {
                    cellFormats.GetCellFormatInternal(col).Style = hyperlinkStyle;
                }
            }
        }

        private static ChangeInfo CreateChangeInfo<TValue>(
            string name,
            ExcelChangeAction changeAction,
            Func<WorksheetHyperlink, TValue> getter,
            Action<WorksheetHyperlink, TValue> setter,
            Action<WorksheetHyperlink, TValue> setterCore = null,
            bool isUndoable = true,
            bool isTransactional = false,
            WorksheetPermissions permissionsRequired = WorksheetPermissions.EditObjects | WorksheetPermissions.EditScenarios)
        {
            return new ChangeInfo<WorksheetHyperlink, TValue>(name, changeAction, getter, setter, setterCore, isUndoable,
                permissionsRequired, isTransactional, null, null);
        }

        private static ChangeInfo[] CreateChangeInfos()
        {
            ChangeInfo[] changeInfos = new ChangeInfo[s_NextID];

            changeInfos.PopulateArray(s_DisplayTextID, CreateChangeInfo<string>(
            "DisplayText",
            ExcelChangeAction.EditHyperlink,
            d => d.DisplayText,
            (d, v) => d.DisplayText = v,
            (d, v) => d.SetDisplayTextCore(v),
            true,
            true
            ));

            changeInfos.PopulateArray(s_SourceAddressID, CreateChangeInfo<string>(
            "SourceAddress",
            ExcelChangeAction.EditHyperlink,
            d => d.SourceAddress,
            (d, v) => d.SourceAddress = v,
            (d, v) => d.SetSourceAddressCore(v),
            true,
            true
            ));

            changeInfos.PopulateArray(s_SourceCellID, CreateChangeInfo<WorksheetCell>(
            "SourceCell",
            ExcelChangeAction.EditHyperlink,
            d => d.SourceCell,
            (d, v) => d.SourceCell = v,
            (d, v) => d.SetSourceCellCore(v),
            true,
            true
            ));

            changeInfos.PopulateArray(s_SourceRegionID, CreateChangeInfo<WorksheetRegion>(
            "SourceRegion",
            ExcelChangeAction.EditHyperlink,
            d => d.SourceRegion,
            (d, v) => d.SourceRegion = v,
            (d, v) => d.SetSourceRegionCore(v),
            true,
            true
            ));

            changeInfos.PopulateArray(s_TargetID, CreateChangeInfo<object>(
            "Target",
            ExcelChangeAction.EditHyperlink,
            d => d.Target,
            (d, v) => d.Target = v
            ));

            changeInfos.PopulateArray(s_ToolTipID, CreateChangeInfo<string>(
            "ToolTip",
            ExcelChangeAction.EditHyperlink,
            d => d.ToolTip,
           (d, v) => d.ToolTip = v
            ));

            changeInfos.PopulateArray(s_OnVisitedID, CreateChangeInfo<WorksheetHyperlink>(
            "OnVisited",
            ExcelChangeAction.EditHyperlink,
            d => d,
            (d, v) => { },
            null,
            false
            ));

            return changeInfos;
        }

        internal bool GetIsVisitedResolved()
        {
            if (this.IsVisited)
            {
                return true;
            }
            if (this.IsSealed && _sourceCell != null)
            {
                Worksheet worksheet = _sourceCell.Worksheet;
                if (worksheet != null &&
                    worksheet.VisitedHyperlinkCells.Contains(_sourceCell))
                {
                    return true;
                }
            }
            return false;
        }

        private string GetSourceAddress(WorksheetCell cell)
        {
            if (this.CellReferenceMode == CellReferenceMode.A1)
            {
                return cell.ToString(CellReferenceMode.A1, false, true, true);
            }

            return cell.ToString(CellReferenceMode.R1C1, false, false, false);
        }

        private string GetSourceAddress(WorksheetRegion region)
        {
            if (this.CellReferenceMode == CellReferenceMode.A1)
            {
                return region.ToString(CellReferenceMode.A1, false, true, true);
            }

            return region.ToString(CellReferenceMode.R1C1, false, false, false);
        }

        internal void OnVisited()
        {
            bool changed = false;

            if (this.IsSealed)
            {
                if (_sourceCell != null)
                {
                    Worksheet worksheet = _sourceCell.Worksheet;

                    if (worksheet != null &&
                        !worksheet.VisitedHyperlinkCells.Contains(_sourceCell))
                    {
                        worksheet.VisitedHyperlinkCells.Add(_sourceCell);
                        changed = true;
                    }
                }
            }
            else if (!this.IsVisited)
            {
                this.IsVisited = true;
                changed = true;
            }

            if (changed)
            {
                ((ChangeInfo<WorksheetHyperlink, WorksheetHyperlink>)_ChangeInfos[s_OnVisitedID]).OnChange(this, this, this);
            }
        }

        internal void SetWorksheet(Worksheet value, bool changeStyle = true, bool applyCellValue = true)
        {
            if (changeStyle && value == null && _worksheet != null)
            {
                this.RemoveStyleFromSourceRange();
            }

            if (_isSourceSpecifiedAsString)
            {
                if (value == null)
                {
                    // don't keep the cell reference as it will be invalid on reuse of the hyperlink
                    _sourceCell = null;
                    _sourceRegion = null;
                }
                else
                {
                    _sourceRegion = value.GetRegion(_sourceAddress);
                    this.UpdateSourceCellFromRegion();
                }
            }

            _worksheet = value;

            this.ApplyToSourceRegion(applyCellValue, changeStyle);
        }

        private void RemoveStyleFromSourceRange()
        {
            if (_sourceRegion.Worksheet == null ||
                _worksheet.Workbook == null)
            {
                return;
            }

            var normal = _worksheet.Workbook.Styles.NormalStyle;

            for (int row = _sourceRegion.FirstRow; row <= _sourceRegion.LastRow; row++)
            {
                var cellFormats = _worksheet.Rows[row];
                for (short col = _sourceRegion.FirstColumnInternal; col <= _sourceRegion.LastColumnInternal; col++)
                {
                    cellFormats.GetCellFormatInternal(col).Style = normal;
                }
            }
        }

        private void UpdateSourceCellFromRegion()
        {
            if (_sourceRegion.IsSingleCell)
            {
                if (_sourceCell == null || _sourceCell.Worksheet == null || !_sourceRegion.Contains(_sourceCell.Row, _sourceCell.ColumnIndexInternal))
                {
                    _sourceCell = _sourceRegion.TopRow.Cells[_sourceRegion.FirstColumn];
                }
            }
            else
            {
                _sourceCell = null;
            }
        }

        private void VerifyDisplayText(string displayText, string paramName)
        {
            if (displayText != null &&
                displayText.Length > s_MaxDisplayTextLength)
            {
                throw new ArgumentException(Utilities.GetString("LE_ArgumentException_DisplayTextTooLongS"), paramName);
            }
        }

        private void VerifyIsMutable()
        {
            if (_isSealed)
            {
                throw new InvalidOperationException(Utilities.GetString("LE_InvalidOperationException_HyperlinkSealed"));
            }
        }

        private void VerifyTarget(object target, string paramName)
        {
            if (target == null)
            {
                return;
            }

            var targetCell = target as WorksheetCell;
            var targetRegion = target as WorksheetRegion;
            var namedReference = target as NamedReference;
            var urlTarget = target as string;

            if (urlTarget != null)
            {
                if (urlTarget.Length > s_MaxTargetAddressLength)
                {
                    throw new ArgumentException(Utilities.GetString("LE_ArgumentException_TargetTooLong"), paramName);
                }
            }
            else if (targetCell == null &&
                     targetRegion == null &&
                     namedReference == null)
            {
                throw new ArgumentException(Utilities.GetString("LE_ArgumentException_InvalidTarget"), paramName);
            }

            Worksheet worksheet = _worksheet;
            if (worksheet == null)
            {
                if (_sourceCell != null)
                {
                    worksheet = _sourceCell.Worksheet;
                }
                else if (_sourceRegion != null)
                {
                    worksheet = _sourceRegion.Worksheet;
                }
            }

            if (worksheet != null)
            {
                // Parsing named references depends on using the Worksheet or the Workbook so they must match
                bool isFromOtherWorkbook = false;
                if (namedReference != null)
                {
                    isFromOtherWorkbook = namedReference.Workbook != worksheet.Workbook;
                }
                else if (targetCell != null)
                {
                    isFromOtherWorkbook = targetCell.Worksheet != null &&
                                          targetCell.Worksheet.Workbook != worksheet.Workbook;
                }
                else if (targetRegion != null)
                {
                    isFromOtherWorkbook = targetRegion.Worksheet != null &&
                                          targetRegion.Worksheet.Workbook != worksheet.Workbook;
                }

                if (isFromOtherWorkbook)
                {
                    throw new ArgumentException(Utilities.GetString("LE_ArgumentException_HyperlinkTargetFromOtherWorkbook"), paramName);
                }
            }
        }

        private void VerifyToolTipText(string toolTip, string paramName)
        {
            if (toolTip != null &&
                toolTip.Length > s_MaxToolTipLength)
            {
                throw new ArgumentException(Utilities.GetString("LE_ArgumentException_ToolTipTooLong"), paramName);
            }
        }
        #endregion //Private Methods

        #region Public Properties

        #region DisplayText

        private void SetDisplayTextCore(string value)
        {
            _displayText = value;

            this.ApplyToSourceRegion(true, false);
        }

        /// <summary>
        /// Gets the text in the cell representing this hyperlink.
        /// </summary>
        public string DisplayText
        {
            get { return _displayText; }
            set
            {
                this.VerifyIsMutable();

                if (this.DisplayText == value)
                {
                    return;
                }

                this.VerifyDisplayText(value, "value");

                _ChangeInfos[s_DisplayTextID].UpdateProperty(this, value);
            }
        }

        #endregion // DisplayText

        /// <summary>
        /// Indicates whether the hyperlink can be modified.
        /// </summary>
        public bool IsSealed
        {
            get { return _isSealed; }
        }

        #region IsInvalidTargetLocation

        internal bool IsInvalidTargetLocation { get; set; }

        #endregion // IsInvalidTargetLocation

        #region IsVisited

        private bool IsVisited { get; set; }

        #endregion // IsVisited

        #region SourceAddress

        private void SetSourceAddressCore(string value)
        {
            if (this.SourceAddress == value) // resolve implicit source cell or region
            {
                _isSourceSpecifiedAsString = true;

                if (_worksheet == null) // an attached link keeps the cell or region its address names
                {
                    _sourceCell = null;
                    _sourceRegion = null;
                }
                return;
            }

            if (_worksheet == null)
            {
                _sourceAddress = value;

                _sourceCell = null;
                _sourceRegion = null;
            }
            else
            {
                this.RemoveStyleFromSourceRange();

                WorksheetRegion region = _worksheet.GetRegion(value);

                _sourceAddress = value;
                _sourceRegion = region;

                if (_sourceRegion.IsSingleCell)
                {
                    _sourceCell = _sourceRegion.TopRow.Cells[_sourceRegion.FirstColumn];
                }
                else
                {
                    _sourceCell = null;
                }
            }

            _isSourceSpecifiedAsString = true;

            this.ApplyToSourceRegion();
        }

        /// <summary>
        /// Gets or sets the address of the worksheet range to which the hyperlink applies.
        /// </summary>
        public string SourceAddress
        {
            get
            {
                if (_worksheet != null)
                {
                    this.UpdateSourceCellFromRegion();

                    if (_sourceCell != null)
                    {
                        _sourceAddress = this.GetSourceAddress(_sourceCell);
                    }
                    else if (_sourceRegion != null)
                    {
                        _sourceAddress = this.GetSourceAddress(_sourceRegion);
                    }
                }

                return _sourceAddress;
            }
            set
            {
                this.VerifyIsMutable();

                if (_isSourceSpecifiedAsString &&
                    this.SourceAddress == value)
                {
                    return;
                }

                _ChangeInfos[s_SourceAddressID].UpdateProperty(this, value);
            }
        }
        #endregion //SourceAddress

        #region SourceCell

        private void SetSourceCellCore(WorksheetCell value)
        {
            if (_sourceCell == value)
            {
                _isSourceSpecifiedAsString = false;
                return;
            }

            if (_worksheet != null)
            {
                this.RemoveStyleFromSourceRange();
            }

            _sourceCell = value;
            _sourceAddress = this.GetSourceAddress(_sourceCell);
            _sourceRegion = _sourceCell.GetCachedRegion();
            _isSourceSpecifiedAsString = false;

            this.ApplyToSourceRegion();
        }

        /// <summary>
        /// Gets or sets the <see cref="WorksheetCell"/> to which the hyperlink applies.
        /// </summary>
        /// <value>
        /// A <see cref="WorksheetCell"/> to which the hyperlink applies.
        /// </value>
        public WorksheetCell SourceCell
        {
            get
            {
                if (_worksheet != null)
                {
                    this.UpdateSourceCellFromRegion();
                }

                return _sourceCell;
            }
            set
            {
                this.VerifyIsMutable();

                if (!_isSourceSpecifiedAsString &&
                    _sourceCell == value)
                {
                    return;
                }

                Utilities.VerifyNotNull(value, "value");

                if (_worksheet != null &&
                    value.Worksheet != _worksheet)
                {
                    throw new ArgumentException(Utilities.GetString("LE_ArgumentException_SourceFromOtherWorksheetThanHyperlink"), "value");
                }

                _ChangeInfos[s_SourceCellID].UpdateProperty(this, value);
            }
        }
        #endregion //SourceCell

        #region SourceRegion

        private void SetSourceRegionCore(WorksheetRegion value)
        {
            if (_sourceRegion == value)
            {
                _isSourceSpecifiedAsString = false;
                return;
            }

            if (_worksheet != null)
            {
                this.RemoveStyleFromSourceRange();
            }

            _sourceRegion = value;
            _sourceAddress = this.GetSourceAddress(_sourceRegion);
            this.UpdateSourceCellFromRegion();
            _isSourceSpecifiedAsString = false;

            this.ApplyToSourceRegion();
        }

        /// <summary>
        /// Gets or sets the <see cref="WorksheetRegion"/> to which the hyperlink applies.
        /// </summary>
        public WorksheetRegion SourceRegion
        {
            get { return _sourceRegion; }
            set
            {
                this.VerifyIsMutable();

                if (!_isSourceSpecifiedAsString &&
                    _sourceRegion == value)
                {
                    return;
                }

                Utilities.VerifyNotNull(value, "value");

                if (_worksheet != null &&
                    value.Worksheet != _worksheet)
                {
                    throw new ArgumentException(Utilities.GetString("LE_ArgumentException_SourceFromOtherWorksheetThanHyperlink"), "value");
                }

                _ChangeInfos[s_SourceRegionID].UpdateProperty(this, value);
            }
        }
        #endregion //SourceRegion

        #region Target

        /// <summary>
        /// Gets or sets the target to which the hyperlink jumps when the hyperlink is clicked. 
        /// The target is specified as a String (representing a URL of the target),
        /// WorksheetCell (a cell in the worksheet to which the hyperlink applies) 
        /// or a different cell or a worksheet region in the worksheet or another workbook.
        /// </summary>
        public object Target
        {
            get
            {
                if (this.IsInvalidTargetLocation &&
                    _worksheet != null &&
                    _worksheet.Workbook != null)
                {
                    object target = WorkbookLoadManager.CombineHyperlinkTargetAndLocation(_worksheet.Workbook, null, _target as string);
                    if (target != _target)
                    {
                        this.Target = target;
                    }
                }

                return _target;
            }
            set
            {
                this.VerifyIsMutable();

                if (_target == value)
                {
                    return;
                }

                this.VerifyTarget(value, "value");
                // the target should be valid when setting a new value
                this.IsInvalidTargetLocation = false;

                _ChangeInfos[s_TargetID].UpdateField(this, ref _target, value);
            }
        }

        /// <summary>
        /// Gets or sets the address of the target.
        /// </summary>
        public string TargetAddress
        {
            get
            {
                string target = this.Target as string;
                if (target != null)
                {
                    return target;
                }

                WorksheetCell targetCell = this.Target as WorksheetCell;
                if (targetCell != null)
                {
                    return targetCell.ToString(CellReferenceMode.A1, true, true, true);
                }

                WorksheetRegion targetRegion = this.Target as WorksheetRegion;
                if (targetRegion != null)
                {
                    return targetRegion.ToString(CellReferenceMode.A1, true, true, true);
                }

                NamedReference namedReference = this.Target as NamedReference;
                if (namedReference != null)
                {
                    return namedReference.ToString();
                }

                return null;
            }
            set { this.Target = value; }
        }

        /// <summary>
        /// Gets or sets the target cell on the worksheet to which the hyperlink jumps when the hyperlink is clicked.
        /// </summary>
        public WorksheetCell TargetCell
        {
            get { return this.Target as WorksheetCell; }
            set { this.Target = value; }
        }

        /// <summary>
        /// Gets or sets the name of the target to which the hyperlink jumps when the hyperlink is clicked.
        /// </summary>
        public NamedReference TargetNamedReference
        {
            get { return this.Target as NamedReference; }
            set { this.Target = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="WorksheetRegion"/> on the worksheet to which the hyperlink jumps when the hyperlink is clicked.
        /// </summary>
        public WorksheetRegion TargetRegion
        {
            get { return this.Target as WorksheetRegion; }
            set { this.Target = value; }
        }
        #endregion //Target

        #region ToolTip
        /// <summary>
        /// Gets or sets the text that is displayed as a tooltip when the mouse hovers over the hyperlink.
        /// </summary>
        public string ToolTip
        {
            get { return _toolTip; }
            set
            {
                this.VerifyIsMutable();
                this.VerifyToolTipText(value, "value");

                _ChangeInfos[s_ToolTipID].UpdateField(this, ref _toolTip, value);
            }
        }
        #endregion // ToolTip

        #region Worksheet
        /// <summary>
        /// Gets the worksheet that contains the current hyperlink.
        /// </summary>
        public Worksheet Worksheet
        {
            get { return _worksheet; }
        }
        #endregion //Worksheet

        #region CellReferenceMode

        private CellReferenceMode CellReferenceMode
        {
            get
            {
                return _worksheet != null ? _worksheet.CellReferenceMode : CellReferenceMode.A1;
            }
        }
        #endregion // CellReferenceMode

        #endregion // Public Properties
    }
}
