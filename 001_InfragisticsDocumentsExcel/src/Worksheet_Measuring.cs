using System;

namespace Infragistics.Documents.Excel
{
	// The widths of columns in the units shapes are placed in, and the row height measured from the default font.
	public partial class Worksheet
	{
		#region Constants

		// The width in pixels of a digit of the default font (Calibri 11 point) at 96 DPI, the unit column widths are
		// counted in, and the padding a column adds around its text.
		private const int DefaultFontDigitWidth = 7;
		private const int ColumnPaddingInPixels = 5;

		#endregion //Constants

		#region Member Variables

		private int measuredRowHeight = -1;

		#endregion //Member Variables

		#region Properties

		/// <summary>
		/// The height in twips of a row showing the workbook's default font, measured when first asked for.
		/// </summary>
		internal int MeasuredRowHeight
		{
			get
			{
				if (this.measuredRowHeight < 0)
				{
					Workbook workbook = this.Workbook;
					using (TextMetricsProviderBase metricsProvider = new WinFormsTextMetricsProvider(workbook))
					{
						CellSizeMeasurementContext context = new CellSizeMeasurementContext(workbook, metricsProvider);
						this.measuredRowHeight = context.GetDefaultRowHeightInTwips(workbook.CellFormats.DefaultElement);
					}
				}

				return this.measuredRowHeight;
			}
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
		/// Called when the cell formats of a column change: the row height measured from the default font is measured again
		/// when it is next asked for.
		/// </summary>
		internal void DirtyMeasuredRowHeight()
		{
			this.measuredRowHeight = -1;
		}

		/// <summary>
		/// The width of a column in pixels: 0 when hidden (unless <paramref name="ignoreHidden"/>).
		/// </summary>
		internal double GetColumnWidthInPixels(int columnIndex, bool ignoreHidden)
		{
			return this.ConvertFromCharacter256thsIntHorizontal(this.GetColumnWidthIn256ths(columnIndex, ignoreHidden), WorksheetColumnWidthUnit.Pixel, true);
		}

		/// <summary>
		/// The width of the columns which have no width of their own (the standard width while none is set), in the units.
		/// </summary>
		internal double GetDefaultColumnWidth(WorksheetColumnWidthUnit units)
		{
			return this.ConvertFromCharacter256thsIntHorizontal(this.defaultColumnWidth > 0 ? this.defaultColumnWidth : StandardColumnWidth, units, false);
		}

		/// <summary>
		/// The height of a row in pixels: 0 when hidden (unless <paramref name="ignoreHidden"/>).
		/// </summary>
		internal double GetRowHeightInPixels(int rowIndex, bool ignoreHidden)
		{
			return Workbook.ConvertTwipsToPixels(this.Workbook, this.GetRowHeightInTwips(rowIndex, ignoreHidden), true, true);
		}

		/// <summary>
		/// Sets the default column width given in characters, with or without the padding a column adds around its text.
		/// </summary>
		internal void SetDefaultColumnWidth(double value, WorksheetColumnWidthUnit units)
		{
			if (units == WorksheetColumnWidthUnit.CharacterPaddingExcluded)
				value += (double)ColumnPaddingInPixels / DefaultFontDigitWidth;

			this.DefaultColumnWidth = (int)MathUtilities.MidpointRoundingAwayFromZero(value * 256);
		}

		internal void SetDefaultColumnWidth(double value, WorksheetColumnWidthUnit units, bool addPadding, bool raiseChanged)
		{
			if (addPadding == false && units == WorksheetColumnWidthUnit.CharacterPaddingExcluded)
				units = WorksheetColumnWidthUnit.Character;

			this.SetDefaultColumnWidth(value, units);
		}

		/// <summary>
		/// The width of a column in twips: 0 when hidden (unless <paramref name="treatAllAsVisible"/>).
		/// </summary>
		internal int GetColumnWidthInTwips(int columnIndex, bool treatAllAsVisible = false)
		{
			return (int)MathUtilities.MidpointRoundingAwayFromZero(this.ConvertFromCharacter256thsIntHorizontal(
				this.GetColumnWidthIn256ths(columnIndex, treatAllAsVisible), WorksheetColumnWidthUnit.Twip, false));
		}

		#endregion //Methods
	}
}
