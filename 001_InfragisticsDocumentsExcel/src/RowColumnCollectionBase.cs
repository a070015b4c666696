using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Abstract base class for the collections of rows or columns of a worksheet. Items are created when first requested
	/// and enumerated in index order.
	/// </summary>
	public abstract class RowColumnCollectionBase<T> : IEnumerable<T>
		where T : RowColumnBase
	{
		#region Member Variables

		private readonly Worksheet worksheet;
		private readonly LoadOnDemandTree<T> tree;
		private int changeVersion;

		#endregion //Member Variables

		#region Constructor

		internal RowColumnCollectionBase( Worksheet worksheet )
		{
			this.worksheet = worksheet;
			this.tree = this.CreateLoadOnDemandTree();
		}

		#endregion //Constructor

		#region Abstract and virtual members

		internal abstract LoadOnDemandTree<T> CreateLoadOnDemandTree();

		internal abstract T CreateValue( int index );

		internal abstract int GetItemIndex( T item );

		internal abstract void InitializeItemIndex( T item, int index, bool applyingChangesToTree );

		internal abstract bool IsItemStillValid( T item );

		/// <summary>
		/// Gets the maximum number of items the collection can hold.
		/// </summary>
		protected internal abstract int MaxCount { get; }

		internal virtual void OnCurrentFormatChanged() { }

		internal abstract void ThrowIndexOutOfRangeException( int index );

		internal abstract void VerifyFormatLimits( FormatLimitErrors limitErrors, WorkbookFormat testFormat );

		#endregion //Abstract and virtual members

		#region Properties

		/// <summary>
		/// Changes each time items are inserted or removed.
		/// </summary>
		internal int ChangeVersion
		{
			get { return this.changeVersion; }
		}

		internal LoadOnDemandTree<T> ItemsInternal
		{
			get { return this.tree; }
		}

		/// <summary>
		/// The index of the last item a loader created in sequence.
		/// </summary>
		internal int LastLoadedIndex { get; set; } = -1;

		internal Worksheet Worksheet
		{
			get { return this.worksheet; }
		}

		#endregion //Properties

		#region Methods

		#region GetEnumerator

		/// <summary>
		/// Gets the enumerator of the items created so far, in index order.
		/// </summary>
		public IEnumerator<T> GetEnumerator()
		{
			return this.tree.GetItems( 0, this.MaxCount - 1, true ).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion //GetEnumerator

		#region GetItem

		internal T GetItem( int index, bool createIfNull )
		{
			if ( createIfNull )
				return this.InternalIndexer( index );

			T item;
			this.tree.TryGetValue( index, out item );
			return item;
		}

		#endregion //GetItem

		#region GetItemsInRange

		/// <summary>
		/// The created items with an index in [firstIndex, lastIndex], ascending, or descending when <paramref name="forward"/> is false.
		/// </summary>
		internal IEnumerable<T> GetItemsInRange( int firstIndex, int lastIndex, bool forward = true )
		{
			return this.tree.GetItems( firstIndex, lastIndex, forward );
		}

		#endregion //GetItemsInRange

		#region InsertItems

		/// <summary>
		/// Moves the items at or after index down by count, renumbering them. Items moved past the last index are dropped.
		/// </summary>
		internal void InsertItems( int index, int count )
		{
			this.changeVersion++;
			this.RenumberItems( this.tree.InsertIndexes( index, count ) );
		}

		#endregion //InsertItems

		#region InternalIndexer

		internal T InternalIndexer( int index )
		{
			if ( index < 0 )
				throw new IndexOutOfRangeException();

			if ( index >= this.MaxCount )
				this.ThrowIndexOutOfRangeException( index );

			T item;
			if ( this.tree.TryGetValue( index, out item ) == false )
			{
				item = this.CreateValue( index );
				this.tree.SetItem( index, item );
			}

			return item;
		}

		#endregion //InternalIndexer

		#region ProcessCellShiftResult

		internal void ProcessCellShiftResult( CellShiftResult result )
		{
			switch ( result )
			{
				case CellShiftResult.Success:
					return;

				case CellShiftResult.ErrorLossOfData:
					throw new InvalidOperationException( Utilities.GetString( "LE_InvalidOperationException_ShiftCellsLossOfData" ) );

				default:
					throw new InvalidOperationException();
			}
		}

		#endregion //ProcessCellShiftResult

		#region RemoveItems

		/// <summary>
		/// Drops the items in [index, index + count) and moves the items after them up by count, renumbering them.
		/// </summary>
		internal void RemoveItems( int index, int count )
		{
			this.changeVersion++;
			this.RenumberItems( this.tree.RemoveIndexes( index, count ) );
		}

		#endregion //RemoveItems

		#region SetItemAtIndex

		internal void SetItemAtIndex( T item, int index )
		{
			this.tree.SetItem( index, item );
		}

		#endregion //SetItemAtIndex

		#region RenumberItems

		private void RenumberItems( List<KeyValuePair<int, T>> movedItems )
		{
			int maxCount = this.MaxCount;

			foreach ( KeyValuePair<int, T> pair in movedItems )
			{
				if ( pair.Key < maxCount )
					this.InitializeItemIndex( pair.Value, pair.Key, true );
			}
		}

		#endregion //RenumberItems

		#endregion //Methods
	}
}
