using System.Collections.Generic;
using System.Globalization;
using Infragistics.Documents.Excel.FormulaUtilities;

namespace Infragistics.Documents.Excel
{
	// The hidden name which carries the print titles of a worksheet into a saved file, and the print titles read back
	// from such a name.
	public partial class PrintOptions
	{
		#region Methods

		#region ApplyPrintTitlesFormula

		/// <summary>
		/// Sets the print titles from the formula of a print titles name, such as "'Sheet1'!$A:$B,'Sheet1'!$1:$2": whole
		/// rows repeat at the top, whole columns at the left. Parts of another form are ignored.
		/// </summary>
		internal void ApplyPrintTitlesFormula( string formula )
		{
			if ( string.IsNullOrEmpty( formula ) )
				return;

			WorkbookFormat format = this.worksheet.CurrentFormat;
			foreach ( string part in formula.TrimStart( '=' ).Split( ',' ) )
			{
				int firstRow, lastRow;
				short firstColumn, lastColumn;
				Utilities.ParseA1RegionAddress( part.Substring( part.LastIndexOf( '!' ) + 1 ), format, CultureInfo.InvariantCulture,
					out firstRow, out firstColumn, out lastRow, out lastColumn );

				if ( firstRow < 0 )
					continue;

				if ( firstColumn == 0 && lastColumn == Workbook.GetMaxColumnCount( format ) - 1 )
					this.RowsToRepeatAtTop = new RepeatTitleRange( firstRow, lastRow );
				else if ( firstRow == 0 && lastRow == Workbook.GetMaxRowCount( format ) - 1 )
					this.ColumnsToRepeatAtLeft = new RepeatTitleRange( firstColumn, lastColumn );
			}
		}

		#endregion //ApplyPrintTitlesFormula

		#region GetPrintTitlesFormula

		/// <summary>
		/// The formula of the print titles: the repeated columns and then the repeated rows, each a whole range on the
		/// worksheet, such as "='Sheet1'!$A:$B,'Sheet1'!$1:$2"; null when there are no print titles.
		/// </summary>
		internal string GetPrintTitlesFormula()
		{
			string sheet = "'" + this.worksheet.Name.Replace( "'", "''" ) + "'!";
			WorkbookFormat format = this.worksheet.CurrentFormat;

			List<string> ranges = new List<string>();
			if ( this.ColumnsToRepeatAtLeft != null )
			{
				ranges.Add( sheet +
					CellAddress.GetColumnString( (short)this.ColumnsToRepeatAtLeft.StartIndex, false, format, 0, false, CellReferenceMode.A1 ) + ":" +
					CellAddress.GetColumnString( (short)this.ColumnsToRepeatAtLeft.EndIndex, false, format, 0, false, CellReferenceMode.A1 ) );
			}

			if ( this.RowsToRepeatAtTop != null )
			{
				ranges.Add( sheet +
					CellAddress.GetRowString( this.RowsToRepeatAtTop.StartIndex, false, format, 0, false, CellReferenceMode.A1 ) + ":" +
					CellAddress.GetRowString( this.RowsToRepeatAtTop.EndIndex, false, format, 0, false, CellReferenceMode.A1 ) );
			}

			return ranges.Count == 0 ? null : "=" + string.Join( ",", ranges );
		}

		#endregion //GetPrintTitlesFormula

		#region UpdatePrintTitlesNamedReference

		/// <summary>
		/// Makes the hidden name, scoped to the worksheet, whose formula gives the print titles (see
		/// <see cref="GetPrintTitlesFormula"/>); an existing name is given the formula. The formula names its worksheet,
		/// so it needs no worksheet index to be restored. The name is saved with its worksheet (sheetSave is true).
		/// </summary>
		internal void UpdatePrintTitlesNamedReference( Workbook workbook, string name, bool restoreSheetIndexes, ref NamedReference reference, out bool sheetSave )
		{
			if ( reference == null )
				reference = new NamedReference( workbook, name, this.worksheet );

			reference.Hidden = true;
			reference.SetFormulaInternal( Formula.Parse( this.GetPrintTitlesFormula(), CellReferenceMode.A1, FormulaType.NamedReferenceFormula,
				workbook.CurrentFormat, CultureInfo.InvariantCulture, null ), false );
			sheetSave = true;
		}

		#endregion //UpdatePrintTitlesNamedReference

		#endregion //Methods
	}
}
