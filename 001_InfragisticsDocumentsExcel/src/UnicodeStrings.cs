/*
 * Exposes a single static string field, shared by name across the assembly.
 */
namespace Infragistics.Documents.Excel
{
	internal static class UnicodeStrings
	{
		public static string MSPGothicJPName = "ＭＳ Ｐゴシック";
	}
}
