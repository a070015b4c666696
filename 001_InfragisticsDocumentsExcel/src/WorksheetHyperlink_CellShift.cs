using System;

namespace Infragistics.Documents.Excel
{
	// Keeps the source of a hyperlink on its cells when rows are inserted or removed.
	public sealed partial class WorksheetHyperlink
	{
		#region ShiftSourceRows

		/// <summary>
		/// Moves the source region with the rows a vertical shift moved; the cells themselves already hold the value and the
		/// style. A source inside removed rows is deleted; a source around inserted or removed rows grows or shrinks.
		/// </summary>
		internal ShiftAddressResult ShiftSourceRows( CellShiftOperation operation )
		{
			WorksheetRegion region = _sourceRegion;
			WorksheetRegionAddress moved = operation.RegionAddress;
			int shift = operation.ShiftAmount;

			if ( region == null || _worksheet == null || shift == 0 ||
				region.LastColumnInternal < moved.FirstColumnIndex || moved.LastColumnIndex < region.FirstColumnInternal )
			{
				return ShiftAddressResult.NoShiftResult;
			}

			int firstRow = region.FirstRow;
			int lastRow = region.LastRow;

			if ( shift > 0 )
			{
				// rows from moved.FirstRowIndex move down; rows past moved.LastRowIndex leave the worksheet
				if ( lastRow < moved.FirstRowIndex )
					return ShiftAddressResult.NoShiftResult;

				if ( firstRow > moved.LastRowIndex )
					return new ShiftAddressResult( false, CellShiftDeleteReason.ShiftedOffWorksheet );

				if ( firstRow >= moved.FirstRowIndex )
					firstRow += shift;

				lastRow = Math.Min( lastRow, moved.LastRowIndex ) + shift;
			}
			else
			{
				// rows [moved.FirstRowIndex + shift, moved.FirstRowIndex) were removed; the rows after them move up
				int firstRemovedRow = moved.FirstRowIndex + shift;

				if ( lastRow < firstRemovedRow )
					return ShiftAddressResult.NoShiftResult;

				if ( firstRow >= firstRemovedRow && lastRow < moved.FirstRowIndex )
					return new ShiftAddressResult( false, CellShiftDeleteReason.CellsDeleted );

				firstRow = firstRow < firstRemovedRow ? firstRow : Math.Max( firstRow + shift, firstRemovedRow );
				lastRow = lastRow < moved.FirstRowIndex ? firstRemovedRow - 1 : lastRow + shift;
			}

			_sourceRegion = _worksheet.GetCachedRegion( firstRow, region.FirstColumnInternal, lastRow, region.LastColumnInternal );
			this.UpdateSourceCellFromRegion();
			return ShiftAddressResult.DidShiftResult;
		}

		#endregion //ShiftSourceRows
	}
}
