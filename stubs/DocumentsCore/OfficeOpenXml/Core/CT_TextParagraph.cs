// Stand-in for the DrawingML p element of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
using System.Collections.Generic;

namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_TextParagraph
	{
		private readonly List<IEG_TextRun> r = new List<IEG_TextRun>();

		public CT_TextParagraphProperties PPr { get; set; }
		public List<IEG_TextRun> R { get { return this.r; } }
	}
}
