/*
 * Wraps a long EMU coordinate without a range check; the constructor is private, so values are
 * made only through the explicit cast from long.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A coordinate in EMUs.
	/// </summary>
	internal struct ST_CoordinateUnqualified
	{
		private readonly long _value;

		private ST_CoordinateUnqualified(long value)
		{
			_value = value;
		}

		public static explicit operator ST_CoordinateUnqualified(long value)
		{
			return new ST_CoordinateUnqualified(value);
		}

		public static explicit operator long(ST_CoordinateUnqualified value)
		{
			return value._value;
		}
	}
}
