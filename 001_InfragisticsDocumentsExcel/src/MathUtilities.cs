using System;
using System.Globalization;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Rounding and number formatting helpers.
	/// </summary>
	internal static class MathUtilities
	{
		#region DecimalToStringNonScientific

		/// <summary>
		/// Formats a decimal with every digit it holds, never in scientific notation.
		/// </summary>
		public static string DecimalToStringNonScientific(decimal value, CultureInfo culture)
		{
			// a decimal's general format never uses an exponent
			return value.ToString(culture);
		}

		#endregion //DecimalToStringNonScientific

		#region MidpointRoundingAwayFromZero

		/// <summary>
		/// Rounds to a whole number, halves away from zero.
		/// </summary>
		public static double MidpointRoundingAwayFromZero(this double value)
		{
			return Math.Round(value, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// Rounds to <paramref name="digits"/> decimal places, halves away from zero; negative digits round to the left of the
		/// decimal point (-2 rounds to hundreds).
		/// </summary>
		public static double MidpointRoundingAwayFromZero(double value, int digits)
		{
			if (digits > 15)
				return value;

			// Scaling is done with whole powers of ten (exact), and the scaled value is first taken to the 15 digits Excel shows,
			// so that 2.675 * 100 = 267.49999999999997 rounds as 267.5.
			double factor = Math.Pow(10, Math.Abs(digits));
			if (digits >= 0)
				return Math.Round(RoundToExcelDisplayValue(value * factor), MidpointRounding.AwayFromZero) / factor;

			return Math.Round(RoundToExcelDisplayValue(value / factor), MidpointRounding.AwayFromZero) * factor;
		}

		#endregion //MidpointRoundingAwayFromZero

		#region RoundToExcelDisplayValue

		/// <summary>
		/// Rounds a number to the 15 significant digits Excel shows, so that 434.99999999999994 becomes 435.
		/// </summary>
		public static double RoundToExcelDisplayValue(double value)
		{
			if (value == 0 || double.IsNaN(value) || double.IsInfinity(value))
				return value;

			return double.Parse(value.ToString("G15", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
		}

		#endregion //RoundToExcelDisplayValue

		#region Truncate

		/// <summary>
		/// Drops the fraction of a number.
		/// </summary>
		public static double Truncate(double value)
		{
			return Math.Truncate(value);
		}

		#endregion //Truncate
	}
}
