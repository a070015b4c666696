// Stand-in for the reader of DrawingML custom color (a:custClr) elements: it reads nothing and gives no name.
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	internal sealed partial class DrawingMLMain
	{
		public static void ReadCustClrElement( XmlPartManagerBase pm, out string name )
		{
			name = null;
		}
	}
}
