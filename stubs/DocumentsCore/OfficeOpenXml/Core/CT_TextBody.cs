// Stand-in for the DrawingML txBody element of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
using System.Collections.Generic;

namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_TextBody
	{
		private readonly List<CT_TextParagraph> p = new List<CT_TextParagraph>();

		public CT_TextBodyProperties BodyProperties { get; set; }
		public CT_TextListStyle LstStyle { get; set; }
		public List<CT_TextParagraph> P { get { return this.p; } }
	}
}
