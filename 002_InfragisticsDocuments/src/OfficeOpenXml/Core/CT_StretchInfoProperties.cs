namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// a:stretch: the image is stretched to fill the rectangle FillRect gives.
	/// </summary>
	internal class CT_StretchInfoProperties : IEG_FillModeProperties
	{
		public CT_RelativeRect FillRect { get; set; }

		TResult IEG_FillModeProperties.Accept<TArg, TResult>( IEG_FillModePropertiesVisitor<TArg, TResult> visitor, TArg argument )
		{
			return visitor.VisitCT_StretchInfoProperties( this, argument );
		}
	}
}
