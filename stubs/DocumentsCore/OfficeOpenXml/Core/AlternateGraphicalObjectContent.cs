// Stand-in for the DrawingML mc:AlternateContent around a graphical object of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
using System;
using System.Collections.Generic;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;

namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class AlternateGraphicalObjectContent : IGraphicalObjectContent
	{
		public List<Tuple<XmlNamespaceDefinitionBase[], IGraphicalObjectContent>> ChoicesByRequiredNamespaces { get; set; }
		public IGraphicalObjectContent FallbackContent { get; set; }

		public TResult Accept<TArg, TResult>(IGraphicalObjectContentVisitor<TArg, TResult> visitor, TArg argument)
		{
			return visitor.VisitAlternateGraphicalObjectContent(this, argument);
		}
	}
}
