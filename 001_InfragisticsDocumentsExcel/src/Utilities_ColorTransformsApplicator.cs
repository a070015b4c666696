/*
 * Applies one DrawingML colour transform to a colour through the visitor interface, and each visit
 * returns the changed colour, so a caller can pass one colour through a list of transforms in
 * order. Most channel transforms come in three kinds: a plain one sets the channel to a share of
 * its full scale, Mod scales the current value, and Off adds a share of the full scale. RGB and
 * alpha transforms use the UpdateChannel overload whose lambda takes no argument and reads the
 * captured colour. Hue, saturation and luminance use the overload that passes the lambda the
 * channel's current value on the 0..240 scale.
 */
namespace Infragistics.Documents.Excel
{
	using System;
	using Infragistics.Documents.OfficeOpenXml.Core;
	using System.Drawing;

	internal static partial class Utilities
	{
		#region ColorTransformsApplicator Class

		// The transforms other than SatMod, SatOff, Shade and Tint. Percentages are given as 100 for 100%; RGB
		// channels are on 0..255, and hue, saturation and luminance on 0..240 as the HLS conversions use them.
		private partial class ColorTransformsApplicator
		{
			#region IEG_ColorTransformVisitor<Color,Color> Members

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_Alpha(ColorTransform_Alpha value, Color color)
			{
				// A value of 100 gives RGBMAX, which is fully opaque, and the current alpha is not
				// read.
				return UpdateChannel(color, ColorChannelRGB.A, () => RGBMAX * (value.Value / 100));
			}

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_AlphaMod(ColorTransform_AlphaMod value, Color color)
			{
				// Scales the current alpha by the percentage, so a value of 200 doubles it.
				return UpdateChannel(color, ColorChannelRGB.A, () => color.A * (value.Value / 100));
			}

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_AlphaOff(ColorTransform_AlphaOff value, Color color)
			{
				// Adds a share of the full 0..255 range to the current alpha, so a value of 100
				// adds 255.
				return UpdateChannel(color, ColorChannelRGB.A, () => color.A + RGBMAX * (value.Value / 100));
			}

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_Red(ColorTransform_Red value, Color color)
			{
				// The red, green and blue transforms below follow the same set, scale and offset
				// pattern as alpha.
				return UpdateChannel(color, ColorChannelRGB.R, () => RGBMAX * (value.Value / 100));
			}

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_RedMod(ColorTransform_RedMod value, Color color)
			{
				return UpdateChannel(color, ColorChannelRGB.R, () => color.R * (value.Value / 100));
			}

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_RedOff(ColorTransform_RedOff value, Color color)
			{
				return UpdateChannel(color, ColorChannelRGB.R, () => color.R + RGBMAX * (value.Value / 100));
			}

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_Green(ColorTransform_Green value, Color color)
			{
				return UpdateChannel(color, ColorChannelRGB.G, () => RGBMAX * (value.Value / 100));
			}

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_GreenMod(ColorTransform_GreenMod value, Color color)
			{
				return UpdateChannel(color, ColorChannelRGB.G, () => color.G * (value.Value / 100));
			}

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_GreenOff(ColorTransform_GreenOff value, Color color)
			{
				return UpdateChannel(color, ColorChannelRGB.G, () => color.G + RGBMAX * (value.Value / 100));
			}

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_Blue(ColorTransform_Blue value, Color color)
			{
				return UpdateChannel(color, ColorChannelRGB.B, () => RGBMAX * (value.Value / 100));
			}

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_BlueMod(ColorTransform_BlueMod value, Color color)
			{
				return UpdateChannel(color, ColorChannelRGB.B, () => color.B * (value.Value / 100));
			}

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_BlueOff(ColorTransform_BlueOff value, Color color)
			{
				return UpdateChannel(color, ColorChannelRGB.B, () => color.B + RGBMAX * (value.Value / 100));
			}

			// Angles are in degrees; a full turn of 360 is the whole hue scale of 240.
			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_Hue(ColorTransform_Hue value, Color color)
			{
				// Sets the hue outright and ignores the current hue; 90 degrees gives 90 * 240 /
				// 360 = 60.
				return UpdateChannel(color, ColorChannelHSL.H, h => value.Value * HLSMAX / 360);
			}

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_HueMod(ColorTransform_HueMod value, Color color)
			{
				// The scaled hue wraps back into the scale, so h = 160 with a value of 200 becomes
				// 320 % 240 = 80.
				return UpdateChannel(color, ColorChannelHSL.H, h => h * (value.Value / 100) % HLSMAX);
			}

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_HueOff(ColorTransform_HueOff value, Color color)
			{
				// The offset is converted to hue units and reduced below one full turn. HLSMAX is
				// added before the last modulo so that a negative offset still gives a hue in
				// 0..239. For example, h = 200 with 180 degrees gives (200 + 120 + 240) % 240 =
				// 80.
				return UpdateChannel(color, ColorChannelHSL.H, h => (h + value.Value * HLSMAX / 360 % HLSMAX + HLSMAX) % HLSMAX);
			}

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_Sat(ColorTransform_Sat value, Color color)
			{
				// Sat and Lum set the channel to a share of 240 and ignore the current value,
				// unlike LumMod and LumOff below.
				return UpdateChannel(color, ColorChannelHSL.S, s => HLSMAX * (value.Value / 100));
			}

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_Lum(ColorTransform_Lum value, Color color)
			{
				return UpdateChannel(color, ColorChannelHSL.L, l => HLSMAX * (value.Value / 100));
			}

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_LumMod(ColorTransform_LumMod value, Color color)
			{
				// Scales the current luminance by the percentage, so a value of 200 doubles it;
				// unlike HueMod, this has no wrap-around.
				return UpdateChannel(color, ColorChannelHSL.L, l => l * (value.Value / 100));
			}

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_LumOff(ColorTransform_LumOff value, Color color)
			{
				return UpdateChannel(color, ColorChannelHSL.L, l => l + HLSMAX * (value.Value / 100));
			}

			// The complement is the hue half a turn away.
			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_Comp(ColorTransform_Comp value, Color color)
			{
				// For example, h = 200 becomes (200 + 120) % 240 = 80.
				return UpdateChannel(color, ColorChannelHSL.H, h => (h + HLSMAX / 2) % HLSMAX);
			}

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_Inv(ColorTransform_Inv value, Color color)
			{
				// Each channel is inverted by its own call, and color is reassigned between calls
				// so each call starts from the colour the previous one returned; none of these
				// steps targets alpha.
				color = UpdateChannel(color, ColorChannelRGB.R, () => RGBMAX - color.R);
				color = UpdateChannel(color, ColorChannelRGB.G, () => RGBMAX - color.G);
				return UpdateChannel(color, ColorChannelRGB.B, () => RGBMAX - color.B);
			}

			// Each channel takes the colour's weighted luminance.
			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_Gray(ColorTransform_Gray value, Color color)
			{
				// Pure red (255, 0, 0) gives 76.245, and the same double is passed to all three
				// channels.
				double gray = 0.299 * color.R + 0.587 * color.G + 0.114 * color.B;
				color = UpdateChannel(color, ColorChannelRGB.R, () => gray);
				color = UpdateChannel(color, ColorChannelRGB.G, () => gray);
				return UpdateChannel(color, ColorChannelRGB.B, () => gray);
			}

			#endregion
		}

		#endregion // ColorTransformsApplicator Class
	}
}
