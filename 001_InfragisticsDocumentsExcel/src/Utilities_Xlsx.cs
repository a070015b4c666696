/*
 * Converts between the workbook object model's values and the values of the Open XML worksheet
 * schema, with one static method for each direction of each pair. Most pairs are switches that
 * name every member but one and send the rest to a default branch. This means an unnamed or
 * out-of-range enum value maps to that default on both reading and writing. Each reverse method
 * names the same members as its forward method, so a value that is read in comes back unchanged
 * when written. Two helpers stand apart: one clamps a stored magnification into the accepted
 * range, and one builds a point.
 */
using System.Drawing;
using OfficeOpenXmlExcel = Infragistics.Documents.OfficeOpenXml.Excel;

namespace Infragistics.Documents.Excel
{
	// Conversions between the object model's values and the values stored in worksheet parts of .xlsx files.
	internal static partial class Utilities
	{
		#region CreatePointF

		/// <summary>
		/// A thin factory over the PointF constructor; x and y pass through unchanged.
		/// </summary>
		public static PointF CreatePointF(float x, float y)
		{
			return new PointF(x, y);
		}

		#endregion // CreatePointF

		#region EnsureMagnificationIsValid

		/// <summary>
		/// Brings a stored magnification into the range 10 to 400 percent; 0, which a file stores for "not set", becomes 100.
		/// </summary>
		public static void EnsureMagnificationIsValid(ref int magnification)
		{
			// Zero is checked before the lower bound; otherwise the unset value would be clamped
			// to 10 instead of becoming 100. For example, 5 becomes 10, 500 becomes 400, and any
			// value from 10 to 400, such as 250, is kept. A negative value also ends at 10.
			if (magnification == 0)
				magnification = 100;
			else if (magnification < 10)
				magnification = 10;
			else if (magnification > 400)
				magnification = 400;
		}

		#endregion // EnsureMagnificationIsValid

		#region ToExcelDefaultableBoolean

		public static ExcelDefaultableBoolean ToExcelDefaultableBoolean(bool value)
		{
			// Never returns Default; together with ToBoolean this maps true and false in both
			// directions, while Default has no bool that produces it.
			return value ? ExcelDefaultableBoolean.True : ExcelDefaultableBoolean.False;
		}

		#endregion // ToExcelDefaultableBoolean

		#region Data validation

		/// <summary>
		/// The stop value and any unnamed value are read as Stop, and Stop is written back as stop,
		/// so each named style round-trips.
		/// </summary>
		public static DataValidationErrorStyle ToDataValidationErrorStyle(OfficeOpenXmlExcel.ST_DataValidationErrorStyle value)
		{
			switch (value)
			{
				case OfficeOpenXmlExcel.ST_DataValidationErrorStyle.warning: return DataValidationErrorStyle.Warning;
				case OfficeOpenXmlExcel.ST_DataValidationErrorStyle.information: return DataValidationErrorStyle.Information;
				default: return DataValidationErrorStyle.Stop;
			}
		}

		/// <summary>
		/// Any style not named, Stop included, is written as stop.
		/// </summary>
		public static OfficeOpenXmlExcel.ST_DataValidationErrorStyle ToST_DataValidationErrorStyle(DataValidationErrorStyle value)
		{
			switch (value)
			{
				case DataValidationErrorStyle.Warning: return OfficeOpenXmlExcel.ST_DataValidationErrorStyle.warning;
				case DataValidationErrorStyle.Information: return OfficeOpenXmlExcel.ST_DataValidationErrorStyle.information;
				default: return OfficeOpenXmlExcel.ST_DataValidationErrorStyle.stop;
			}
		}

		/// <summary>
		/// Between is the default in both directions, so between and any unnamed operator come
		/// through as Between.
		/// </summary>
		public static DataValidationOperatorType ToDataValidationOperatorType(OfficeOpenXmlExcel.ST_DataValidationOperator value)
		{
			switch (value)
			{
				case OfficeOpenXmlExcel.ST_DataValidationOperator.notBetween: return DataValidationOperatorType.NotBetween;
				case OfficeOpenXmlExcel.ST_DataValidationOperator.equal: return DataValidationOperatorType.Equal;
				case OfficeOpenXmlExcel.ST_DataValidationOperator.notEqual: return DataValidationOperatorType.NotEqual;
				case OfficeOpenXmlExcel.ST_DataValidationOperator.lessThan: return DataValidationOperatorType.LessThan;
				case OfficeOpenXmlExcel.ST_DataValidationOperator.lessThanOrEqual: return DataValidationOperatorType.LessThanOrEqual;
				case OfficeOpenXmlExcel.ST_DataValidationOperator.greaterThan: return DataValidationOperatorType.GreaterThan;
				case OfficeOpenXmlExcel.ST_DataValidationOperator.greaterThanOrEqual: return DataValidationOperatorType.GreaterThanOrEqual;
				default: return DataValidationOperatorType.Between;
			}
		}

		/// <summary>
		/// The named operators must stay in step with ToDataValidationOperatorType for values to
		/// round-trip; an unnamed operator is written as between.
		/// </summary>
		public static OfficeOpenXmlExcel.ST_DataValidationOperator ToST_DataValidationOperator(DataValidationOperatorType value)
		{
			switch (value)
			{
				case DataValidationOperatorType.NotBetween: return OfficeOpenXmlExcel.ST_DataValidationOperator.notBetween;
				case DataValidationOperatorType.Equal: return OfficeOpenXmlExcel.ST_DataValidationOperator.equal;
				case DataValidationOperatorType.NotEqual: return OfficeOpenXmlExcel.ST_DataValidationOperator.notEqual;
				case DataValidationOperatorType.LessThan: return OfficeOpenXmlExcel.ST_DataValidationOperator.lessThan;
				case DataValidationOperatorType.LessThanOrEqual: return OfficeOpenXmlExcel.ST_DataValidationOperator.lessThanOrEqual;
				case DataValidationOperatorType.GreaterThan: return OfficeOpenXmlExcel.ST_DataValidationOperator.greaterThan;
				case DataValidationOperatorType.GreaterThanOrEqual: return OfficeOpenXmlExcel.ST_DataValidationOperator.greaterThanOrEqual;
				default: return OfficeOpenXmlExcel.ST_DataValidationOperator.between;
			}
		}

		/// <summary>
		/// The none type and any unnamed value are read as AnyValue, and AnyValue is written back
		/// as none.
		/// </summary>
		public static DataValidationType ToDataValidationType(OfficeOpenXmlExcel.ST_DataValidationType value)
		{
			switch (value)
			{
				case OfficeOpenXmlExcel.ST_DataValidationType.whole: return DataValidationType.WholeNumber;
				case OfficeOpenXmlExcel.ST_DataValidationType.decimal__: return DataValidationType.Decimal;
				case OfficeOpenXmlExcel.ST_DataValidationType.list: return DataValidationType.List;
				case OfficeOpenXmlExcel.ST_DataValidationType.date: return DataValidationType.Date;
				case OfficeOpenXmlExcel.ST_DataValidationType.time: return DataValidationType.Time;
				case OfficeOpenXmlExcel.ST_DataValidationType.textLength: return DataValidationType.TextLength;
				case OfficeOpenXmlExcel.ST_DataValidationType.custom: return DataValidationType.Custom;
				default: return DataValidationType.AnyValue;
			}
		}

		/// <summary>
		/// Any type not named, including AnyValue, is written as none.
		/// </summary>
		public static OfficeOpenXmlExcel.ST_DataValidationType ToST_DataValidationType(DataValidationType value)
		{
			switch (value)
			{
				case DataValidationType.WholeNumber: return OfficeOpenXmlExcel.ST_DataValidationType.whole;
				case DataValidationType.Decimal: return OfficeOpenXmlExcel.ST_DataValidationType.decimal__;
				case DataValidationType.List: return OfficeOpenXmlExcel.ST_DataValidationType.list;
				case DataValidationType.Date: return OfficeOpenXmlExcel.ST_DataValidationType.date;
				case DataValidationType.Time: return OfficeOpenXmlExcel.ST_DataValidationType.time;
				case DataValidationType.TextLength: return OfficeOpenXmlExcel.ST_DataValidationType.textLength;
				case DataValidationType.Custom: return OfficeOpenXmlExcel.ST_DataValidationType.custom;
				default: return OfficeOpenXmlExcel.ST_DataValidationType.none;
			}
		}

		#endregion // Data validation

		#region Print options

		/// <summary>
		/// The file's default__ and any unnamed value are read as Orientation.Default, which is
		/// written back as default__.
		/// </summary>
		public static Orientation ToOrientation(OfficeOpenXmlExcel.ST_Orientation value)
		{
			switch (value)
			{
				case OfficeOpenXmlExcel.ST_Orientation.portrait: return Orientation.Portrait;
				case OfficeOpenXmlExcel.ST_Orientation.landscape: return Orientation.Landscape;
				default: return Orientation.Default;
			}
		}

		/// <summary>
		/// Default and any unnamed Orientation value are written as default__.
		/// </summary>
		public static OfficeOpenXmlExcel.ST_Orientation ToST_Orientation(Orientation value)
		{
			switch (value)
			{
				case Orientation.Portrait: return OfficeOpenXmlExcel.ST_Orientation.portrait;
				case Orientation.Landscape: return OfficeOpenXmlExcel.ST_Orientation.landscape;
				default: return OfficeOpenXmlExcel.ST_Orientation.default__;
			}
		}

		public static PageOrder ToPageOrder(OfficeOpenXmlExcel.ST_PageOrder value)
		{
			// Only overThenDown is tested, so downThenOver and any other stored value are read as
			// DownThenOver.
			return value == OfficeOpenXmlExcel.ST_PageOrder.overThenDown ? PageOrder.OverThenDown : PageOrder.DownThenOver;
		}

		public static OfficeOpenXmlExcel.ST_PageOrder ToST_PageOrder(PageOrder value)
		{
			// Mirrors ToPageOrder: every PageOrder other than OverThenDown is written as
			// downThenOver.
			return value == PageOrder.OverThenDown ? OfficeOpenXmlExcel.ST_PageOrder.overThenDown : OfficeOpenXmlExcel.ST_PageOrder.downThenOver;
		}

		/// <summary>
		/// Displayed is the default in both directions, so an error value the switch does not name
		/// is read as PrintAsDisplayed.
		/// </summary>
		public static PrintErrors ToPrintErrors(OfficeOpenXmlExcel.ST_PrintError value)
		{
			switch (value)
			{
				case OfficeOpenXmlExcel.ST_PrintError.blank: return PrintErrors.DontPrint;
				case OfficeOpenXmlExcel.ST_PrintError.dash: return PrintErrors.PrintAsDashes;
				case OfficeOpenXmlExcel.ST_PrintError.NA: return PrintErrors.PrintAsNA;
				default: return PrintErrors.PrintAsDisplayed;
			}
		}

		/// <summary>
		/// Unnamed PrintErrors values, including PrintAsDisplayed, are written as displayed.
		/// </summary>
		public static OfficeOpenXmlExcel.ST_PrintError ToST_PrintError(PrintErrors value)
		{
			switch (value)
			{
				case PrintErrors.DontPrint: return OfficeOpenXmlExcel.ST_PrintError.blank;
				case PrintErrors.PrintAsDashes: return OfficeOpenXmlExcel.ST_PrintError.dash;
				case PrintErrors.PrintAsNA: return OfficeOpenXmlExcel.ST_PrintError.NA;
				default: return OfficeOpenXmlExcel.ST_PrintError.displayed;
			}
		}

		/// <summary>
		/// The default here is DontPrint, so none is read as not printing comments, and DontPrint
		/// is written back as none.
		/// </summary>
		public static PrintNotes ToPrintNotes(OfficeOpenXmlExcel.ST_CellComments value)
		{
			switch (value)
			{
				case OfficeOpenXmlExcel.ST_CellComments.asDisplayed: return PrintNotes.PrintAsDisplayed;
				case OfficeOpenXmlExcel.ST_CellComments.atEnd: return PrintNotes.PrintAtEndOfSheet;
				default: return PrintNotes.DontPrint;
			}
		}

		public static OfficeOpenXmlExcel.ST_CellComments ToST_CellComments(PrintNotes value)
		{
			switch (value)
			{
				case PrintNotes.PrintAsDisplayed: return OfficeOpenXmlExcel.ST_CellComments.asDisplayed;
				case PrintNotes.PrintAtEndOfSheet: return OfficeOpenXmlExcel.ST_CellComments.atEnd;
				default: return OfficeOpenXmlExcel.ST_CellComments.none;
			}
		}

		#endregion // Print options

		#region Display options

		/// <summary>
		/// topLeft and any unnamed pane are read as TopLeft; the four panes map one to one in both
		/// directions.
		/// </summary>
		public static PaneLocation ToPaneLocation(OfficeOpenXmlExcel.ST_Pane value)
		{
			switch (value)
			{
				case OfficeOpenXmlExcel.ST_Pane.topRight: return PaneLocation.TopRight;
				case OfficeOpenXmlExcel.ST_Pane.bottomLeft: return PaneLocation.BottomLeft;
				case OfficeOpenXmlExcel.ST_Pane.bottomRight: return PaneLocation.BottomRight;
				default: return PaneLocation.TopLeft;
			}
		}

		public static OfficeOpenXmlExcel.ST_Pane ToST_Pane(PaneLocation value)
		{
			switch (value)
			{
				case PaneLocation.TopRight: return OfficeOpenXmlExcel.ST_Pane.topRight;
				case PaneLocation.BottomLeft: return OfficeOpenXmlExcel.ST_Pane.bottomLeft;
				case PaneLocation.BottomRight: return OfficeOpenXmlExcel.ST_Pane.bottomRight;
				default: return OfficeOpenXmlExcel.ST_Pane.topLeft;
			}
		}

		/// <summary>
		/// normal and any unnamed view are read as Normal, which is also the value written back for
		/// Normal.
		/// </summary>
		public static WorksheetView ToWorksheetView(OfficeOpenXmlExcel.ST_SheetViewType value)
		{
			switch (value)
			{
				case OfficeOpenXmlExcel.ST_SheetViewType.pageBreakPreview: return WorksheetView.PageBreakPreview;
				case OfficeOpenXmlExcel.ST_SheetViewType.pageLayout: return WorksheetView.PageLayout;
				default: return WorksheetView.Normal;
			}
		}

		public static OfficeOpenXmlExcel.ST_SheetViewType ToST_SheetViewType(WorksheetView value)
		{
			switch (value)
			{
				case WorksheetView.PageBreakPreview: return OfficeOpenXmlExcel.ST_SheetViewType.pageBreakPreview;
				case WorksheetView.PageLayout: return OfficeOpenXmlExcel.ST_SheetViewType.pageLayout;
				default: return OfficeOpenXmlExcel.ST_SheetViewType.normal;
			}
		}

		/// <summary>
		/// visible and any unnamed state are read as Visible, while hidden and veryHidden stay
		/// distinct in both directions.
		/// </summary>
		public static WorksheetVisibility ToWorksheetVisibility(OfficeOpenXmlExcel.ST_SheetState value)
		{
			switch (value)
			{
				case OfficeOpenXmlExcel.ST_SheetState.hidden: return WorksheetVisibility.Hidden;
				case OfficeOpenXmlExcel.ST_SheetState.veryHidden: return WorksheetVisibility.VeryHidden;
				default: return WorksheetVisibility.Visible;
			}
		}

		public static OfficeOpenXmlExcel.ST_SheetState ToST_SheetState(WorksheetVisibility value)
		{
			switch (value)
			{
				case WorksheetVisibility.Hidden: return OfficeOpenXmlExcel.ST_SheetState.hidden;
				case WorksheetVisibility.VeryHidden: return OfficeOpenXmlExcel.ST_SheetState.veryHidden;
				default: return OfficeOpenXmlExcel.ST_SheetState.visible;
			}
		}

		#endregion // Display options
	}
}
