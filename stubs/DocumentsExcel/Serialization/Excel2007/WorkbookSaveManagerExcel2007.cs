// Stand-in for the .xlsx save manager: it writes no package (SaveCore throws NotSupportedException), serializes no
// formulas (null) and puts every shared formula in group 0; GetCellValueInfo gives a cell value's type and text.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Infragistics.Documents.Core;
using Infragistics.Documents.OfficeOpenXml.Excel;

namespace Infragistics.Documents.Excel.Serialization.Excel2007
{
	internal partial class WorkbookSaveManagerExcel2007 : WorkbookSaveManager
	{
		public WorkbookSaveManagerExcel2007( Workbook workbook, string filePath, WorkbookSaveOptions saveOptions = null )
			: base( workbook, filePath, saveOptions ) { }

		protected override bool OnlyAssignShapeIdsToCommentShapes { get { return true; } }

		// The workbooks the saved formulas refer to, with their indexes; no formula is serialized, so there are none.
		public IEnumerable<KeyValuePair<WorkbookReferenceBase, int>> ExternalReferences
		{
			get { return new KeyValuePair<WorkbookReferenceBase, int>[ 0 ]; }
		}

		public string GetSerializableFormula( Formula formula ) { return null; }

		public int GetSharedGroupIndex( Worksheet worksheet, SingleTargetFormula formula, out bool isFirstInGroup, out WorksheetRegion sharedFormulaRegion )
		{
			isFirstInGroup = true;
			sharedFormulaRegion = null;
			return 0;
		}

		protected override WorkItem SaveCore()
		{
			throw new NotSupportedException();
		}

		public static void GetCellValueInfo( object value, out ST_CellType type, out string text )
		{
			if ( value is bool )
			{
				type = ST_CellType.b;
				text = (bool)value ? "1" : "0";
			}
			else if ( value is ErrorValue )
			{
				type = ST_CellType.e;
				text = value.ToString();
			}
			else if ( value is string || value is StringElement )
			{
				type = ST_CellType.str;
				text = value is StringElement ? ( (StringElement)value ).UnformattedString : (string)value;
			}
			else
			{
				type = ST_CellType.n;
				text = value == null ? null : Convert.ToDouble( value, CultureInfo.InvariantCulture ).ToString( "R", CultureInfo.InvariantCulture );
			}
		}
	}
}
