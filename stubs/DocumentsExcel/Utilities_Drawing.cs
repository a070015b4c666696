// Stand-in for the conversions between shapes and the DrawingML elements of the XLSX part framework: the text settings
// are mapped value for value; a group's transform carries only its flips, not its offset and size, and a cell format
// value is copied by name.
using System;
using System.Drawing;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Excel;

namespace Infragistics.Documents.Excel
{
	internal static partial class Utilities
	{
		public static void CopyCellFormatValue(WorksheetCellFormatData source, WorksheetCellFormatData destination, CellFormatValue value)
		{
			destination.SetValue(value, source.GetValue(value));
		}

		public static CT_GroupTransform2D GetCT_GroupTransform2D(WorksheetShapeGroup group)
		{
			return new CT_GroupTransform2D { HorizontalFlip = group.FlippedHorizontally, VerticalFlip = group.FlippedVertically };
		}

		public static FontUnderlineStyle ToFontUnderlineStyle(ST_TextUnderlineType value)
		{
			switch (value)
			{
				case ST_TextUnderlineType.none: return FontUnderlineStyle.None;
				case ST_TextUnderlineType.dbl:
				case ST_TextUnderlineType.wavyDbl: return FontUnderlineStyle.Double;
				default: return FontUnderlineStyle.Single;
			}
		}

		public static HorizontalTextAlignment ToHorizontalTextAlignment(ST_TextAlignType value)
		{
			switch (value)
			{
				case ST_TextAlignType.ctr: return HorizontalTextAlignment.Center;
				case ST_TextAlignType.r: return HorizontalTextAlignment.Right;
				case ST_TextAlignType.just:
				case ST_TextAlignType.justLow: return HorizontalTextAlignment.Justified;
				case ST_TextAlignType.dist:
				case ST_TextAlignType.thaiDist: return HorizontalTextAlignment.Distributed;
				default: return HorizontalTextAlignment.Left;
			}
		}

		public static ST_TextAlignType ToST_TextAlignType(HorizontalTextAlignment value)
		{
			switch (value)
			{
				case HorizontalTextAlignment.Center: return ST_TextAlignType.ctr;
				case HorizontalTextAlignment.Right: return ST_TextAlignType.r;
				case HorizontalTextAlignment.Justified: return ST_TextAlignType.just;
				case HorizontalTextAlignment.Distributed: return ST_TextAlignType.dist;
				default: return ST_TextAlignType.l;
			}
		}

		public static ST_TextAnchoringType ToST_TextAnchoringType(VerticalTextAlignment value)
		{
			switch (value)
			{
				case VerticalTextAlignment.Center: return ST_TextAnchoringType.ctr;
				case VerticalTextAlignment.Bottom: return ST_TextAnchoringType.b;
				default: return ST_TextAnchoringType.t;
			}
		}

		public static ST_TextUnderlineType ToST_TextUnderlineType(FontUnderlineStyle value)
		{
			switch (value)
			{
				case FontUnderlineStyle.None: return ST_TextUnderlineType.none;
				case FontUnderlineStyle.Double:
				case FontUnderlineStyle.DoubleAccounting: return ST_TextUnderlineType.dbl;
				default: return ST_TextUnderlineType.sng;
			}
		}

		public static VerticalTextAlignment ToVerticalTextAlignment(ST_TextAnchoringType value)
		{
			switch (value)
			{
				case ST_TextAnchoringType.ctr: return VerticalTextAlignment.Center;
				case ST_TextAnchoringType.b: return VerticalTextAlignment.Bottom;
				default: return VerticalTextAlignment.Top;
			}
		}

		/// <summary>
		/// The cell of a drawing marker and the position in it in percent of the cell's width and height.
		/// </summary>
		public static Tuple<WorksheetCell, PointF> ToWorksheetCellAndPosition(CT_Marker marker, Worksheet worksheet)
		{
			WorksheetCell cell = worksheet.Rows[marker.Row].Cells[marker.Col];
			int width = worksheet.GetColumnWidthInTwips(marker.Col);
			int height = worksheet.GetRowHeightInTwips(marker.Row, false);
			float x = width == 0 ? 0 : (float)Math.Min(100, marker.ColOff.GetTwips() * 100 / width);
			float y = height == 0 ? 0 : (float)Math.Min(100, marker.RowOff.GetTwips() * 100 / height);

			return Tuple.Create(cell, new PointF(x, y));
		}
	}
}
