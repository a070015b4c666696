namespace Infragistics.Documents.Excel.Serialization
{
    /// <summary>
    /// A place to store cached state info relating to a row's serialization
    /// </summary>
    internal class WorksheetRowSerializationCache
    {
        /// <summary>
        /// These fields are set once in the constructor and never change. The defaults describe a
        /// row with no data, no collapse indicator and both column bounds at 0. The columns are
        /// ushort, so no column above 65535 can be stored.
        /// </summary>
        public readonly bool HasCollapseIndicator;
        public readonly bool HasData;
        public readonly ushort FirstCell;
        public readonly ushort FirstCellInUndefinedTail;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="hasData">Does the row have data in any of its cells</param>
        /// <param name="hasCollapseIndicator">Does the row have a collapse or expand indicator</param>
        /// <param name="firstCell">First column of the row</param>
        /// <param name="firstCellInUndefinedTail">First column of the row's tail</param>
        public WorksheetRowSerializationCache(bool hasData = false, bool hasCollapseIndicator = false,
                                              ushort firstCell = 0, ushort firstCellInUndefinedTail = 0)
        {
            this.HasCollapseIndicator = hasCollapseIndicator;
            this.HasData = hasData;
            this.FirstCell = firstCell;
            this.FirstCellInUndefinedTail = firstCellInUndefinedTail;
        }
    }
}
