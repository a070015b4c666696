namespace Infragistics.Documents.OfficeOpenXml.Core {

	/// <summary>
	/// a:ln: each member is null when the element leaves it out.
	/// </summary>
	internal class CT_LineProperties {
		public IEG_LineFillProperties Fill { get; set; }
		public System.Nullable<ST_LineWidth> W { get; set; }
		public CT_LineEndProperties HeadEnd { get; set; }
		public CT_LineEndProperties TailEnd { get; set; }
	}
}
