using System;
using System.Linq;
using System.Text;

namespace Infragistics.Documents.Excel
{
    /// <summary>
    /// Represents a columns/rows range associated with <see cref="Infragistics.Documents.Excel.WorksheetPrintOptions"/>.
    /// </summary>
    public class RepeatTitleRange
    {
        #region Private Fields

        /// <summary>
        /// Both indexes are fixed at construction, so Equals and GetHashCode stay stable while an
        /// instance is used as a hash key.
        /// </summary>
        private readonly int endIndex;
        private readonly int startIndex;

        #endregion Private Fields

        #region Constructors

        #region Public Constructors

        /// <summary>
        /// Initializes a new <see cref="Infragistics.Documents.Excel.RepeatTitleRange"/> with the specified start and end locations.
        /// </summary>
        /// <param name="startIndex">Zero-based column/row start location.</param>
        /// <param name="endIndex">Zero-based column/row end location.</param>
        public RepeatTitleRange(int startIndex, int endIndex)
        {
            // Both ends must be zero or greater. Negative values throw ArgumentException rather
            // than ArgumentOutOfRangeException.
            if (startIndex < 0)
                throw new ArgumentException(Utilities.GetString("LE_ArgumentException_StartIndexLessThanZero"), "startIndex");

            if (endIndex < 0)
                throw new ArgumentException(Utilities.GetString("LE_ArgumentException_EndIndexLessThanZero"), "endIndex");

            // Reversed ends are swapped. For example (5, 2) stores Start 2 and End 5, and equals
            // new RepeatTitleRange(2, 5).
            this.startIndex = Math.Min(startIndex, endIndex);
            this.endIndex = Math.Max(startIndex, endIndex);
        }
        #endregion Public Constructors

        #endregion Constructors

        #region Overriden Methods

        #region Public Overriden Methods
        /// <summary>
        /// See <see cref="System.Object.Equals"/>.
        /// </summary>
        /// <param name="obj">The object this <see cref="Infragistics.Documents.Excel.RepeatTitleRange"/> is compared to.</param>
        /// <returns>True if equal. False if not.</returns>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
                return true;

            RepeatTitleRange range = obj as RepeatTitleRange;
            if (range == null)
                return false;

            // Equality is by value on both indexes, matching what GetHashCode hashes.
            return range.startIndex == this.startIndex && range.endIndex == this.endIndex;
        }

        /// <summary>
        /// Gets the unique hash code of this object.
        /// See <see cref="System.Object.GetHashCode"/>.
        /// </summary>
        /// <returns>A number suitable for use in hashing algorithms and data structures such as a hash table.</returns>
        public override int GetHashCode()
        {
            // Shift binds tighter than XOR, so this is start ^ (end >> 3). For example (2, 4)
            // gives 2 ^ 0 = 2 and (2, 9) gives 2 ^ 1 = 3. Ends that differ only in their low three
            // bits hash alike.
            return this.startIndex.GetHashCode() ^ this.endIndex.GetHashCode() >> 3;
        }

        /// <summary>
        /// Shows information about this <see cref="Infragistics.Documents.Excel.RepeatTitleRange"/>-
        /// </summary>
        /// <returns>Some information about this <see cref="Infragistics.Documents.Excel.RepeatTitleRange"/>.</returns>
        /// <remarks>
        /// <para>Value will be in the form: 
        /// <code>Repeat range from (startIndex) to (endIndex)</code></para>
        /// <para>Basically,</para>
        /// <para>StartIndex: 2</para>
        /// <para>EndIndex: 4</para>
        /// <para>Repeat range from 2 to 4</para>
        /// </remarks>
        public override string ToString()
        {
            return String.Format("Repeat range from {0} to {1}", this.startIndex, this.endIndex);
        }
        #endregion Public Overriden Methods

        #endregion Overriden Methods

        #region Properties

        #region Public Properties

        #region EndIndex
        /// <summary>
        /// Gets the zero-based end column/row value of the range to be repeated when printing.
        /// </summary>
        public int EndIndex
        {
            get { return this.endIndex; }
        }
        #endregion EndIndex

        #region StartIndex
        /// <summary>
        /// Gets the zero-based start column/row value of the range to be repeated when printing.
        /// </summary>
        public int StartIndex
        {
            get { return this.startIndex; }
        }
        #endregion StartIndex
        #endregion Public Properties
        #endregion Properties
    }
}
