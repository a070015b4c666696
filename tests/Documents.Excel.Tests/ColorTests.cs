/*
 * Checks how DrawingML colour choices and their transforms become WorkbookColorInfo values, and
 * how those values compare, resolve and validate. Choose and Transform are the shared paths: a
 * choice gets its transforms attached in order and is converted with no workbook, and Transform
 * goes further and resolves an sRGB choice to a plain Color. The transform cases read each Value
 * as a percentage, or as degrees for hue, and are run one at a time through the
 * EachColorTransformOnce theory.
 */
using System.Collections.Generic;
using System.Drawing;
using Infragistics.Documents.Excel;
using Infragistics.Documents.OfficeOpenXml.Core;
using Xunit;

namespace Documents.Excel.Tests
{
	public class ColorTests
	{
		/// <summary>
		/// Appends the transforms to the choice's own list, so the choice passed in is changed, and
		/// converts it with a null context. Transforms are added in argument order, and the
		/// lumMod/lumOff tests depend on that order being kept.
		/// </summary>
		private static WorkbookColorInfo Choose(EG_ColorChoice choice, params IEG_ColorTransform[] transforms)
		{
			foreach (IEG_ColorTransform transform in transforms)
				choice.ColorTransforms.Add(transform);

			return Utilities.ToWorkbookColorInfo(choice, null);
		}

		/// <summary>
		/// Runs one transform on a literal colour by wrapping it in an sRGB choice and resolving it
		/// with no workbook. The result is a concrete Color, never a theme reference.
		/// </summary>
		private static Color Transform(Color color, IEG_ColorTransform transform)
		{
			return Choose(new CT_SRgbColor { Value = color }, transform).GetResolvedColor(null);
		}

		// The colour choice of a theme colour lightened by lumMod and lumOff, as the files write "Lighter 40%".
		[Fact]
		public void ThemeColorLighterFortyPercentIsTintPointFour()
		{
			// LumMod 60 and LumOff 40 add up to 100, so the pair is kept as a theme colour with a
			// tint equal to the offset: 40% becomes 0.4.
			WorkbookColorInfo color = Choose(new CT_SchemeColor { Value = ST_SchemeColorVal.accent1 },
				new ColorTransform_LumMod { Value = 60 }, new ColorTransform_LumOff { Value = 40 });

			Assert.Equal(WorkbookThemeColorType.Accent1, color.ThemeColorType);
			Assert.Equal(0.4, color.Tint.Value, 6);
		}

		[Fact]
		public void ThemeColorDarkenedByLumModAloneIsNegativeTint()
		{
			// With only lumMod, the tint is the modulation minus one: 75% gives 0.75 - 1 = -0.25,
			// still on Accent2.
			WorkbookColorInfo color = Choose(new CT_SchemeColor { Value = ST_SchemeColorVal.accent2 }, new ColorTransform_LumMod { Value = 75 });

			Assert.Equal(WorkbookThemeColorType.Accent2, color.ThemeColorType);
			Assert.Equal(-0.25, color.Tint.Value, 6);
		}

		[Fact]
		public void LumModAndLumOffNotAddingUpToHundredAreApplied()
		{
			WorkbookColorInfo color = Choose(new CT_SchemeColor { Value = ST_SchemeColorVal.lt1 },
				new ColorTransform_LumMod { Value = 50 }, new ColorTransform_LumOff { Value = 10 });

			// white: L 240 * 0.5 + 24 = 144 -> 153 in RGB
			Assert.Null(color.ThemeColorType);
			// Because 50 + 10 is not 100, no tint can stand for the pair. The theme link is
			// dropped and the luminance arithmetic is baked into a fixed RGB colour.
			Assert.Equal(Color.FromArgb(255, 153, 153, 153), color.Color.Value);
		}

		[Fact]
		public void TintAndShadeOfGray()
		{
			Color gray = Color.FromArgb(255, 128, 128, 128);

			// Mid gray sits near L 120 on the 240 scale. Tint 0.5 moves it halfway toward white
			// and tint -0.5 halves it. Tint 0 returns the colour unchanged.
			Assert.Equal(Color.FromArgb(255, 191, 191, 191), gray.ApplyTint(0.5));
			Assert.Equal(Color.FromArgb(255, 63, 63, 63), gray.ApplyTint(-0.5));
			Assert.Equal(gray, gray.ApplyTint(0));
			// Half-shade of white gives 188, not 127, so shade is not a straight halving of the
			// 0-255 channel values.
			Assert.Equal(Color.FromArgb(255, 188, 188, 188), Color.White.ApplyShade(0.5));
		}

		/// <summary>
		/// Each row holds a name for the failure message, an input colour, one transform and the
		/// expected colour. Percentages are applied to 255: 50% alpha gives 127.5, shown as 128,
		/// and a 10% offset on black gives 25.5, shown as 26.
		/// </summary>
		public static IEnumerable<object[]> Transforms()
		{
			Color red = Color.FromArgb(255, 255, 0, 0);
			Color white = Color.FromArgb(255, 255, 255, 255);
			Color black = Color.FromArgb(255, 0, 0, 0);
			Color dim = Color.FromArgb(255, 200, 100, 50);

			yield return new object[] { "Alpha", red, new ColorTransform_Alpha { Value = 50 }, Color.FromArgb(128, 255, 0, 0) };
			yield return new object[] { "AlphaMod", red, new ColorTransform_AlphaMod { Value = 50 }, Color.FromArgb(128, 255, 0, 0) };
			yield return new object[] { "AlphaOff", red, new ColorTransform_AlphaOff { Value = -50 }, Color.FromArgb(128, 255, 0, 0) };
			yield return new object[] { "Red", white, new ColorTransform_Red { Value = 0 }, Color.FromArgb(255, 0, 255, 255) };
			yield return new object[] { "RedMod", dim, new ColorTransform_RedMod { Value = 50 }, Color.FromArgb(255, 100, 100, 50) };
			yield return new object[] { "RedOff", black, new ColorTransform_RedOff { Value = 10 }, Color.FromArgb(255, 26, 0, 0) };
			yield return new object[] { "Green", white, new ColorTransform_Green { Value = 0 }, Color.FromArgb(255, 255, 0, 255) };
			yield return new object[] { "GreenMod", dim, new ColorTransform_GreenMod { Value = 50 }, Color.FromArgb(255, 200, 50, 50) };
			yield return new object[] { "GreenOff", black, new ColorTransform_GreenOff { Value = 10 }, Color.FromArgb(255, 0, 26, 0) };
			yield return new object[] { "Blue", white, new ColorTransform_Blue { Value = 0 }, Color.FromArgb(255, 255, 255, 0) };
			yield return new object[] { "BlueMod", dim, new ColorTransform_BlueMod { Value = 50 }, Color.FromArgb(255, 200, 100, 25) };
			yield return new object[] { "BlueOff", black, new ColorTransform_BlueOff { Value = 10 }, Color.FromArgb(255, 0, 0, 26) };
			// Hue sets an absolute angle: 120 degrees turns red into green. HueMod 200 doubles
			// yellow's 60 degrees to 120.
			yield return new object[] { "Hue", red, new ColorTransform_Hue { Value = 120 }, Color.FromArgb(255, 0, 255, 0) };
			yield return new object[] { "HueMod", Color.FromArgb(255, 255, 255, 0), new ColorTransform_HueMod { Value = 200 }, Color.FromArgb(255, 0, 255, 0) };
			yield return new object[] { "HueOff", red, new ColorTransform_HueOff { Value = 120 }, Color.FromArgb(255, 0, 255, 0) };
			// hueMod and hueOff wrap round the colour wheel
			yield return new object[] { "HueMod past red", Color.FromArgb(255, 0, 0, 255), new ColorTransform_HueMod { Value = 200 }, Color.FromArgb(255, 0, 255, 0) };
			// 240 + 180 = 420 wraps to 60 and gives yellow. The next case runs 120 - 180 = -60,
			// which wraps up to 300 and gives magenta.
			yield return new object[] { "HueOff past red", Color.FromArgb(255, 0, 0, 255), new ColorTransform_HueOff { Value = 180 }, Color.FromArgb(255, 255, 255, 0) };
			yield return new object[] { "HueOff back past red", Color.FromArgb(255, 0, 255, 0), new ColorTransform_HueOff { Value = -180 }, Color.FromArgb(255, 255, 0, 255) };
			// Saturation changes keep luminance at 0.5. Fully desaturated red becomes 127 gray,
			// and half saturation, whether reached by mod 50 or off -50, gives 191/64/64.
			yield return new object[] { "Sat", red, new ColorTransform_Sat { Value = 0 }, Color.FromArgb(255, 127, 127, 127) };
			yield return new object[] { "SatMod", red, new ColorTransform_SatMod { Value = 50 }, Color.FromArgb(255, 191, 64, 64) };
			yield return new object[] { "SatOff", red, new ColorTransform_SatOff { Value = -50 }, Color.FromArgb(255, 191, 64, 64) };
			yield return new object[] { "Lum", black, new ColorTransform_Lum { Value = 50 }, Color.FromArgb(255, 127, 127, 127) };
			yield return new object[] { "LumMod", white, new ColorTransform_LumMod { Value = 50 }, Color.FromArgb(255, 127, 127, 127) };
			yield return new object[] { "LumOff", black, new ColorTransform_LumOff { Value = 25 }, Color.FromArgb(255, 63, 63, 63) };
			yield return new object[] { "Comp", red, new ColorTransform_Comp(), Color.FromArgb(255, 0, 255, 255) };
			yield return new object[] { "Inv", Color.FromArgb(255, 10, 20, 30), new ColorTransform_Inv(), Color.FromArgb(255, 245, 235, 225) };
			// Red's gray comes out as 76, below the 85 a plain channel average would give, so the
			// channels are weighted unequally.
			yield return new object[] { "Gray", red, new ColorTransform_Gray(), Color.FromArgb(255, 76, 76, 76) };
			yield return new object[] { "Shade", white, new ColorTransform_Shade { Value = 50 }, Color.FromArgb(255, 188, 188, 188) };
			yield return new object[] { "Tint", black, new ColorTransform_Tint { Value = 50 }, Color.FromArgb(255, 127, 127, 127) };
		}

		[Theory]
		[MemberData(nameof(Transforms))]
		public void EachColorTransformOnce(string name, Color color, object transform, Color expected)
		{
			// Uses the operator and a message instead of Assert.Equal, so a failing row reports
			// its name and the colour it actually produced.
			Color result = Transform(color, (IEG_ColorTransform)transform);
			Assert.True(expected == result, name + " gave " + result);
		}

		[Fact]
		public void WindowSystemColorWithoutTransformsIsAutomatic()
		{
			// A window system colour with no transforms maps to the shared Automatic instance
			// itself, as Assert.Same checks. windowText does not map to automatic.
			Assert.Same(WorkbookColorInfo.Automatic, Choose(new CT_SysColor { Value = ST_SystemColorVal.window }));
			Assert.False(Choose(new CT_SysColor { Value = ST_SystemColorVal.windowText }).IsAutomatic);
		}

		[Fact]
		public void OnlySolidFillsHaveAColor()
		{
			var solid = new CT_SolidFillProperties { Value = new CT_SRgbColor { Value = Color.FromArgb(255, 1, 2, 3) } };

			// Only the solid fill yields a colour. The no-fill and picture fills convert to null,
			// not to an empty colour.
			Assert.Equal(Color.FromArgb(255, 1, 2, 3), Utilities.ToWorkbookColorInfo(solid, null).Color.Value);
			Assert.Null(Utilities.ToWorkbookColorInfo(new CT_NoFillProperties(), null));
			Assert.Null(Utilities.ToWorkbookColorInfo(new CT_BlipFillProperties(), null));
		}

		[Fact]
		public void ValueEquality()
		{
			var red = new WorkbookColorInfo(Color.Red);

			Assert.True(red == new WorkbookColorInfo(Color.FromArgb(255, 255, 0, 0)));
			Assert.Equal(red.GetHashCode(), new WorkbookColorInfo(Color.FromArgb(255, 255, 0, 0)).GetHashCode());
			Assert.True(new WorkbookColorInfo(WorkbookThemeColorType.Accent1, 0.5) == new WorkbookColorInfo(WorkbookThemeColorType.Accent1, 0.5));
			Assert.True(new WorkbookColorInfo(WorkbookThemeColorType.Accent1, 0.5) != new WorkbookColorInfo(WorkbookThemeColorType.Accent1, 0.25));
			// A theme colour with no tint is not equal to the same theme colour with tint 0, so a
			// null tint and a zero tint stay distinct.
			Assert.True(new WorkbookColorInfo(WorkbookThemeColorType.Accent1) != new WorkbookColorInfo(WorkbookThemeColorType.Accent1, 0));
			Assert.False(red.Equals(WorkbookColorInfo.Automatic));
			// Comparing with null through the operator returns false instead of throwing.
			Assert.False(red == null);
		}

		[Fact]
		public void ThemeColorsResolveFromTheDefaultThemeWithTheirTint()
		{
			// With no workbook, Accent1 resolves through a built-in default theme to 4F81BD.
			Assert.Equal(Color.FromArgb(255, 0x4F, 0x81, 0xBD), new WorkbookColorInfo(WorkbookThemeColorType.Accent1).GetResolvedColor(null));
			Assert.Equal(Color.FromArgb(255, 0x80, 0x80, 0x80).ApplyTint(0.5),
				new WorkbookColorInfo(Color.FromArgb(255, 0x80, 0x80, 0x80), null, 0.5, false, true).GetResolvedColor(null));
			// Automatic resolves to opaque black when no workbook is given.
			Assert.Equal(Color.FromArgb(255, 0, 0, 0), WorkbookColorInfo.Automatic.GetResolvedColor(null));
		}

		[Fact]
		public void TintOutsideMinusOneToOneIsRefused()
		{
			// The tint range is checked in the constructor. Values beyond -1..1 throw, while -1
			// itself is kept exactly.
			Assert.Throws<System.ArgumentOutOfRangeException>(() => new WorkbookColorInfo(WorkbookThemeColorType.Dark1, 1.5));
			Assert.Throws<System.ArgumentOutOfRangeException>(() => new WorkbookColorInfo(WorkbookThemeColorType.Dark1, -1.01));
			Assert.Equal(-1.0, new WorkbookColorInfo(WorkbookThemeColorType.Dark1, -1).Tint);
		}
	}
}
