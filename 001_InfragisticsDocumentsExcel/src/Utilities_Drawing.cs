using System;
using System.Drawing;
using Infragistics.Documents.OfficeOpenXml.Core;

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
	}
}
