using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Infragistics.Documents.Core;
using Infragistics.Documents.Core.Packaging;
using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX;
using Infragistics.Documents.OfficeOpenXml.Excel;

namespace Infragistics.Documents.Excel.Serialization.Excel2007
{
	/// <summary>
	/// Saves a workbook as an Excel 2007 (Office Open XML) package through the part managers of the package.
	/// </summary>
	internal partial class WorkbookSaveManagerExcel2007 : WorkbookSaveManager
	{
		#region Member Variables

		private readonly WorkbookSaveOptions _saveOptions;
		private readonly Stream _stream;
		private int _sharedGroupCount;

		#endregion //Member Variables

		#region Constructor

		public WorkbookSaveManagerExcel2007( Workbook workbook, Stream stream, WorkbookSaveOptions saveOptions = null )
			: base( workbook, Utilities.GetFileName( stream ), saveOptions )
		{
			_stream = stream;
			_saveOptions = saveOptions;
		}

		#endregion //Constructor

		#region Base Class Overrides

		protected override bool OnlyAssignShapeIdsToCommentShapes { get { return true; } }

		#region InitReferences

		/// <summary>
		/// Besides the names of the workbook, each worksheet's print titles get their hidden built-in name.
		/// </summary>
		public override void InitReferences()
		{
			base.InitReferences();

			foreach ( Worksheet worksheet in this.Worksheets )
			{
				PrintOptions printOptions = worksheet.PrintOptions;
				if ( printOptions.ColumnsToRepeatAtLeft == null && printOptions.RowsToRepeatAtTop == null )
					continue;

				NamedReference printTitles = null;
				bool sheetSave;
				printOptions.UpdatePrintTitlesNamedReference( this.Workbook, NamedReferenceBase.NameFromBuiltInName( BuiltInName.PrintTitles ), true, ref printTitles, out sheetSave );
				this.Workbook.CurrentWorkbookReference.AddNamedReference( printTitles );
			}
		}

		#endregion //InitReferences

		#region PrepareShapeForSerialization

		/// <summary>
		/// A group is saved as itself, even when it holds one shape: the drawing part writes it as its anchor alone.
		/// </summary>
		protected override void PrepareShapeForSerialization( ref WorksheetShape shape )
		{
		}

		#endregion //PrepareShapeForSerialization

		#region SaveCore

		/// <summary>
		/// Writes the package: the document manager creates its parts, starting with the workbook part.
		/// </summary>
		protected override WorkItem SaveCore()
		{
			IPackageFactory packageFactory = ( _saveOptions ?? new WorkbookSaveOptions() ).PackageFactoryResolved;
			ObjectModelExcelDocumentManager documentManager = new ObjectModelExcelDocumentManager( this, packageFactory, _stream, null );
			this.DocumentManager = documentManager;
			return Async.Using( documentManager, dm => dm.Save() );
		}

		#endregion //SaveCore

		#endregion //Base Class Overrides

		#region Properties

		/// <summary>
		/// The workbooks the saved formulas refer to, with their indexes. A formula is saved as the text it keeps, which
		/// refers to no other workbook, so there are none.
		/// </summary>
		public IEnumerable<KeyValuePair<WorkbookReferenceBase, int>> ExternalReferences
		{
			get { return new KeyValuePair<WorkbookReferenceBase, int>[ 0 ]; }
		}

		#endregion //Properties

		#region Methods

		#region GetCellValueInfo

		/// <summary>
		/// Gives the type of a cell's value as written in a c element and the text of its v element (null for none): a
		/// string the shared string table holds is written as its index.
		/// </summary>
		public static void GetCellValueInfo( object value, out ST_CellType type, out string text )
		{
			if ( value is SharedStringIndex )
			{
				type = ST_CellType.s;
				text = ( (SharedStringIndex)value ).Index.ToString( CultureInfo.InvariantCulture );
			}
			else if ( value is bool )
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

		#endregion //GetCellValueInfo

		#region GetSerializableFormula

		/// <summary>
		/// The text of the formula as written in an f element: the formula's text without its leading equal sign.
		/// </summary>
		public string GetSerializableFormula( Formula formula )
		{
			if ( formula == null )
				return null;

			string text = formula.ToString();
			return text.StartsWith( "=", StringComparison.Ordinal ) ? text.Substring( 1 ) : text;
		}

		#endregion //GetSerializableFormula

		#region GetSharedGroupIndex

		/// <summary>
		/// Formulas are saved one by one, never sharing a group: a shared formula is the first of a group of its own, whose
		/// region is the cell it was made for.
		/// </summary>
		public int GetSharedGroupIndex( Worksheet worksheet, SingleTargetFormula formula, out bool isFirstInGroup, out WorksheetRegion sharedFormulaRegion )
		{
			WorksheetCellAddress origin = formula.SharedFormulaOrigin;
			isFirstInGroup = true;
			sharedFormulaRegion = worksheet.GetCachedRegion( origin.RowIndex, origin.ColumnIndex, origin.RowIndex, origin.ColumnIndex );
			return _sharedGroupCount++;
		}

		#endregion //GetSharedGroupIndex

		#endregion //Methods
	}
}
