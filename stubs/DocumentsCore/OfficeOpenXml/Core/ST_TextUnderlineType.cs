// Stand-in for the text underline type values of the DrawingML model of the XLSX part framework; no XML is read into it or written
// from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal enum ST_TextUnderlineType
	{
		none,
		words,
		sng,
		dbl,
		heavy,
		dotted,
		dottedHeavy,
		dash,
		dashHeavy,
		dashLong,
		dashLongHeavy,
		dotDash,
		dotDashHeavy,
		dotDotDash,
		dotDotDashHeavy,
		wavy,
		wavyHeavy,
		wavyDbl,
	}
}
