/*
 * Holds an item's index with its long offset and int extent, and compares positions by value, so
 * two positions are equal only when all three fields match.
 */
using System;

namespace Infragistics.Documents.Excel
{
	internal struct WorksheetItemPosition: IEquatable<WorksheetItemPosition>
	{
		private readonly int _index;
		private readonly long _offset;
		private readonly int _extent;

		#region Constructor
		public WorksheetItemPosition(int index, long offset, int extent)
		{
			this._index = index;
			this._extent = extent;
			this._offset = offset;
		}

		#region Equats

		public override bool Equals(object obj)
		{
			return obj is WorksheetItemPosition && this.Equals((WorksheetItemPosition)obj);
		}

		public override int GetHashCode()
		{
			// Addition binds tighter than XOR, so the hash is (index + extent hash) ^ offset hash;
			// index 2, extent 3, offset 1 gives 5 ^ 1 = 4.
			return this._index + this._extent.GetHashCode() ^ this._offset.GetHashCode();
		}

		public override string ToString()
		{
			return string.Format("Index {0}: Offset {1}, Extent {2}", this.Index, this.Offset, Extent);
		}

        public static bool operator ==(WorksheetItemPosition d1, WorksheetItemPosition d2)
		{
			return d1.Equals(d2);
		}

        public static bool operator !=(WorksheetItemPosition d1, WorksheetItemPosition d2)
		{
			return !(d1 == d2);
		}
		#endregion Equals
		#endregion Constructor

		#region Properties

		#region End

		/// <summary>
		/// Exclusive end: offset 10 with extent 4 gives 14. The extent is widened to long before
		/// adding, so the sum cannot overflow int.
		/// </summary>
		internal long End { get { return this._offset + _extent; } }
		#endregion End

		#region Extent
		/// <summary>
		/// Returns the extent of the item.
		/// </summary>
		public int Extent { get { return _extent; } }
		#endregion Extent

		#region Index
		/// <summary>
		/// Returns the index of the item.
		/// </summary>
		public int Index { get { return this._index; } }
		#endregion Index

		#region Position
		/// <summary>
		/// Returns the offset of the item.
		/// </summary>
		public long Offset { get { return this._offset; } }
		#endregion Position

		#region IEquatable<WorksheetItemPosition> Members

		public bool Equals(WorksheetItemPosition other)
		{
			// Checks the same three fields that the operators and Equals(object) rely on.
			return other._index == this._index && other._offset == this._offset && other._extent == this._extent;
		}

		#endregion
		#endregion Properties
	}
}
