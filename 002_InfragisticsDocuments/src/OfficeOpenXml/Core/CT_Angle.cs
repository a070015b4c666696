namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A DrawingML element holding an angle in degrees.
	/// </summary>
	internal class CT_Angle
	{
		public double Value { get; set; }
	}
}
