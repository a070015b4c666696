/*
 * Checks row and column indexes against the limits of the worksheet's current format, wraps offset
 * row and column numbers around those limits, and writes cell and region addresses in A1 or R1C1
 * mode. CreateRegionAddress compares the bounds with the format's row and column counts to choose
 * between the whole-column, whole-row and cell-reference forms. When asked, it puts the worksheet
 * name before the address, quoted by GetQuotedWorksheetName.
 */
using System;
using System.Text;

namespace Infragistics.Documents.Excel
{
	// Cell and region address helpers and the argument checks of the object model.
	internal static partial class Utilities
	{
		#region Argument checks

		internal static Exception CreateArgumentOutOfRangeException( string paramName, object actualValue, string message )
		{
			return new ArgumentOutOfRangeException( paramName, actualValue, message );
		}

		internal static void VerifyColumnIndex( Worksheet worksheet, int columnIndex, string paramName )
		{
			// Valid indexes run from 0 to one less than the column count of the worksheet's
			// current format, so the same index can pass for one format and fail for another.
			if ( columnIndex < 0 || columnIndex >= Workbook.GetMaxColumnCount( worksheet.CurrentFormat ) )
				throw Utilities.CreateArgumentOutOfRangeException( paramName, columnIndex, Utilities.GetString( "LE_ArgumentOutOfRangeException_InvalidColumnIndex" ) );
		}

		internal static void VerifyNotNull( object value, string paramName )
		{
			if ( value == null )
				throw new ArgumentNullException( paramName );
		}

		internal static void VerifyRowIndex( Worksheet worksheet, int rowIndex, string paramName )
		{
			// As with columns, the upper bound comes from the worksheet's current format.
			if ( rowIndex < 0 || rowIndex >= Workbook.GetMaxRowCount( worksheet.CurrentFormat ) )
				throw Utilities.CreateArgumentOutOfRangeException( paramName, rowIndex, Utilities.GetString( "LE_ArgumentOutOfRangeException_InvalidRowIndex" ) );
		}

		#endregion //Argument checks

		#region Address parsing helpers

		/// <summary>
		/// An absolute number as is, or an offset from the origin wrapped around the worksheet's size.
		/// </summary>
		internal static int GetAddressNumberHelper( int number, bool isOffset, int originIndex, int maxCount )
		{
			if ( isOffset == false )
				return number;

			// C# % keeps the sign of the dividend, so a negative sum needs the correction below.
			// Example: origin 2, offset -5, max 16384 gives -3 % 16384 = -3, then -3 + 16384 =
			// 16381, the column that wraps around the left edge.
			int result = ( originIndex + number ) % maxCount;
			return result < 0 ? result + maxCount : result;
		}

		private static int GetColumnNumber( int columnNumber, bool columnNumberIsOffset, WorksheetRow originCellRow, short originCellColumnIndex )
		{
			// Column offsets wrap at the column count of the origin row's worksheet format.
			return GetAddressNumberHelper( columnNumber, columnNumberIsOffset, originCellColumnIndex, Workbook.GetMaxColumnCount( originCellRow.Worksheet.CurrentFormat ) );
		}

		internal static void SwapValues<T>( ref T a, ref T b )
		{
			T temp = a;
			a = b;
			b = temp;
		}

		#endregion //Address parsing helpers

		#region Address writing

		/// <summary>
		/// The address of a cell or range: "B3", "A1:C4", "A:C" (whole columns) or "2:5" (whole rows) in A1 mode; "R3C2",
		/// "R1C1:R4C3", "C1:C3" or "R2:R5" in R1C1 mode.
		/// </summary>
		internal static string CreateRegionAddress( Worksheet worksheet, int firstRow, int firstColumn, int lastRow, int lastColumn,
			CellReferenceMode cellReferenceMode, bool includeWorksheetName, bool useRelativeColumns, bool useRelativeRows )
		{
			// With no worksheet, the row and column limits of the Excel2007 format are used.
			WorkbookFormat format = worksheet != null ? worksheet.CurrentFormat : WorkbookFormat.Excel2007;
			// A range covering every row (from 0 to max - 1) is written as whole columns, unless
			// it also covers every column.
			bool allRows = firstRow == 0 && lastRow == Workbook.GetMaxRowCount( format ) - 1;
			bool allColumns = firstColumn == 0 && lastColumn == Workbook.GetMaxColumnCount( format ) - 1;
			bool isSingleCell = firstRow == lastRow && firstColumn == lastColumn;

			StringBuilder sb = new StringBuilder();

			if ( includeWorksheetName && worksheet != null )
				sb.Append( Utilities.GetQuotedWorksheetName( worksheet.Name ) ).Append( '!' );

			bool r1c1 = cellReferenceMode == CellReferenceMode.R1C1;

			// When both allRows and allColumns hold, the whole sheet falls through to the
			// cell-reference form below.
			if ( allRows && allColumns == false )
			{
				sb.Append( FormulaUtilities.CellAddress.GetColumnString( (short)firstColumn, useRelativeColumns, format, -1, false, cellReferenceMode ) );
				// A1 mode always writes both ends, even for a single column; R1C1 writes a single
				// column only once.
				if ( r1c1 == false || firstColumn != lastColumn )
					sb.Append( ':' ).Append( FormulaUtilities.CellAddress.GetColumnString( (short)lastColumn, useRelativeColumns, format, -1, false, cellReferenceMode ) );
			}
			else if ( allColumns && allRows == false )
			{
				sb.Append( FormulaUtilities.CellAddress.GetRowString( firstRow, useRelativeRows, format, -1, false, cellReferenceMode ) );
				if ( r1c1 == false || firstRow != lastRow )
					sb.Append( ':' ).Append( FormulaUtilities.CellAddress.GetRowString( lastRow, useRelativeRows, format, -1, false, cellReferenceMode ) );
			}
			else
			{
				sb.Append( FormulaUtilities.CellAddress.GetCellReferenceString( firstRow, firstColumn, format, useRelativeRows, useRelativeColumns, -1, -1, false, cellReferenceMode ) );
				// A single cell gets one reference and no ":" part.
				if ( isSingleCell == false )
					sb.Append( ':' ).Append( FormulaUtilities.CellAddress.GetCellReferenceString( lastRow, lastColumn, format, useRelativeRows, useRelativeColumns, -1, -1, false, cellReferenceMode ) );
			}

			return sb.ToString();
		}

		/// <summary>
		/// The worksheet name as it is written before "!": in single quotes (with inner quotes doubled) unless it is made of
		/// letters, digits, '_' and '.' and does not start with a digit.
		/// </summary>
		private static string GetQuotedWorksheetName( string name )
		{
			// An empty name, or one that starts with a digit, always needs quotes.
			// Char.IsLetterOrDigit also accepts non-Latin letters, so such names can stay
			// unquoted.
			bool needsQuotes = name.Length == 0 || Char.IsDigit( name[ 0 ] );

			foreach ( char c in name )
			{
				if ( Char.IsLetterOrDigit( c ) == false && c != '_' && c != '.' )
				{
					needsQuotes = true;
					break;
				}
			}

			// Inner quotes are doubled, so "Q1 Sales" becomes "'Q1 Sales'" and "Bob's" becomes
			// "'Bob''s'".
			return needsQuotes ? "'" + name.Replace( "'", "''" ) + "'" : name;
		}

		#endregion //Address writing
	}
}
