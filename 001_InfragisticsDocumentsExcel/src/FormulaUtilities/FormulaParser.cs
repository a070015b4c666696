using System;
using System.Globalization;

namespace Infragistics.Documents.Excel.FormulaUtilities
{
	// The lexers of the parts of a cell address. Each reads from startIndex and reports the number of characters it used.
	internal static partial class FormulaParser
	{
		#region ParseColumnAddressA1

		/// <summary>
		/// Reads an A1 column: an optional "$" and 1 to 3 letters (case-insensitive), "A" = 0 up to the format's last column.
		/// </summary>
		/// <param name="isRelative">Set to false when the column starts with "$".</param>
		internal static bool ParseColumnAddressA1( string value, int startIndex, WorkbookFormat format, CultureInfo culture, ref short columnIndex, ref bool isRelative, out int length )
		{
			length = 0;
			int index = startIndex;
			bool absolute = ReadChar( value, ref index, '$' );

			int number = 0;
			int letterCount = 0;
			while ( index < value.Length )
			{
				char c = value[ index ];
				int letter;
				if ( c >= 'A' && c <= 'Z' )
					letter = c - 'A';
				else if ( c >= 'a' && c <= 'z' )
					letter = c - 'a';
				else
					break;

				if ( ++letterCount > 3 )
					return false;

				number = number * 26 + letter + 1;
				index++;
			}

			if ( letterCount == 0 || number > Workbook.GetMaxColumnCount( format ) )
				return false;

			columnIndex = (short)( number - 1 );
			isRelative = absolute == false;
			length = index - startIndex;
			return true;
		}

		#endregion //ParseColumnAddressA1

		#region ParseRowAddressA1

		/// <summary>
		/// Reads an A1 row: an optional "$" and a number from 1 to the format's row count, given back 0-based.
		/// </summary>
		/// <param name="isRelative">Set to false when the row starts with "$".</param>
		internal static bool ParseRowAddressA1( string value, int startIndex, WorkbookFormat format, ref int rowIndex, ref bool isRelative, out int length )
		{
			length = 0;
			int index = startIndex;
			bool absolute = ReadChar( value, ref index, '$' );

			long number;
			if ( ReadNumber( value, ref index, out number ) == false || number < 1 || number > Workbook.GetMaxRowCount( format ) )
				return false;

			rowIndex = (int)( number - 1 );
			isRelative = absolute == false;
			length = index - startIndex;
			return true;
		}

		#endregion //ParseRowAddressA1

		#region ParseColumnAddressR1C1

		/// <summary>
		/// Reads an R1C1 column: "C" and a 1-based number (given back 0-based), or "C[n]" or a bare "C" (an offset n or 0).
		/// </summary>
		internal static bool ParseColumnAddressR1C1( string value, int startIndex, WorkbookFormat format, ref short columnNumber, ref bool isOffset, out int length )
		{
			int number;
			if ( ParseR1C1Part( value, startIndex, 'C', Workbook.GetMaxColumnCount( format ), out number, out isOffset, out length ) == false )
				return false;

			columnNumber = (short)number;
			return true;
		}

		#endregion //ParseColumnAddressR1C1

		#region ParseRowAddressR1C1

		/// <summary>
		/// Reads an R1C1 row: "R" and a 1-based number (given back 0-based), or "R[n]" or a bare "R" (an offset n or 0).
		/// </summary>
		internal static bool ParseRowAddressR1C1( string value, int startIndex, WorkbookFormat format, ref int rowNumber, ref bool isOffset, out int length )
		{
			return ParseR1C1Part( value, startIndex, 'R', Workbook.GetMaxRowCount( format ), out rowNumber, out isOffset, out length );
		}

		#endregion //ParseRowAddressR1C1

		#region Private Methods

		private static bool ParseR1C1Part( string value, int startIndex, char letter, int maxCount, out int number, out bool isOffset, out int length )
		{
			number = 0;
			isOffset = false;
			length = 0;

			int index = startIndex;
			if ( index >= value.Length || Char.ToUpperInvariant( value[ index ] ) != letter )
				return false;

			index++;

			long parsed;
			if ( ReadChar( value, ref index, '[' ) )
			{
				bool negative = ReadChar( value, ref index, '-' );
				if ( negative == false )
					ReadChar( value, ref index, '+' );

				if ( ReadNumber( value, ref index, out parsed ) == false || ReadChar( value, ref index, ']' ) == false )
					return false;

				if ( parsed >= maxCount )
					return false;

				number = (int)( negative ? -parsed : parsed );
				isOffset = true;
			}
			else if ( ReadNumber( value, ref index, out parsed ) )
			{
				if ( parsed < 1 || parsed > maxCount )
					return false;

				number = (int)( parsed - 1 );
			}
			else
			{
				// a bare letter is the origin's own row or column
				isOffset = true;
			}

			length = index - startIndex;
			return true;
		}

		private static bool ReadChar( string value, ref int index, char c )
		{
			if ( index < value.Length && value[ index ] == c )
			{
				index++;
				return true;
			}

			return false;
		}

		private static bool ReadNumber( string value, ref int index, out long number )
		{
			number = 0;
			int start = index;

			while ( index < value.Length && value[ index ] >= '0' && value[ index ] <= '9' )
			{
				if ( number < Int32.MaxValue )
					number = number * 10 + ( value[ index ] - '0' );

				index++;
			}

			return index > start;
		}

		#endregion //Private Methods
	}
}
