namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A DrawingML paragraph margin in EMUs.
	/// </summary>
	internal struct ST_TextMargin
	{
		public readonly int Value;

		public ST_TextMargin(int value)
		{
			this.Value = value;
		}
	}
}
