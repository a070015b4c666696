namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal interface IEG_FillModePropertiesVisitor<TArg, TResult>
	{
		TResult VisitCT_TileInfoProperties(CT_TileInfoProperties value, TArg argument);
	}
}
