namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	/// <summary>
	/// An anchor of a drawing object (absolute, one-cell or two-cell) and its client data.
	/// </summary>
	internal abstract class EG_Anchor
	{
		public CT_AnchorClientData ClientData { get; set; }

		public abstract TResult Accept<TArg, TResult>(IEG_AnchorVisitor<TArg, TResult> visitor, TArg argument);
	}
}
