// Stand-in for the DrawingML reader and writer of graphical objects (shapes, pictures, groups, frames): it registers
// no load callbacks and writes nothing.
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal static class DrawingPartManagerHelpers
	{
		public static void RegisterLoadCallbacks( XmlPartManagerBase partManager ) { }

		public static void SaveGraphicalObjectContent( XmlPartManagerBase partManager, IGraphicalObjectContent content ) { }
	}
}
