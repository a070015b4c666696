namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The colours of a workbook's theme, in the order of the theme's colour indexes.
	/// </summary>
	public enum WorkbookThemeColorType
	{
		/// <summary>The first light colour (the window background).</summary>
		Light1 = 0,

		/// <summary>The first dark colour (the window text).</summary>
		Dark1 = 1,

		/// <summary>The second light colour.</summary>
		Light2 = 2,

		/// <summary>The second dark colour.</summary>
		Dark2 = 3,

		/// <summary>The first accent colour.</summary>
		Accent1 = 4,

		/// <summary>The second accent colour.</summary>
		Accent2 = 5,

		/// <summary>The third accent colour.</summary>
		Accent3 = 6,

		/// <summary>The fourth accent colour.</summary>
		Accent4 = 7,

		/// <summary>The fifth accent colour.</summary>
		Accent5 = 8,

		/// <summary>The sixth accent colour.</summary>
		Accent6 = 9,

		/// <summary>The colour of a hyperlink.</summary>
		Hyperlink = 10,

		/// <summary>The colour of a followed hyperlink.</summary>
		FollowedHyperlink = 11,
	}
}
