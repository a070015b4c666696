namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The settings of a font; each is left to the style or the workbook's default font while it has its default value
	/// (null, -1 or Default).
	/// </summary>
	internal partial class WorkbookFontData
	{
		#region Constructor

		public WorkbookFontData()
		{
			this.Height = -1;
			this.UnderlineStyle = FontUnderlineStyle.Default;
			this.SuperscriptSubscriptStyle = FontSuperscriptSubscriptStyle.Default;
		}

		#endregion //Constructor

		#region Properties

		public ExcelDefaultableBoolean Bold { get; set; }

		public WorkbookColorInfo ColorInfo { get; set; }

		/// <summary>
		/// The height in twips (1/20 point), or -1.
		/// </summary>
		public int Height { get; set; }

		public ExcelDefaultableBoolean Italic { get; set; }

		public string Name { get; set; }

		public ExcelDefaultableBoolean Strikeout { get; set; }

		public FontSuperscriptSubscriptStyle SuperscriptSubscriptStyle { get; set; }

		public FontUnderlineStyle UnderlineStyle { get; set; }

		#endregion //Properties

		#region Base Class Overrides

		/// <summary>
		/// Two fonts are equal when all their settings are.
		/// </summary>
		public override bool Equals(object obj)
		{
			WorkbookFontData other = obj as WorkbookFontData;
			return other != null &&
				other.Bold == this.Bold &&
				other.ColorInfo == this.ColorInfo &&
				other.Height == this.Height &&
				other.Italic == this.Italic &&
				other.Name == this.Name &&
				other.Strikeout == this.Strikeout &&
				other.SuperscriptSubscriptStyle == this.SuperscriptSubscriptStyle &&
				other.UnderlineStyle == this.UnderlineStyle;
		}

		public override int GetHashCode()
		{
			return this.Height ^ (this.Name == null ? 0 : this.Name.GetHashCode()) ^ ((int)this.Bold << 20) ^ ((int)this.Italic << 24) ^
				((int)this.UnderlineStyle << 12);
		}

		#endregion //Base Class Overrides
	}
}
