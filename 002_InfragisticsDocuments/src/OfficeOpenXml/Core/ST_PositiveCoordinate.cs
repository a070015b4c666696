namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A length in EMUs (914400 to the inch), not negative.
	/// </summary>
	internal struct ST_PositiveCoordinate
	{
		private const double EmusPerTwip = 635.0;
		private readonly long _value;

		public ST_PositiveCoordinate(long value)
		{
			_value = value;
		}

		public static explicit operator long(ST_PositiveCoordinate value)
		{
			return value._value;
		}

		public double GetTwips()
		{
			return _value / EmusPerTwip;
		}
	}
}
