namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// The id of a drawing element, unique in its drawing part.
	/// </summary>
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
