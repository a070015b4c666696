// Stand-in for a pivot table of a worksheet: it only keeps the pivot table's XML and its cache definition as they
// were loaded, to be written back unchanged.
using Infragistics.Documents.Core;
using Infragistics.Documents.OfficeOpenXml.Core;

namespace Infragistics.Documents.Excel
{
	internal class PivotTableInfo
	{
		public PivotTableInfo( UnknownStructure pivotTableData, RoundTripControlData pivotCacheDefinitionData )
		{
			this.PivotTableData = pivotTableData;
			this.PivotCacheDefinitionData = pivotCacheDefinitionData;
		}

		public RoundTripControlData PivotCacheDefinitionData { get; private set; }
		public UnknownStructure PivotTableData { get; private set; }
	}
}
