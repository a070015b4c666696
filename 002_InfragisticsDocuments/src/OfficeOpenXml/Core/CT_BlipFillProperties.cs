namespace Infragistics.Documents.OfficeOpenXml.Core {

	/// <summary>
	/// a:blipFill, an image fill; Blip is null when absent.
	/// </summary>
	internal class CT_BlipFillProperties : IEG_FillProperties {
		public CT_Blip Blip { get; set; }

		TResult IEG_FillProperties.Accept<TArg, TResult>( IEG_FillPropertiesVisitor<TArg, TResult> visitor, TArg argument ) {
			return visitor.VisitCT_BlipFillProperties( this, argument );
		}
	}
}
