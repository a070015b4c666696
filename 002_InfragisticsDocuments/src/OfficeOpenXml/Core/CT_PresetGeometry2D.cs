namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// a:prstGeom, a preset geometry and its adjust values.
	/// </summary>
	internal class CT_PresetGeometry2D : IEG_Geometry
	{
		public ST_ShapeType Prst { get; set; }
		public CT_GeomGuideList AvLst { get; set; }

		public TResult Accept<TArg, TResult>(IEG_GeometryVisitor<TArg, TResult> visitor, TArg argument)
		{
			return visitor.VisitCT_PresetGeometry2D(this, argument);
		}
	}
}
