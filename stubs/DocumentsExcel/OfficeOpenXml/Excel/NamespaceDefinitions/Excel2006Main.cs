// Stand-in for the Excel 2006 main namespace reader/writer of the XLSX part framework.
// It does not read or write XML: the Read* members return null and the Write* members write nothing.
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions
{
	internal sealed class Excel2006Main : XmlNamespaceDefinitionBase
	{
		public static readonly Excel2006Main Instance = new Excel2006Main();

		private Excel2006Main() { }

		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			return "http://schemas.microsoft.com/office/excel/2006/main";
		}

		public override string NamespacePrefix
		{
			get { return "xm"; }
		}

		public static void ReadFElement(XmlPartManagerBase pm, out string value)
		{
			value = null;
		}

		public static void ReadSqrefElement(XmlPartManagerBase pm, out string value)
		{
			value = null;
		}

		public static void WriteFElement(XmlPartManagerBase pm, string value) { }

		public static void WriteSqrefElement(XmlPartManagerBase pm, string value) { }
	}
}
