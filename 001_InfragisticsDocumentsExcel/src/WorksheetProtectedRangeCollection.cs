using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
    /// <summary>
    /// Regions of one protected range. The same-worksheet check runs only once the owner is
    /// attached to a worksheet. Regions added before that are checked by
    /// WorksheetProtectedRangeCollection.Insert when the range is added to a sheet.
    /// </summary>
    internal class WorksheetProtectedRangeRegionCollection : ICollection<WorksheetRegion>
    {
        private WorksheetProtectedRange _owner;
        private List<WorksheetRegion> _items;

        internal WorksheetProtectedRangeRegionCollection(WorksheetProtectedRange owner)
        {
            _owner = owner;
            _items = new List<WorksheetRegion>();
        }


        public void Add(WorksheetRegion item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (_owner.Worksheet != null)
            {
                if (item.Worksheet != _owner.Worksheet)
                {
                    throw new ArgumentException(Utilities.GetString("LE_ArgumentException_RangeFromOtherWorksheetThanProtectedRange"), "item"); 
                }
            }

            _items.Add(item);
        }

        public void Clear()
        {
            _items.Clear();
        }

        public bool Contains(WorksheetRegion item)
        {
            return _items.Contains(item);
        }

        public void CopyTo(WorksheetRegion[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(WorksheetRegion item)
        {
            return _items.Remove(item);
        }

        public IEnumerator<WorksheetRegion> GetEnumerator()
        {
            // List enumerator cast to the generic interface. Enumeration fails if the list is
            // modified meanwhile.
            return (IEnumerator<WorksheetRegion>)_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// This class encapsulates all the <see cref="WorksheetProtectedRange"/> objects in the given worksheet. Protected/editable ranges
    /// can be added to/removed from an instance of this class.
    /// </summary>
    public class WorksheetProtectedRangeCollection : ICollection<WorksheetProtectedRange>
    {
        private readonly List<WorksheetProtectedRange> _ranges;

        private readonly Worksheet _worksheet;

        internal WorksheetProtectedRangeCollection(Worksheet worksheet)
        {
            _worksheet = worksheet;
            _ranges = new List<WorksheetProtectedRange>();
        }

        /// <summary>Gets the number of protected/editable ranges returned by this collection object.</summary>
        public int Count
        {
            get { return _ranges.Count; }
        }

        /// <summary>
        /// Gets the instance of the protected/editable range based on the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the protected/editable range.</param>
        /// <returns>The <see cref="WorksheetProtectedRange"/> at the specified index.</returns>
        public WorksheetProtectedRange this[int index]
        {
            get
            {
                // Valid indexes are 0 to Count - 1.
                if (index < 0 || this.Count <= index)
                    throw Utilities.CreateArgumentOutOfRangeException("index", index, Utilities.GetString("LE_ArgumentOutOfRangeException_CollectionIndex"));

                return _ranges[index];
            }
        }

        /// <summary>
        /// Adds a protected/editable range to the end of the current worksheet's collection of protected ranges.
        /// </summary>
        /// <param name="item">The <see cref="WorksheetProtectedRange"/> to be added.</param>
        /// <exception cref="ArgumentNullException">Param <paramref name="item"/> is null</exception>
        /// <exception cref="ArgumentException">Param <paramref name="item"/> is already owned by an existing worksheet 
        /// or Param <paramref name="item"/> contains ranges from another worksheet.</exception>
        public void Add(WorksheetProtectedRange item)
        {
            this.Insert(this.Count, item);
        }

        /// <summary>
        /// Removes all items from the current worksheet's collection of protected ranges.
        /// </summary>
        public void Clear()
        {
            VerifyCanChange();

            // Walks backwards so each removal leaves the lower indexes unchanged. It goes through
            // RemoveAtHelper rather than List.Clear so every range is detached and has IsProtected
            // reset.
            for (int i = _ranges.Count - 1; i >= 0; i--)
            {
                this.RemoveAtHelper(i);
            }
        }

        /// <summary>
        /// Determines whether a given protected/editable range is in current worksheet's collection of protected ranges.
        /// </summary>
        /// <param name="range">The <see cref="WorksheetProtectedRange"/> to locate in the collection.</param>
        /// <returns>True if range is found in the collection; otherwise, false.</returns>
        public bool Contains(WorksheetProtectedRange range)
        {
            return _ranges.Contains(range);
        }

        /// <summary>
        /// Returns an enumerator that can iterate the collection of <see cref="WorksheetProtectedRange"/> objects.
        /// </summary>
        /// <returns>Returns an enumerator that can iterate the collection of <see cref="WorksheetProtectedRange"/> objects.</returns>
        public IEnumerator<WorksheetProtectedRange> GetEnumerator()
        {
            return _ranges.GetEnumerator();
        }

        /// <summary>
        /// Inserts an protected/editable range at the specified index location.
        /// </summary>
        /// <param name="index">The location in the protected/editable range list.</param>
        /// <param name="range">The <see cref="WorksheetProtectedRange"/> to be added.</param>
        /// <exception cref="System.ArgumentException">Param <paramref name="range"/> contains ranges from another worksheet.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">Param <paramref name="index"/> is out of bounds.</exception>
        /// <exception cref="System.ArgumentNullException">Param <paramref name="range"/> is null.</exception>
        /// <exception cref="System.ArgumentException">Param <paramref name="range"/> is already owned by an existing worksheet.</exception>
        public void Insert(int index, WorksheetProtectedRange range)
        {
            // Here index may equal Count, which appends. Add relies on this.
            if (index < 0 || this.Count < index)
                throw Utilities.CreateArgumentOutOfRangeException("index", index, Utilities.GetString("LE_ArgumentOutOfRangeException_CollectionIndex"));

            if (range == null)
                throw new ArgumentNullException("range");

            // A range belongs to at most one worksheet. It must be removed from its current
            // collection before it can be added here.
            if (range.Worksheet != null)
                throw new ArgumentException(Utilities.GetString("LE_ArgumentException_EditRangeAlreadyOwned"), "range");

            // Every region must come from this worksheet. A range with no regions passes.
            foreach (WorksheetRegion region in range.Ranges)
            {
                if (region.Worksheet != _worksheet)
                    throw new ArgumentException(Utilities.GetString("LE_ArgumentException_EditRangeHasRangeFromOtherWorksheet"));
            }

            // Titles are unique ignoring case under the current culture, so "Budget" and "BUDGET"
            // collide. A null title is rejected only when another range also has a null title.
            if (this.Find(range.Title) != null)
                throw new ArgumentException(Utilities.GetString("LE_ArgumentException_DuplicateWorksheetProtectedRangeTitle", range.Title));

            // All checks come before any change, so a rejected range leaves the collection and the
            // range untouched.
            _ranges.Insert(index, range);
            range.Worksheet = _worksheet;

            // A newly added range is locked only if the sheet is already protected and the range
            // has its own password. This is the same rule InitializeIsProtectedOfRanges applies.
            range.IsProtected = _worksheet.IsProtected && range.HasPassword;
        }

        /// <summary>
        /// Removes the first occurrence of a specific protected/editable range from the current worksheet's collection.
        /// </summary>
        /// <param name="range">The <see cref="WorksheetProtectedRange"/> to remove.</param>
        /// <returns>True if item is successfully removed; otherwise, false. This method also returns false if item is not found in the collection.</returns>
        public bool Remove(WorksheetProtectedRange range)
        {
            // Uses the default equality. A range that isn't found returns false instead of
            // throwing.
            int index = _ranges.IndexOf(range);
            if (index < 0)
                return false;

            this.RemoveAtHelper(index);
            return true;
        }

        /// <summary>
        /// Removes a protected/editable range at the specified location from the current worksheet's collection of protected/editable ranges.
        /// </summary>
        /// <param name="index">The index of the protected range that should be removed from the collection.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Param <paramref name="index"/> is out of bounds.</exception>
        public void RemoveAt(int index)
        {
            if (index < 0 || this.Count <= index)
                throw Utilities.CreateArgumentOutOfRangeException("index", index, Utilities.GetString("LE_ArgumentOutOfRangeException_CollectionIndex"));

            this.RemoveAtHelper(index);
        }

        /// <summary>
        /// Returns the first title match in collection order, or null if there is none.
        /// </summary>
        internal WorksheetProtectedRange Find(string caseInsensitiveTitle)
        {
            foreach (WorksheetProtectedRange range in this)
            {
                if (string.Equals(caseInsensitiveTitle, range.Title, StringComparison.CurrentCultureIgnoreCase))
                {
                    return range;
                }
            }

            return null;
        }

        /// <summary>
        /// Does no bounds check, so callers validate the index first. The detached range keeps its
        /// regions but loses its worksheet and protection, so it can be inserted elsewhere.
        /// </summary>
        internal void RemoveAtHelper(int index)
        {
            WorksheetProtectedRange range = _ranges[index];
            _ranges.RemoveAt(index);

            range.Worksheet = null;
            range.IsProtected = false;
        }

        private void VerifyCanChange()
        {
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        void ICollection<WorksheetProtectedRange>.CopyTo(WorksheetProtectedRange[] array, int arrayIndex)
        {
            _ranges.CopyTo(array, arrayIndex);
        }

        bool ICollection<WorksheetProtectedRange>.IsReadOnly
        {
            get { return false; }
        }
    }
}
