namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A DrawingML element holding a percentage of 0 or more, where 100 stands for 100%.
	/// </summary>
	internal class CT_PositivePercentage
	{
		public double Value { get; set; }
	}
}
