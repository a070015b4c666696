// Stand-in for the element callbacks and writers that several XLSX part managers share: it registers no callbacks,
// loads no cell values or colours (null) and writes no defined names or colours.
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

		public delegate void ReadColorElementCallback( XmlPartManagerBase partManager, out bool? auto, out uint? indexed, out string rgb, out uint? theme, out double tint );

		public delegate void WriteColorElementCallback( XmlPartManagerBase partManager, bool? auto, uint? indexed, string rgb, uint? theme, double tint );

		public static WorkbookColorInfo LoadColorInfo( XmlPartManagerBase partManager, ReadColorElementCallback readColorElement )
		{
			return null;
		}

		public static void RegisterFormattedStringElementCallbacks( XmlPartManagerBase partManager ) { }

		public static void SaveColorInfo( XmlPartManagerBase partManager, WorkbookColorInfo colorInfo, ColorableItem item, WriteColorElementCallback writeColorElement ) { }
	}
}
