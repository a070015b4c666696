// Stand-in for the DrawingML xfrm element of a group of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_GroupTransform2D : CT_Transform2D
	{
	}
}
