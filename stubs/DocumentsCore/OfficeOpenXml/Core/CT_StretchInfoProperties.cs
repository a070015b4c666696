// Stand-in for the DrawingML a:stretch element of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_StretchInfoProperties : IEG_FillModeProperties
	{
		public CT_RelativeRect FillRect { get; set; }

		TResult IEG_FillModeProperties.Accept<TArg, TResult>( IEG_FillModePropertiesVisitor<TArg, TResult> visitor, TArg argument )
		{
			return visitor.VisitCT_StretchInfoProperties( this, argument );
		}
	}
}
