// Stand-in for the font resolution of the cell format system: a font resolves to a copy of itself; no style or
// owner defaults are filled in.
namespace Infragistics.Documents.Excel
{
	internal partial class WorkbookFontData
	{
		internal WorkbookFontData ResolvedFontData(IWorkbookFontDefaultsResolver defaultsResolver)
		{
			return (WorkbookFontData)this.MemberwiseClone();
		}
	}
}
