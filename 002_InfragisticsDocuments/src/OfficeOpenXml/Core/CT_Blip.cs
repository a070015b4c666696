namespace Infragistics.Documents.OfficeOpenXml.Core {

	/// <summary>
	/// a:blip: Embed is the relationship id of an image part in the package, Link that of an external image.
	/// </summary>
	internal class CT_Blip {
		public string Embed { get; set; }
		public string Link { get; set; }
	}
}
