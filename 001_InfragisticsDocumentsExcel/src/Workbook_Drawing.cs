using System;
using System.Drawing;

namespace Infragistics.Documents.Excel
{
	// The resolution of the screen, the conversions between pixels and twips (1/1440 inch), and where linked images are
	// looked for.
	public partial class Workbook
	{
		#region Member Variables

		private static SizeF? processDpi;

		#endregion //Member Variables

		#region Properties

		/// <summary>
		/// The folder of the file the workbook is loaded from, against which relative links to images are resolved; null
		/// when the workbook was not loaded from a file.
		/// </summary>
		internal string LoadingPath { get; set; }

		/// <summary>
		/// The resolution this process draws at, in dots per inch (96 when it cannot be read).
		/// </summary>
		internal static SizeF ProcessDpi
		{
			get
			{
				if (Workbook.processDpi == null)
					Workbook.processDpi = Utilities.GetProcessDpi();

				return Workbook.processDpi.Value;
			}
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// The resolution of the screen in dots per inch, across or down: the one the desktop is set to, else the process's.
		/// </summary>
		internal static double GetScreenDpi(Workbook workbook, bool isVertical)
		{
			SizeF dpi = Utilities.GetRegistryDpi();
			return isVertical ? dpi.Height : dpi.Width;
		}

		internal static double ConvertPixelsToTwips(Workbook workbook, double pixels, bool isVertical)
		{
			return pixels * 1440 / Workbook.GetScreenDpi(workbook, isVertical);
		}

		/// <param name="workbook">The workbook.</param>
		/// <param name="twips">The distance in twips.</param>
		/// <param name="isVertical">Whether the distance is down the screen.</param>
		/// <param name="roundToWholePixels">Whether the result is rounded to whole pixels.</param>
		internal static double ConvertTwipsToPixels(Workbook workbook, int twips, bool isVertical, bool roundToWholePixels)
		{
			double pixels = twips * Workbook.GetScreenDpi(workbook, isVertical) / 1440;
			return roundToWholePixels ? MathUtilities.MidpointRoundingAwayFromZero(pixels) : pixels;
		}

		#endregion //Methods
	}
}
