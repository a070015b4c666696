namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// A cell fill of a pattern: the pattern is drawn in the pattern colour over the background colour.
	/// </summary>
	public sealed class CellFillPattern : CellFill
	{
		#region Member Variables

		private readonly WorkbookColorInfo backgroundColorInfo;
		private readonly WorkbookColorInfo patternColorInfo;
		private readonly FillPatternStyle patternStyle;

		#endregion //Member Variables

		#region Constructor

		/// <param name="backgroundColorInfo">The background colour, or null for the automatic colour.</param>
		/// <param name="patternColorInfo">The pattern colour, or null for the automatic colour.</param>
		/// <param name="patternStyle">The pattern.</param>
		/// <param name="cellFormat">The format the fill is made for, or null.</param>
		/// <param name="isDifferentialFill">Whether the fill only states the settings it changes.</param>
		internal CellFillPattern(WorkbookColorInfo backgroundColorInfo, WorkbookColorInfo patternColorInfo, FillPatternStyle patternStyle,
			WorksheetCellFormatData cellFormat, bool isDifferentialFill)
		{
			this.backgroundColorInfo = backgroundColorInfo ?? WorkbookColorInfo.Automatic;
			this.patternColorInfo = patternColorInfo ?? WorkbookColorInfo.Automatic;
			this.patternStyle = patternStyle;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets the background colour.
		/// </summary>
		public WorkbookColorInfo BackgroundColorInfo { get { return this.backgroundColorInfo; } }

		/// <summary>
		/// Gets the pattern.
		/// </summary>
		public FillPatternStyle PatternStyle { get { return this.patternStyle; } }

		#endregion //Properties

		#region Methods

		internal override CellFill ToResolvedColorFill(Workbook workbook)
		{
			return new CellFillPattern(this.backgroundColorInfo.ToResolved(workbook, false), this.patternColorInfo.ToResolved(workbook, true),
				this.patternStyle, null, false);
		}

		/// <summary>
		/// Determines whether the other object is a pattern fill of the same pattern and colours.
		/// </summary>
		public override bool Equals(object obj)
		{
			CellFillPattern other = obj as CellFillPattern;
			return other != null &&
				other.patternStyle == this.patternStyle &&
				other.backgroundColorInfo == this.backgroundColorInfo &&
				other.patternColorInfo == this.patternColorInfo;
		}

		/// <summary>
		/// Gets the hash code of the fill.
		/// </summary>
		public override int GetHashCode()
		{
			return this.patternStyle.GetHashCode() ^ this.backgroundColorInfo.GetHashCode() ^ (this.patternColorInfo.GetHashCode() << 1);
		}

		#endregion //Methods
	}
}
