using System;
using System.Drawing;
using Infragistics.Documents.OfficeOpenXml.Core;

namespace Infragistics.Documents.Excel
{
	internal static partial class Utilities
	{
		#region GetCT_Transform2D

		/// <summary>
		/// The DrawingML transform of a placed shape: its rotation, flips, and its bounds on the worksheet in EMUs.
		/// </summary>
		public static CT_Transform2D GetCT_Transform2D(WorksheetShape shape)
		{
			Rectangle bounds = shape.GetBoundsInTwips();

			return new CT_Transform2D
			{
				Rotation = new ST_Angle((int)Math.Round(shape.Rotation * 60000)),
				HorizontalFlip = shape.FlippedHorizontally,
				VerticalFlip = shape.FlippedVertically,
				Offset = new CT_Point2D { X = (ST_Coordinate)TwipsToEMU(bounds.X), Y = (ST_Coordinate)TwipsToEMU(bounds.Y) },
				Extents = new CT_PositiveSize2D { CX = new ST_PositiveCoordinate(TwipsToEMU(bounds.Width)), CY = new ST_PositiveCoordinate(TwipsToEMU(bounds.Height)) },
			};
		}

		#endregion //GetCT_Transform2D
	}
}
