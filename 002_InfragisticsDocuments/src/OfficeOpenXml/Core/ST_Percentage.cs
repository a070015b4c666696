/*
 * Wraps a double percentage unscaled, so 100 stays 100. Building one from a double needs a cast,
 * while reading it back as a double is implicit.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A DrawingML percentage, where 100 stands for 100%.
	/// </summary>
	internal struct ST_Percentage
	{
		private readonly double _value;

		public ST_Percentage(double value)
		{
			this._value = value;
		}

		public static implicit operator double(ST_Percentage value)
		{
			return value._value;
		}

		public static explicit operator ST_Percentage(double value)
		{
			return new ST_Percentage(value);
		}
	}
}
