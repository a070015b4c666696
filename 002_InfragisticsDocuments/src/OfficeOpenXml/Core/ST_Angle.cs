namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// An angle in 60000ths of a degree.
	/// </summary>
	internal struct ST_Angle
	{
		private readonly int _value;

		public ST_Angle(int value)
		{
			_value = value;
		}

		public static explicit operator int(ST_Angle value)
		{
			return value._value;
		}

		public float ToDegrees()
		{
			return _value / 60000f;
		}
	}
}
