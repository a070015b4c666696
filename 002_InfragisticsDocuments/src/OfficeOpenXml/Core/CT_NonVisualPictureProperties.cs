namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// cNvPicPr: the non-visual drawing properties of a picture.
	/// </summary>
	internal class CT_NonVisualPictureProperties
	{
		public CT_PictureLocking PicLocks { get; set; }
	}
}
