/*
 * Applies color transforms to System.Drawing colors through a visitor: each Visit method takes one
 * transform and the current color and returns the changed color. The saturation transforms use the
 * HSL overload of UpdateChannel, which converts to HLS, computes a new value for one channel,
 * clamps it and converts back. Shade and tint are passed to color extension methods. If a
 * computation throws, the input color is returned unchanged.
 */
namespace Infragistics.Documents.Excel
{
	using System;
	using System.Linq;
	using Infragistics.Documents.OfficeOpenXml.Core;
	using System.Drawing;

	internal static partial class Utilities
	{
		#region ColorTransformsApplicator Class

		private partial class ColorTransformsApplicator :
			IEG_ColorTransformVisitor<Color, Color>

		{
			#region Static Members

			/// <summary>
			/// Holds no instance fields, so this one instance serves every caller.
			/// </summary>
			public static readonly ColorTransformsApplicator Instance = new ColorTransformsApplicator();

			#endregion // Static Members

			#region Enums

			public enum ColorChannelHSL
			{
				H = 0,
				S = 1,
				L = 2,
			}

			public enum ColorChannelRGB
			{
				A = 0,
				R = 1,
				G = 2,
				B = 3,
			}

			#endregion // Enums

			#region Methods

			#region Public Methods

			#endregion // Public Methods
			#region Private/Internal methods

			#region UpdateChannel

			private static Color UpdateChannel(Color color, ColorChannelRGB channel, Func<double> getNewValue)
			{
				try
				{
					// Rounds half away from zero and then clamps to 0..RGBMAX before the byte
					// cast, so a result such as -3 becomes 0 instead of wrapping around.
					byte newValue = (byte)Math.Max(0, Math.Min(RGBMAX, getNewValue().MidpointRoundingAwayFromZero()));
					switch (channel)
					{
						case ColorChannelRGB.A: return Color.FromArgb(newValue, color.R, color.G, color.B);
						case ColorChannelRGB.R: return Color.FromArgb(color.A, newValue, color.G, color.B);
						case ColorChannelRGB.G: return Color.FromArgb(color.A, color.R, newValue, color.B);
						case ColorChannelRGB.B: return Color.FromArgb(color.A, color.R, color.G, newValue);
					}
				}
				catch (Exception)
				{
				}

				// Reached when the callback throws or the channel is none of A, R, G or B, so the
				// original color comes back.
				return color;
			}

			private static Color UpdateChannel(Color color, ColorChannelHSL channel, Func<int, double> getNewValueFromOriginal)
			{
				try
				{
					int H, L, S;
					ConvertRGBToHLS(color, out H, out L, out S);

					int originalChannelValue;
					switch (channel)
					{
						case ColorChannelHSL.H: originalChannelValue = H; break;
						case ColorChannelHSL.S: originalChannelValue = S; break;
						case ColorChannelHSL.L: originalChannelValue = L; break;

						default:
							throw new InvalidOperationException("Unrecognized value: " + channel);
					}

					// The callback gets the channel's current HLS value and its result is clamped
					// to 0..HLSMAX; the other two channels keep their values in the conversion
					// back to RGB.
					int newValue = (int)Math.Max(0, Math.Min(HLSMAX, getNewValueFromOriginal(originalChannelValue).MidpointRoundingAwayFromZero()));

					switch (channel)
					{
						case ColorChannelHSL.H: return ConvertHLSToRGB(newValue, L, S);
						case ColorChannelHSL.S: return ConvertHLSToRGB(H, L, newValue);
						case ColorChannelHSL.L: return ConvertHLSToRGB(H, newValue, S);
					}
				}
				catch (Exception)
				{
				}

				return color;
			}

			#endregion // UpdateChannel

			#endregion // Private/Internal methods

			#endregion // Methods

			#region IEG_ColorTransformVisitor<Color,Color> Members

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_SatMod(ColorTransform_SatMod value, Color color)
			{
				return UpdateChannel(color, ColorChannelHSL.S, s => s * (value.Value / 100));
			}

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_SatOff(ColorTransform_SatOff value, Color color)
			{
				const double maximumChannelValue = 240;
				// The offset is maximumChannelValue times value.Value / 100, added to the current
				// saturation and then clamped by UpdateChannel.
				return UpdateChannel(color, ColorChannelHSL.S, s => s + (maximumChannelValue * (value.Value / 100)));
			}

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_Shade(ColorTransform_Shade value, Color color)
			{
				try
				{
					color = color.ApplyShade(value.Value / 100);
				}
				catch (Exception)
				{
				}

				return color;
			}

			Color IEG_ColorTransformVisitor<Color, Color>.VisitColorTransform_Tint(ColorTransform_Tint value, Color color)
			{
				try
				{
					// ApplyTint receives the complement of the percentage, 1 minus value.Value /
					// 100, not the percentage itself.
					color = color.ApplyTint(1.0 - (value.Value / 100));
				}
				catch (Exception)
				{
				}

				return color;
			}

			#endregion
		}

		#endregion // ColorTransformsApplicator Class
    }
}
