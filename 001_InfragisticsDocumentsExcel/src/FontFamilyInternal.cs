namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The family of a font as GDI classifies it (the high four bits of a LOGFONT's pitch and family).
	/// </summary>
	internal enum FontFamilyInternal : byte
	{
		DontCare = 0,
		Roman = 1,
		Swiss = 2,
		Modern = 3,
		Script = 4,
		Decorative = 5,
	}
}
