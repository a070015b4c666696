// Stand-in for the DrawingML graphicData element of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
using System;
using System.Collections.Generic;

namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_GraphicalObjectData
	{
		public string Uri { get; set; }
		public List<Tuple<string, object>> ContentByStrictElementName { get; set; }
	}
}
