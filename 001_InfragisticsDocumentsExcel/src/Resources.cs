namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The entry to the Excel library's resource strings.
	/// </summary>
	public static class Resources
	{
		/// <summary>
		/// Gets the customizer through which the messages of the Excel library can be replaced: a string set for a
		/// message name is used instead of the embedded one in every message the library makes from that name.
		/// </summary>
		public static ExcelResourceCustomizer Customizer
		{
			get { return ResourceCustomizerLocator.Customizer; }
		}
	}
}
