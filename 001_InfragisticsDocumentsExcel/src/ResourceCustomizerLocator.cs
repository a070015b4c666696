/// <summary>
/// Holds the resource customizer of this assembly, which SR asks before the embedded strings.
/// </summary>
internal static class ResourceCustomizerLocator
{
	internal static readonly Infragistics.Documents.Excel.ExcelResourceCustomizer Customizer = new Infragistics.Documents.Excel.ExcelResourceCustomizer();
}
