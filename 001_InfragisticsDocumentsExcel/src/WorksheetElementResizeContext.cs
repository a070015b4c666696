/*
 * Records how rows or columns of a worksheet looked before a resize or a hide/unhide, so that
 * shapes and cell comments can reposition themselves afterwards. A factory method builds a
 * context, snapshots the original state and at once notifies the affected shapes and comments; the
 * caller then applies the change and calls Close, which notifies them again so they can compare
 * GetOriginal extents with GetCurrent ones. A change to a single row or column uses a per-thread
 * cached instance that stores that element's hidden flag and visible extent. A visibility change
 * across several elements keeps a list of index ranges whose hidden state flips. Native extents
 * are twips for rows and 256ths of a character width for columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Documents.Excel
{
    internal abstract class WorksheetElementResizeContext
    {
        #region Factory methods

        /// <summary>
        /// Takes the cached instance for this thread, if there is one, and empties the slot, so a
        /// nested Create made before Close gets a fresh instance and not a shared one. Initialize
        /// must run before OnBeforeResize, because the notification filter reads FirstIndex, which
        /// comes from the element index.
        /// </summary>
        public static WorksheetElementResizeContext Create(RowColumnBase element)
        {
            var newContext = SingleElementResizeOrVisibilityChange._reusableContext == null
                 ? new SingleElementResizeOrVisibilityChange()
                 : SingleElementResizeOrVisibilityChange._reusableContext;
            SingleElementResizeOrVisibilityChange._reusableContext = null;
            newContext.Initialize(element);
            newContext.OnBeforeResize();
            return newContext;
        }

        /// <summary>
        /// The changed ranges are computed from the current hidden flags, so this must be called
        /// before the new hidden state is applied; otherwise no column would differ and the list
        /// would be empty.
        /// </summary>
        public static WorksheetElementResizeContext CreateForMultiColumnsVisibilityChange(Worksheet worksheet, int firstIndex, int lastIndex, bool newHiddenState, List<IndexRange> changedRanges = null)
        {
            changedRanges = changedRanges ?? GetChangeRangesForMultiColumnsVisibilityChange(worksheet, firstIndex, lastIndex, newHiddenState);
            var context = new MultiElementVisibilityChange(worksheet, false, firstIndex, lastIndex, changedRanges);
            context.OnBeforeResize();
            return context;
        }

        /// <summary>
        /// As with columns, call this before applying the change. A null newHiddenState is only
        /// meaningful together with wasDefaultHiddenStateChanged.
        /// </summary>
        public static WorksheetElementResizeContext CreateForMultiRowsVisibilityChange(Worksheet worksheet, int firstIndex, int lastIndex, bool? newHiddenState, bool wasDefaultHiddenStateChanged,
            List<IndexRange> changedRanges = null)
        {
            changedRanges = changedRanges ?? GetChangeRangesForMultiRowsVisibilityChange(worksheet, firstIndex, lastIndex, newHiddenState, wasDefaultHiddenStateChanged);
            var context = new MultiElementVisibilityChange(worksheet, true, firstIndex, lastIndex, changedRanges);
            context.OnBeforeResize();
            return context;
        }

        #endregion Factory methods

        #region GetChangeRanges

        /// <summary>
        /// Produces inclusive ranges, clipped to firstIndex..lastIndex, of the columns whose block
        /// hidden flag differs from newHiddenState. For example, a visible block 3..8 with a
        /// request to hide 5..10 yields (5,8).
        /// </summary>
        public static List<IndexRange> GetChangeRangesForMultiColumnsVisibilityChange(Worksheet worksheet, int firstIndex, int lastIndex, bool newHiddenState)
        {
            var changedRanges = new List<IndexRange>();
            foreach (var block in worksheet.ColumnBlocks)
            {
                if (block.LastColumnIndex < firstIndex) // before the block starts
                    continue;
                // This break relies on ColumnBlocks being enumerated in ascending column order.
                if (lastIndex < block.FirstColumnIndex) // outside the range of columns to check
                    break;
                if (block.Hidden != newHiddenState)
                    changedRanges.Add(new IndexRange(Math.Max(block.FirstColumnIndex, firstIndex), Math.Min(block.LastColumnIndex, lastIndex)));
            }
            return changedRanges;
        }

        public static List<IndexRange> GetChangeRangesForMultiRowsVisibilityChange(Worksheet worksheet, int firstIndex, int lastIndex, bool? newHiddenState, bool wasDefaultHiddenStateChanged)
        {
            // This implementation requires the Rows collection to be of a density of at least the default implementation (even if of a much higher density)
            var changedRanges = new List<IndexRange>();

            // When the default changes, or the new state differs from the default, rows absent
            // from the Rows collection also change, so the changed ranges are the gaps between
            // rows that already match. For example, hiding 0..9 where only rows 2 and 3 already
            // exist as hidden gives (0,1) and (4,9).
            if (wasDefaultHiddenStateChanged || (newHiddenState != null && newHiddenState != worksheet.DefaultRowHidden))
            {
                int nextIndex = firstIndex;
                foreach (var row in worksheet.Rows.GetItemsInRange(firstIndex, lastIndex))
                {
                    // With a null newHiddenState, each existing row counts as unchanged and only
                    // the gaps are reported.
                    if (newHiddenState == null || row.Hidden == newHiddenState)
                    {
                        if (row.Index != nextIndex)
                            changedRanges.Add(new IndexRange(nextIndex, row.Index - 1));
                        nextIndex = row.Index + 1;
                    }
                }
                // Closes the trailing gap after the last matching row, or the whole range if no
                // row matched.
                if (nextIndex != lastIndex + 1)
                    changedRanges.Add(new IndexRange(nextIndex, lastIndex));
            }
            else
            {
                // Here absent rows already have the requested state, so only existing rows whose
                // flag differs are collected, and adjacent ones are merged. For example, differing
                // rows 2, 3 and 6 give (2,3) and (6,6). The variable index holds the last changed
                // row and is read only after rangeStart is set.
                int? rangeStart = null;
                int index = 0;
                foreach (var row in worksheet.Rows.GetItemsInRange(firstIndex, lastIndex))
                {
                    if (newHiddenState != null && row.Hidden != newHiddenState)
                    {
                        if (rangeStart == null)
                            rangeStart = row.Index;
                        else if (index + 1 != row.Index) // not next to the previous changed row: a new range starts
                        {
                            changedRanges.Add(new IndexRange(rangeStart.Value, index));
                            rangeStart = row.Index;
                        }

                        index = row.Index;
                    }
                }
                if (rangeStart != null)
                    changedRanges.Add(new IndexRange(rangeStart.Value, index));
            }

            return changedRanges;
        }

        #endregion GetChangeRanges

        #region Init

        protected void Initialize(Worksheet worksheet, bool isVertical)
        {
            this.Worksheet = worksheet;
            this.IsVertical = isVertical;
        }

        #endregion Init

        #region Public methods

        public virtual void Close()
        {
            this.OnAfterResize();
            this.Worksheet = null;
        }

        /// <summary>
        /// Rows are already in twips. Column 256ths are converted through the worksheet and rounded
        /// with midpoints away from zero. Zero returns early without any conversion.
        /// </summary>
        public int ConvertNativeExtentToTwips(int extent)
        {
            if (extent == 0)
                return 0;
            if (this.IsVertical)
                return extent; // same
            return (int)(MathUtilities.MidpointRoundingAwayFromZero(this.Worksheet.ConvertFromCharacter256thsIntHorizontal(extent, WorksheetColumnWidthUnit.Twip, false)));
        }

        public abstract bool GetOriginalHiddenState(int index);
        public abstract int GetOriginalNativeExtent(int index, bool treatAllAsVisible = false);
        public abstract int GetOriginalNativeExtent(int firstIndex, int lastIndex);
        public abstract List<IndexRange> ChangedRanges { get; }

        #endregion Public methods

        #region Protected methods

        public bool GetCurrentHiddenState(int index)
        {
            if (IsVertical)
                return Worksheet.IsRowHidden(index);
            return Worksheet.IsColumnHidden((short)index);
        }

        public int GetCurrentNativeExtent(int index, bool treatAllAsVisible = false)
        {
            if (IsVertical)
                return Worksheet.GetRowHeightInTwips(index, treatAllAsVisible);
            return Worksheet.GetColumnWidthIn256ths(index, treatAllAsVisible);
        }

        /// <summary>
        /// Returns the inclusive span first..last by asking for distances up to lastIndex + 1 and
        /// subtracting the first out value from the second. Hidden elements add nothing unless
        /// treatAllAsVisible is set.
        /// </summary>
        public int GetCurrentNativeExtent(int firstIndex, int lastIndex, bool treatAllAsVisible = false)
        {
            if (IsVertical)
            {
                long ignored, distToTop;
                Worksheet.Rows.GetDistanceToTopOfRows(firstIndex, lastIndex + 1, out ignored, out distToTop, treatAllAsVisible);
                return (int)(distToTop - ignored);
            }
            int ignored2, distToLeft;
            Worksheet.Columns.GetDistanceToLeftOfColumnsIn256ths(firstIndex, lastIndex + 1, out ignored2, out distToLeft, treatAllAsVisible);
            return distToLeft - ignored2;
        }

        /// <summary>
        /// Only shapes and comments whose bottom-right corner lies at or beyond FirstIndex are
        /// told, since anything ending before the changed elements keeps its position. The filter
        /// must match OnBeforeResize so that every object told before the change is told after it.
        /// </summary>
        internal void OnAfterResize()
        {
            // we can't look at how each element is done changing, because while it is happening
            // they may all stop overlapping these elements until the change is done, so the change wouldn't be notified to them.
            {
                for (int i = 0; i < Worksheet.Shapes.Count; i++)
                {
                    var shape = Worksheet.Shapes[i];
                    if (IsVertical
                       ? shape.BottomRightCornerCell.RowIndex >= FirstIndex
                       : shape.BottomRightCornerCell.ColumnIndex >= FirstIndex)
                        shape.OnAfterWorksheetElementResize(this);
                }

                foreach (var comment in this.Worksheet.CellOwnedComments.Values)
                {
                    if (IsVertical
                       ? comment.BottomRightCornerCell.RowIndex >= FirstIndex
                       : comment.BottomRightCornerCell.ColumnIndex >= FirstIndex)
                        comment.OnAfterWorksheetElementResize(this);
                }
            }
        }

        internal void OnBeforeResize()
        {
            // we can't look at how each element is done changing, because while it is happening
            // they may all stop overlapping these elements until the change is done, so the change wouldn't be notified to them.
            {
                for (int i = 0; i < Worksheet.Shapes.Count; i++)
                {
                    var shape = Worksheet.Shapes[i];
                    if (IsVertical
                       ? shape.BottomRightCornerCell.RowIndex >= FirstIndex
                       : shape.BottomRightCornerCell.ColumnIndex >= FirstIndex)
                        shape.OnBeforeWorksheetElementResize();
                }

                foreach (var comment in this.Worksheet.CellOwnedComments.Values)
                {
                    if (IsVertical
                       ? comment.BottomRightCornerCell.RowIndex >= FirstIndex
                       : comment.BottomRightCornerCell.ColumnIndex >= FirstIndex)
                        comment.OnBeforeWorksheetElementResize();
                }
            }
        }

        #endregion Protected methods

        #region Protected Properties

        public bool IsVertical { get; private set; }
        public Worksheet Worksheet { get; protected set; }

        public abstract int FirstIndex { get; }
        public abstract int LastIndex { get; }

        #endregion Protected Properties

        #region Inner class - reuseable

        /// <summary>
        /// Its Close returns the instance to the thread-static slot, so callers must not touch a
        /// context after Close: the next Create on this thread may hand out the same object.
        /// </summary>
        private class SingleElementResizeOrVisibilityChange : WorksheetElementResizeContext
        {
            [ThreadStatic]
            internal static SingleElementResizeOrVisibilityChange _reusableContext;
            int _index;
            bool _originalHidden;
            /// <summary>
            /// The element extent as if visible, captured before the change, so a hidden element
            /// still remembers its size.
            /// </summary>
            int _originalExtentTreatedAsVisible;

            #region Public API

            public override void Close()
            {
                // Skips the after-resize notification when neither the hidden flag nor the visible
                // extent actually changed. The instance is pooled either way.
                if (_originalHidden != GetCurrentHiddenState(_index) || _originalExtentTreatedAsVisible != GetCurrentNativeExtent(_index, true))
                    base.Close();

                // The slot holds one instance per thread; when it is already filled, this one is
                // dropped.
                if (SingleElementResizeOrVisibilityChange._reusableContext == null)
                    SingleElementResizeOrVisibilityChange._reusableContext = this;
                Worksheet = null;
            }

            #endregion // Public API

            #region Init

            public void Initialize(RowColumnBase element)
            {
                Initialize(element.Worksheet, element is WorksheetRow);
                this._index = element.Index;
                this._originalHidden = element.Hidden;
                this._originalExtentTreatedAsVisible = GetCurrentNativeExtent(_index, true);
            }

            #endregion Init

            #region Protected members

            public override bool GetOriginalHiddenState(int index)
            {
                if (_index == index)
                    return _originalHidden;
                return GetCurrentHiddenState(index);
            }

            /// <summary>
            /// For the tracked element this gives 0 if it was hidden and treatAllAsVisible is
            /// false, and otherwise the captured visible extent. Any other index is unaffected, so
            /// its current value is returned.
            /// </summary>
            public override int GetOriginalNativeExtent(int index, bool treatAllAsVisible = false)
            {
                if (_index == index)
                {
                    if (!treatAllAsVisible && _originalHidden)
                        return 0;
                    return _originalExtentTreatedAsVisible;
                }
                return GetCurrentNativeExtent(index, treatAllAsVisible);
            }

            /// <summary>
            /// Takes the current span and subtracts how much the tracked element grew. For example,
            /// rows 0..4 now total 1500 twips and row 2 went from 300 to 500, so the delta is 200
            /// and the original span is 1300.
            /// </summary>
            public override int GetOriginalNativeExtent(int firstIndex, int lastIndex)
            {
                if (firstIndex == _index && lastIndex == _index)
                    return GetOriginalNativeExtent(_index, false);
                int newExtent = GetCurrentNativeExtent(firstIndex, lastIndex, false);
                if (_index < firstIndex || lastIndex < _index) // the changed element is outside the range, which kept its extent
                    return newExtent;
                int changedExtent = GetCurrentNativeExtent(_index, false) - GetOriginalNativeExtent(_index, false);
                return newExtent - changedExtent;
            }

            /// <summary>
            /// A new list is built on each read, holding just the one inclusive range.
            /// </summary>
            public override List<IndexRange> ChangedRanges { get { return new List<IndexRange>(1) { new IndexRange(_index, _index) }; } }

            public override int FirstIndex { get { return _index; } }
            public override int LastIndex { get { return _index; } }

            #endregion Protected members
        }

        #endregion Inner class - reuseable

        #region Inner class - MultiElementVisibilityChange

        /// <summary>
        /// Each changed range is assumed to flip as a whole between hidden and visible, with sizes
        /// left untouched, so original values are derived from the current ones rather than being
        /// stored.
        /// </summary>
        private class MultiElementVisibilityChange : WorksheetElementResizeContext
        {
            readonly List<IndexRange> _changedRanges;
            readonly int _firstIndex, _lastIndex;

            #region Public API

            public MultiElementVisibilityChange(Worksheet worksheet, bool isVertical, int firstIndex, int lastIndex, List<IndexRange> changedRanges)
            {
                this.Initialize(worksheet, isVertical);
                _changedRanges = changedRanges;
                _firstIndex = firstIndex;
                _lastIndex = lastIndex;
            }

            #endregion // Public API

            #region Protected members

            /// <summary>
            /// An index inside any changed range had the opposite of its current flag; the ranges
            /// are scanned linearly.
            /// </summary>
            public override bool GetOriginalHiddenState(int index)
            {
                bool originalState = GetCurrentHiddenState(index);
                for (int i = 0; i < _changedRanges.Count; i++)
                {
                    IndexRange indexRange = _changedRanges[i];
                    if (indexRange.FirstIndex <= index && index <= indexRange.LastIndex)
                        return !originalState;
                }
                return originalState;
            }

            /// <summary>
            /// A visibility change keeps the underlying size, so the current as-if-visible extent
            /// is the original size unless the element was hidden.
            /// </summary>
            public override int GetOriginalNativeExtent(int index, bool treatAllAsVisible = false)
            {
                if (!treatAllAsVisible && GetOriginalHiddenState(index))
                    return 0;
                return GetCurrentNativeExtent(index, true);
            }

            /// <summary>
            /// Starts from the current visible-only span, then adjusts it for each overlapping
            /// changed range by that range's as-if-visible extent, clipped to the request. A range
            /// that is hidden now was visible before, so its extent is added back; otherwise it is
            /// removed. For example, a span of 2000 with range 3..4 (400) now hidden gives 2400.
            /// The break assumes the ranges are in ascending order.
            /// </summary>
            public override int GetOriginalNativeExtent(int firstIndex, int lastIndex)
            {
                int originalExtent = GetCurrentNativeExtent(firstIndex, lastIndex, false);
                for (int i = 0; i < _changedRanges.Count; i++)
                {
                    IndexRange indexRange = _changedRanges[i];
                    if (indexRange.LastIndex < firstIndex) // ignore
                        continue;
                    if (lastIndex < indexRange.FirstIndex) // no point in looking at the next ones
                        break;
                    int changedExtent = 
                        GetCurrentNativeExtent(Math.Max(indexRange.FirstIndex, firstIndex), Math.Min(indexRange.LastIndex, lastIndex), true);
                    // Reads only the first index, relying on each range sharing one hidden state.
                    if (GetCurrentHiddenState(indexRange.FirstIndex))
                        originalExtent += changedExtent;
                    else
                        originalExtent -= changedExtent;
                }
                return originalExtent;
            }

            public override List<IndexRange> ChangedRanges { get { return _changedRanges; } }
            public override int FirstIndex { get { return _firstIndex; } }
            public override int LastIndex { get { return _lastIndex; } }

            #endregion Protected members
        }

        #endregion Inner class - MultiElementVisibilityChange
    }

    /// <summary>
    /// Both ends are inclusive; a single element i is stored as (i, i).
    /// </summary>
    internal struct IndexRange
    {
        public readonly int FirstIndex;
        public readonly int LastIndex;

        public IndexRange(int firstIndex, int lastIndex)
        {
            this.FirstIndex = firstIndex;
            this.LastIndex = lastIndex;
        }
    }
}
