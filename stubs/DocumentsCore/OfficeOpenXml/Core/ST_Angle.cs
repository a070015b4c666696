// Stand-in for the ST_Angle type (an angle in 60000ths of a degree) of the DrawingML model of the XLSX part framework: it only keeps its value.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal struct ST_Angle
	{
		private readonly int _value;

		public ST_Angle(int value)
		{
			_value = value;
		}

		public float ToDegrees()
		{
			return _value / 60000f;
		}
	}
}
