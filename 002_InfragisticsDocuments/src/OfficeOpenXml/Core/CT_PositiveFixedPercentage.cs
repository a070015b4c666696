namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A DrawingML element holding a percentage from 0 to 100, where 100 stands for 100%.
	/// </summary>
	internal class CT_PositiveFixedPercentage
	{
		public double Value { get; set; }
	}
}
