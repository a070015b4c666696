// Stand-in for the row members that serve the cell format engine (thick border caches), the calc network (cell calc
// references), merged cells and the format limit checks: they keep no state and do nothing; a row's thick top or bottom
// border flag only keeps what loading gives it.
// A row hands out one calc reference per cell, which is linked to no formula's precedents or dependents; marking them dirty
// recalculates nothing.
using System.Collections.Generic;
using Infragistics.Documents.Excel.FormulaUtilities.CalcEngine;

namespace Infragistics.Documents.Excel
{
	public partial class WorksheetRow
	{
		private Dictionary<short, CellCalcReference> cellCalcReferences;

		internal bool HasThickBottom { get; set; }

		internal bool HasThickTop { get; set; }

		internal void DirtyCellCalcReferences()
		{
			if ( this.cellCalcReferences == null )
				return;

			foreach ( CellCalcReference reference in this.cellCalcReferences.Values )
				reference.IsDirty = true;
		}

		internal void DirtyThicknesses( bool horizontal, bool vertical ) { }

		internal void VerifyThicknesses() { }

		internal CellCalcReference GetCellCalcReference( short columnIndex )
		{
			if ( this.cellCalcReferences == null )
				this.cellCalcReferences = new Dictionary<short, CellCalcReference>();

			CellCalcReference reference;
			if ( this.cellCalcReferences.TryGetValue( columnIndex, out reference ) == false )
			{
				reference = new CellCalcReference( this, columnIndex );
				this.cellCalcReferences.Add( columnIndex, reference );
			}

			return reference;
		}

		internal void OnCurrentFormatChanged() { }

		internal void VerifyFormatLimits( FormatLimitErrors limitErrors, WorkbookFormat testFormat ) { }
	}
}
