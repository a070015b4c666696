// Stand-in for a table style: it keeps the stripe sizes (1 by default) and an empty set of area formats; it formats nothing.
namespace Infragistics.Documents.Excel
{
	public sealed class WorksheetTableStyle
	{
		private readonly WorksheetTableAreaFormatsCollection<WorksheetTableStyleArea> _areaFormats = new WorksheetTableAreaFormatsCollection<WorksheetTableStyleArea>();

		internal WorksheetTableStyle(string name)
		{
			this.Name = name;
			this.AlternateColumnStripeWidth = 1;
			this.AlternateRowStripeHeight = 1;
			this.ColumnStripeWidth = 1;
			this.RowStripeHeight = 1;
		}

		public int AlternateColumnStripeWidth { get; set; }

		public int AlternateRowStripeHeight { get; set; }

		internal WorksheetTableAreaFormatsCollection<WorksheetTableStyleArea> AreaFormats
		{
			get { return _areaFormats; }
		}

		public int ColumnStripeWidth { get; set; }

		public string Name { get; private set; }

		public int RowStripeHeight { get; set; }
	}
}
