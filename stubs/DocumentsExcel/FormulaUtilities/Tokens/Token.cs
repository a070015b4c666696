// Stand-in for the formula token model of the library (the formula parser builds these tokens); it holds no token data and no parser.
namespace Infragistics.Documents.Excel.FormulaUtilities.Tokens
{
	// token ids of the BIFF formula format: R, V and A are the reference, value and array classes
	internal enum Token : byte
	{
		NameXR = 0x39,
		Ref3dR = 0x3A,
		Area3DR = 0x3B,
		RefErr3dR = 0x3C,
		AreaErr3dR = 0x3D,
		NameXV = 0x59,
		Ref3dV = 0x5A,
		Area3DV = 0x5B,
		RefErr3dV = 0x5C,
		AreaErr3dV = 0x5D,
		NameXA = 0x79,
		Ref3dA = 0x7A,
		Area3DA = 0x7B,
		RefErr3dA = 0x7C,
		AreaErr3dA = 0x7D,
	}
}
