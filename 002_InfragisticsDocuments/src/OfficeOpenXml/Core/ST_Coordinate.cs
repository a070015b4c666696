/*
 * Holds a DrawingML coordinate as a count of EMUs, built from an unqualified coordinate, and
 * converts it to twips.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A DrawingML coordinate in EMUs (914400 to the inch).
	/// </summary>
	internal struct ST_Coordinate
	{
		/// <summary>
		/// 914400 EMUs per inch over 1440 twips per inch, so 914400 EMUs gives 1440 twips.
		/// </summary>
		private const double EmusPerTwip = 635.0;

		private readonly long _emus;

		public ST_Coordinate(ST_CoordinateUnqualified value)
		{
			this._emus = (long)value;
		}

		public static explicit operator ST_Coordinate(long emus)
		{
			return new ST_Coordinate((ST_CoordinateUnqualified)emus);
		}

		public static explicit operator long(ST_Coordinate value)
		{
			return value._emus;
		}

		public double GetTwips()
		{
			return this._emus / EmusPerTwip;
		}
	}
}
