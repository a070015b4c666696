/*
 * Wraps an int EMU coordinate with explicit casts both ways; no range is checked, so any int is
 * kept.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core {

	/// <summary>
	/// A coordinate in EMUs, an int.
	/// </summary>
	internal struct ST_Coordinate32Unqualified {
		private readonly int _value;

		public ST_Coordinate32Unqualified( int value ) {
			_value = value;
		}

		public static explicit operator ST_Coordinate32Unqualified( int value ) {
			return new ST_Coordinate32Unqualified( value );
		}

		public static explicit operator int( ST_Coordinate32Unqualified value ) {
			return value._value;
		}
	}
}
