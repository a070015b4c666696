namespace Infragistics.Documents.Excel.Serialization
{
    using System.Collections.Generic;

    /// <summary>
    /// A place to store cached state info relating to a worksheets's serialization
    /// </summary>
    internal class WorksheetSerializationCache
    {
        public readonly ushort FirstColumn;
        public readonly ushort FirstColumnInUndefinedTail;
        public readonly uint FirstRow;
        public readonly uint FirstRowInUndefinedTail;
        /// <summary>
        /// Created empty in the constructor and never replaced, so CommentShapes never returns
        /// null.
        /// </summary>
        readonly List<WorksheetCellComment> _commentShapes;

        public WorksheetSerializationCache(ushort firstColumn, ushort firstColumnInUndefinedTail, uint firstRow, uint firstRowInUndefinedTail, byte maxColumnOutlineLevel, byte maxRowOutlineLevel, int rowBlockCount)
        {
            this.FirstColumn = firstColumn;
            this.FirstColumnInUndefinedTail = firstColumnInUndefinedTail;
            this.FirstRow = firstRow;
            this.FirstRowInUndefinedTail = firstRowInUndefinedTail;
            this.MaxColumnOutlineLevel = maxColumnOutlineLevel;
            this.MaxRowOutlineLevel = maxRowOutlineLevel;
            this.RowBlockCount = rowBlockCount;
            this._commentShapes = new List<WorksheetCellComment>();
        }

        /// <summary>
        /// Returns the list itself rather than a copy, so anything callers add stays in this cache.
        /// </summary>
        internal List<WorksheetCellComment> CommentShapes
        {
            get
            {
                return this._commentShapes;
            }
        }

        public readonly byte MaxColumnOutlineLevel;
        public readonly byte MaxRowOutlineLevel;
        /// <summary>
        /// Unlike the readonly fields set at construction, these counters and ids can change. They
        /// start at 0 or null until they are assigned during saving.
        /// </summary>
        public uint NumberOfShapes;

        public uint MaxAssignedShapeId;

        /// <summary>
        /// Shape id of the patriarch shape, the top level shape in the container
        /// </summary>
		public uint PatriarchShapeId;
        /// <summary>
        /// Shape id of the background image
        /// </summary>
        public string ImageBackgroundId;
		public readonly int RowBlockCount;
    }
}
