namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	/// <summary>
	/// xdr:clientData: whether the object is locked and printed with the sheet.
	/// </summary>
	internal class CT_AnchorClientData
	{
		public bool FLocksWithSheet { get; set; }
		public bool FPrintsWithSheet { get; set; }
	}
}
