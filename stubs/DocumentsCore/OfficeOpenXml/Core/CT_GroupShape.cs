// Stand-in for the DrawingML grpSp element of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
using System.Collections.Generic;

namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_GroupShape : IGraphicalObjectContent
	{
		private readonly List<IGraphicalObjectContent> shapes = new List<IGraphicalObjectContent>();

		public CT_GroupShapeNonVisual NvGrpSpPr { get; set; }
		public CT_GroupShapeProperties GrpSpPr { get; set; }
		public List<IGraphicalObjectContent> Shapes { get { return this.shapes; } }

		public TResult Accept<TArg, TResult>(IGraphicalObjectContentVisitor<TArg, TResult> visitor, TArg argument)
		{
			return visitor.VisitCT_GroupShape(this, argument);
		}
	}
}
