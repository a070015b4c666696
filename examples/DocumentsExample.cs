using System;
using System.IO;
using System.Linq;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.CalcEngine;

namespace DocumentsExample
{
	// Usage: DocumentsExample.exe <workbook file name>
	// Builds a workbook in memory with the Documents libraries' public members and prints what each step gives back, saves it
	// to the file named (in the format its extension names, .xlsx when it names none), loads it back and prints what came back.
	internal static class Program
	{
		private static int Main( string[] args )
		{
			if ( args.Length != 1 )
			{
				Console.Error.WriteLine( "usage: DocumentsExample.exe <workbook file name>" );
				return 2;
			}

			// A workbook with two worksheets, in the format the file name's extension names.
			string fileName = args[ 0 ];
			Workbook workbook = new Workbook( Workbook.GetWorkbookFormat( fileName ) ?? WorkbookFormat.Excel2007 );
			Worksheet data = workbook.Worksheets.Add( "Data" );
			Worksheet summary = workbook.Worksheets.Add( "Summary" );
			Console.WriteLine( "worksheets: " + string.Join( ", ", workbook.Worksheets.Select( w => w.Name ) ) );

			// Values in A1:A3, then a row inserted above the second one: the rows below move down.
			for ( int i = 0; i < 3; i++ )
				data.GetCell( "A" + ( i + 1 ) ).Value = ( i + 1 ) * 10.0;

			data.Rows.Insert( 1 );
			Console.WriteLine( "after inserting row 2: " + string.Join( ", ",
				Enumerable.Range( 1, 4 ).Select( r => "A" + r + "=" + ( data.GetCell( "A" + r ).Value ?? "(empty)" ) ) ) );

			// A region read by its address.
			WorksheetRegion region = data.GetRegion( "A3:B4" );
			Console.WriteLine( "region " + region + ": rows " + region.FirstRow + "-" + region.LastRow
				+ ", columns " + region.FirstColumn + "-" + region.LastColumn + ", R1C1 "
				+ region.ToString( CellReferenceMode.R1C1, true, false, false ) );

			// Worksheet protection with a password and a few allowed actions, and a range that stays editable.
			WorksheetProtectedRange inputs = new WorksheetProtectedRange( "Inputs" );
			inputs.Ranges.Add( data.GetRegion( "B2:B10" ) );
			data.Protection.AllowedEditRanges.Add( inputs );
			data.Protect( "sheet-password", allowFormattingCells: true, allowSorting: true );
			WorksheetProtection protection = data.Protection;
			Console.WriteLine( "Data protected: " + data.IsProtected + ", formatting cells allowed: " + protection.AllowFormattingCells
				+ ", sorting allowed: " + protection.AllowSorting + ", deleting rows allowed: " + protection.AllowDeletingRows );
			foreach ( WorksheetProtectedRange range in protection.AllowedEditRanges )
				Console.WriteLine( "allowed edit range '" + range.Title + "' on " + range.Worksheet.Name + ": "
					+ string.Join( ", ", range.Ranges ) + ", locked: " + range.IsProtected );

			// Workbook protection: the structure is marked as locked; the flags are only kept, worksheets can still be added and removed.
			workbook.Protect( "book-password", allowEditStructure: false );
			Console.WriteLine( "workbook protected: " + workbook.IsProtected + ", structure editable: "
				+ workbook.Protection.AllowEditStructure + ", windows editable: " + workbook.Protection.AllowEditWindows );

			// Document properties, each change reported by the PropertyChanged event.
			DocumentProperties properties = workbook.DocumentProperties;
			properties.PropertyChanged += ( sender, e ) => Console.WriteLine( "document property changed: " + e.PropertyName );
			properties.Title = "Quarterly figures";
			properties.Author = "A. Writer";
			properties.Company = "Example Ltd";
			Console.WriteLine( "document properties: Title=" + properties.Title + ", Author=" + properties.Author
				+ ", Company=" + properties.Company );

			// A hyperlink from a cell to a web address, one from a range to a region of the other worksheet.
			summary.Hyperlinks.Add( new WorksheetHyperlink( summary.GetCell( "A1" ), "https://example.com/figures", "Figures online" ) );
			summary.Hyperlinks.Add( new WorksheetHyperlink( summary.GetRegion( "B2:C3" ), data.GetRegion( "A1:A4" ) ) );
			foreach ( WorksheetHyperlink link in summary.Hyperlinks )
				Console.WriteLine( "hyperlink " + link.SourceAddress + " -> " + link.TargetAddress + " (" + link + ")" );
			Console.WriteLine( "Summary!A1 shows: " + summary.GetCell( "A1" ).Value );

			// Built-in functions reached by name, evaluated on values pushed on a number stack.
			Evaluate( "MAX", 3.0, 7.5, 2.0 );
			Evaluate( "ROUND", Math.PI, 2.0 );
			Evaluate( "PRODUCT", 4.0, new ExcelCalcErrorValue( ExcelCalcErrorCode.Div ) );

			// The workbook saved to the file named on the command line, and loaded back.
			try
			{
				workbook.Save( fileName );
				Console.WriteLine( "saved to " + fileName );
				PrintLoaded( Workbook.Load( fileName ) );
			}
			catch ( NotSupportedException )
			{
				Console.WriteLine( "saving in the format " + workbook.CurrentFormat + " is not supported" );
			}

			// The format of the workbook file named on the command line.
			WorkbookFormat? byName = Workbook.GetWorkbookFormat( fileName );
			Console.WriteLine( "format of " + fileName + " by its name: " + ( byName.HasValue ? byName.ToString() : "not a workbook name" ) );
			if ( File.Exists( fileName ) )
			{
				try
				{
					using ( FileStream stream = File.OpenRead( fileName ) )
						Console.WriteLine( "format of " + fileName + " by its content: " + Workbook.GetWorkbookFormat( stream ) );
				}
				catch ( ArgumentException e )
				{
					Console.WriteLine( "format of " + fileName + " by its content: " + e.Message );
				}
			}

			return 0;
		}

		private static void PrintLoaded( Workbook loaded )
		{
			Console.WriteLine( "loaded: worksheets " + string.Join( ", ", loaded.Worksheets.Select( w => w.Name ) )
				+ ", workbook protected: " + loaded.IsProtected + ", Title=" + loaded.DocumentProperties.Title
				+ ", Author=" + loaded.DocumentProperties.Author + ", Company=" + loaded.DocumentProperties.Company );
			foreach ( Worksheet worksheet in loaded.Worksheets )
			{
				foreach ( WorksheetRow row in worksheet.Rows )
				{
					for ( int column = 0; column < 4; column++ )
					{
						object value = row.Cells[ column ].Value;
						if ( value != null )
							Console.WriteLine( "loaded " + worksheet.Name + "!" + row.Cells[ column ] + " = " + value );
					}
				}

				foreach ( WorksheetHyperlink link in worksheet.Hyperlinks )
					Console.WriteLine( "loaded hyperlink " + link.SourceAddress + " -> " + link.TargetAddress );

				Console.WriteLine( "loaded " + worksheet.Name + " protected: " + worksheet.IsProtected + ", allowed edit ranges: "
					+ string.Join( ", ", worksheet.Protection.AllowedEditRanges.Select( r => r.Title ) ) );
			}
		}

		private static void Evaluate( string name, params object[] arguments )
		{
			ExcelCalcFunction function = Workbook.BuiltInFunctions[ name ];
			ExcelCalcNumberStack stack = new ExcelCalcNumberStack();
			foreach ( object argument in arguments )
				stack.Push( new ExcelCalcValue( argument ) );

			function.PerformEvaluation( stack, arguments.Length );
			Console.WriteLine( name + "(" + string.Join( ", ", arguments.Select( a => new ExcelCalcValue( a ).ToString() ) ) + ") = " + stack.Pop() );
		}
	}
}
