/*
 * A visitor over DrawingML colour transforms, with one method per transform kind, each taking a
 * caller-supplied argument and returning a result. EG_ColorChoice keeps its transforms in an
 * ordered list, and IEG_ColorTransform.Accept is how each entry in that list reaches the matching
 * method here.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// Adding a transform kind means adding a method here, and every class implementing this
	/// interface must then provide it before it compiles.
	/// </summary>
	internal interface IEG_ColorTransformVisitor<TArg, TResult>
	{
		/// <summary>
		/// Transform values read by DrawingMLMain.ReadColorTransformElement are percentages: a val
		/// of 50000 reads as 50.0, and WriteColorTransformElement turns 50.0 back into 50000,
		/// rounding to the nearest thousandth of a percent.
		/// </summary>
		TResult VisitColorTransform_Alpha(ColorTransform_Alpha value, TArg argument);

		TResult VisitColorTransform_AlphaMod(ColorTransform_AlphaMod value, TArg argument);

		TResult VisitColorTransform_AlphaOff(ColorTransform_AlphaOff value, TArg argument);

		TResult VisitColorTransform_Blue(ColorTransform_Blue value, TArg argument);

		TResult VisitColorTransform_BlueMod(ColorTransform_BlueMod value, TArg argument);

		TResult VisitColorTransform_BlueOff(ColorTransform_BlueOff value, TArg argument);

		TResult VisitColorTransform_Comp(ColorTransform_Comp value, TArg argument);

		TResult VisitColorTransform_Gray(ColorTransform_Gray value, TArg argument);

		TResult VisitColorTransform_Green(ColorTransform_Green value, TArg argument);

		TResult VisitColorTransform_GreenMod(ColorTransform_GreenMod value, TArg argument);

		TResult VisitColorTransform_GreenOff(ColorTransform_GreenOff value, TArg argument);

		TResult VisitColorTransform_Hue(ColorTransform_Hue value, TArg argument);

		TResult VisitColorTransform_HueMod(ColorTransform_HueMod value, TArg argument);

		TResult VisitColorTransform_HueOff(ColorTransform_HueOff value, TArg argument);

		TResult VisitColorTransform_Inv(ColorTransform_Inv value, TArg argument);

		TResult VisitColorTransform_Lum(ColorTransform_Lum value, TArg argument);

		TResult VisitColorTransform_LumMod(ColorTransform_LumMod value, TArg argument);

		TResult VisitColorTransform_LumOff(ColorTransform_LumOff value, TArg argument);

		TResult VisitColorTransform_Red(ColorTransform_Red value, TArg argument);

		TResult VisitColorTransform_RedMod(ColorTransform_RedMod value, TArg argument);

		TResult VisitColorTransform_RedOff(ColorTransform_RedOff value, TArg argument);

		TResult VisitColorTransform_Sat(ColorTransform_Sat value, TArg argument);

		TResult VisitColorTransform_SatMod(ColorTransform_SatMod value, TArg argument);

		TResult VisitColorTransform_SatOff(ColorTransform_SatOff value, TArg argument);

		TResult VisitColorTransform_Shade(ColorTransform_Shade value, TArg argument);

		/// <summary>
		/// A transform element without a val attribute reads as 0, because the reader falls back to
		/// a default of 0 before dividing by 1000.
		/// </summary>
		TResult VisitColorTransform_Tint(ColorTransform_Tint value, TArg argument);
	}
}
