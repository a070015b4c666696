namespace Infragistics.Documents.Excel
{
	using Infragistics.Documents.Core.Packaging;

	/// <summary>
	/// An instance of this class defines objects and/or settings required to save
	/// a workbook's OpenXML package.
	/// </summary>
	public class WorkbookSaveOptions : WorkbookOptionsBase
	{
		#region Constructor

		/// <summary>
		/// Creates a new instance of the <see cref="WorkbookSaveOptions"/>
		/// </summary>
		/// <param name="packageFactory">
		/// An optional <see cref="IPackageFactory"/> that will be used to create the package when saving a workbook.
		/// </param>
		public WorkbookSaveOptions(IPackageFactory packageFactory = null)
			: base(packageFactory)
		{
		}

		#endregion // Constructor

		#region Internal Methods

		internal static WorkbookSaveFilter GetFilter(WorkbookSaveOptions saveOptions)
		{
			return new WorkbookSaveFilter();
		}

		#endregion // Internal Methods
	}
}
