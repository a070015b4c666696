namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// How thick a border line is drawn, in order from thinnest to thickest, so that the thicker of two borders can be
	/// chosen.
	/// </summary>
	internal enum BorderThickness
	{
		None,
		Hair,
		Thin,
		Medium,
		Thick,
	}
}
