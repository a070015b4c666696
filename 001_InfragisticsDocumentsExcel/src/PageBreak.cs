namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// A page break of a printed worksheet.
	/// </summary>
	public abstract class PageBreak
	{
		#region Constructor

		internal PageBreak( int id, int? min, int? max )
		{
			this.Id = id;
			this.Min = min;
			this.Max = max;
		}

		#endregion //Constructor

		#region Properties

		internal bool CreatedByPivotTable { get; set; }

		/// <summary>
		/// The index of the first row or column after the break.
		/// </summary>
		internal int Id { get; private set; }

		internal bool ManuallyCreated { get; set; }

		/// <summary>
		/// The last index the break spans, or null for the end of the worksheet.
		/// </summary>
		internal int? Max { get; private set; }

		/// <summary>
		/// The first index the break spans, or null for the start of the worksheet.
		/// </summary>
		internal int? Min { get; private set; }

		/// <summary>
		/// Gets the print area the page break applies to, or null for the whole worksheet.
		/// </summary>
		public WorksheetRegion PrintArea { get; internal set; }

		#endregion //Properties
	}
}
