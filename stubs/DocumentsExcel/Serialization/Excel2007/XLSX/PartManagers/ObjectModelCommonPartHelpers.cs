// Stand-in for the element callbacks and writers that several XLSX part managers share: it registers no callbacks,
// loads no cell values (null) and writes no defined names.
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal static class ObjectModelCommonPartHelpers
	{
		public static object LoadVElementHelper( XmlPartManagerBase partManager, short columnIndex )
		{
			return null;
		}

		public static void RegisterDefinedNamesElementCallbacks( XmlPartManagerBase partManager ) { }

		public static void RegisterShapeAnchorElementCallbacks( XmlPartManagerBase partManager ) { }

		public static void SaveDefinedNamesElement( XmlPartManagerBase partManager, ExternalWorkbookReference workbookReference ) { }
	}
}
