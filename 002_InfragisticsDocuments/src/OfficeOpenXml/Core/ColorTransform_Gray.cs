/*
 * Marks a CT_GrayscaleTransform value as the Gray color transform; Accept, reachable only through
 * IEG_ColorTransform, dispatches to VisitColorTransform_Gray.
 */
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Core {
	internal class ColorTransform_Gray : CT_GrayscaleTransform, IEG_ColorTransform {
		TResult IEG_ColorTransform.Accept<TArg, TResult>( IEG_ColorTransformVisitor<TArg, TResult> visitor, TArg argument ) {
			return visitor.VisitColorTransform_Gray( this, argument );
		}
	}
}
