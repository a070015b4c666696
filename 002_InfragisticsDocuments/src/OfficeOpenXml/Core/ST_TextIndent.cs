namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A DrawingML paragraph indent in EMUs.
	/// </summary>
	internal struct ST_TextIndent
	{
		public readonly int Value;

		public ST_TextIndent(int value)
		{
			this.Value = value;
		}
	}
}
