/*
 * Only the two fills a line may carry, so a visitor here never receives blip or group fills.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core {
	internal interface IEG_LineFillPropertiesVisitor<TArg, TResult> {
		TResult VisitCT_NoFillProperties( CT_NoFillProperties value, TArg argument );
		TResult VisitCT_SolidFillProperties( CT_SolidFillProperties value, TArg argument );
	}
}
