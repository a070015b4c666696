namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A DrawingML element holding a percentage from -100 to 100, where 100 stands for 100%.
	/// </summary>
	internal class CT_FixedPercentage
	{
		public double Value { get; set; }
	}
}
