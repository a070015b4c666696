/*
 * Stores tile fill settings as nullable properties and joins the fill-mode visitor pattern, so
 * code holding an IEG_FillModeProperties can reach tile-specific handling.
 */
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Core {
	internal class CT_TileInfoProperties : IEG_FillModeProperties {

		public CT_TileInfoProperties(){

		}

		public System.Nullable<ST_RectAlignment> Algn { get; set; }


		public System.Nullable<ST_TileFlipMode> Flip { get; set; }

		public System.Nullable<ST_Percentage> Sx   { get; set; }
		public System.Nullable<ST_Percentage> Sy   { get; set; }
		public System.Nullable<ST_Coordinate> Tx   { get; set; }
		public System.Nullable<ST_Coordinate> Ty   { get; set; }


		/// <summary>
		/// Reachable only through the interface; it passes itself and the argument to the visitor
		/// and returns the visitor's result.
		/// </summary>
		TResult IEG_FillModeProperties.Accept<TArg, TResult>( IEG_FillModePropertiesVisitor<TArg, TResult> visitor, TArg argument ) {
			return visitor.VisitCT_TileInfoProperties( this, argument );
		}
	}
}
