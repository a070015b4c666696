// Stand-in for a named reference of a workbook (a defined name); it keeps its workbook, name and scope, but its formula is
// never parsed or evaluated.
namespace Infragistics.Documents.Excel
{
	public partial class NamedReference : NamedReferenceBase
	{
		internal NamedReference(Workbook workbook, string name, object scope)
			: this(workbook, name, scope, null)
		{
		}

		internal NamedReference(Workbook workbook, string name, object scope, WorkbookReferenceBase workbookReference)
			: base(name, scope, NameType.Normal, workbookReference)
		{
			this.Workbook = workbook;
		}

		/// <summary>
		/// Gets or sets whether the name is hidden from the user.
		/// </summary>
		public bool Hidden { get; set; }

		/// <summary>
		/// Gets the workbook the name belongs to.
		/// </summary>
		public Workbook Workbook { get; private set; }
	}
}
