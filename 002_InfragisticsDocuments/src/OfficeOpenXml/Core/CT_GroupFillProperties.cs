namespace Infragistics.Documents.OfficeOpenXml.Core {

	/// <summary>
	/// a:grpFill, the fill of the containing group.
	/// </summary>
	internal class CT_GroupFillProperties : IEG_FillProperties {
		TResult IEG_FillProperties.Accept<TArg, TResult>( IEG_FillPropertiesVisitor<TArg, TResult> visitor, TArg argument ) {
			return visitor.VisitCT_GroupFillProperties( this, argument );
		}
	}
}
