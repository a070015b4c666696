// Stand-in for the TableFeatureType part of the BIFF8 record stream: tables are neither read nor written.
using System.Collections.Generic;

namespace Infragistics.Documents.Excel.Serialization.BIFF8
{
	internal sealed partial class Biff8RecordStream
	{
		public WorksheetTable ReadTableFeatureType( Worksheet worksheet, WorksheetRegion region )
		{
			return null;
		}

		public void WriteTableFeatureType( WorksheetTable table, SortedList<int, TableColumnFilterData> filteredColumns ) { }
	}
}
