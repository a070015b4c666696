namespace Infragistics.Documents.Excel
{
	using System;
	using System.Drawing;
	using Infragistics.Documents.OfficeOpenXml.Core;

	internal static partial class Utilities
	{
		#region ConvertRGBToHLS

		/// <summary>
		/// Converts a colour to hue, luminance and saturation, each on the 0..HLSMAX (240) scale. A grey has the hue
		/// UNDEFINED and the saturation 0.
		/// </summary>
		public static void ConvertRGBToHLS(Color color, out int H, out int L, out int S)
		{
			int R = color.R;
			int G = color.G;
			int B = color.B;

			int cMax = Math.Max(Math.Max(R, G), B);
			int cMin = Math.Min(Math.Min(R, G), B);

			L = (((cMax + cMin) * HLSMAX) + RGBMAX) / (2 * RGBMAX);

			if (cMax == cMin)
			{
				S = 0;
				H = UNDEFINED;
				return;
			}

			if (L <= (HLSMAX / 2))
				S = (((cMax - cMin) * HLSMAX) + ((cMax + cMin) / 2)) / (cMax + cMin);
			else
				S = (((cMax - cMin) * HLSMAX) + ((2 * RGBMAX - cMax - cMin) / 2)) / (2 * RGBMAX - cMax - cMin);

			int Rdelta = (((cMax - R) * (HLSMAX / 6)) + ((cMax - cMin) / 2)) / (cMax - cMin);
			int Gdelta = (((cMax - G) * (HLSMAX / 6)) + ((cMax - cMin) / 2)) / (cMax - cMin);
			int Bdelta = (((cMax - B) * (HLSMAX / 6)) + ((cMax - cMin) / 2)) / (cMax - cMin);

			if (R == cMax)
				H = Bdelta - Gdelta;
			else if (G == cMax)
				H = (HLSMAX / 3) + Rdelta - Bdelta;
			else
				H = ((2 * HLSMAX) / 3) + Gdelta - Rdelta;

			if (H < 0)
				H += HLSMAX;
			if (H > HLSMAX)
				H -= HLSMAX;
		}

		#endregion //ConvertRGBToHLS

		#region ConvertHLSToRGB

		/// <summary>
		/// Converts hue, luminance and saturation on the 0..HLSMAX (240) scale to an opaque colour.
		/// </summary>
		public static Color ConvertHLSToRGB(int H, int L, int S)
		{
			int R, G, B;

			if (S == 0)
			{
				R = G = B = (L * RGBMAX) / HLSMAX;
			}
			else
			{
				int magic2;
				if (L <= (HLSMAX / 2))
					magic2 = (L * (HLSMAX + S) + (HLSMAX / 2)) / HLSMAX;
				else
					magic2 = L + S - ((L * S) + (HLSMAX / 2)) / HLSMAX;

				int magic1 = 2 * L - magic2;

				R = (HueToRGB(magic1, magic2, H + (HLSMAX / 3)) * RGBMAX + (HLSMAX / 2)) / HLSMAX;
				G = (HueToRGB(magic1, magic2, H) * RGBMAX + (HLSMAX / 2)) / HLSMAX;
				B = (HueToRGB(magic1, magic2, H - (HLSMAX / 3)) * RGBMAX + (HLSMAX / 2)) / HLSMAX;
			}

			return Color.FromArgb(RGBMAX,
				Math.Max(0, Math.Min(RGBMAX, R)),
				Math.Max(0, Math.Min(RGBMAX, G)),
				Math.Max(0, Math.Min(RGBMAX, B)));
		}

		#endregion //ConvertHLSToRGB

		#region ToWorkbookColorInfo

		/// <summary>
		/// The colour a DrawingML colour choice stands for, with its transforms applied (a theme colour with only a
		/// luminance change stays a theme colour with a tint).
		/// </summary>
		public static WorkbookColorInfo ToWorkbookColorInfo(this EG_ColorChoice colorChoice, Workbook workbook)
		{
			if (colorChoice == null)
				return null;

			return colorChoice.Accept(WorkbookColorInfoCreator.Instance, workbook);
		}

		/// <summary>
		/// The colour of a solid fill; null for no fill, an image fill or the group's fill.
		/// </summary>
		public static WorkbookColorInfo ToWorkbookColorInfo(this IEG_FillProperties fill, Workbook workbook)
		{
			if (fill == null)
				return null;

			return fill.Accept(WorkbookColorInfoCreator.Instance, workbook);
		}

		#endregion //ToWorkbookColorInfo

		#region ToWorkbookThemeColorType

		public static WorkbookThemeColorType ToWorkbookThemeColorType(this ST_SchemeColorVal value)
		{
			switch (value)
			{
				case ST_SchemeColorVal.bg1:
				case ST_SchemeColorVal.lt1: return WorkbookThemeColorType.Light1;
				case ST_SchemeColorVal.bg2:
				case ST_SchemeColorVal.lt2: return WorkbookThemeColorType.Light2;
				case ST_SchemeColorVal.tx2:
				case ST_SchemeColorVal.dk2: return WorkbookThemeColorType.Dark2;
				case ST_SchemeColorVal.accent1: return WorkbookThemeColorType.Accent1;
				case ST_SchemeColorVal.accent2: return WorkbookThemeColorType.Accent2;
				case ST_SchemeColorVal.accent3: return WorkbookThemeColorType.Accent3;
				case ST_SchemeColorVal.accent4: return WorkbookThemeColorType.Accent4;
				case ST_SchemeColorVal.accent5: return WorkbookThemeColorType.Accent5;
				case ST_SchemeColorVal.accent6: return WorkbookThemeColorType.Accent6;
				case ST_SchemeColorVal.hlink: return WorkbookThemeColorType.Hyperlink;
				case ST_SchemeColorVal.folHlink: return WorkbookThemeColorType.FollowedHyperlink;

				// tx1, dk1, and the placeholder colour, which takes the text colour when nothing supplies it
				default: return WorkbookThemeColorType.Dark1;
			}
		}

		#endregion //ToWorkbookThemeColorType

		#region ToST_SchemeColorVal

		public static ST_SchemeColorVal ToST_SchemeColorVal(WorkbookThemeColorType value)
		{
			switch (value)
			{
				case WorkbookThemeColorType.Light1: return ST_SchemeColorVal.lt1;
				case WorkbookThemeColorType.Dark1: return ST_SchemeColorVal.dk1;
				case WorkbookThemeColorType.Light2: return ST_SchemeColorVal.lt2;
				case WorkbookThemeColorType.Dark2: return ST_SchemeColorVal.dk2;
				case WorkbookThemeColorType.Accent1: return ST_SchemeColorVal.accent1;
				case WorkbookThemeColorType.Accent2: return ST_SchemeColorVal.accent2;
				case WorkbookThemeColorType.Accent3: return ST_SchemeColorVal.accent3;
				case WorkbookThemeColorType.Accent4: return ST_SchemeColorVal.accent4;
				case WorkbookThemeColorType.Accent5: return ST_SchemeColorVal.accent5;
				case WorkbookThemeColorType.Accent6: return ST_SchemeColorVal.accent6;
				case WorkbookThemeColorType.Hyperlink: return ST_SchemeColorVal.hlink;
				default: return ST_SchemeColorVal.folHlink;
			}
		}

		#endregion //ToST_SchemeColorVal

		#region System colours

		// The system colour of each ST_SystemColorVal, in the enumeration's order.
		private static readonly KnownColor[] SystemColorValKnownColors = new KnownColor[]
		{
			KnownColor.ScrollBar, KnownColor.Desktop, KnownColor.ActiveCaption, KnownColor.InactiveCaption, KnownColor.Menu,
			KnownColor.Window, KnownColor.WindowFrame, KnownColor.MenuText, KnownColor.WindowText, KnownColor.ActiveCaptionText,
			KnownColor.ActiveBorder, KnownColor.InactiveBorder, KnownColor.AppWorkspace, KnownColor.Highlight, KnownColor.HighlightText,
			KnownColor.Control, KnownColor.ControlDark, KnownColor.GrayText, KnownColor.ControlText, KnownColor.InactiveCaptionText,
			KnownColor.ControlLightLight, KnownColor.ControlDarkDark, KnownColor.ControlLight, KnownColor.InfoText, KnownColor.Info,
			KnownColor.HotTrack, KnownColor.GradientActiveCaption, KnownColor.GradientInactiveCaption, KnownColor.MenuHighlight, KnownColor.MenuBar,
		};

		/// <summary>
		/// The system colour a DrawingML system colour name stands for.
		/// </summary>
		public static Color ToColor(this ST_SystemColorVal value)
		{
			return Color.FromKnownColor(SystemColorValKnownColors[(int)value]);
		}

		/// <summary>
		/// The DrawingML name of a system colour, or null for any other colour.
		/// </summary>
		public static ST_SystemColorVal? ToST_SystemColorVal(Color color)
		{
			if (color.IsSystemColor == false)
				return null;

			int index = Array.IndexOf(SystemColorValKnownColors, color.ToKnownColor());
			if (index < 0)
				return null;

			return (ST_SystemColorVal)index;
		}

		#endregion //System colours
	}
}
