using System;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Represents a named cell style of a workbook.
	/// </summary>
	public abstract class WorkbookStyle
	{
		#region Member Variables

		private readonly Workbook workbook;
		private readonly string name;

		#endregion //Member Variables

		#region Constructor

		internal WorkbookStyle( Workbook workbook, string name )
		{
			this.workbook = workbook;
			this.name = name;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets the name of the style.
		/// </summary>
		public string Name
		{
			get { return this.name; }
		}

		internal Workbook Workbook
		{
			get { return this.workbook; }
		}

		#endregion //Properties

		/// <summary>
		/// Returns the name of the style.
		/// </summary>
		public override string ToString()
		{
			return this.name;
		}
	}
}
