/*
 * One method per concrete EG_ColorChoice; each colour class's Accept calls only its own method.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core {
	internal interface IEG_ColorChoiceVisitor<TArg, TResult> {
		TResult VisitCT_SchemeColor( CT_SchemeColor value, TArg argument );
		TResult VisitCT_SRgbColor( CT_SRgbColor value, TArg argument );
		TResult VisitCT_SysColor( CT_SysColor value, TArg argument );
	}
}
