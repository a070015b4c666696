/*
 * Tests shape fills, outlines and bounds. It covers solid, empty and image fills, what fills and
 * outlines write as 2003 drawing properties and 2007 XML elements, theme tints through the drawing
 * colour elements, and how bounds in twips map to anchor cells. TestShape is a bare shape whose
 * connector flag each test sets. Fills and outlines write into its DrawingProperties1, which
 * Properties renders in order as Type=Value strings.
 */
using System;
using System.Drawing;
using System.Linq;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.Serialization.BIFF8.EscherRecords;
using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Core;
using Xunit;

namespace Documents.Excel.Tests
{
	public class ShapeTests
	{
		/// <summary>
		/// The smallest concrete shape: it has no initial fill or outline and no shape type in
		/// either format, and a visitor call returns the default result.
		/// </summary>
		private sealed class TestShape : WorksheetShape
		{
			private readonly bool isConnector;

			public TestShape(bool isConnector) { this.isConnector = isConnector; }

			internal override bool IsConnector { get { return this.isConnector; } }
			internal override bool HasFillAndOutlineInitially { get { return false; } }
			internal override ShapeType? Type2003 { get { return null; } }
			internal override ST_ShapeType? Type2007 { get { return null; } }

			internal override TResult Accept<TArg, TResult>(IWorksheetShapeVisitor<TArg, TResult> visitor, TArg argument = default(TArg))
			{
				return default(TResult);
			}
		}

		private static readonly Color Red = Color.FromArgb(255, 255, 0, 0);

		private static object[] Properties(WorksheetShape shape)
		{
			return shape.DrawingProperties1.Select(p => (object)(p.PropertyType + "=" + p.Value)).ToArray();
		}

		// Solid fills made from a colour and from a colour info.
		[Fact]
		public void SolidFillsFromColorAndColorInfo()
		{
			ShapeFill first = ShapeFill.FromColor(Red);
			ShapeFill second = ShapeFill.FromColor(Red);
			// Each call makes a new fill object.
			Assert.NotSame(first, second);

			var solid = Assert.IsType<ShapeFillSolid>(first);
			Assert.Equal(Red, solid.ColorInfo.Color.Value);
#pragma warning disable 618
			Assert.Equal(Red, solid.Color);
			var error = Assert.Throws<InvalidOperationException>(() => solid.Color = Color.Blue);
#pragma warning restore 618
			Assert.False(string.IsNullOrEmpty(error.Message));

			var themeInfo = new WorkbookColorInfo(WorkbookThemeColorType.Accent1);
			var themed = Assert.IsType<ShapeFillSolid>(ShapeFill.FromColorInfo(themeInfo));
			// FromColorInfo keeps the given info instance, and Color resolves the theme colour to
			// an RGB value.
			Assert.Same(themeInfo, themed.ColorInfo);
#pragma warning disable 618
			Assert.Equal(Color.FromArgb(255, 0x4F, 0x81, 0xBD), themed.Color);
#pragma warning restore 618
			// A solid fill made without a colour uses the Automatic colour info.
			Assert.Same(WorkbookColorInfo.Automatic, new ShapeFillSolid().ColorInfo);
		}

		[Fact]
		public void FillPropertyValues()
		{
			var solidShape = new TestShape(false);
			ShapeFill.FromColor(Red).PopulateDrawingProperties2003(solidShape);
			// A solid fill writes colour, opacity and the flag property. No fill, and an image
			// fill without an image, write only the flag property, with a different value.
			Assert.Equal(new object[] { "FillStyleColor=255", "FillStyleOpacity=65536", "fNoFillHitTest=1048592" }, Properties(solidShape));

			var noFillShape = new TestShape(false);
			ShapeFillNoFill.Instance.PopulateDrawingProperties2003(noFillShape);
			Assert.Equal(new object[] { "fNoFillHitTest=1048576" }, Properties(noFillShape));

			var imageShape = new TestShape(false);
			new ShapeFillImage(null).PopulateDrawingProperties2003(imageShape);
			Assert.Equal(new object[] { "fNoFillHitTest=1048576" }, Properties(imageShape));

			// In the 2007 format a solid colour becomes a solid fill element holding an sRGB
			// colour, and no fill has an element of its own.
			var xml = Assert.IsType<CT_SolidFillProperties>(ShapeFill.FromColor(Color.FromArgb(255, 1, 2, 3)).ToIEG_FillProperties(null));
			Assert.Equal(Color.FromArgb(255, 1, 2, 3), Assert.IsType<CT_SRgbColor>(xml.Value).Value);
			Assert.IsType<CT_NoFillProperties>(ShapeFillNoFill.Instance.ToIEG_FillProperties(null));
		}

		[Fact]
		public void OutlinePropertyValuesForShapesAndConnectors()
		{
			var shape = new TestShape(false);
			ShapeOutline.FromColor(Color.FromArgb(128, 0, 0, 255)).PopulateDrawingProperties2003(shape);
			// A half-transparent outline writes its colour, its opacity and the flag property.
			Assert.Equal(new object[] { "LineStyleColor=16711680", "LineStyleOpacity=32896", "fNoLineDrawDash=524296" }, Properties(shape));

			var connector = new TestShape(true);
			ShapeOutline.FromColorInfo(new WorkbookColorInfo(Red)).PopulateDrawingProperties2003(connector);
			// A connector writes a different flag value than a plain shape, both with an outline
			// and without one.
			Assert.Equal("fNoLineDrawDash=1572888", Properties(connector).Last());

			var none = new TestShape(false);
			ShapeOutlineNoOutline.Instance.PopulateDrawingProperties2003(none);
			Assert.Equal(new object[] { "fNoLineDrawDash=524288" }, Properties(none));

			var noneConnector = new TestShape(true);
			ShapeOutlineNoOutline.Instance.PopulateDrawingProperties2003(noneConnector);
			Assert.Equal(new object[] { "fNoLineDrawDash=1572880" }, Properties(noneConnector));
		}

		[Fact]
		public void OutlineLinePropertiesWriteWidthOnlyWhenSet()
		{
			ShapeOutline outline = ShapeOutline.FromColor(Red);
			CT_LineProperties line = outline.ToCT_LineProperties();
			// The width is written only after WidthInternal is set; until then W stays null.
			Assert.Null(line.W);
			Assert.IsType<CT_SolidFillProperties>(line.Fill);

			outline.WidthInternal = 12700;
			outline.HeadEndProperties = new CT_LineEndProperties();
			line = outline.ToCT_LineProperties();
			Assert.Equal(12700, (int)line.W.Value);
			// Line end properties are passed on as the same object, and an unset tail end stays
			// null.
			Assert.Same(outline.HeadEndProperties, line.HeadEnd);
			Assert.Null(line.TailEnd);

			Assert.IsType<CT_NoFillProperties>(ShapeOutlineNoOutline.Instance.ToCT_LineProperties().Fill);
#pragma warning disable 618
			// The obsolete Color setter also throws when reached through the ShapeOutlineSolid
			// type.
			Assert.Throws<InvalidOperationException>(() => ((ShapeOutlineSolid)outline).Color = Red);
#pragma warning restore 618
		}

		// The saving side writes a theme tint as lumMod/lumOff and the loading side reads it back as the same tint.
		[Fact]
		public void ThemeTintSurvivesTheDrawingColorElements()
		{
			foreach (double tint in new[] { 0.4, -0.25 })
			{
				CT_SolidFillProperties fill = ObjectModelDrawingPartManager.CreateCT_SolidFillProperties(new WorkbookColorInfo(WorkbookThemeColorType.Accent4, tint));
				WorkbookColorInfo loaded = Utilities.ToWorkbookColorInfo(fill.Value, null);

				Assert.Equal(WorkbookThemeColorType.Accent4, loaded.ThemeColorType);
				// The tint is compared to six decimal places, for one positive and one negative
				// tint.
				Assert.Equal(tint, loaded.Tint.Value, 6);
			}
		}

		// An image placed in a wider rectangle keeps its aspect ratio and is centred.
		[Fact]
		public void ImageKeepsItsAspectRatioCentred()
		{
			Worksheet worksheet = new Workbook().Worksheets.Add("Sheet1");
			using (var bitmap = new Bitmap(200, 100))
			{
				var image = new WorksheetImage(bitmap);
				// The 200 by 100 bitmap has a 2:1 ratio. In a 4000 by 1000 rectangle the height
				// limits it to 2000 wide, centred at x = (4000 - 2000) / 2 = 1000.
				image.SetBoundsInTwips(worksheet, new Rectangle(0, 0, 4000, 1000), true);
				Assert.Equal(new Rectangle(1000, 0, 2000, 1000), image.GetBoundsInTwips());

				image.SetBoundsInTwips(worksheet, new Rectangle(300, 600, 1000, 3000), true);
				// In a 1000 by 3000 rectangle the width limits it to 500 high, centred at y = 600
				// + (3000 - 500) / 2 = 1850.
				Assert.Equal(new Rectangle(300, 1850, 1000, 500), image.GetBoundsInTwips());

				// With false the image fills the rectangle exactly as given.
				image.SetBoundsInTwips(worksheet, new Rectangle(0, 0, 4000, 1000), false);
				Assert.Equal(new Rectangle(0, 0, 4000, 1000), image.GetBoundsInTwips());
			}
		}

		[Fact]
		public void BoundsFollowRowHeightsAndColumnWidths()
		{
			Worksheet worksheet = new Workbook().Worksheets.Add("Sheet1");
			var shape = new TestShape(false);
			// The shift checked below shows that row 0 is 300 high. So 450 lands 150 twips into
			// row 1, which is half of it, and the position gives that as 50. The bottom at 750
			// falls in row 2.
			shape.SetBoundsInTwips(worksheet, new Rectangle(100, 450, 900, 300));

			Assert.Equal(1, shape.TopLeftCornerCell.RowIndex);
			Assert.Equal(50f, shape.TopLeftCornerPosition.Y, 3);
			Assert.Equal(2, shape.BottomRightCornerCell.RowIndex);

			// The shape is anchored to its cells, so growing row 0 by 300 moves the shape down by
			// 300.
			worksheet.Rows[0].Height = 600;
			Assert.Equal(new Rectangle(100, 750, 900, 300), shape.GetBoundsInTwips());
		}

		[Fact]
		public void ImageAndBoundsArgumentChecks()
		{
			Assert.Throws<ArgumentNullException>(() => new WorksheetImage(null));

			Worksheet worksheet = new Workbook().Worksheets.Add("Sheet1");
			using (var bitmap = new Bitmap(10, 10))
			{
				var image = new WorksheetImage(bitmap);
				Assert.Throws<ArgumentNullException>(() => image.SetBoundsInTwips(null, new Rectangle(0, 0, 10, 10)));
				// A zero width or a negative position is refused.
				Assert.Throws<ArgumentException>(() => image.SetBoundsInTwips(worksheet, new Rectangle(0, 0, 0, 10)));
				Assert.Throws<ArgumentException>(() => image.SetBoundsInTwips(worksheet, new Rectangle(-5, 0, 10, 10)));
				// Every SetBoundsInTwips call above threw, so the image has no bounds and reading
				// them throws.
				Assert.Throws<InvalidOperationException>(() => image.GetBoundsInTwips());
			}
		}
	}
}
