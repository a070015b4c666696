using System;
using System.Collections.Generic;
using System.Drawing;
using Infragistics.Documents.Excel.Serialization.BIFF8.EscherRecords;
using Infragistics.Documents.OfficeOpenXml.Core;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The base of the shapes on a worksheet: where a shape is anchored, and its fill and outline.
	/// </summary>
	/// <remarks>
	/// <p class="body">
	/// A shape is anchored by its top-left and bottom-right corners, each a cell and a position in that cell given in
	/// percent of the cell's width and height (0 to 100).
	/// </p>
	/// </remarks>
	public abstract partial class WorksheetShape
	{
		#region Member Variables

		private ShapeFill fill;
		private ShapeOutline outline;
		private ShapePositioningMode positioningMode;

		private WorksheetCell topLeftCornerCell;
		private PointF topLeftCornerPosition;
		private WorksheetCell bottomRightCornerCell;
		private PointF bottomRightCornerPosition;

		private List<PropertyTableBase.PropertyValue> drawingProperties1;

		#endregion //Member Variables

		#region Constructors

		internal WorksheetShape()
			: this(true) { }

		internal WorksheetShape(bool initializeDefaults)
		{
			if (initializeDefaults && this.HasFillAndOutlineInitially)
			{
				this.fill = new ShapeFillSolid();
				this.outline = new ShapeOutlineSolid();
			}
		}

		#endregion //Constructors

		#region Properties

		/// <summary>
		/// Gets or sets the cell holding the bottom-right corner of the shape, or null when the shape is not placed.
		/// </summary>
		public WorksheetCell BottomRightCornerCell
		{
			get { return this.bottomRightCornerCell; }
			set { this.bottomRightCornerCell = value; }
		}

		/// <summary>
		/// Gets or sets the position of the bottom-right corner in its cell, in percent of the cell's width and height.
		/// </summary>
		public PointF BottomRightCornerPosition
		{
			get { return this.bottomRightCornerPosition; }
			set { this.bottomRightCornerPosition = value; }
		}

		/// <summary>
		/// Gets or sets the fill of the shape, or null for none.
		/// </summary>
		public ShapeFill Fill
		{
			get { return this.fill; }
			set { this.fill = value; }
		}

		/// <summary>
		/// Gets or sets the outline of the shape, or null for none.
		/// </summary>
		public ShapeOutline Outline
		{
			get { return this.outline; }
			set { this.outline = value; }
		}

		/// <summary>
		/// Gets or sets how the shape follows the cells under it.
		/// </summary>
		public ShapePositioningMode PositioningMode
		{
			get { return this.positioningMode; }
			set { this.positioningMode = value; }
		}

		/// <summary>
		/// Gets or sets the cell holding the top-left corner of the shape, or null when the shape is not placed.
		/// </summary>
		public WorksheetCell TopLeftCornerCell
		{
			get { return this.topLeftCornerCell; }
			set { this.topLeftCornerCell = value; }
		}

		/// <summary>
		/// Gets or sets the position of the top-left corner in its cell, in percent of the cell's width and height.
		/// </summary>
		public PointF TopLeftCornerPosition
		{
			get { return this.topLeftCornerPosition; }
			set { this.topLeftCornerPosition = value; }
		}

		/// <summary>
		/// Gets the worksheet the shape is placed on, or null.
		/// </summary>
		public Worksheet Worksheet
		{
			get { return this.topLeftCornerCell != null ? this.topLeftCornerCell.Worksheet : null; }
		}

		// The binary drawing properties the fill and outline add while the shape is saved.
		internal List<PropertyTableBase.PropertyValue> DrawingProperties1
		{
			get
			{
				if (this.drawingProperties1 == null)
					this.drawingProperties1 = new List<PropertyTableBase.PropertyValue>();

				return this.drawingProperties1;
			}
		}

		internal ShapeFill FillResolved
		{
			get { return this.fill ?? ShapeFillNoFill.Instance; }
		}

		internal abstract bool HasFillAndOutlineInitially { get; }

		/// <summary>
		/// Whether the shape is a connector (a line joining shapes); plain shapes are not.
		/// </summary>
		internal virtual bool IsConnector
		{
			get { return false; }
		}

		internal ShapeOutline OutlineResolved
		{
			get { return this.outline ?? ShapeOutlineNoOutline.Instance; }
		}

		internal abstract ShapeType? Type2003 { get; }
		internal abstract ST_ShapeType? Type2007 { get; }

		#endregion //Properties

		#region Methods

		internal abstract TResult Accept<TArg, TResult>(IWorksheetShapeVisitor<TArg, TResult> visitor, TArg argument = default(TArg));

		/// <summary>
		/// Gets the bounds of the shape in twips from the worksheet's row heights and column widths.
		/// </summary>
		/// <exception cref="InvalidOperationException">The shape is not placed on a worksheet.</exception>
		public Rectangle GetBoundsInTwips()
		{
			Worksheet worksheet = this.Worksheet;
			if (worksheet == null || this.bottomRightCornerCell == null)
				throw new InvalidOperationException(Utilities.GetString("LE_InvalidOperationException_ShapeNotPlaced"));

			return WorksheetShape.GetBoundsInTwips(worksheet,
				this.topLeftCornerCell, this.topLeftCornerPosition,
				this.bottomRightCornerCell, this.bottomRightCornerPosition);
		}

		internal static Rectangle GetBoundsInTwips(Worksheet worksheet,
			WorksheetCell topLeftCell, PointF topLeftPosition,
			WorksheetCell bottomRightCell, PointF bottomRightPosition)
		{
			int left = GetColumnEdgeInTwips(worksheet, topLeftCell.ColumnIndex, topLeftPosition.X);
			int top = GetRowEdgeInTwips(worksheet, topLeftCell.RowIndex, topLeftPosition.Y);
			int right = GetColumnEdgeInTwips(worksheet, bottomRightCell.ColumnIndex, bottomRightPosition.X);
			int bottom = GetRowEdgeInTwips(worksheet, bottomRightCell.RowIndex, bottomRightPosition.Y);

			return Rectangle.FromLTRB(left, top, right, bottom);
		}

		/// <summary>
		/// Called before the rows or columns under the shape change size or visibility.
		/// </summary>
		internal void OnBeforeWorksheetElementResize() { }

		/// <summary>
		/// Called after the rows or columns under the shape changed size or visibility: a shape that moves but keeps its
		/// size, or keeps its place, is anchored again to keep its size or bounds.
		/// </summary>
		internal void OnAfterWorksheetElementResize(WorksheetElementResizeContext context)
		{
			if (this.positioningMode == ShapePositioningMode.MoveAndSizeWithCells || this.bottomRightCornerCell == null)
				return;

			Rectangle current = this.GetBoundsInTwips();
			Rectangle original = WorksheetShape.GetOriginalBoundsInTwips(context, this, current);

			if (this.positioningMode == ShapePositioningMode.MoveWithCells)
				original.Location = current.Location;

			this.SetBoundsInTwips(context.Worksheet, original);
		}

		/// <summary>
		/// Adds the binary drawing properties of a colour: the colour as 0x00BBGGRR and its opacity in 16.16 fixed point.
		/// </summary>
		internal void PopulateColorProperties(WorkbookColorInfo colorInfo, PropertyType colorProperty, PropertyType opacityProperty)
		{
			Workbook workbook = this.Worksheet != null ? this.Worksheet.Workbook : null;
			Color color = colorInfo.GetResolvedColorInternal(workbook, colorProperty != PropertyType.FillStyleColor, true);

			uint bgr = (uint)(color.R | (color.G << 8) | (color.B << 16));
			uint opacity = (uint)(color.A * 65536 / 255);

			this.DrawingProperties1.Add(new PropertyTableBase.PropertyValue(colorProperty, bgr));
			this.DrawingProperties1.Add(new PropertyTableBase.PropertyValue(opacityProperty, opacity));
		}

		/// <summary>
		/// Places the shape on the worksheet at the bounds given in twips.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="worksheet"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="bounds"/> does not fit in the worksheet's cells or has no size.</exception>
		public void SetBoundsInTwips(Worksheet worksheet, Rectangle bounds)
		{
			this.SetBoundsInTwips(worksheet, bounds, PositioningOptions.None);
		}

		/// <summary>
		/// Places the shape on the worksheet at the bounds given in twips.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="worksheet"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="bounds"/> does not fit in the worksheet's cells or has no size.</exception>
		public void SetBoundsInTwips(Worksheet worksheet, Rectangle bounds, PositioningOptions options)
		{
			if (worksheet == null)
				throw new ArgumentNullException("worksheet");

			if (bounds.Width <= 0 || bounds.Height <= 0)
				throw new ArgumentException(Utilities.GetString("LE_ArgumentException_ZeroSizeBounds"), "bounds");

			if (bounds.X < 0 || bounds.Y < 0)
				throw new ArgumentException(Utilities.GetString("LE_ArgumentException_BoundsOutsideWorksheet"), "bounds");

			float leftPosition, topPosition, rightPosition, bottomPosition;
			int leftColumn = GetColumnAt(worksheet, bounds.Left, out leftPosition);
			int topRow = GetRowAt(worksheet, bounds.Top, out topPosition);
			int rightColumn = GetColumnAt(worksheet, bounds.Right, out rightPosition);
			int bottomRow = GetRowAt(worksheet, bounds.Bottom, out bottomPosition);

			this.topLeftCornerCell = worksheet.Rows[topRow].Cells[leftColumn];
			this.topLeftCornerPosition = new PointF(leftPosition, topPosition);
			this.bottomRightCornerCell = worksheet.Rows[bottomRow].Cells[rightColumn];
			this.bottomRightCornerPosition = new PointF(rightPosition, bottomPosition);
		}

		// The distance in twips from the sheet's left edge to a position (percent) in a column.
		private static int GetColumnEdgeInTwips(Worksheet worksheet, int columnIndex, float position)
		{
			int left, ignored;
			worksheet.Columns.GetDistanceToLeftOfColumnsIn256ths(columnIndex, columnIndex, out left, out ignored);

			return (int)(MathUtilities.MidpointRoundingAwayFromZero(worksheet.ConvertFromCharacter256thsIntHorizontal(left, WorksheetColumnWidthUnit.Twip, false))
				+ (long)Math.Round(worksheet.GetColumnWidthInTwips(columnIndex) * position / 100d));
		}

		// The distance in twips from the sheet's top edge to a position (percent) in a row.
		private static int GetRowEdgeInTwips(Worksheet worksheet, int rowIndex, float position)
		{
			long top, ignored;
			worksheet.Rows.GetDistanceToTopOfRows(rowIndex, rowIndex, out top, out ignored);

			return (int)(top + (long)Math.Round(worksheet.GetRowHeightInTwips(rowIndex, false) * position / 100d));
		}

		// The column holding the distance in twips from the sheet's left edge, and the position in it in percent.
		private static int GetColumnAt(Worksheet worksheet, int twips, out float position)
		{
			int maxColumnIndex = Workbook.GetMaxColumnCount(worksheet.CurrentFormat) - 1;
			long left = 0;
			for (int i = 0; ; i++)
			{
				int width = worksheet.GetColumnWidthInTwips(i);
				int right = GetColumnEdgeInTwips(worksheet, i + 1, 0);
				if (twips < right || (i == maxColumnIndex && twips == right))
				{
					position = width == 0 ? 0 : (float)((twips - left) * 100d / width);
					return i;
				}

				left = right;
				if (i == maxColumnIndex)
					throw new ArgumentException(Utilities.GetString("LE_ArgumentException_BoundsOutsideWorksheet"), "bounds");
			}
		}

		// The row holding the distance in twips from the sheet's top edge, and the position in it in percent.
		private static int GetRowAt(Worksheet worksheet, int twips, out float position)
		{
			int maxRowIndex = Workbook.GetMaxRowCount(worksheet.CurrentFormat) - 1;
			long top = 0;
			for (int i = 0; ; i++)
			{
				int height = worksheet.GetRowHeightInTwips(i, false);
				if (twips < top + height || (i == maxRowIndex && twips == top + height))
				{
					position = height == 0 ? 0 : (float)((twips - top) * 100d / height);
					return i;
				}

				top += height;
				if (i == maxRowIndex)
					throw new ArgumentException(Utilities.GetString("LE_ArgumentException_BoundsOutsideWorksheet"), "bounds");
			}
		}

		// The bounds the shape had before the change the context describes; along the other axis they are its current bounds.
		private static Rectangle GetOriginalBoundsInTwips(WorksheetElementResizeContext context, WorksheetShape shape, Rectangle bounds)
		{
			int first = context.IsVertical ? shape.topLeftCornerCell.RowIndex : shape.topLeftCornerCell.ColumnIndex;
			int last = context.IsVertical ? shape.bottomRightCornerCell.RowIndex : shape.bottomRightCornerCell.ColumnIndex;
			float firstPosition = context.IsVertical ? shape.topLeftCornerPosition.Y : shape.topLeftCornerPosition.X;
			float lastPosition = context.IsVertical ? shape.bottomRightCornerPosition.Y : shape.bottomRightCornerPosition.X;

			int before = first == 0 ? 0 : context.ConvertNativeExtentToTwips(context.GetOriginalNativeExtent(0, first - 1));
			int start = before + (int)Math.Round(context.ConvertNativeExtentToTwips(context.GetOriginalNativeExtent(first)) * firstPosition / 100d);
			int upToLast = last == 0 ? 0 : context.ConvertNativeExtentToTwips(context.GetOriginalNativeExtent(0, last - 1));
			int end = upToLast + (int)Math.Round(context.ConvertNativeExtentToTwips(context.GetOriginalNativeExtent(last)) * lastPosition / 100d);

			if (context.IsVertical)
				return Rectangle.FromLTRB(bounds.Left, start, bounds.Right, end);

			return Rectangle.FromLTRB(start, bounds.Top, end, bounds.Bottom);
		}

		#endregion //Methods
	}
}
