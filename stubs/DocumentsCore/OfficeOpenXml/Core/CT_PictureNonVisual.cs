// Stand-in for the DrawingML nvPicPr element of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_PictureNonVisual : CT_NonVisualBase
	{
		public CT_NonVisualPictureProperties CNvPicPr { get; set; }
	}
}
