/*
 * Wraps a ushort unchanged; with a private constructor, the explicit cast from ushort is the only
 * way to create one.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal struct ST_UnsignedShortHex
	{
		private readonly ushort _value;

		private ST_UnsignedShortHex(ushort value)
		{
			_value = value;
		}

		public static explicit operator ushort(ST_UnsignedShortHex value)
		{
			return value._value;
		}

		public static explicit operator ST_UnsignedShortHex(ushort value)
		{
			return new ST_UnsignedShortHex(value);
		}
	}
}
