// Stand-in for the theme part manager of the XLSX part framework: it registers no callbacks and keeps no theme; a document
// manager only uses it to name the theme part (GetPartName, supplied by a subclass).
namespace Infragistics.Documents.OfficeOpenXml.Core.PartManagers
{
	internal abstract class ThemePartManager : XmlPartManagerBase
	{
	}
}
