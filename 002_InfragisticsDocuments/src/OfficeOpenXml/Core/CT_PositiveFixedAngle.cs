namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A DrawingML element holding an angle in degrees, from 0 up to 360.
	/// </summary>
	internal class CT_PositiveFixedAngle
	{
		public double Value { get; set; }
	}
}
