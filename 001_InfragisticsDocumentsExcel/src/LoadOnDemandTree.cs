using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Stores items by index in nodes of 32 consecutive indexes; a node is allocated only when an item in its range exists.
	/// </summary>
	/// <remarks>
	/// Inserts and removes renumber the stored items at once, so the tree index of an item is always its item index and
	/// no change adjustment is ever pending (<see cref="ChangeAdjustments"/> stays null).
	/// </remarks>
	internal abstract class LoadOnDemandTree<T> : IBinaryTreeNodeOwner<T>
		where T : class
	{
		#region Constants

		internal const int NodeSize = 32;

		#endregion //Constants

		#region Member Variables

		private readonly SortedList<int, BinaryTreeNode> nodes = new SortedList<int, BinaryTreeNode>();

		#endregion //Member Variables

		#region Properties

		/// <summary>
		/// The pending adjustments sorted by <see cref="ChangeAdjustmentPoint.AdjustedStartIndex"/>, or null when there are none.
		/// </summary>
		internal IList<ChangeAdjustmentPoint> ChangeAdjustments
		{
			get { return null; }
		}

		/// <summary>
		/// The number of indexes the tree can hold.
		/// </summary>
		internal abstract int MaxItems { get; }

		#endregion //Properties

		#region Methods

		#region Abstract and virtual

		internal abstract BinaryTreeNode CreateNode( int nodeStartIndex, IBinaryTreeNodeOwner<T> owner );

		protected virtual ChangeAdjustmentPoint CreateAdjustmentPoint( ChangeHistoryItem historyItem, int offset, int count )
		{
			return new ChangeAdjustmentPoint( this, historyItem, offset, count );
		}

		protected abstract ChangeHistoryItem CreateHistoryItemAdd( int index, int count );

		protected abstract ChangeHistoryItem CreateHistoryItemRemove( int index, int count );

		#endregion //Abstract and virtual

		#region ConvertItemIndexToTreeIndex

		internal int ConvertItemIndexToTreeIndex( int itemIndex )
		{
			// Changes are applied to the nodes at once, so the indexes agree.
			return itemIndex;
		}

		#endregion //ConvertItemIndexToTreeIndex

		#region GetItems

		/// <summary>
		/// The items with an index in [firstIndex, lastIndex], in ascending or descending order of index.
		/// </summary>
		internal IEnumerable<T> GetItems( int firstIndex, int lastIndex, bool forward )
		{
			foreach ( KeyValuePair<int, T> entry in this.GetEntries( firstIndex, lastIndex, forward ) )
				yield return entry.Value;
		}

		private IEnumerable<KeyValuePair<int, T>> GetEntries( int firstIndex, int lastIndex, bool forward )
		{
			if ( lastIndex < firstIndex )
				yield break;

			List<BinaryTreeNode> snapshot = new List<BinaryTreeNode>();
			foreach ( BinaryTreeNode node in this.nodes.Values )
			{
				if ( node.FirstItemIndex + NodeSize <= firstIndex || lastIndex < node.FirstItemIndex )
					continue;

				snapshot.Add( node );
			}

			if ( forward == false )
				snapshot.Reverse();

			foreach ( BinaryTreeNode node in snapshot )
			{
				T[] values = node.Values;
				int start = Math.Max( firstIndex - node.FirstItemIndex, 0 );
				int end = Math.Min( lastIndex - node.FirstItemIndex, NodeSize - 1 );

				for ( int i = forward ? start : end; forward ? i <= end : i >= start; i += forward ? 1 : -1 )
				{
					T item = values[ i ];
					if ( item != null )
						yield return new KeyValuePair<int, T>( node.FirstItemIndex + i, item );
				}
			}
		}

		#endregion //GetItems

		#region GetNodesEnumerator

		/// <summary>
		/// The allocated nodes in ascending order of <see cref="BinaryTreeNode.FirstItemIndex"/>.
		/// </summary>
		internal IEnumerable<BinaryTreeNode> GetNodesEnumerator()
		{
			return this.nodes.Values;
		}

		#endregion //GetNodesEnumerator

		#region InsertIndexes

		/// <summary>
		/// Moves every item at or after index down by count. Items moved past <see cref="MaxItems"/> are dropped.
		/// Returns the moved items with their new indexes.
		/// </summary>
		internal List<KeyValuePair<int, T>> InsertIndexes( int index, int count )
		{
			return this.MoveItems( index, count );
		}

		#endregion //InsertIndexes

		#region RemoveIndexes

		/// <summary>
		/// Drops the items in [index, index + count) and moves the items after them up by count.
		/// Returns the moved items with their new indexes.
		/// </summary>
		internal List<KeyValuePair<int, T>> RemoveIndexes( int index, int count )
		{
			foreach ( KeyValuePair<int, T> entry in new List<KeyValuePair<int, T>>( this.GetEntries( index, index + count - 1, true ) ) )
				this.SetItem( entry.Key, null );

			return this.MoveItems( index + count, -count );
		}

		#endregion //RemoveIndexes

		#region ResetExtentCache

		// The extents are computed on each request, so there is no cache to clear.
		internal void ResetExtentCache() { }

		internal void ResetExtentCache( bool onlyVisibilityChanged ) { }

		internal void ResetExtentCache( int itemIndex, bool onlyVisibilityChanged ) { }

		#endregion //ResetExtentCache

		#region SetItem

		internal void SetItem( int index, T item )
		{
			int nodeStart = index - ( index % NodeSize );

			BinaryTreeNode node;
			if ( this.nodes.TryGetValue( nodeStart, out node ) == false )
			{
				if ( item == null )
					return;

				node = this.CreateNode( nodeStart, this );
				this.nodes.Add( nodeStart, node );
			}

			node.Values[ index - nodeStart ] = item;

			if ( item == null && node.IsEmpty )
				this.nodes.Remove( nodeStart );
		}

		#endregion //SetItem

		#region TryGetValue

		internal bool TryGetValue( int index, out T item )
		{
			item = null;

			if ( index < 0 )
				return false;

			BinaryTreeNode node;
			if ( this.nodes.TryGetValue( index - ( index % NodeSize ), out node ) )
				item = node.Values[ index % NodeSize ];

			return item != null;
		}

		#endregion //TryGetValue

		#region Private Methods

		private List<KeyValuePair<int, T>> MoveItems( int firstIndex, int shift )
		{
			List<KeyValuePair<int, T>> moved = new List<KeyValuePair<int, T>>();

			foreach ( KeyValuePair<int, T> entry in new List<KeyValuePair<int, T>>( this.GetEntries( firstIndex, this.MaxItems - 1, true ) ) )
			{
				this.SetItem( entry.Key, null );
				moved.Add( new KeyValuePair<int, T>( entry.Key + shift, entry.Value ) );
			}

			foreach ( KeyValuePair<int, T> pair in moved )
			{
				if ( pair.Key < this.MaxItems )
					this.SetItem( pair.Key, pair.Value );
			}

			return moved;
		}

		#endregion //Private Methods

		#endregion //Methods

		#region BinaryTreeNode class

		/// <summary>
		/// Holds the items of 32 consecutive indexes starting at <see cref="FirstItemIndex"/>.
		/// </summary>
		internal abstract class BinaryTreeNode
		{
			private readonly int firstItemIndex;
			private readonly IBinaryTreeNodeOwner<T> owner;
			private readonly LoadOnDemandTree<T> tree;
			private readonly T[] values = new T[ NodeSize ];

			protected BinaryTreeNode( int firstItemIndex, IBinaryTreeNodeOwner<T> owner, LoadOnDemandTree<T> tree )
			{
				this.firstItemIndex = firstItemIndex;
				this.owner = owner;
				this.tree = tree;
			}

			internal int FirstItemIndex
			{
				get { return this.firstItemIndex; }
			}

			internal bool IsEmpty
			{
				get { return Array.TrueForAll( this.values, v => v == null ); }
			}

			internal IBinaryTreeNodeOwner<T> Owner
			{
				get { return this.owner; }
			}

			internal LoadOnDemandTree<T> Tree
			{
				get { return this.tree; }
			}

			internal T[] Values
			{
				get { return this.values; }
			}
		}

		#endregion //BinaryTreeNode class

		#region ChangeHistoryItem classes

		/// <summary>
		/// A record of a count of indexes inserted or removed at an index.
		/// </summary>
		internal abstract class ChangeHistoryItem
		{
			protected readonly int _index;
			protected readonly int _count;

			protected ChangeHistoryItem( int index, int count )
			{
				_index = index;
				_count = count;
			}

			internal int Count
			{
				get { return _count; }
			}

			internal int Index
			{
				get { return _index; }
			}

			internal abstract int GetItemExtent( int index, int defaultItemExtent, int unallocatedItemExtent, bool treatAsVisible );

			internal abstract int GetTotalExtent( int defaultItemExtent, int unallocatedItemExtent, bool treatAllAsVisible );
		}

		internal abstract class ChangeHistoryItemAdd : ChangeHistoryItem
		{
			private T[] insertedItems;

			protected ChangeHistoryItemAdd( int index, int count )
				: base( index, count )
			{
			}

			internal bool HasInsertedItems
			{
				get { return this.insertedItems != null; }
			}

			/// <summary>
			/// The items created in the inserted range, by offset from <see cref="ChangeHistoryItem.Index"/>.
			/// </summary>
			internal T[] InsertedItems
			{
				get { return this.insertedItems; }
			}
		}

		internal abstract class ChangeHistoryItemRemove : ChangeHistoryItem
		{
			protected ChangeHistoryItemRemove( int index, int count )
				: base( index, count )
			{
			}
		}

		#endregion //ChangeHistoryItem classes

		#region ChangeAdjustmentPoint class

		/// <summary>
		/// The part of a <see cref="ChangeHistoryItem"/> which still shifts the indexes after <see cref="AdjustedStartIndex"/>.
		/// </summary>
		internal class ChangeAdjustmentPoint
		{
			protected readonly LoadOnDemandTree<T> _tree;
			private readonly ChangeHistoryItem historyItem;
			private readonly int historyItemOffset;
			private readonly int originalCount;
			private int adjustedCount;

			internal ChangeAdjustmentPoint( LoadOnDemandTree<T> tree, ChangeHistoryItem historyItem, int offset, int count )
			{
				_tree = tree;
				this.historyItem = historyItem;
				this.historyItemOffset = offset;
				this.originalCount = count;
				this.adjustedCount = count;
			}

			internal int AdjustedCount
			{
				get { return this.adjustedCount; }
				set
				{
					if ( this.adjustedCount == value )
						return;

					this.adjustedCount = value;
					this.OnAdjustedCountChanged();
				}
			}

			internal int AdjustedEndIndex
			{
				get { return this.AdjustedStartIndex + this.adjustedCount - 1; }
			}

			internal int AdjustedStartIndex
			{
				get { return this.historyItem.Index + this.historyItemOffset; }
			}

			internal ChangeHistoryItem HistoryItem
			{
				get { return this.historyItem; }
			}

			internal int HistortyItemOffset
			{
				get { return this.historyItemOffset; }
			}

			internal bool IsAdd
			{
				get { return this.historyItem is ChangeHistoryItemAdd; }
			}

			internal int OriginalCount
			{
				get { return this.originalCount; }
			}

			protected virtual void OnAdjustedCountChanged() { }
		}

		#endregion //ChangeAdjustmentPoint class
	}
}
