// Stand-in for the DrawingML rPr element of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_TextCharacterProperties
	{
		public int? Sz { get; set; }
		public bool? B { get; set; }
		public bool? I { get; set; }
		public ST_TextUnderlineType? U { get; set; }
		public ST_TextStrikeType? Strike { get; set; }
		public ST_Percentage? Baseline { get; set; }
		public IEG_FillProperties Fill { get; set; }
		public CT_TextFont Latin { get; set; }
	}
}
