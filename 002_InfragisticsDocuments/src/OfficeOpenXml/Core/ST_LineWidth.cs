using System;

namespace Infragistics.Documents.OfficeOpenXml.Core {

	/// <summary>
	/// The width of a line in EMUs, 0 to 20116800 as the schema allows.
	/// </summary>
	internal struct ST_LineWidth {
		private readonly ST_Coordinate32Unqualified _value;

		public ST_LineWidth( ST_Coordinate32Unqualified value ) {
			int width = (int)value;
			if ( width < 0 || width > 20116800 )
				throw new ArgumentOutOfRangeException( "value" );

			_value = value;
		}

		public static explicit operator int( ST_LineWidth value ) {
			return (int)value._value;
		}
	}
}
