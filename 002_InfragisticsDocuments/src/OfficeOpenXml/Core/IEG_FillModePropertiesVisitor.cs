/*
 * Dispatch target for the two fill modes; CT_StretchInfoProperties reaches its method through an
 * explicit Accept.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal interface IEG_FillModePropertiesVisitor<TArg, TResult>
	{
		TResult VisitCT_StretchInfoProperties(CT_StretchInfoProperties value, TArg argument);
		TResult VisitCT_TileInfoProperties(CT_TileInfoProperties value, TArg argument);
	}
}
