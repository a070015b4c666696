/*
 * Plain data holder for an IAdjustHandle, with a position and nullable X and Y settings; it has no
 * logic of its own.
 */
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Core {

	internal class CT_XYAdjustHandle : IAdjustHandle {
		/// <summary>
		/// Pos is a reference and may be null; the other members use Nullable.
		/// </summary>
		public CT_AdjPoint2D				Pos { get; set; }
		public System.Nullable<ST_GeomGuideName>			GdRefX { get; set; }
		public System.Nullable<ST_AdjCoordinate>	    	MinX { get; set; }
		public System.Nullable<ST_AdjCoordinate>	    	MaxX { get; set; }
		public System.Nullable<ST_GeomGuideName>			GdRefY { get; set; }
		public System.Nullable<ST_AdjCoordinate>	    	MinY { get; set; }
		public System.Nullable<ST_AdjCoordinate>	    	MaxY { get; set; }
	}
}
