namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// a:picLocks: what a user may not change on a picture.
	/// </summary>
	internal class CT_PictureLocking
	{
		public bool NoChangeAspect { get; set; }
	}
}
