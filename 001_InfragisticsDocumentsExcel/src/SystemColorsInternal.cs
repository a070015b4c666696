using System.Drawing;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The system colours the library writes and resolves.
	/// </summary>
	internal static class SystemColorsInternal
	{
		/// <summary>
		/// The window background as the files record it (white), not as this machine shows it.
		/// </summary>
		public static readonly Color WindowColor = ColorsInternal.White;

		/// <summary>
		/// The window text as the files record it (black).
		/// </summary>
		public static readonly Color WindowTextColor = ColorsInternal.Black;

		/// <summary>
		/// Whether the colour is one of the system colours (a colour of the desktop scheme, not a fixed value).
		/// </summary>
		public static bool IsDefined(Color color)
		{
			return color.IsSystemColor;
		}
	}
}
