namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// The name of a DrawingML shape guide.
	/// </summary>
	internal struct ST_GeomGuideName
	{
		public readonly string Value;

		public ST_GeomGuideName(string value)
		{
			this.Value = value;
		}
	}
}
