// Stand-in for the ST_DrawingElementId type (the id of a drawing element) of the DrawingML model of the XLSX part framework: it only keeps its value.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal struct ST_DrawingElementId
	{
		private readonly uint _value;

		private ST_DrawingElementId(uint value)
		{
			_value = value;
		}

		public static implicit operator ST_DrawingElementId(uint value)
		{
			return new ST_DrawingElementId(value);
		}

		public static explicit operator uint(ST_DrawingElementId value)
		{
			return value._value;
		}
	}
}
