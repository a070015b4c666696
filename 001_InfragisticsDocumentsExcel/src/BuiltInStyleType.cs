namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Represents the built-in cell styles, numbered as in the file formats.
	/// </summary>
	public enum BuiltInStyleType
	{
		/// <summary>The Normal style, which every cell has by default.</summary>
		Normal = 0,

		/// <summary>The Hyperlink style, given to the cells of a hyperlink's source.</summary>
		Hyperlink = 8,

		/// <summary>The Followed Hyperlink style, for visited hyperlinks.</summary>
		FollowedHyperlink = 9,
	}
}
