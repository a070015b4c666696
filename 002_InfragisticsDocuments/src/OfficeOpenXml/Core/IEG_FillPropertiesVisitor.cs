/*
 * One method per shape fill kind. The no-fill and solid fill classes also implement
 * IEG_LineFillProperties, so they appear in both visitors.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core {
	internal interface IEG_FillPropertiesVisitor<TArg, TResult> {
		TResult VisitCT_BlipFillProperties( CT_BlipFillProperties value, TArg argument );
		TResult VisitCT_GroupFillProperties( CT_GroupFillProperties value, TArg argument );
		TResult VisitCT_NoFillProperties( CT_NoFillProperties value, TArg argument );
		TResult VisitCT_SolidFillProperties( CT_SolidFillProperties value, TArg argument );
	}
}
