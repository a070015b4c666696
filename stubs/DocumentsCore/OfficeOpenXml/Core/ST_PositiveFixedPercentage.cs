// Stand-in for the ST_PositiveFixedPercentage type of the DrawingML model of the XLSX part framework (a percentage from
// 0 to 100): it only keeps its value.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal struct ST_PositiveFixedPercentage
	{
		private readonly double _value;

		private ST_PositiveFixedPercentage(double value)
		{
			_value = value;
		}

		public static explicit operator ST_PositiveFixedPercentage(ST_Percentage value)
		{
			return new ST_PositiveFixedPercentage(value);
		}

		public static implicit operator double(ST_PositiveFixedPercentage value)
		{
			return value._value;
		}
	}
}
