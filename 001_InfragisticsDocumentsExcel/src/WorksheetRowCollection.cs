/*
 * Keeps a worksheet's rows in a load-on-demand tree that creates rows only when first needed, and
 * converts in both directions between row indexes and vertical pixel distances. The conversion
 * accounts for row heights, hidden rows and the change adjustments left in the tree by pending
 * inserts and removes. Insert and Remove check their arguments and then call InsertInternal or
 * RemoveInternal. Those build a CollectionChangeContext and pass an InsertRemoveOperationWrapper
 * to Worksheet.ShiftCells; the wrapper does the actual item insert or remove, and the change-info
 * notifications are raised around it. Undoing an add runs RemoveInternal, and undoing a remove
 * runs InsertInternal, each with the saved context so that displaced rows are put back. After
 * every structural change the tree's position version is bumped and its extent cache reset, so
 * cached heights are recomputed.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
    /// <summary>
    /// Represents a collection of rows.
    /// </summary>
    public class WorksheetRowCollection : RowColumnCollectionBase<WorksheetRow>
    {
        #region Private Members

        #region Constants

        /// <summary>
        /// AddID and RemoveID index the two entries of _ChangeInfos, and NextID, one past the last
        /// entry, is the array length used in CreateChangeInfos.
        /// </summary>
        private const int AddID = 0;
        private const int RemoveID = 1;
        private const int NextID = 2;

        #endregion //Constants

        #region _ChangeInfos

        /// <summary>
        /// Built once and shared by every row collection; InsertInternal takes the AddID entry and
        /// RemoveInternal takes the RemoveID entry.
        /// </summary>
        private static readonly ChangeInfo[] _ChangeInfos = CreateChangeInfos();

        #endregion //_ChangeInfos

        #endregion //Private Members
        #region Infrastructure

        /// <summary>
        /// Assigned only in CreateLoadOnDemandTree, and typed as the row-specific tree so that
        /// distance queries, version bumps and extent-cache resets can reach members the base tree
        /// type lacks; every member below that dereferences it relies on that method having run.
        /// </summary>
        private RowsLoadOnDemandTree tree;

        internal WorksheetRowCollection( Worksheet parentWorksheet )
            : base( parentWorksheet )
        {
        }

        /// <summary>
        /// Stores the new tree in the typed field as well as returning it to the base class, so
        /// both refer to the same instance.
        /// </summary>
        internal override LoadOnDemandTree<WorksheetRow> CreateLoadOnDemandTree()
        {
            this.tree = new RowsLoadOnDemandTree(this);
            return this.tree;
        }

        /// <summary>
        /// Called when a row is first needed; the new row carries its own index, which GetItemIndex
        /// later reads back instead of searching the tree.
        /// </summary>
        internal override WorksheetRow CreateValue( int index )
        {
            return new WorksheetRow( this.Worksheet, index );
        }

        internal override int GetItemIndex( WorksheetRow row )
        {
            return row.Index;
        }

        /// <summary>
        /// Forwards applyingChangesToTree unchanged, so the row can tell an index shift caused by
        /// replaying tree changes from a first assignment.
        /// </summary>
        internal override void InitializeItemIndex( WorksheetRow row, int index, bool applyingChangesToTree )
        {
            row.InitializeIndex( index, applyingChangesToTree );
        }


        /// <summary>
        /// A row counts as valid until its WasRemoved flag is set; no other state is checked.
        /// </summary>
        internal override bool IsItemStillValid( WorksheetRow row )
        {
            return !row.WasRemoved;
        }

        /// <summary>
        /// Gets the maximum count allowed for the worksheet.
        /// </summary>
        /// <value>
        /// The number of rows that can exist.
        /// </value>
        /// <remarks>
        /// <para class="body">
        /// The maximum number of rows for a worksheet is determined by the current <see cref="Workbook.CurrentFormat">format</see> of the worksheet's parent workbook.
        /// The <see cref="Workbook.GetMaxRowCount">Workbook.GetMaxRowCount</see> method gets the max row count for a particular format level.
        /// </para>
        /// </remarks>
        protected internal override int MaxCount
        {
            get
            {
                // Read fresh on every access, so changing the workbook format changes the limit
                // that Insert, Remove and the range queries use.
                return Workbook.GetMaxRowCount( this.Worksheet.CurrentFormat );
            }
        }

        internal override void OnCurrentFormatChanged()
        {
            // The base class handles its own state first; then each row the enumerator yields gets
            // the same notification.
            base.OnCurrentFormatChanged();

            foreach ( WorksheetRow row in this )
            {
                row.OnCurrentFormatChanged();
            }
        }

        internal override void ThrowIndexOutOfRangeException( int index )
        {
            // Whatever index is passed, the exception is an InvalidOperationException whose
            // message carries the workbook's MaxRowCount rather than the offending index.
            throw new InvalidOperationException( Utilities.GetString( "LE_InvalidOperationException_MaxRows", this.Worksheet.Workbook.MaxRowCount ) );
        }

        internal override void VerifyFormatLimits( FormatLimitErrors limitErrors, WorkbookFormat testFormat )
        {
            // The collection adds no checks of its own; each enumerated row records its own
            // format-limit problems into limitErrors against testFormat.
            foreach ( WorksheetRow row in this )
            {
                row.VerifyFormatLimits( limitErrors, testFormat );
            }
        }

        #endregion //Infrastructure		

        #region ChangeInfos Settup

		/// <summary>
		/// Fixes the context type to CollectionChangeContext and forwards the remaining arguments,
		/// passing null for the constructor's final two parameters; both entries built below keep
		/// the defaults, so they are undoable and transactional.
		/// </summary>
		private static ChangeInfo CreateChangeInfo<TValue>( string name,
			ExcelChangeAction changeType,
			Func<CollectionChangeContext, TValue> getter,
			Action<CollectionChangeContext, TValue> setter,
			Action<CollectionChangeContext, TValue> setterCore,			
			WorksheetPermissions permissionsRequired, 
			bool isUndoable = true,
			bool isTransactional = true)
		{
			return new ChangeInfo<CollectionChangeContext, TValue>( name,
				changeType,
				getter,
				setter,
				setterCore,
				isUndoable,
				permissionsRequired,
				isTransactional,
				              null,
				                null );
		}

        /// <summary>
        /// Both entries read the context's _index as their value. Their undo setters ignore that
        /// value and work from the context alone, and neither supplies a setterCore. Add demands
        /// InsertRows permission and Remove demands DeleteRows.
        /// </summary>
        private static ChangeInfo[] CreateChangeInfos()
        {
            ChangeInfo[] infos = new ChangeInfo[ NextID ];

			Utilities.PopulateArray( infos, AddID, CreateChangeInfo<int>( "Add",
										ExcelChangeAction.WorksheetRows_Add,
										delegate ( CollectionChangeContext context ) { return context._index; },
										delegate ( CollectionChangeContext context, int oldIndex )
										{
											// Undoing an insert removes the same index and count
											// again and restores the rows that the insert had
											// pushed past the last row.
											UndoAdd( context, oldIndex );
										},
										null,
										WorksheetPermissions.InsertRows
										) );
			
			Utilities.PopulateArray( infos, RemoveID, CreateChangeInfo<int>( "Remove",
				ExcelChangeAction.WorksheetRows_Remove,
				delegate( CollectionChangeContext context ) { return context._index; },
				delegate(CollectionChangeContext context, int oldIndex)
				{
					// Undoing a remove inserts the same index and count again and puts the removed
					// rows back in the space it opens.
					UndoRemove( context, oldIndex );
				},
				null,
				WorksheetPermissions.DeleteRows
				) );
			return infos;
        }

        #endregion //ChangeInfos Setup

        #region RowBinaryTreeNode class

        /// <summary>
        /// A tree node whose item extent is the row's height, which is what lets node totals and
        /// cumulative heights be measured in pixels.
        /// </summary>
        private class RowBinaryTreeNode : RowColumnBinaryTreeNode<WorksheetRow>
        {
			#region Constructor

			public RowBinaryTreeNode( int index, IBinaryTreeNodeOwner<WorksheetRow> parent, LoadOnDemandTree<WorksheetRow> tree )
				: base( index, parent, tree )
			{
			}

			#endregion //Constructor

			#region Overrides

			internal override int GetItemExtent( WorksheetRow item, int relativeIndex )
			{
				// Always asks for the height as though the row were visible; GetRelativeItemIndex
				// skips hidden rows itself before calling here when visibility counts.
				return item.GetResolvedHeight( true );
			}

			#endregion //Overrides
		}

		#endregion //RowBinaryTreeNode class

		#region RowLoadOnDemandTree

        internal void GetDistanceToTopOfRows(int topRowIndex, int bottomRowIndex, out long distanceToTopRow, out long distanceToBottomRow, bool treatAllAsVisible = false)
        {
            // Forwards to the tree, which turns the worksheet's default row settings into the
            // extents used for rows that were never created.
            this.tree.GetDistanceToTopOfRows(topRowIndex, bottomRowIndex, out distanceToTopRow, out distanceToBottomRow, treatAllAsVisible);
        }

        /// <summary>
        /// Overrides the base tree's node and change-history factories with row-aware types, and
        /// adds the walks that map row indexes to pixel distances and back.
        /// </summary>
        private class RowsLoadOnDemandTree : RowColumnLoadOnDemandTree<WorksheetRow>
        {
            /// <summary>
            /// Incremented by OnRowHeightsChanged; each adjustment point compares its own copy with
            /// this value and throws away its cached heights when they differ.
            /// </summary>
            private int _positionVersion;

            public RowsLoadOnDemandTree( WorksheetRowCollection owner )
                : base( owner )
            {
            }

            public int PositionVersion
            {
                get { return _positionVersion; }
            }

            /// <summary>
            /// Each factory override here returns the row-specific type, so node extents,
            /// adjustment heights and history heights all resolve from row heights.
            /// </summary>
            internal override LoadOnDemandTree<WorksheetRow>.BinaryTreeNode CreateNode( int nodeStartIndex, IBinaryTreeNodeOwner<WorksheetRow> owner )
            {
                return new RowBinaryTreeNode( nodeStartIndex, owner, this );
            }

            protected override LoadOnDemandTree<WorksheetRow>.ChangeAdjustmentPoint CreateAdjustmentPoint( LoadOnDemandTree<WorksheetRow>.ChangeHistoryItem historyItem, int offset, int count )
            {
                return new RowChangeAdjustmentPoint( this, historyItem, offset, count );
            }

            protected override LoadOnDemandTree<WorksheetRow>.ChangeHistoryItem CreateHistoryItemAdd( int index, int count )
            {
                return new RowChangeHistoryItemAdd( index, count );   

            }

            protected override LoadOnDemandTree<WorksheetRow>.ChangeHistoryItem CreateHistoryItemRemove( int index, int count )
            {
                return new RowChangeHistoryItemRemove( index, count );
            }
			
            #region AdjustIndexForItemInUnallocatedNode

            /// <summary>
            /// Moves itemIndex forward through a run of rows that all share unallocatedItemExtent.
            /// For example, with extent 20, distance 130 and index 100, six whole rows fit, so the
            /// index becomes 106 and 10 pixels remain inside that row.
            /// </summary>
            private void AdjustIndexForItemInUnallocatedNode( ref int itemIndex, ref long distanceToItem, int unallocatedItemExtent )
            {
                // If the unallocated item extent is 0, then none of the items in the unallocated node will be
                // visible, so no need to try and adjust the index.
                if ( unallocatedItemExtent == 0 )
                    return;

                int extraItems = (int)(distanceToItem / unallocatedItemExtent);
                // Clamps the step so the index never passes MaxItems - 1; in that case the
                // leftover distance can exceed one row's height.
                extraItems = Math.Min( extraItems, this.MaxItems - itemIndex - 1 );
                itemIndex = itemIndex + extraItems;
                distanceToItem = distanceToItem - ( (long)extraItems * unallocatedItemExtent );
            }

            #endregion //AdjustIndexForItemInUnallocatedNode



            #region CalculateExtentAdjustment



            /// <summary>
            /// Adds up how far pending adjustments shift the position of itemIndex: added rows
            /// before it add their height and removed rows subtract theirs. The early break means
            /// adjustments are read in ascending AdjustedStartIndex order and anything starting
            /// after itemIndex is ignored.
            /// </summary>
            internal long CalculateExtentAdjustment(int itemIndex, int defaultItemExtent, int unallocatedItemExtent, bool treatAllAsVisible)
            {
                long totalAdjustment = 0;
                var allAdjustments = this.ChangeAdjustments;

                int adjustmentCount = allAdjustments != null ? allAdjustments.Count : 0;

                for (int i = 0; i < adjustmentCount; i++)
                {
                    // Points are built through CreateAdjustmentPoint, which only makes this type,
                    // so the cast yields a usable point.
                    RowChangeAdjustmentPoint adjPoint = allAdjustments[i] as RowChangeAdjustmentPoint;

                    if (adjPoint.AdjustedStartIndex > itemIndex )
                    {
                        break;
                    }

                    int adjustmentHeight = 0;
                    // A remove, or an add that ends before itemIndex, counts in full. An add that
                    // contains itemIndex counts only its rows before it: an add starting at 10
                    // with itemIndex 13 counts its first 3 rows.
                    if (!adjPoint.IsAdd || 
                        adjPoint.AdjustedEndIndex < itemIndex)
                    {
                        adjustmentHeight = adjPoint.GetTotalAdjustmentHeight(defaultItemExtent, unallocatedItemExtent, treatAllAsVisible);
                    }
                    else
                    {
                        // Only calculate the height of the portion of the added rows.
                        int itemCount = itemIndex - adjPoint.AdjustedStartIndex;
                        for (int j = 0; j < itemCount; j++)
                        {
                            adjustmentHeight += adjPoint.GetRowHeight(j, defaultItemExtent, unallocatedItemExtent, treatAllAsVisible);
                        }
                    }

                    // Adds push later rows down and removes pull them up, which sets the sign of
                    // each contribution.
                    if (adjPoint.IsAdd)
                    {
                        totalAdjustment = totalAdjustment + adjustmentHeight;
                    }
                    else
                    {
                        totalAdjustment = totalAdjustment - adjustmentHeight;
                    }
                }

                return totalAdjustment;
            }

            #endregion //CalculateExtentAdjustment

            #region GetDistanceToTopOfRows
            internal void GetDistanceToTopOfRows(int topRowIndex, int bottomRowIndex, out long distanceToTopRow, out long distanceToBottomRow, bool treatAllAsVisible)
            {
                // Rows that were never created are measured at the default height, or at 0 when
                // default rows are hidden and hidden rows are not being treated as visible;
                // created rows with no explicit height still use the default height.
                var defaultRowHeight = this.worksheet.DefaultRowHeight;
                int unsizedRowHeight = defaultRowHeight;
                if (!treatAllAsVisible && this.worksheet.DefaultRowHidden)
                {
                    unsizedRowHeight = 0;
                }
                this.GetDistanceToBeginningOfItems(topRowIndex, bottomRowIndex, out distanceToTopRow, out distanceToBottomRow, defaultRowHeight, unsizedRowHeight, treatAllAsVisible);
            }
            #endregion //GetDistanceToTopOfRows

            #region GetDistanceToBeginningOfItems

            /// <summary>
            /// Measures both items in the bare tree first, then adds each item's adjustment from
            /// pending changes separately, because the two indexes can sit on different sides of an
            /// adjustment.
            /// </summary>
            protected void GetDistanceToBeginningOfItems( int firstItemIndex, int lastItemIndex, out long distanceToFirstItem, out long distanceToLastItem, int defaultItemExtent, int unallocatedItemExtent, bool treatAllAsVisible )
            {
                distanceToFirstItem = 0;
                distanceToLastItem = 0;

                // Row 0 starts at distance 0 by definition, so both outputs stay 0 without walking
                // the tree.
                if ( firstItemIndex == 0 && lastItemIndex == 0 )
                    return;

                // Tree indexes that convert below 0 are clamped to 0; when both items are the
                // same, the conversion is done only once.
                int rootFirstItemIndex = Math.Max( ConvertItemIndexToTreeIndex( firstItemIndex ), 0 );
                int rootLastItemIndex = ( lastItemIndex == firstItemIndex ) ? rootFirstItemIndex: Math.Max( ConvertItemIndexToTreeIndex( lastItemIndex ), 0 );

                GetDistanceToBeginningOfItemsInTree( rootFirstItemIndex, rootLastItemIndex, ref distanceToFirstItem, ref distanceToLastItem, defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );

                distanceToFirstItem = distanceToFirstItem + CalculateExtentAdjustment( firstItemIndex, defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );

                // With a single item, the last item's distance equals the already adjusted first
                // distance, so the second adjustment pass is skipped.
                if ( firstItemIndex == lastItemIndex )
                {
                    distanceToLastItem = distanceToFirstItem;
                    return;
                }

                distanceToLastItem = distanceToLastItem + CalculateExtentAdjustment( lastItemIndex, defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );
            }

            /// <summary>
            /// Walks the allocated nodes in order and adds three kinds of height to both running
            /// distances: whole missing nodes in the gaps between allocated ones, whole allocated
            /// nodes before the target, and the part of the target's node that lies above it. Once
            /// the first item is placed, the walk keeps going toward the last item's node in the
            /// same pass.
            /// </summary>
            private void GetDistanceToBeginningOfItemsInTree( int firstItemIndex, int lastItemIndex, ref long distanceToFirstItem, ref long distanceToLastItem, int defaultItemExtent, int unallocatedItemExtent, bool treatAllAsVisible )
            {
                // The height of a whole node that was never allocated, used to measure gaps
                // between allocated nodes in one step.
                long maxHeightOfNodeInUnallocatedTree = unallocatedItemExtent * NodeSize;

                // Rounds each index down to the start of its node; if NodeSize were 16, index 37
                // would give 37 - 5 = 32.
                int nodeIndexForFirstItem = firstItemIndex - ( firstItemIndex % NodeSize );
                int nodeIndexForLastItem = lastItemIndex - ( lastItemIndex % NodeSize );

                long heightOfRowInUnallocatedTree = unallocatedItemExtent;

                int itemIndexOfCurrentNode = nodeIndexForFirstItem;
                bool foundFirstItem = false;
                // The index just past the previous allocated node, or 0 before any node is seen;
                // gaps are measured from it.
                int firstItemIndexInPreviousNode = 0;

                foreach ( RowBinaryTreeNode rowNode in this.GetNodesEnumerator() )
                {
                    if ( !foundFirstItem )
                    {
                        // Counts whole missing nodes between the previous node's end and whichever
                        // comes first, the target node or this node. For example, with a node size
                        // of 16, a previous end of 32 and a target node at 64, (64 - 32) / 16 = 2
                        // missing nodes are added.
                        int numberOfUnallocatedItemPacketsFirstNode = ( Math.Min( nodeIndexForFirstItem, rowNode.FirstItemIndex ) - firstItemIndexInPreviousNode ) / NodeSize;
                        distanceToFirstItem = distanceToFirstItem + ( numberOfUnallocatedItemPacketsFirstNode * maxHeightOfNodeInUnallocatedTree );
                    }

                    // The same gap count for the last item is added on every node, even after the
                    // first item has been found.
                    int numberOfUnallocatedItemPacketsLastItem = ( Math.Min( nodeIndexForLastItem, rowNode.FirstItemIndex ) - firstItemIndexInPreviousNode ) / NodeSize;
                    distanceToLastItem = distanceToLastItem + ( numberOfUnallocatedItemPacketsLastItem * maxHeightOfNodeInUnallocatedTree );

                    // The target node lies in a gap before this allocated node, so rows inside it
                    // are counted one by one at the unallocated height.
                    if ( itemIndexOfCurrentNode < rowNode.FirstItemIndex )
                    {
                        // We're located in a section of the worksheet that hasn't been initialized yet
                        if ( !foundFirstItem )
                        {
                            distanceToFirstItem = distanceToFirstItem + ( heightOfRowInUnallocatedTree * ( firstItemIndex - itemIndexOfCurrentNode ) );
                            foundFirstItem = true;
                            // After the first item is placed, the search target switches to the
                            // last item's node.
                            itemIndexOfCurrentNode = nodeIndexForLastItem;
                        }

                        // The last item's node also lies in this gap, so its leftover rows are
                        // added and the walk ends.
                        if ( itemIndexOfCurrentNode < rowNode.FirstItemIndex )
                        {
                            distanceToLastItem = distanceToLastItem + ( heightOfRowInUnallocatedTree * ( lastItemIndex - itemIndexOfCurrentNode ) );
                            return;
                        }
                    }

                    // This allocated node holds the current target, so only the height of its rows
                    // before the target is added.
                    if ( rowNode.FirstItemIndex == itemIndexOfCurrentNode )
                    {
                        // We are in a node that has been initialized
                        if ( !foundFirstItem )
                        {
                            distanceToFirstItem = distanceToFirstItem + GetDistanceToItemInNode( firstItemIndex, rowNode, defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );
                            foundFirstItem = true;
                            // Moves the target to the last item's node so the checks below can
                            // finish in this same node when both items share it.
                            itemIndexOfCurrentNode = lastItemIndex - ( lastItemIndex % NodeSize );
                        }

                        if ( rowNode.FirstItemIndex == itemIndexOfCurrentNode )
                        {
                            // Stop calculating
                            distanceToLastItem = distanceToLastItem + GetDistanceToItemInNode( lastItemIndex, rowNode, defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );
                            return;
                        }
                        // A node between the two items lies entirely above the last item, so its
                        // full extent is added to the last distance only.
                        if ( rowNode.FirstItemIndex < itemIndexOfCurrentNode )
                        {
                            distanceToLastItem = distanceToLastItem + rowNode.GetTotalExtent( defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );
                        }
                    }
                    else if ( rowNode.FirstItemIndex < itemIndexOfCurrentNode )
                    {
                        int nodeExtent = rowNode.GetTotalExtent( defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );
                        distanceToFirstItem = distanceToFirstItem + ( foundFirstItem ? 0 : nodeExtent );
                        distanceToLastItem = distanceToLastItem + nodeExtent;
                    }

                    // Records where this node ends so the next iteration can measure the gap after
                    // it.
                    firstItemIndexInPreviousNode = rowNode.FirstItemIndex + NodeSize;
                }

                // Past the last allocated node, every remaining row up to the target is
                // unallocated; with a previous end of 64, target 70 and height 20, that adds 6 ×
                // 20 = 120.
                if ( !foundFirstItem )
                {
                    distanceToFirstItem = distanceToFirstItem + ( ( firstItemIndex - firstItemIndexInPreviousNode ) * heightOfRowInUnallocatedTree );
                }

                // The same tail calculation for the last item; it is only reached when the walk
                // did not return earlier.
                distanceToLastItem = distanceToLastItem + ( ( lastItemIndex - firstItemIndexInPreviousNode ) * heightOfRowInUnallocatedTree );
            }

            /// <summary>
            /// Returns the height inside a node above the given item: 0 at the node's first slot,
            /// the node total at relative index NodeSize, and otherwise the node's cumulative
            /// height of the rows before it.
            /// </summary>
            private static int GetDistanceToItemInNode( int itemIndex, RowBinaryTreeNode currentNode, int defaultItemExtent, int unallocatedItemExtent, bool treatAllAsVisible )
            {
                var relativeItemIndex = itemIndex - currentNode.FirstItemIndex;

                if ( relativeItemIndex == 0 )
                    return 0;

                if ( relativeItemIndex == NodeSize )
                    return currentNode.GetTotalExtent( defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );

                return currentNode.CalculateCumulativeHeight( relativeItemIndex, defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );
            }
            #endregion //GetDistanceToBeginningOfItems

            #region GetItemsInRange

            /// <summary>
            /// The reverse of GetDistanceToBeginningOfItems: turns two pixel distances into row
            /// indexes and leaves, in the ref arguments, each distance's offset inside its row.
            /// Pending adjustments are applied first, in distance order. A distance inside an added
            /// block is resolved within that block. Otherwise, adds before it shrink the distance
            /// and raise the row offset, removes do the opposite, and the tree walk then runs on
            /// the adjusted distances.
            /// </summary>
            protected void GetItemsInRange( ref long distanceToFirstItem, ref long distanceToLastItem, out int firstItemIndex, out int lastItemIndex, int maxItemIndex, int defaultItemExtent, int unallocatedItemExtent, bool treatAllAsVisible )
            {
                firstItemIndex = 0;
                lastItemIndex = 0;
                // These start as the requested distances and become distances in bare-tree terms
                // as adjustments are subtracted or added back.
                long startTotalAdjustment = distanceToFirstItem;
                long endTotalAdjustment = distanceToLastItem;
                RowChangeAdjustmentPoint activeStartAdjPoint = null;
                RowChangeAdjustmentPoint activeEndAdjPoint = null;
                int startRelativeHeight = 0;
                int endRelativeHeight = 0;
                int startRelativeRow = 0;
                int endRelativeRow = 0;

                var allAdjustments = this.ChangeAdjustments;

                var adjCount = allAdjustments != null ? allAdjustments.Count : 0;
                RowChangeAdjustmentPoint adjPoint;
                for ( int i = 0; i < adjCount; i++ )
                {
                    adjPoint = allAdjustments[i] as RowChangeAdjustmentPoint;

                    var adjIndex = adjPoint.GetFirstRowPosition( defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );
                    // Once an adjustment starts below both distances, it and everything after it
                    // cannot affect either result.
                    if ( adjIndex > distanceToFirstItem && adjIndex > distanceToLastItem )
                    {
                        break;
                    }

                    int totalAdjustmentHeight = adjPoint.GetTotalAdjustmentHeight( defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );

                    // For an adjustment at or above the first distance, either that distance falls
                    // inside an added block, or the adjustment only shifts the bare-tree distance
                    // and the row offset.
                    if ( activeStartAdjPoint == null && adjIndex <= distanceToFirstItem )
                    {
                        // We've come to this adjusment either horizontally or vertically before finding the row index.

                        // If this is an add, check to see if the vertical offset falls in the existing range of the history adjustment
                        // Remove adjustment points don't really matter since we haven't found them in the real tree yet
                        if ( adjPoint.IsAdd )
                        {
                            // For example, an add starting at position 200 with height 60 contains
                            // distance 230, which resolves to 30 pixels into the block; distance
                            // 300 lies beyond it, so it becomes 240 in tree terms and the row
                            // offset grows by the add's row count.
                            if ( ( totalAdjustmentHeight + adjIndex ) > distanceToFirstItem )
                            {
                                activeStartAdjPoint = adjPoint;
                                startRelativeHeight = (int)(distanceToFirstItem - adjIndex);
                            }
                            else
                            {
                                startTotalAdjustment = Math.Max( startTotalAdjustment - totalAdjustmentHeight, 0 );
                                startRelativeRow += adjPoint.AdjustedCount;
                            }
                        }
                        else
                        {
                            // A removed range still takes up tree space at the unallocated height,
                            // so that height is added back and the row offset goes down by its
                            // count.
                            startTotalAdjustment = startTotalAdjustment + totalAdjustmentHeight;
                            startRelativeRow -= adjPoint.AdjustedCount;
                        }
                    }

                    // The same handling for the last distance, which is tracked independently
                    // because the two can fall on different sides of an adjustment.
                    if ( activeEndAdjPoint == null && adjIndex <= distanceToLastItem )
                    {
                        // We've come to this adjusment either horizontally or vertically before finding the row index.

                        // If this is an add, check to see if the vertical offset falls in the existing range of the history adjustment
                        // Remove adjustment points don't really matter since we haven't found them in the real tree yet
                        if ( adjPoint.IsAdd )
                        {
                            if ( ( totalAdjustmentHeight + adjIndex ) > distanceToLastItem )
                            {
                                activeEndAdjPoint = adjPoint;
                                endRelativeHeight = (int)(distanceToLastItem - adjIndex);
                            }
                            else
                            {
                                endTotalAdjustment = Math.Max( endTotalAdjustment - totalAdjustmentHeight, 0 );
                                endRelativeRow += adjPoint.AdjustedCount;
                            }
                        }
                        else
                        {
                            endTotalAdjustment = endTotalAdjustment + totalAdjustmentHeight;
                            endRelativeRow -= adjPoint.AdjustedCount;
                        }
                    }
                }

                bool calculateTheUnadjustedTreeAsUsual = true;

                // When both distances resolve inside added blocks, the bare tree is not needed at
                // all.
                if ( activeStartAdjPoint != null )
                {
                    // The row index we're looking for is in an 'added' region to this worksheet
                    if ( activeEndAdjPoint != null )
                    {
                        calculateTheUnadjustedTreeAsUsual = false;
                    }
                    else
                    {
                        // The start result is replaced from its add point below, so its tree
                        // search just mirrors the end distance.
                        startTotalAdjustment = endTotalAdjustment;
                    }
                }
                else if ( activeEndAdjPoint != null )
                {
                    // The row index we're looking for is in an 'added' region to this worksheet
                    endTotalAdjustment = startTotalAdjustment;
                }

                if ( calculateTheUnadjustedTreeAsUsual )
                {
                    // The tree walk advances both indexes from 0 and leaves the leftover offsets
                    // inside the rows it lands on.
                    this.GetItemsInRangeInTree( ref startTotalAdjustment, ref endTotalAdjustment, ref firstItemIndex, ref lastItemIndex, maxItemIndex, defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );
                    distanceToFirstItem = startTotalAdjustment;
                    distanceToLastItem = endTotalAdjustment;
                }

                if ( activeStartAdjPoint != null )
                {
                    // Resolves the row inside the added block and returns the offset into that row
                    // as the leftover distance.
                    firstItemIndex = activeStartAdjPoint.AdjustedStartIndex + activeStartAdjPoint.GetIndexAtRelativePosition( ref startRelativeHeight, defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );
                    distanceToFirstItem = startRelativeHeight;
                }
                else
                {
                    // Re-applies the net row count of the adds and removes passed over, turning a
                    // tree index back into a worksheet index.
                    firstItemIndex = firstItemIndex + startRelativeRow;
                }

                if ( activeEndAdjPoint != null )
                {
                    lastItemIndex = activeEndAdjPoint.AdjustedStartIndex + activeEndAdjPoint.GetIndexAtRelativePosition( ref endRelativeHeight, defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );
                    distanceToLastItem = endRelativeHeight;
                }
                else
                {
                    lastItemIndex = lastItemIndex + endRelativeRow;
                }
            }

            /// <summary>
            /// Walks the allocated nodes and, for each one, tests first the gap of missing nodes
            /// before it and then the node itself, consuming distance and advancing indexes until
            /// the last distance is placed. If the nodes run out, the remaining distance is spread
            /// over unallocated rows.
            /// </summary>
            private void GetItemsInRangeInTree( ref long distanceToFirstItem, ref long distanceToLastItem, ref int firstItemIndex, ref int lastItemIndex, int maxItemIndex, int defaultItemExtent, int unallocatedItemExtent, bool treatAllAsVisible )
            {
                long maxHeightOfNodeInUnallocatedTree = unallocatedItemExtent * NodeSize;
                bool foundFirstNode = false;
                int nodeEndIndexExclusive = 0;

                foreach ( RowBinaryTreeNode currentNode in this.GetNodesEnumerator() )
                {
                    // First look to see if what we're looking for is in the unallocated area between the last node and this one
                    int unallocatedCellCount = (currentNode.FirstItemIndex - nodeEndIndexExclusive) / NodeSize;
                    long unallocatedSpaceExtent = unallocatedCellCount * maxHeightOfNodeInUnallocatedTree;

                    // A null node tells the search that the span is uniform unallocated rows, so
                    // it divides the distance instead of scanning slots.
                    if ( this.TryFindEndOfBothItems( null,
                        unallocatedSpaceExtent,
                        unallocatedCellCount,
                        ref distanceToFirstItem,
                        ref distanceToLastItem,
                        ref firstItemIndex,
                        ref lastItemIndex,
                        ref foundFirstNode,
                        defaultItemExtent,
                        unallocatedItemExtent,
                        treatAllAsVisible ) )
                    {
                        return;
                    }

                    // Then look to see if what we're looking for is in the current node
                    int nodeExtent = currentNode.GetTotalExtent( defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );
                    // An allocated node counts as one node's worth of rows, and its slots are
                    // scanned individually when the distance lands inside it.
                    if ( this.TryFindEndOfBothItems( currentNode,
                        nodeExtent,
                        1,
                        ref distanceToFirstItem,
                        ref distanceToLastItem,
                        ref firstItemIndex,
                        ref lastItemIndex,
                        ref foundFirstNode,
                        defaultItemExtent,
                        unallocatedItemExtent,
                        treatAllAsVisible ) )
                    {
                        return;
                    }

                    nodeEndIndexExclusive = currentNode.FirstItemIndex + NodeSize;
                }

                // With a zero unallocated height the remaining rows take up no space, so any
                // distance not yet placed maps to maxItemIndex.
                if ( unallocatedItemExtent == 0 )
                {
                    // If the unallocated row height is 0, then all of our remaining rows were not found to be visible
                    if( foundFirstNode == false )
                        firstItemIndex = maxItemIndex;
                    
                    lastItemIndex = maxItemIndex;
                }
                else
                {
                    // Otherwise the leftover distance is divided across the uniform rows after the
                    // last allocated node, limited at the last index.
                    if ( foundFirstNode == false )
                        this.AdjustIndexForItemInUnallocatedNode( ref firstItemIndex, ref distanceToFirstItem, unallocatedItemExtent );

                    this.AdjustIndexForItemInUnallocatedNode( ref lastItemIndex, ref distanceToLastItem, unallocatedItemExtent );
                }
            }

            #endregion //GetItemsInRange
			
			#region GetIndexesOfRows
			public void GetIndexesOfRows(ref long distanceToTopRow, ref long distanceToBottomRow, out int topRowIndex, out int bottomRowIndex, bool treatAllAsVisible)
			{
                // Chooses the same default and unallocated heights as GetDistanceToTopOfRows, and
                // caps indexes at the format's last row.
                var defaultRowHeight = this.worksheet.DefaultRowHeight;
                int unsizedRowHeight = defaultRowHeight;
                if (!treatAllAsVisible && this.worksheet.DefaultRowHidden)
                {
                    unsizedRowHeight = 0;
                }
                GetItemsInRange(ref distanceToTopRow, ref distanceToBottomRow, out topRowIndex, out bottomRowIndex, Workbook.GetMaxRowCount(this.worksheet.CurrentFormat) - 1, defaultRowHeight, unsizedRowHeight, treatAllAsVisible);
			}
			#endregion //GetIndexesOfRows

            #region GetRelativeItemIndex

            /// <summary>
            /// Scans a node's slots, subtracting each row's height until the distance falls inside
            /// one, and returns that slot with the distance left as the offset inside it. Empty or
            /// removed slots use the unallocated height, hidden rows are skipped unless all rows
            /// are treated as visible, and a negative height means the default. For example,
            /// heights 20, 15, hidden and 30 with distance 40 give 20, then 5, then slot 3.
            /// </summary>
            private static int GetRelativeItemIndex( RowBinaryTreeNode node, ref long distanceToItem, int defaultItemExtent, int unallocatedItemExtent, bool treatAllAsVisible )
            {
                var nodeValues = node.Values;
                for ( int i = 0; i < NodeSize; i++ )
                {
                    var item = nodeValues[ i ];
                    int height;

                    if ( item == null || item.WasRemoved == true )
                    {
                        height = unallocatedItemExtent;
                    }
                    else
                    {
                        if ( ( !treatAllAsVisible ) && item.Hidden )
                            continue;

                        height = node.GetItemExtent( item, i );
                    }

                    if ( height < 0 )
                        height = defaultItemExtent; // a default-height row can hold the distance too

                    if ( distanceToItem < height )
                        return i;

                    distanceToItem -= height;
                }

                // Reached only when the distance exceeds the heights of all the node's slots.
                return 31;
            }

            #endregion //GetRelativeItemIndex

            #region OnRowHeightsChanged

            /// <summary>
            /// Makes every adjustment point's cached positions and heights stale; they are
            /// recomputed on the next VerifyVersion.
            /// </summary>
            public void OnRowHeightsChanged()
            {
                this._positionVersion++;
            }

            #endregion //OnRowHeightsChanged

            #region TryFindEndOfBothItems

            /// <summary>
            /// Both distances are tested against the same span. The first distance is searched only
            /// until it is placed, after which its index and offset stay fixed, and the method
            /// returns true only when the last one is placed.
            /// </summary>
            private bool TryFindEndOfBothItems( RowBinaryTreeNode currentNode, long nodeExtent, int nodeCount, ref long distanceToFirstItem, ref long distanceToLastItem, ref int firstItemIndex, ref int lastItemIndex, ref bool foundFirstItem, int defaultItemExtent, int unallocatedItemExtent, bool treatAllAsVisible )
            {
                if ( foundFirstItem == false && this.TryFindEndOfItem( currentNode, nodeExtent, nodeCount, ref distanceToFirstItem, ref firstItemIndex, defaultItemExtent, unallocatedItemExtent, treatAllAsVisible ) )
                    foundFirstItem = true;

                if ( this.TryFindEndOfItem( currentNode, nodeExtent, nodeCount, ref distanceToLastItem, ref lastItemIndex, defaultItemExtent, unallocatedItemExtent, treatAllAsVisible ) )
                    return true;

                return false;
            }

            /// <summary>
            /// If the distance lies inside the span, the item is resolved within it and true is
            /// returned. Otherwise the span's extent is subtracted and the index moves past its
            /// rows. For example, with nodeCount 2 and a NodeSize of 16, the index advances by 32.
            /// </summary>
            private bool TryFindEndOfItem( RowBinaryTreeNode currentNode, long nodeExtent, int nodeCount, ref long distanceToItem, ref int itemIndex, int defaultItemExtent, int unallocatedItemExtent, bool treatAllAsVisible )
            {
                if ( distanceToItem < nodeExtent )
                {
                    if ( currentNode == null )
                    {
                        this.AdjustIndexForItemInUnallocatedNode( ref itemIndex, ref distanceToItem, unallocatedItemExtent );
                    }
                    else
                    {
                        itemIndex = itemIndex + GetRelativeItemIndex( currentNode, ref distanceToItem, defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );
                    }
                    return true;
                }

                var nodeItemCount = nodeCount * NodeSize;
                // When the span reaches MaxItems there is nothing after it, so the search is
                // pinned to the span's last pixel to land on a row inside the sheet. The excess is
                // added back: distance 1000 against extent 300 keeps 701 extra beyond pixel 299.
                if ( ( itemIndex + nodeItemCount ) == this.MaxItems )
                {
                    long originalToFirst = ( distanceToItem - ( nodeExtent - 1 ) );
                    distanceToItem = ( nodeExtent - 1 );
                    itemIndex = itemIndex + GetRelativeItemIndex( currentNode, ref distanceToItem, defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );
                    distanceToItem = distanceToItem + originalToFirst;
                }
                else
                {
                    distanceToItem -= nodeExtent;
                    itemIndex += nodeItemCount;
                }

                return false;
            }

            #endregion //TryFindEndOfBothItems
			
            #region RowChangeAdjustmentPoint class

            /// <summary>
            /// Caches, for its adjustment, the pixel position where it starts and its total height,
            /// each held separately for normal and treat-all-as-visible queries. A value of -1
            /// marks a cache entry that is not computed, and all four entries are cleared when the
            /// tree's position version moves.
            /// </summary>
            [System.Diagnostics.DebuggerDisplay( "RowChangeAdjustment: AdjustedIdx:{AdjustedStartIndex}-{AdjustedEndIndex}, IsAdd:{IsAdd}, OriginalCount:{OriginalCount}" )]
            private class RowChangeAdjustmentPoint : ChangeAdjustmentPoint
            {
                #region Member Variables

                /// <summary>
                /// The tree version the caches were computed against.
                /// </summary>
                private int _positionVersion;
                private long _firstRowPosition = -1;
                private long _firstRowPositionTreatAsVisible = -1;
                private int _totalExtent = -1;
                private int _totalExtentTreatAsVisible = -1;

                #endregion //Member Variables

                #region Constructor

                internal RowChangeAdjustmentPoint( RowsLoadOnDemandTree tree, ChangeHistoryItem historyItem, int offset, int count )
                    : base( tree, historyItem, offset, count )
                {
                }

                #endregion //Constructor

                #region Base Class Overrides

                /// <summary>
                /// The tree's counter is only ever incremented and this value was last copied from
                /// it, so decrementing makes it lower than the tree's and the next VerifyVersion is
                /// certain to clear the caches.
                /// </summary>
                protected override void OnAdjustedCountChanged()
                {
                    // Change the _positionVersion so that all cached values are discarded
                    this._positionVersion--;
                }

                #endregion //Base Class Overrides

                #region Internal Methods

                #region GetFirstRowPosition

                /// <summary>
                /// Checks the version first so a stale cache is never returned, then fills the
                /// cache entry for the requested visibility mode on first use.
                /// </summary>
                internal long GetFirstRowPosition( int defaultItemExtent, int unallocatedItemExtent, bool treatAllAsVisible )
                {
                    this.VerifyVersion();

                    long firstRowPosition = treatAllAsVisible ? this._firstRowPositionTreatAsVisible : this._firstRowPosition;

                    if ( firstRowPosition < 0 )
                    {
                        firstRowPosition = this.GetFirstRowPositionHelper( defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );

                        if ( treatAllAsVisible )
                            this._firstRowPositionTreatAsVisible = firstRowPosition;
                        else
                            this._firstRowPosition = firstRowPosition;
                    }

                    return firstRowPosition;
                }

                #endregion //GetFirstRowPosition

                #region GetIndexAtRelativePosition

                /// <summary>
                /// Walks the adjustment's rows in order and returns the first one taller than the
                /// remaining position, leaving the offset inside it; heights 20, 20 and 20 with
                /// position 45 give index 2 and offset 5. Past the end it returns the last row,
                /// with the excess left in relativePosition.
                /// </summary>
                internal int GetIndexAtRelativePosition( ref int relativePosition, int defaultItemExtent, int unallocatedItemExtent, bool treatAllAsVisible )
                {
                    for ( int i = 0; i < this.AdjustedCount; i++ )
                    {
                        int height = this.GetRowHeight( i, defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );
                        if ( height > relativePosition )
                        {
                            return i;
                        }
                        relativePosition = relativePosition - height;
                    }

                    return this.AdjustedCount - 1;
                }
                #endregion //GetIndexAtRelativePosition

                #region GetRowHeight

                /// <summary>
                /// Maps an index relative to this adjustment onto the history item by adding
                /// HistortyItemOffset, since an adjustment can cover only part of its history item.
                /// </summary>
                internal int GetRowHeight( int index, int defaultItemExtent, int unallocatedItemExtent, bool treatAsVisible )
                {
                    return this.HistoryItem.GetItemExtent( index + this.HistortyItemOffset, defaultItemExtent, unallocatedItemExtent, treatAsVisible );
                }

                #endregion //GetRowHeight

                #region GetTotalAdjustmentHeight

                /// <summary>
                /// Same cache pattern as GetFirstRowPosition, keyed by visibility mode and
                /// invalidated through VerifyVersion.
                /// </summary>
                internal int GetTotalAdjustmentHeight( int defaultItemExtent, int unallocatedItemExtent, bool treatAllAsVisible )
                {
                    this.VerifyVersion();

                    int totalExtent = treatAllAsVisible ? this._totalExtentTreatAsVisible : this._totalExtent;

                    if ( totalExtent < 0 )
                    {
                        totalExtent = this.GetTotalExtentHelper( defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );

                        if ( treatAllAsVisible )
                            this._totalExtentTreatAsVisible = totalExtent;
                        else
                            this._totalExtent = totalExtent;
                    }

                    return totalExtent;
                }

                #endregion //GetTotalAdjustmentHeight

                #endregion //Internal Methods

                #region Private Methods

                #region GetFirstRowPositionHelper

                /// <summary>
                /// Position 0 needs no lookup. Otherwise it returns the distance to
                /// AdjustedStartIndex, computed as the second of a pair whose first index is one
                /// lower for a remove. That distance includes CalculateExtentAdjustment: this
                /// point's own add contributes 0 rows there, while a remove subtracts its full
                /// height.
                /// </summary>
                private long GetFirstRowPositionHelper( int defaultItemExtent, int unallocatedItemExtent, bool treatAllAsVisible )
                {
                    // If we are at the very beginning, the row will always be 0.
                    int adjustedStartIndex = this.AdjustedStartIndex;
                    if ( adjustedStartIndex == 0 )
                        return 0;

                    int firstItemIndex = adjustedStartIndex;
                    int lastItemIndex = adjustedStartIndex;

                    // If this is an add, we want to start at the previous index
                    // Remove should start at the current.
                    if ( this.IsAdd == false )
                        firstItemIndex--;



                    long unusedDistanceToFirstItem;
                    long firstRowPosition;

                    ( (RowsLoadOnDemandTree)this._tree ).GetDistanceToBeginningOfItems( firstItemIndex, lastItemIndex, out unusedDistanceToFirstItem, out firstRowPosition, defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );
                    return firstRowPosition;
                }

                #endregion //GetFirstRowPositionHelper

                #region GetTotalExtentHelper

                /// <summary>
                /// A remove always measures as unallocated rows times its count. An add covering
                /// its whole history item uses the history item's own cached total, and a partial
                /// add sums its rows one at a time.
                /// </summary>
                private int GetTotalExtentHelper( int defaultItemExtent, int unallocatedItemExtent, bool treatAllAsVisible )
                {
                    if ( this.IsAdd == false )
                        return unallocatedItemExtent * this.AdjustedCount;

                    var historyItem = this.HistoryItem;

                    if ( this.AdjustedCount == historyItem.Count )
                        return historyItem.GetTotalExtent( defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );

                    int totalHeight = 0;

                    for ( int i = 0; i < this.AdjustedCount; i++ )
                    {
                        totalHeight = totalHeight + this.GetRowHeight( i, defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );
                    }
                    return totalHeight;
                }

                #endregion //GetTotalExtentHelper

                #region VerifyVersion

                /// <summary>
                /// Comparing versions is the only place the caches are invalidated, and an add's
                /// history item is dirtied too because its cached totals depend on the same row
                /// heights.
                /// </summary>
                private void VerifyVersion()
                {
                    // If the _positionVersion differs from that in the Owner tree, destroy
                    // all of our cached values.
                    if ( this._positionVersion != ( (RowsLoadOnDemandTree)this._tree ).PositionVersion )
                    {
                        this._positionVersion = ( (RowsLoadOnDemandTree)this._tree ).PositionVersion;
                        this._firstRowPosition = -1;
                        this._firstRowPositionTreatAsVisible = -1;
                        this._totalExtent = -1;
                        this._totalExtentTreatAsVisible = -1;

                        var rowHistoryAdd = this.HistoryItem as RowChangeHistoryItemAdd;
                        if ( rowHistoryAdd != null )
                            rowHistoryAdd.DirtyCachedHeights();
                    }
                }

                #endregion //VerifyVersion

                #endregion //Private Methods
            }

            #endregion //RowChangeAdjustmentPoint class

            #region RowChangeHistoryItemAdd class

            /// <summary>
            /// The history record of an add. It measures the inserted rows by their real heights
            /// and caches the totals for each visibility mode until DirtyCachedHeights resets them.
            /// </summary>
            private class RowChangeHistoryItemAdd : ChangeHistoryItemAdd
            {
                #region Member Variables

                private int _totalHeight = -1;
                private int _totalHeightTreatAllAsVisible = -1;

                #endregion //Member Variables

                #region Constructor

                internal RowChangeHistoryItemAdd( int index, int count )
                    : base( index, count )
                {
                }

                #endregion //Constructor

                #region Base Class Overrides

                #region GetItemExtent

                /// <summary>
                /// Until rows exist in the inserted range, and for empty or removed slots, the
                /// unallocated height applies. Hidden rows count 0 unless treated as visible, and a
                /// negative resolved height means the default height.
                /// </summary>
                internal override int GetItemExtent( int index, int defaultItemExtent, int unallocatedItemExtent, bool treatAsVisible )
                {
                    if ( this.HasInsertedItems == false )
                        return unallocatedItemExtent;

                    var row = this.InsertedItems[index];

                    if ( row == null || row.WasRemoved == true )
                        return unallocatedItemExtent;

                    if ( ( !treatAsVisible ) && row.HiddenInternal == true )
                        return 0;

                    var height = row.GetResolvedHeight( treatAsVisible );

                    if ( height < 0 )
                        return defaultItemExtent;

                    return height;
                }

                #endregion //GetItemExtent

                #region GetTotalExtent

                /// <summary>
                /// Computed over all _count rows on first request and then reused, per visibility
                /// mode, until DirtyCachedHeights sets the fields back to -1.
                /// </summary>
                internal override int GetTotalExtent( int defaultItemExtent, int unallocatedItemExtent, bool treatAllAsVisible )
                {
                    if ( treatAllAsVisible )
                    {
                        if ( this._totalHeightTreatAllAsVisible < 0 )
                        {
                            this._totalHeightTreatAllAsVisible = this.CalculateCumulativeHeight( this._count, defaultItemExtent, unallocatedItemExtent, true);
                        }

                        return this._totalHeightTreatAllAsVisible;
                    }
                    else
                    {
                        if ( this._totalHeight < 0 )
                        {
                            this._totalHeight = this.CalculateCumulativeHeight( this._count, defaultItemExtent, unallocatedItemExtent, false );
                        }

                        return this._totalHeight;
                    }
                }

                #endregion //GetTotalExtent

                #endregion //Base Class Overrides

                #region Internal Methods

                #region CalculateCumulativeHeight

                /// <summary>
                /// Empty slots add the unallocated height and hidden rows add nothing unless all
                /// are treated as visible; the rest go through GetItemExtent. For example, rows of
                /// 20, empty, hidden and 15 with an unallocated height of 18 give 20 + 18 + 15 =
                /// 53.
                /// </summary>
                private int CalculateCumulativeHeight( int numberOfItems, int defaultItemExtent, int unallocatedItemExtent, bool treatAllAsVisible )
                {
                    if ( this.HasInsertedItems == false )
                        return unallocatedItemExtent * numberOfItems;

                    int totalHeight = 0;

                    for ( int i = 0; i < numberOfItems; i++ )
                    {
                        var row = this.InsertedItems[ i ];

                        if ( row == null )
                        {
                            totalHeight += unallocatedItemExtent;
                        }
                        else if ( treatAllAsVisible || row.Hidden == false )
                        {
                            var itemExtent = this.GetItemExtent( i, defaultItemExtent, unallocatedItemExtent, treatAllAsVisible );
                            if ( itemExtent < 0 )
                                totalHeight += defaultItemExtent;
                            else
                                totalHeight += itemExtent;
                        }
                    }

                    return totalHeight;
                }

                #endregion //CalculateCumulativeHeight

                #region DirtyCachedHeights

                /// <summary>
                /// Sets both caches back to -1 so the next GetTotalExtent recomputes from current
                /// row heights.
                /// </summary>
                internal void DirtyCachedHeights()
                {
                    this._totalHeight = -1;
                    this._totalHeightTreatAllAsVisible = -1;
                }

                #endregion //DirtyCachedHeights

                #endregion //Internal Methods
            }

            #endregion //RowChangeHistoryItemAdd class

            #region RowChangeHistoryItemRemove class

            /// <summary>
            /// The history record of a remove. It holds no rows, so every position in it measures
            /// as the unallocated height whatever the index or visibility.
            /// </summary>
            private class RowChangeHistoryItemRemove : ChangeHistoryItemRemove
            {
                #region Constructor

                internal RowChangeHistoryItemRemove( int index, int count )
                    : base( index, count )
                {
                }

                #endregion //Constructor

                #region Base Class Overrides

                #region GetItemExtent

                internal override int GetItemExtent( int index, int defaultItemExtent, int unallocatedItemExtent, bool treatAsVisible )
                {
                    return unallocatedItemExtent;
                }

                #endregion //GetItemExtent

                #region GetTotalExtent

                internal override int GetTotalExtent( int defaultItemExtent, int unallocatedItemExtent, bool treatAllAsVisible )
                {
                    return unallocatedItemExtent * this.Count;
                }

                #endregion //GetTotalExtent

                #endregion //Base Class Overrides
            }

            #endregion //RowChangeHistoryItemRemove class

        }

        #endregion //RowLoadOnDemandTree

        #region CellShiftOperationOverride

        /// <summary>
        /// Passed into Worksheet.ShiftCells so that the shift itself performs the row insert or
        /// remove. It reports a rows-only shift for the context's index and count, and it stores
        /// what the change info returned before the change so the caller can give it back to
        /// OnAfterChange.
        /// </summary>
        private class InsertRemoveOperationWrapper : ICellShiftOperationOverride
        {
            // holds the value returned by 
            // this.ChangeInfo.OnBeforeChange
            // the same value is then at the end of the task passed to 
            // this.ChangeInfo.OnAfterChange 
            private object _beginReturnValue;

            internal readonly ChangeInfo ChangeInfo;
            internal readonly CollectionChangeContext Context;
            /// <summary>
            /// IsInsert chooses between InsertItems and RemoveItems in PerformShift; IsUndo is true
            /// when the operation was started from an undo setter.
            /// </summary>
            internal readonly bool IsInsert;
            internal readonly bool IsUndo;

            internal InsertRemoveOperationWrapper( ChangeInfo changeInfo, CollectionChangeContext context, bool isInsert, bool isUndo )
            {
                this.ChangeInfo = changeInfo;
                this.Context = context;
                this._beginReturnValue = null;
                this.IsInsert = isInsert;
                this.IsUndo = isUndo;
            }

            internal object BeginReturnValue
            {
                get { return this._beginReturnValue; }
            }

            #region ICellShiftOperationOverride Members

            public int Count
            {
                get { return this.Context._count; }
            }

            public int Index
            {
                get { return this.Context._index; }
            }

            /// <summary>
            /// A vertical row operation: columns never shift, rows always do, and the remove flag
            /// is the inverse of IsInsert.
            /// </summary>
            bool ICellShiftOperationOverride.ShiftsColumns
            {
                get { return false; }
            }

            bool ICellShiftOperationOverride.ShiftsRows
            {
                get { return true; }
            }

            bool ICellShiftOperationOverride.IsRemoveOperation
            {
                get { return !this.IsInsert; }
            }

            bool ICellShiftOperationOverride.IsUndoOperation
            {
                get { return this.IsUndo; }
            }

            bool ICellShiftOperationOverride.PerformsShift
            {
                get { return true; }
            }

            /// <summary>
            /// Captures the change info's before-change result here; InsertInternal and
            /// RemoveInternal call OnAfterChange with it only when it is non-null.
            /// </summary>
            void ICellShiftOperationOverride.OnBeforeShift( CellShiftOperation shiftOperation )
            {
                this._beginReturnValue =
                    this.ChangeInfo.OnBeforeChange( this.Context.Workbook, this.Context.Worksheet, null );
            }

            /// <summary>
            /// Saves the workbook's PreventUndoUnitCreation flag, sets it to false while the items
            /// are inserted or removed, then puts the saved value back; it always reports that the
            /// shift was performed.
            /// </summary>
            bool ICellShiftOperationOverride.PerformShift( CellShiftOperation shiftOperation )
            {
                var workbook = this.Context.Workbook;
                bool preventUndoUnitCreation = workbook.PreventUndoUnitCreation;
                workbook.PreventUndoUnitCreation = false;

                var rowCollection = this.Context._collection;
                if ( this.IsInsert )
                {
                    rowCollection.InsertItems( this.Index, this.Count );
                }
                else
                {
                    rowCollection.RemoveItems( this.Index, this.Count );
                }

                workbook.PreventUndoUnitCreation = preventUndoUnitCreation;

                return true;
            }

            Worksheet ICellShiftOperationOverride.Worksheet
            {
                get { return this.Context.Worksheet; }
            }

            #endregion //ICellShiftOperationOverride Members
        }

        #endregion //CellShiftOperationOverride

        #region CollectionChangeContext

        /// <summary>
        /// Describes one insert or remove: the collection, index, count and the rows it displaces.
        /// For an insert those are the rows pushed past the last row, and for a remove they are the
        /// rows taken out. Copies of this struct share the same array and dictionary, so formulas
        /// recorded during an operation can be seen by the copy that undo later receives.
        /// </summary>
        private struct CollectionChangeContext : IChangeInfoContext
        {
            internal readonly int _index;
            internal readonly int _count;
            internal readonly WorksheetRowCollection _collection;
            internal readonly WorksheetRow[] _rows;
            internal readonly Dictionary<WorksheetCellAddress, SingleTargetFormula> _cellFormulas;

            internal CollectionChangeContext( WorksheetRowCollection collection, int index, int count, WorksheetRow[] rows )
            {
                this._collection = collection;
                this._index = index;
                this._count = count;
                this._rows = rows;
                // Each operation starts with an empty dictionary, which OnRemovedFromCollection
                // fills and ReinsertRows passes back when the rows are restored.
                this._cellFormulas = new Dictionary<WorksheetCellAddress, SingleTargetFormula>();
            }

            #region IChangeInfoContext Members

            public Workbook Workbook
            {
                get
                {
                    return this._collection.Worksheet.Workbook;
                }
            }

            public Worksheet Worksheet
            {
                get
                {
                    return this._collection.Worksheet;
                }
            }

            public object Source
            {
                get
                {
                    // The change source is the worksheet that owns the collection.
                    return this._collection.Worksheet;
                }
            }

            #endregion
        }

        #endregion // CollectionChangeContext

        #region GetIfCreated

        /// <summary>
        /// Looks the row up without creating it, unlike the indexer, so neighbouring rows can be
        /// touched only when they already exist.
        /// </summary>
        internal WorksheetRow GetIfCreated( int index )
        {
            WorksheetRow row;
            if ( this.ItemsInternal.TryGetValue( index, out row ) )
                return row;

            return null;
        }

        #endregion //GetIfCreated

        #region GetIndexesOfRows

        internal void GetIndexesOfRows( ref long distanceToTopRow, ref long distanceToBottomRow, out int topRowIndex, out int bottomRowIndex, bool treatAllAsVisible = false )
        {
            // On return the ref distances hold each row's leftover offset, measured from that
            // row's top.
            this.tree.GetIndexesOfRows( ref distanceToTopRow, ref distanceToBottomRow, out topRowIndex, out bottomRowIndex, treatAllAsVisible );
        }

        #endregion //GetIndexesOfRows

        #region GetNextOrPreviousCellWithValue

        internal int? GetNextOrPreviousCellWithValue( int rowIndex, short columnIndex, bool next )
        {
            // Forward scans run from the row after rowIndex to the last row the format allows;
            // backward scans cover rows 0 through rowIndex - 1, passing false instead of true.
            IEnumerable<WorksheetRow> rows = next
                ? this.GetItemsInRange( rowIndex + 1, this.MaxCount - 1, true )
                : this.GetItemsInRange( 0, rowIndex - 1, false );

            foreach ( WorksheetRow row in rows )
            {
                // Returns the first row yielded whose cell block at the column holds a value, or
                // null when no such row is found.
                WorksheetCellBlock cellBlock = row.TryGetCellBlock( columnIndex );
                if ( cellBlock != null && cellBlock.DoesCellHaveValue( columnIndex ) )
                    return row.Index;
            }

            return null;
        }

        #endregion //GetNextOrPreviousCellWithValue

        #region InitializeFrom

        internal void InitializeFrom( HiddenRowCollection hiddenRows )
        {
            foreach ( WorksheetRow row in this )
            {
                // Rows in hiddenRows become hidden and every other row yielded here is made
                // visible, so earlier hidden states are overwritten.
                row.Hidden = hiddenRows.Contains( row );
            }
        }

        #endregion //InitializeFrom

		#region Insert

		/// <summary>
		/// Inserts new rows.
		/// </summary>
		/// <param name="index">The index into the worksheet where the new rows may be inserted.</param>
		/// <param name="count">The number of rows to add at the specified index.</param>
		/// <seealso cref="Remove(int, int)"/>
		/// <seealso cref="Worksheet.MergedCellsRegions"/>
		/// <seealso cref="Worksheet.MergedCellsRegions"/>
		/// <seealso cref="Worksheet.Hyperlinks"/>
		/// <seealso cref="Worksheet.Comments"/>
		/// <remarks>
		/// <para class="body">
		/// The <see cref="WorksheetRow"/> objects for each row will resynchronize
		/// (<see cref="WorksheetRow.Index"/>) as new rows are added.
		/// For cells contained in the affected region, formulas recalculate and
		/// names (containing defined names) are adjusted appropriately.
		/// In addition all cell styles from surrounding cells are copied to the new cells.
		/// </para>
		/// <para class="note"><b>Note:</b> if inserting rows will cause column data to be pushed
		/// outside the grid, an <see cref="InvalidOperationException"/> is thrown before any
		/// rows are inserted.</para>
		/// <para class="note"><b>Note:</b> Merged cells whose area expand into the insertion point (i.e., inserted rows are in the middle of a merged cell) will be expanded to include the insertion area.  If rows to be inserted are at the edge of a merged area but are not within the merge area, then the merged area does not expand to include the new rows.  Any comments attached to the cells being pushed down the sheet will
		/// remain attached to those cells.
		/// </para>
		/// <para class="note"><b>Note:</b> irrespective of whether existing merged regions expand, new cells within the inserted region will be shared merged despite no merged area that includes those newly inserted cells (this is consistant with Worksheet.MergedRegions and Excel behavior).
		/// </para>
		/// <para class="note"><b>Note:</b> An <see cref="InvalidOperationException"/> is thrown if the parent <see cref="Worksheet">worksheet</see> of the this collection has been removed from the parent
		/// <see cref="Workbook">workbook</see>.
		/// </para>
		/// <para class="note"><b>Note:</b> If a <see cref="Table"/> has been defined that includes data defined by this row collection
		/// the table will be expanded to include the newly inserted cells.  If a portion of a table
		/// is moved such that it will overlap or connect with part of an existing table, an InvalidOperationException
		/// will be thrown.
		/// </para>
		/// </remarks>
		public void Insert( int index, int count = 1 )
		{
			// Fails before any argument check if the worksheet no longer belongs to a workbook.
			this.VerifyWorkbook();

			int maxRows = this.MaxCount;

			if ( index < 0 )
				throw new System.IndexOutOfRangeException( "index" );

			if ( count < 1 )
				throw new System.ArgumentOutOfRangeException( "count" );

			// The inserted block must fit inside the format's limit: if MaxCount were 100,
			// Insert(98, 3) would throw because 98 + 3 = 101.
			if ( index + count > maxRows )
				throw new System.InvalidOperationException( "Max rows exceeded" );

			this.InsertInternal( index, count );
		}
		#endregion // Insert
		
        #region InsertInternal
        /// <summary>
        /// Runs the insert: records the rows that will be pushed past the end, shifts cells down
        /// through ShiftCells, copies row properties from the row above, and detaches the
        /// pushed-out rows. A non-null undoContext means this call is undoing a remove, so the rows
        /// in that context are put back. The method ends by bumping the height caches, raising
        /// OnAfterChange and reconnecting formulas.
        /// </summary>
        private void InsertInternal( int index, int count, CollectionChangeContext? undoContext = null )
        {
            int maxCount = this.MaxCount;

            //a template for row properties
            WorksheetRow templateRow = null;
            // The row just above the insertion point supplies properties for the new rows;
            // inserting at 0 has no template.
            if ( index > 0 )
                templateRow = this.GetItem( index - 1, false );

            // Captured before shifting: these are the rows in the last count positions, which the
            // shift pushes out; with MaxCount 100 and count 3, that is rows 97 to 99.
            var oldRows = new List<WorksheetRow>( this.GetItemsInRange( maxCount - count, maxCount - 1 ) );

            // The rows on both sides of the insertion point, if they exist, get their cached
            // thicknesses dirtied, because their neighbour rows change.
            if ( 0 < index )
            {
                var rowAbove = this.GetIfCreated( index - 1 );
                if ( null != rowAbove )
                {
                    rowAbove.DirtyThicknesses( false, true );
                }
            }

            var insertedBottomRow = this.GetIfCreated( index );
            if ( null != insertedBottomRow )
            {
                insertedBottomRow.DirtyThicknesses( false, true );
            }
			
			ChangeInfo info = _ChangeInfos[AddID];
			
			CollectionChangeContext collectionContext = new CollectionChangeContext(this, index, count, oldRows.ToArray());

            // use intermediate object to communicate bits with worksheet.ShiftCells 
            var shiftOperandOverride = new InsertRemoveOperationWrapper( info, collectionContext, true, undoContext != null );

            // Moves rows index through maxCount - (count + 1) down by count across every column.
            // With MaxCount 100, index 10 and count 3, rows 10 to 96 move to 13 to 99, and the new
            // cells take their format from adjacent cells that do not move.
            var result = this.Worksheet.ShiftCells( new CellShiftOperation(
                               this.Worksheet, CellShiftType.VerticalShift, null,
                                    index, maxCount-(count+1), 
                                    0, (short)( Workbook.GetMaxColumnCount( this.Worksheet.CurrentFormat )-1 ),
                                    count,
                                    copyFormatFromRowOrColumn: true ),
                    CellShiftInitializeFormatType.FromStationaryCellsAdjacentToInsertRegion, 
                    shiftOperandOverride );

            this.ProcessCellShiftResult( result.Result );

            info.OnChangeProcessed( collectionContext, -1, index );

            // After the shift, positions index to index + count - 1 hold the new rows, which copy
            // the template's properties and have their thicknesses dirtied.
            if (templateRow != null)
            {
                for (int i = index, endIndex = index + count; i < endIndex; i++)
                {
                    var newRow = this[i];
                    newRow.InitializeFrom(templateRow);
                    newRow.DirtyThicknesses( false, true );
                }
            }

            // Detaches the pushed-out rows and records their formulas into the context's
            // dictionary, which is what an undo of this insert hands back.
            foreach ( WorksheetRow oldRow in oldRows )
            {
                oldRow.OnRemovedFromCollection( collectionContext._cellFormulas );
            }

            // When undoing a remove, the removed rows come back at their stored indexes together
            // with the formulas recorded when they were removed.
            if ( undoContext.HasValue && undoContext.Value._rows != null )
            {
                this.ReinsertRows( undoContext.Value._rows, undoContext.Value._cellFormulas );
            }

            // Runs after the structure has changed so that adjustment points and node extents are
            // measured against the new layout.
            this.tree.OnRowHeightsChanged();
            this.tree.ResetExtentCache();
            
            if ( shiftOperandOverride.BeginReturnValue != null)
                info.OnAfterChange( this.Worksheet.Workbook, shiftOperandOverride.BeginReturnValue );

            // Every row below the inserted block has moved, so its cached calculation references
            // are dirtied.
            foreach ( var row in this.GetItemsInRange( index + count, this.MaxCount - 1 ) )
            {
                row.DirtyCellCalcReferences();
            }

            var workbook = this.Worksheet.Workbook;
            if ( workbook != null )
            {
                // Every formula in the workbook reconnects its references after the shift.
                workbook.IterateFormulas( (ws, f) => f.ReconnectReferences( workbook ) );
            }

            this.Worksheet.RemoveDisconnectedVisitedHyperlinks();
        }

        #endregion //InsertInternal

        #region OnDefaultRowHeightChanged

        internal void OnDefaultRowHeightChanged()
        {
            // Only bumps the position version; node extent caches are not reset here.
            this.tree.OnRowHeightsChanged();
        }

        #endregion //OnDefaultRowHeightChanged

        #region ReinsertRows

        /// <summary>
        /// Uses two passes: every row is first prepared and placed at its stored Index, and only
        /// then is each one notified. That way, whenever a row is told it has been re-added, all
        /// the restored rows are already in place. The change version is read once and shared by
        /// all of them.
        /// </summary>
        private void ReinsertRows( WorksheetRow[] oldRows, Dictionary<WorksheetCellAddress, SingleTargetFormula> cellFormulas )
        {
            var changeVersion = this.ChangeVersion;
            foreach ( var row in oldRows )
            {
                row.OnBeforeReAddedToCollection( this.Worksheet, changeVersion );
                this.SetItemAtIndex( row, row.Index );
            }

            foreach ( var row in oldRows )
            {
                row.OnReAddedToCollection( this.Worksheet, cellFormulas );
            }
        }

        #endregion //ReinsertRows

        #region Remove

        /// <summary>
        /// Removes specified set of rows.
        /// </summary>
        /// <param name="index">The starting index to delete.</param>
        /// <param name="count">The number of rows to delete.</param>
        /// <remarks>
        /// <para class="body">If the row at index is affected by any merge cell regions or contains
        /// any hyperlinks or comments, they are removed.</para>
        /// <para class="note"><b>Note:</b> If a <see cref="Table"/> overlaps the rows to be removed,
        /// only the portion of the table that is not to be removed will be resized.
        /// </para> 
        /// <para class="note"><b>Note:</b> an <see cref="InvalidOperationException" /> will be thrown if this worksheet no longer belongs to a <see cref="Workbook" />.
        /// </para>
        /// </remarks>
		/// <exception cref="System.IndexOutOfRangeException"><para class="body"><paramref name="index"/> is less than 0.</para></exception>
		/// <exception cref="System.ArgumentOutOfRangeException"><para class="body"><paramref name="count"/> is less than 1.</para></exception>
		/// <exception cref="System.InvalidOperationException"><para class="body">The range defined by <paramref name="index"/> and <paramref name="count"/> does not exist entirely within the collection.</para></exception>
		public void Remove( int index, int count = 1)
        {
            this.VerifyWorkbook();

			int maxRows = this.MaxCount;

			if ( index < 0 )
				throw new System.IndexOutOfRangeException( "index" );

			if ( count < 1 )
				throw new System.ArgumentOutOfRangeException( "count" );

			// Same limit as Insert: the removed range must end within MaxCount.
			if ( index + count > maxRows )
				throw new System.InvalidOperationException( "Max rows exceeded" );

            this.RemoveInternal( index, count );
        }

        #endregion //Remove

        #region RemoveInternal
        /// <summary>
        /// Runs the remove: creates neighbouring rows where a thick edge requires it, dirties the
        /// neighbours, shifts the rows below up through ShiftCells and detaches the removed rows. A
        /// non-null undoContext means this call is undoing an insert, so the rows it pushed past
        /// the end are put back. The method ends by bumping the caches, raising OnAfterChange and
        /// reconnecting formulas.
        /// </summary>
        private void RemoveInternal( int index, int count, CollectionChangeContext? undoContext = null )
        {
            // The range can yield fewer rows than count, which is why the first and last entries'
            // indexes are compared with the range edges below.
            var removingRows = new List<WorksheetRow>(this.GetItemsInRange( index, index + count - 1 ));

            if (removingRows.Count != 0)
            {
                // If the removed block's bottom row exists and has a thick bottom, the row above
                // is created so that GetIfCreated below finds it and its thickness gets dirtied.
                if (0 < index && 
                    removingRows[removingRows.Count - 1].Index == index + count - 1 && removingRows[removingRows.Count - 1].HasThickBottom)
                {
                    this.InternalIndexer(index - 1);
                }

                // The mirror case: a thick top on the first removed row forces creation of the row
                // that will move up to take its place.
                if (index + count < this.MaxCount && removingRows[0].Index == index && removingRows[0].HasThickTop)
                {
                    this.InternalIndexer(index + count);
                }
            }   

            if ( 0 < index )
            {
                var rowAbove = this.GetIfCreated( index - 1 );
                if ( null != rowAbove )
                {
                    rowAbove.DirtyThicknesses( false, true );
                }
            }

            if ( index + count < this.MaxCount )
            {
                var rowBelow = this.GetIfCreated( index + count );
                if ( null != rowBelow )
                {
                    rowBelow.DirtyThicknesses( false, true );
                }
            }
			
			ChangeInfo info = _ChangeInfos[ RemoveID ];

            CollectionChangeContext collectionContext = new CollectionChangeContext( this, index, count, removingRows.ToArray() );


            // use intermediate object to communicate bits with worksheet.ShiftCells 
            var shiftOperationOverride = new InsertRemoveOperationWrapper( info, collectionContext, false, undoContext != null );
            // Moves rows index + count through the last row up by count. With MaxCount 100, index
            // 10 and count 3, rows 13 to 99 move to 10 to 96, and the vacated rows at the bottom
            // use the default format.
            var result = this.Worksheet.ShiftCells( new CellShiftOperation(
                                this.Worksheet, CellShiftType.VerticalShift, null,
                                index + count, this.MaxCount-1,
                                0, (short)( Workbook.GetMaxColumnCount( this.Worksheet.CurrentFormat ) - 1 ),
                                -count,
                                copyFormatFromRowOrColumn: true ),
                    CellShiftInitializeFormatType.UseDefaultFormat, 
                    shiftOperationOverride );
            
            this.ProcessCellShiftResult( result.Result );

            // Removed rows are detached and their formulas recorded into the context, which an
            // undo of this remove reinserts.
            foreach ( var row in removingRows )
            {
                row.OnRemovedFromCollection( collectionContext._cellFormulas );
            }

            // When undoing an insert, this restores the rows that the insert pushed past the last
            // row, now that space has been freed at the bottom.
            if (undoContext != null && undoContext.Value._rows != null)
            {
                this.ReinsertRows( undoContext.Value._rows, undoContext.Value._cellFormulas );
            }

            info.OnChangeProcessed( collectionContext, -1, index );

            this.tree.OnRowHeightsChanged();
			// Reset the extent cache like the insert code does. This will
			// clear the positions of the rows below the position since the adjustment
			// tree will be reset
            this.tree.ResetExtentCache();

            if ( shiftOperationOverride.BeginReturnValue != null )
            {
                info.OnAfterChange( this.Worksheet.Workbook, shiftOperationOverride.BeginReturnValue );
            }

            // Every row from index down has either moved up or is new, so each one's calculation
            // references are dirtied.
            foreach ( var row in this.GetItemsInRange( index, this.MaxCount - 1 ) ) // the rows below moved up to index
            {
                row.DirtyCellCalcReferences();
            }

            var workbook = this.Worksheet.Workbook;
            if ( workbook != null )
            {
                workbook.IterateFormulas( (ws, f) => f.ReconnectReferences( workbook ) );
            }

            this.Worksheet.RemoveDisconnectedVisitedHyperlinks();
        }

        #endregion //RemoveInternal

        #region ResetHeightCache
        /// <summary>
        /// Both overloads bump the position version before resetting extents, either for the whole
        /// tree or from one row, so adjustment caches and node caches stay in step.
        /// </summary>
        internal void ResetHeightCache(bool onlyVisibilityChanged)
        {
            this.tree.OnRowHeightsChanged();
            this.tree.ResetExtentCache(onlyVisibilityChanged);
        }

        internal void ResetHeightCache(int rowIndex, bool onlyVisibilityChanged)
        {
            this.tree.OnRowHeightsChanged();
            this.tree.ResetExtentCache(rowIndex, onlyVisibilityChanged);
        }
        #endregion //ResetHeightCache
        #region Undo
        #region UndoAdd

        private static void UndoAdd( CollectionChangeContext context, int oldIndex )
        {
            // Reuses the context of the original insert, so its _rows, the rows pushed past the
            // end, are reinserted after the removal.
            context._collection.RemoveInternal( context._index, context._count, context );
        }

        #endregion //UndoAdd

        #region UndoRemove

        private static void UndoRemove( CollectionChangeContext context, int oldIndex )
        {
            // Reuses the context of the original remove, so the removed rows and their recorded
            // formulas are restored into the space the insert opens.
            context._collection.InsertInternal( context._index, context._count, context );
        }

        #endregion //UndoRemove
        #endregion // Undo

        #region VerifyWorkbook
        private void VerifyWorkbook()
        {									  
            // A worksheet detached from its workbook reports a null Workbook, and both Insert and
            // Remove refuse to run on it.
            if ( this.Worksheet.Workbook == null )
            {
                throw new InvalidOperationException( "The worksheet has been deleted" );
            }
        }
        #endregion // VerifyWorkbook

        #region this[int] (indexer)
        /// <summary>
        /// Returns a row in the current <see cref="Worksheet" />.
        /// </summary>
        /// <param name="index">The index of the row.</param>
		/// <value>
		/// A <see cref="WorksheetRow"/> representing the row at the specified index.
		/// </value>
        /// <remarks>
		/// <para class="note"><b>Note:</b> The row will be created automatically when you index into the row collection.</para>
		/// </remarks>
		/// <exception cref="System.IndexOutOfRangeException"><para class="body"><paramref name="index"/> is less than 0 or greater than the last index in the collection.</para></exception>
		/// <returns>The requested row</returns>
        /// <seealso cref="WorksheetRow"/>
        /// <seealso cref="WorksheetRowCollection"/>
        /// <seealso cref="Worksheet.Rows"/>
        public WorksheetRow this[int index]
        {
            get
            {
                // InternalIndexer creates the row on first access, so reading any index through
                // the indexer allocates it in the tree.
                return InternalIndexer(index);
            }
        }
		#endregion // this[int] (indexer)

	}
}
