// Stand-in for the data the VML drawing part of the XLSX part framework reads for a legacy shape.
// It only keeps what it is given; nothing fills it, since the VML part is not read.
namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX
{
	internal sealed class LegacyShapeData
	{
		public string Style;
		public string SpId;
		public string ShapeId;
		public string FmlaLink;
		public bool? SizeWithCells;
		public bool? MoveWithCells;
		public int[] AnchorData = new int[8];
		public int? Row;
		public int? Column;
	}
}
