/*
 * Marks a CT_Percentage value as the RedMod color transform; Accept, reachable only through
 * IEG_ColorTransform, dispatches to VisitColorTransform_RedMod.
 */
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Core {
	internal class ColorTransform_RedMod : CT_Percentage, IEG_ColorTransform {
		TResult IEG_ColorTransform.Accept<TArg, TResult>( IEG_ColorTransformVisitor<TArg, TResult> visitor, TArg argument ) {
			return visitor.VisitColorTransform_RedMod( this, argument );
		}
	}
}
