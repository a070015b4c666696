// Stand-in for the ST_PositiveCoordinate type (a length in EMUs) of the DrawingML model of the XLSX part framework: it only keeps its value.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal struct ST_PositiveCoordinate
	{
		private const double EmusPerTwip = 635.0;
		private readonly long _value;

		public ST_PositiveCoordinate(long value)
		{
			_value = value;
		}

		public double GetTwips()
		{
			return _value / EmusPerTwip;
		}
	}
}
