/*
 * A no-fill marker that can serve both as a shape fill and as a line fill, sending each kind of
 * visitor to its own method.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core {

	/// <summary>
	/// a:noFill, for shapes and lines alike.
	/// </summary>
	internal class CT_NoFillProperties : IEG_FillProperties, IEG_LineFillProperties {
		TResult IEG_FillProperties.Accept<TArg, TResult>( IEG_FillPropertiesVisitor<TArg, TResult> visitor, TArg argument ) {
			return visitor.VisitCT_NoFillProperties( this, argument );
		}

		/// <summary>
		/// This is an explicit implementation, so the static interface type of the caller's
		/// reference decides whether the line fill visitor or the shape fill visitor is used.
		/// </summary>
		TResult IEG_LineFillProperties.Accept<TArg, TResult>( IEG_LineFillPropertiesVisitor<TArg, TResult> visitor, TArg argument ) {
			return visitor.VisitCT_NoFillProperties( this, argument );
		}
	}
}
