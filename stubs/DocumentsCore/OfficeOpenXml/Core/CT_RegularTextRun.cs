// Stand-in for the DrawingML r element of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_RegularTextRun : IEG_TextRun
	{
		public CT_TextCharacterProperties RPr { get; set; }
		public string T { get; set; }

		public TResult Accept<TArg, TResult>(IEG_TextRunVisitor<TArg, TResult> visitor, TArg argument)
		{
			return visitor.VisitCT_RegularTextRun(this, argument);
		}
	}
}
