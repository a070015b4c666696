namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A DrawingML element holding a percentage, where 100 stands for 100%.
	/// </summary>
	internal class CT_Percentage
	{
		public double Value { get; set; }
	}
}
