/*
 * Gives fixed, fully opaque colours as shared read-only fields, each built from alpha, red, green
 * and blue values.
 */
using System.Drawing;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Plain colours by name.
	/// </summary>
	internal static class ColorsInternal
	{
		public static readonly Color Black = Color.FromArgb(255, 0, 0, 0);
		/// <summary>
		/// Green uses 128, not 255, in its green channel, so it is a darker green than full
		/// intensity.
		/// </summary>
		public static readonly Color Green = Color.FromArgb(255, 0, 128, 0);
		public static readonly Color White = Color.FromArgb(255, 255, 255, 255);
	}
}
