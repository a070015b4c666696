namespace Infragistics.Documents.OfficeOpenXml.Core {

	/// <summary>
	/// a:blipFill, an image fill: the image and how it fills the shape (stretched or tiled); each is null when absent.
	/// </summary>
	internal class CT_BlipFillProperties : IEG_FillProperties {
		public CT_Blip Blip { get; set; }
		public IEG_FillModeProperties FillMode { get; set; }

		TResult IEG_FillProperties.Accept<TArg, TResult>( IEG_FillPropertiesVisitor<TArg, TResult> visitor, TArg argument ) {
			return visitor.VisitCT_BlipFillProperties( this, argument );
		}
	}
}
