using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	// Helpers of the binary (BIFF8) and Open XML serialization.
	internal static partial class Utilities
	{
		#region Constants

		private const long EmusPerTwip = 635;

		#endregion //Constants

		#region ForEach

		public static void ForEach<T>( IEnumerable<T> items, Action<T> action )
		{
			foreach ( T item in items )
				action( item );
		}

		#endregion //ForEach

		#region GetFontFamilyInternal

		/// <summary>
		/// Gets the font family a FONT record stores for the font (1 roman, 2 swiss, 3 modern, 4 script), or 0 when
		/// the font is none of the common ones.
		/// </summary>
		public static byte GetFontFamilyInternal( string fontName )
		{
			switch ( ( fontName ?? string.Empty ).Trim().ToLowerInvariant() )
			{
				case "times new roman":
				case "cambria":
				case "georgia":
				case "garamond":
				case "book antiqua":
					return 1;

				case "arial":
				case "calibri":
				case "tahoma":
				case "verdana":
				case "segoe ui":
				case "microsoft sans serif":
				case "trebuchet ms":
					return 2;

				case "courier new":
				case "consolas":
				case "lucida console":
					return 3;

				case "comic sans ms":
				case "segoe script":
					return 4;

				default:
					return 0;
			}
		}

		#endregion //GetFontFamilyInternal

		#region SetBit

		public static void SetBit( ref ushort value, bool isSet, int bitIndex )
		{
			if ( isSet )
				AddBits( ref value, 1, bitIndex, bitIndex );
			else
				ClearBits( ref value, bitIndex, bitIndex );
		}

		#endregion //SetBit

		#region ToInt

		/// <summary>
		/// The number a defaultable boolean is stored as: 0 Default, 1 True, 2 False.
		/// </summary>
		public static int ToInt( ExcelDefaultableBoolean value )
		{
			return (int)value;
		}

		#endregion //ToInt

		#region ToBoolean

		/// <summary>
		/// Gets true or false for a set value, and null for <see cref="ExcelDefaultableBoolean.Default"/>.
		/// </summary>
		public static bool? ToBoolean( ExcelDefaultableBoolean value )
		{
			switch ( value )
			{
				case ExcelDefaultableBoolean.True: return true;
				case ExcelDefaultableBoolean.False: return false;
				default: return null;
			}
		}

		#endregion //ToBoolean

		#region TwipsToEMU

		public static long TwipsToEMU( double twips )
		{
			return (long)Math.Round( twips * EmusPerTwip, MidpointRounding.AwayFromZero );
		}

		#endregion //TwipsToEMU
	}
}
