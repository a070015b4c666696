namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A DrawingML 32-bit coordinate in EMUs.
	/// </summary>
	internal struct ST_Coordinate32
	{
		public readonly int Value;

		public ST_Coordinate32(int value)
		{
			this.Value = value;
		}
	}
}
