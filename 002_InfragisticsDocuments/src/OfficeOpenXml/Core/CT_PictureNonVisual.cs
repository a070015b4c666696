namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// xdr:nvPicPr, the non-visual properties of a picture.
	/// </summary>
	internal class CT_PictureNonVisual : CT_NonVisualBase
	{
		public CT_NonVisualPictureProperties CNvPicPr { get; set; }
	}
}
