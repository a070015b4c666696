namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Represents one of the built-in cell styles.
	/// </summary>
	public sealed class WorkbookBuiltInStyle : WorkbookStyle
	{
		private readonly BuiltInStyleType type;

		internal WorkbookBuiltInStyle( Workbook workbook, BuiltInStyleType type, string name )
			: base( workbook, name )
		{
			this.type = type;
		}

		/// <summary>
		/// Gets the type of the built-in style.
		/// </summary>
		public BuiltInStyleType Type
		{
			get { return this.type; }
		}

		/// <summary>
		/// A copy of the style owned by the specified workbook.
		/// </summary>
		internal WorkbookBuiltInStyle Clone( Workbook workbook )
		{
			return new WorkbookBuiltInStyle( workbook, this.type, this.Name );
		}
	}
}
