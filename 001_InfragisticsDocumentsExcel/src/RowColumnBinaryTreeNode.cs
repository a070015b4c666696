namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// A node of 32 rows or columns which can measure the extent of its items.
	/// </summary>
	internal abstract class RowColumnBinaryTreeNode<T> : LoadOnDemandTree<T>.BinaryTreeNode
		where T : RowColumnBase
	{
		protected RowColumnBinaryTreeNode( int index, IBinaryTreeNodeOwner<T> parent, LoadOnDemandTree<T> tree )
			: base( index, parent, tree )
		{
		}

		/// <summary>
		/// The extent of a visible item, or a negative value when the item has the default extent.
		/// </summary>
		internal abstract int GetItemExtent( T item, int relativeIndex );

		/// <summary>
		/// The sum of the extents of the first <paramref name="relativeIndex"/> items of the node. Missing items count as
		/// <paramref name="unallocatedItemExtent"/>, hidden items as 0 (unless <paramref name="treatAllAsVisible"/>) and items
		/// with the default extent as <paramref name="defaultItemExtent"/>.
		/// </summary>
		internal int CalculateCumulativeHeight( int relativeIndex, int defaultItemExtent, int unallocatedItemExtent, bool treatAllAsVisible )
		{
			RowColumnLoadOnDemandTree<T> tree = this.Tree as RowColumnLoadOnDemandTree<T>;
			T[] values = this.Values;
			int total = 0;

			for ( int i = 0; i < relativeIndex; i++ )
			{
				T item = values[ i ];

				if ( item == null || ( tree != null && tree.Owner.IsItemStillValid( item ) == false ) )
				{
					total += unallocatedItemExtent;
					continue;
				}

				if ( treatAllAsVisible == false && item.HiddenInternal )
					continue;

				int extent = this.GetItemExtent( item, i );
				total += extent < 0 ? defaultItemExtent : extent;
			}

			return total;
		}

		internal int GetTotalExtent( int defaultItemExtent, int unallocatedItemExtent, bool treatAllAsVisible )
		{
			return this.CalculateCumulativeHeight( LoadOnDemandTree<T>.NodeSize, defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );
		}
	}
}
