// Stand-in for the set of regions a data validation rule or protected range applies to; it keeps the regions read from an
// address list (through Worksheet.GetRegion) and writes them back as text, but follows no later shift of cells.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Infragistics.Documents.Excel
{
	internal class WorksheetReferenceCollection
	{
		private readonly Worksheet _worksheet;
		private readonly List<WorksheetRegion> _regions = new List<WorksheetRegion>();

		public WorksheetReferenceCollection(Worksheet worksheet)
		{
			_worksheet = worksheet;
		}

		public List<WorksheetRegion> Regions { get { return _regions; } }

		public WorksheetCell TopLeftCell
		{
			get
			{
				if (_regions.Count == 0)
					return null;

				WorksheetRegion first = _regions[0];
				return _worksheet.Rows[first.FirstRow].Cells[first.FirstColumn];
			}
		}

		public void Add(string references, CellReferenceMode cellReferenceMode)
		{
			_regions.AddRange(GetRegions(_worksheet, references, cellReferenceMode, CultureInfo.InvariantCulture));
		}

		// an address list separates its regions with spaces (or the culture's list separator)
		public static List<WorksheetRegion> GetRegions(Worksheet worksheet, string references, CellReferenceMode cellReferenceMode, CultureInfo culture)
		{
			char[] separators = { ' ', culture.TextInfo.ListSeparator[0] };
			return references.Split(separators, StringSplitOptions.RemoveEmptyEntries)
				.Select(address => worksheet.GetRegion(address, cellReferenceMode))
				.ToList();
		}

		public string ToString(CellReferenceMode cellReferenceMode)
		{
			return ToStringHelper(cellReferenceMode, _worksheet, _regions.Select(r => r.Address));
		}

		public static string ToStringHelper(CellReferenceMode cellReferenceMode, Worksheet worksheet, IEnumerable<WorksheetRegionAddress> regions)
		{
			WorkbookFormat format = worksheet.Workbook == null ? WorkbookFormat.Excel2007 : worksheet.Workbook.CurrentFormat;
			return string.Join(" ", regions.Select(r => r.ToString(false, false, format, cellReferenceMode)));
		}
	}
}
