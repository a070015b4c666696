// Stand-in for the header/footer VML drawing of a worksheet in the XLSX part framework.
// It only keeps the part's bytes and shapes it is given; it does not interpret them.
using System.Collections.Generic;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX
{
	internal sealed class LegacyDrawingHFInfo
	{
		public readonly byte[] DrawingFileBytes;
		public readonly List<LegacyShapeData> Shapes;

		public LegacyDrawingHFInfo(byte[] drawingFileBytes, List<LegacyShapeData> shapes)
		{
			this.DrawingFileBytes = drawingFileBytes;
			this.Shapes = shapes;
		}
	}
}
