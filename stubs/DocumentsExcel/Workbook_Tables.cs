// Stand-in for the custom table styles of a workbook: the list only keeps the styles added to it.
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	public partial class Workbook
	{
		private readonly List<WorksheetTableStyle> _customTableStyles = new List<WorksheetTableStyle>();

		internal IList<WorksheetTableStyle> CustomTableStyles
		{
			get { return _customTableStyles; }
		}
	}
}
