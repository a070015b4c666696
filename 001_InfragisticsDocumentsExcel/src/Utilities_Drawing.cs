using System;
using System.Drawing;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Excel;

namespace Infragistics.Documents.Excel
{
	internal static partial class Utilities
	{
		#region GetCT_Transform2D

		/// <summary>
		/// The DrawingML transform of a shape: its rotation, flips, and, when it is placed on a worksheet, its bounds there
		/// in EMUs (a shape in a group that is not placed itself has no bounds of its own).
		/// </summary>
		public static CT_Transform2D GetCT_Transform2D(WorksheetShape shape)
		{
			CT_Transform2D transform = new CT_Transform2D
			{
				Rotation = new ST_Angle((int)Math.Round(shape.Rotation * 60000)),
				HorizontalFlip = shape.FlippedHorizontally,
				VerticalFlip = shape.FlippedVertically,
			};

			if (shape.Worksheet == null)
				return transform;

			Rectangle bounds = shape.GetBoundsInTwips();
			transform.Offset = new CT_Point2D { X = (ST_Coordinate)TwipsToEMU(bounds.X), Y = (ST_Coordinate)TwipsToEMU(bounds.Y) };
			transform.Extents = new CT_PositiveSize2D { CX = new ST_PositiveCoordinate(TwipsToEMU(bounds.Width)), CY = new ST_PositiveCoordinate(TwipsToEMU(bounds.Height)) };
			return transform;
		}

		#endregion //GetCT_Transform2D

		#region ToShapePositioningMode

		/// <summary>
		/// The positioning mode of a shape whose two-cell anchor has the editAs value.
		/// </summary>
		public static ShapePositioningMode ToShapePositioningMode(ST_EditAs? value)
		{
			switch (value)
			{
				case ST_EditAs.oneCell: return ShapePositioningMode.MoveWithCells;
				case ST_EditAs.absolute: return ShapePositioningMode.DontMoveOrSizeWithCells;
				default: return ShapePositioningMode.MoveAndSizeWithCells;
			}
		}

		#endregion //ToShapePositioningMode

		#region ToST_EditAs

		/// <summary>
		/// The editAs value of the two-cell anchor of a shape with the positioning mode.
		/// </summary>
		public static ST_EditAs ToST_EditAs(ShapePositioningMode value)
		{
			switch (value)
			{
				case ShapePositioningMode.MoveWithCells: return ST_EditAs.oneCell;
				case ShapePositioningMode.DontMoveOrSizeWithCells: return ST_EditAs.absolute;
				default: return ST_EditAs.twoCell;
			}
		}

		#endregion //ToST_EditAs
	}
}
