// Stand-in for the rest of the element callbacks and writers that several XLSX part managers share: it registers no
// defined-name or shape-anchor callbacks and writes no defined names.
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal static partial class ObjectModelCommonPartHelpers
	{
		public static void RegisterDefinedNamesElementCallbacks( XmlPartManagerBase partManager ) { }

		public static void RegisterShapeAnchorElementCallbacks( XmlPartManagerBase partManager ) { }

		public static void SaveDefinedNamesElement( XmlPartManagerBase partManager, ExternalWorkbookReference workbookReference ) { }
	}
}
