using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	// The shapes and cell comments of a worksheet, and the column widths in the units the shapes are placed in.
	public partial class Worksheet
	{
		#region Constants

		// The width in pixels of a digit of the default font (Calibri 11 point) at 96 DPI, the unit column widths are
		// counted in, and the padding a column adds around its text.
		private const int DefaultFontDigitWidth = 7;
		private const int ColumnPaddingInPixels = 5;

		#endregion //Constants

		#region Member Variables

		private Dictionary<WorksheetCell, WorksheetCellComment> cellOwnedComments;
		private WorksheetShapeCollection shapes;

		#endregion //Member Variables

		#region Properties

		/// <summary>
		/// Gets the shapes placed on the worksheet.
		/// </summary>
		public WorksheetShapeCollection Shapes
		{
			get
			{
				if (this.shapes == null)
					this.shapes = new WorksheetShapeCollection();

				return this.shapes;
			}
		}

		internal Dictionary<WorksheetCell, WorksheetCellComment> CellOwnedComments
		{
			get
			{
				if (this.cellOwnedComments == null)
					this.cellOwnedComments = new Dictionary<WorksheetCell, WorksheetCellComment>();

				return this.cellOwnedComments;
			}
		}

		internal bool HasCellOwnedComments
		{
			get { return this.cellOwnedComments != null && this.cellOwnedComments.Count > 0; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Converts a column width in 1/256ths of the default font's digit width to other units.
		/// </summary>
		/// <param name="width">The width in 1/256ths of a character.</param>
		/// <param name="units">The units to convert to.</param>
		/// <param name="roundToWholePixels">Whether the width is first taken to whole pixels, as the screen shows it.</param>
		internal double ConvertFromCharacter256thsIntHorizontal(int width, WorksheetColumnWidthUnit units, bool roundToWholePixels)
		{
			if (units == WorksheetColumnWidthUnit.Character256th)
				return width;

			if (units == WorksheetColumnWidthUnit.Character)
				return width / 256d;

			double pixels = width * DefaultFontDigitWidth / 256d;
			if (roundToWholePixels)
				pixels = Math.Truncate(pixels);

			switch (units)
			{
				case WorksheetColumnWidthUnit.CharacterPaddingExcluded:
					return Math.Max(0, pixels - ColumnPaddingInPixels) / DefaultFontDigitWidth;

				case WorksheetColumnWidthUnit.Pixel:
					return pixels;

				case WorksheetColumnWidthUnit.Point:
					return pixels * 72 / Workbook.GetScreenDpi(this.Workbook, false);

				default:
					return Workbook.ConvertPixelsToTwips(this.Workbook, pixels, false);
			}
		}

		/// <summary>
		/// Called when the cell formats of a column change, which may change the heights that rows measured for their text.
		/// The rows keep their heights: no row measures its height from its text.
		/// </summary>
		internal void DirtyMeasuredRowHeight() { }

		internal int GetColumnWidthInTwips(int columnIndex)
		{
			return (int)MathUtilities.MidpointRoundingAwayFromZero(this.ConvertFromCharacter256thsIntHorizontal(
				this.GetColumnWidthIn256ths(columnIndex, false), WorksheetColumnWidthUnit.Twip, false));
		}

		#endregion //Methods
	}
}
