/*
 * Round-trip tests for pictures in the drawing part of a saved workbook. Each picture is a small
 * generated bitmap, placed by AddPicture with a positioning mode and a cell anchor. The workbook
 * is saved through XlsxSaveTests.Save and loaded back, and the images are compared pixel by pixel
 * with AssertPixels. Some tests open the saved package with System.IO.Packaging before loading, to
 * replace the drawing XML with hand-written anchors or to turn the embedded image into an external
 * link.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using Infragistics.Documents.Excel;
using Xunit;

namespace Documents.Excel.Tests
{
	public class XlsxPictureTests
	{
		/// <summary>
		/// Fill and outline colours for the second picture, compared by ToArgb after loading.
		/// </summary>
		private static readonly Color Yellow = Color.FromArgb(255, 255, 255, 0);
		private static readonly Color Navy = Color.FromArgb(255, 0, 0, 128);

		private static Bitmap CreateBitmap(Color color)
		{
			// A 4 by 3 bitmap with blue pixels at (0,0), (1,1) and (2,2) and the given colour in
			// the other nine. The diagonal makes the image asymmetric, so a mirrored or flipped
			// copy fails AssertPixels.
			var bitmap = new Bitmap(4, 3);
			for (int x = 0; x < 4; x++)
				for (int y = 0; y < 3; y++)
					bitmap.SetPixel(x, y, x == y ? Color.Blue : color);

			return bitmap;
		}

		private static WorksheetImage AddPicture(Worksheet sheet, Color color, ShapePositioningMode mode, string topLeft, string bottomRight)
		{
			// Both corners are set before the shape is added to the sheet.
			var picture = new WorksheetImage(CreateBitmap(color))
			{
				PositioningMode = mode,
				TopLeftCornerCell = sheet.GetCell(topLeft),
				BottomRightCornerCell = sheet.GetCell(bottomRight),
			};

			sheet.Shapes.Add(picture);
			return picture;
		}

		private static void AssertPixels(Bitmap expected, Image actual)
		{
			// The loaded image is cast to Bitmap, so an image of another type fails with an
			// invalid cast rather than with an assertion.
			var bitmap = (Bitmap)actual;
			Assert.Equal(expected.Size, bitmap.Size);
			for (int x = 0; x < expected.Width; x++)
				for (int y = 0; y < expected.Height; y++)
					Assert.Equal(expected.GetPixel(x, y).ToArgb(), bitmap.GetPixel(x, y).ToArgb());
		}

		// Two pictures, one moving and sizing with the cells and one with a fill and an outline that does not move, are
		// saved to a drawing part with two image parts and come back with their anchors, mode, pixels, fill and outline.
		[Fact]
		public void PicturesRoundTrip()
		{
			var workbook = new Workbook(WorkbookFormat.Excel2007);
			Worksheet sheet = workbook.Worksheets.Add("Sheet1");
			WorksheetImage first = AddPicture(sheet, Color.Red, ShapePositioningMode.MoveAndSizeWithCells, "B2", "D6");
			WorksheetImage second = AddPicture(sheet, Color.Green, ShapePositioningMode.DontMoveOrSizeWithCells, "C8", "E10");
			second.Fill = ShapeFill.FromColor(Yellow);
			second.Outline = ShapeOutline.FromColor(Navy);

			MemoryStream stream = XlsxSaveTests.Save(workbook);
			using (Package package = Package.Open(stream, FileMode.Open, FileAccess.Read))
			{
				// The test expects a drawing part and one PNG part per picture, with their numbers
				// following the order in which the pictures were added.
				Assert.True(package.PartExists(new Uri("/xl/drawings/drawing1.xml", UriKind.Relative)));
				Assert.Equal("image/png", package.GetPart(new Uri("/xl/media/image1.png", UriKind.Relative)).ContentType);
				Assert.Equal("image/png", package.GetPart(new Uri("/xl/media/image2.png", UriKind.Relative)).ContentType);
			}

			// Reading the package moved the stream, so it is rewound before loading.
			stream.Position = 0;
			WorksheetShapeCollection shapes = Workbook.Load(stream).Worksheets[0].Shapes;
			Assert.Equal(2, shapes.Count);

			var loadedFirst = (WorksheetImage)shapes[0];
			Assert.Equal(ShapePositioningMode.MoveAndSizeWithCells, loadedFirst.PositioningMode);
			Assert.Equal("B2", loadedFirst.TopLeftCornerCell.ToString());
			Assert.Equal("D6", loadedFirst.BottomRightCornerCell.ToString());
			AssertPixels((Bitmap)first.Image, loadedFirst.Image);
			// A picture saved without a fill or an outline loads with both null.
			Assert.Null(loadedFirst.Fill);
			Assert.Null(loadedFirst.Outline);

			var loadedSecond = (WorksheetImage)shapes[1];
			Assert.Equal(ShapePositioningMode.DontMoveOrSizeWithCells, loadedSecond.PositioningMode);
			Assert.Equal("C8", loadedSecond.TopLeftCornerCell.ToString());
			Assert.Equal("E10", loadedSecond.BottomRightCornerCell.ToString());
			AssertPixels((Bitmap)second.Image, loadedSecond.Image);
			// Fill and outline come back as solid variants, and their colours are compared as ARGB
			// values.
			Assert.Equal(Yellow.ToArgb(), ((ShapeFillSolid)loadedSecond.Fill).ColorInfo.Color.Value.ToArgb());
			Assert.Equal(Navy.ToArgb(), ((ShapeOutlineSolid)loadedSecond.Outline).ColorInfo.Color.Value.ToArgb());
		}

		// Anchors written by another program: a two-cell anchor edited as one cell, a one-cell anchor with its size, and an
		// absolute anchor with its position and size (914400 EMUs to the inch, 1440 twips). A shape other than a picture is
		// not loaded, and its anchor's client data is not given to the picture before it.
		[Fact]
		public void AnchorKindsLoad()
		{
			var workbook = new Workbook(WorkbookFormat.Excel2007);
			// A saved one-picture workbook supplies a drawing part together with its image
			// relationship. Only the drawing XML is replaced below.
			AddPicture(workbook.Worksheets.Add("Sheet1"), Color.Red, ShapePositioningMode.MoveAndSizeWithCells, "A1", "B2");
			MemoryStream stream = XlsxSaveTests.Save(workbook);

			// Every anchor reuses this picture, so its r:embed of rId1 must be the saved drawing's
			// image relationship.
			string picture = "<xdr:pic><xdr:nvPicPr><xdr:cNvPr id=\"1\" name=\"P\"/><xdr:cNvPicPr/></xdr:nvPicPr>" +
				"<xdr:blipFill><a:blip r:embed=\"rId1\"/></xdr:blipFill><xdr:spPr/></xdr:pic>";
			// Column and row indices are zero-based, so from col 1, row 2 is B3 and to col 3, row
			// 4 is D5.
			string cells = "<xdr:from><xdr:col>1</xdr:col><xdr:colOff>0</xdr:colOff><xdr:row>2</xdr:row><xdr:rowOff>0</xdr:rowOff></xdr:from>" +
				"<xdr:to><xdr:col>3</xdr:col><xdr:colOff>0</xdr:colOff><xdr:row>4</xdr:row><xdr:rowOff>0</xdr:rowOff></xdr:to>";
			string drawing = "<xdr:wsDr xmlns:xdr=\"http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing\" " +
				"xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" " +
				"xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\">" +
				"<xdr:twoCellAnchor editAs=\"oneCell\">" + cells + picture + "<xdr:clientData fPrintsWithSheet=\"0\"/></xdr:twoCellAnchor>" +
				"<xdr:twoCellAnchor>" + cells + "<xdr:sp><xdr:spPr><a:prstGeom prst=\"rect\"/></xdr:spPr></xdr:sp><xdr:clientData/></xdr:twoCellAnchor>" +
				"<xdr:oneCellAnchor><xdr:from><xdr:col>2</xdr:col><xdr:colOff>0</xdr:colOff><xdr:row>5</xdr:row><xdr:rowOff>0</xdr:rowOff></xdr:from>" +
				"<xdr:ext cx=\"914400\" cy=\"457200\"/>" + picture + "<xdr:clientData/></xdr:oneCellAnchor>" +
				"<xdr:absoluteAnchor><xdr:pos x=\"914400\" y=\"457200\"/><xdr:ext cx=\"1828800\" cy=\"914400\"/>" + picture + "<xdr:clientData/></xdr:absoluteAnchor>" +
				"</xdr:wsDr>";

			// GetStream with FileMode.Create truncates the part, so the hand-written XML replaces
			// the old content entirely.
			using (Package package = Package.Open(stream, FileMode.Open, FileAccess.ReadWrite))
			using (Stream part = package.GetPart(new Uri("/xl/drawings/drawing1.xml", UriKind.Relative)).GetStream(FileMode.Create))
			{
				byte[] bytes = Encoding.UTF8.GetBytes(drawing);
				part.Write(bytes, 0, bytes.Length);
			}

			stream.Position = 0;
			Worksheet sheet = Workbook.Load(stream).Worksheets[0];
			// There are four anchors but three shapes, because the rectangle shape in the second
			// anchor is skipped.
			Assert.Equal(3, sheet.Shapes.Count);

			WorksheetShape twoCell = sheet.Shapes[0];
			Assert.Equal(ShapePositioningMode.MoveWithCells, twoCell.PositioningMode);
			Assert.Equal("B3", twoCell.TopLeftCornerCell.ToString());
			Assert.Equal("D5", twoCell.BottomRightCornerCell.ToString());
			// fPrintsWithSheet="0" belongs to the first anchor. Reading false shows that the plain
			// clientData of the following anchor was not applied to it.
			Assert.False(twoCell.FPrintsWithSheet);

			WorksheetShape oneCell = sheet.Shapes[1];
			Assert.Equal(ShapePositioningMode.MoveWithCells, oneCell.PositioningMode);
			Assert.Equal("C6", oneCell.TopLeftCornerCell.ToString());
			// 914400 by 457200 EMUs is 1 by 0.5 inches, which is 1440 by 720 twips.
			Assert.Equal(new Size(1440, 720), oneCell.GetBoundsInTwips().Size);

			WorksheetShape absolute = sheet.Shapes[2];
			Assert.Equal(ShapePositioningMode.DontMoveOrSizeWithCells, absolute.PositioningMode);
			// The position 914400, 457200 EMUs becomes 1440, 720 twips, and the size 1828800 by
			// 914400 becomes 2880 by 1440.
			Assert.Equal(new Rectangle(1440, 720, 2880, 1440), absolute.GetBoundsInTwips());
		}

		// A picture that links its image instead of embedding it is loaded with the image file found beside the workbook.
		[Fact]
		public void ALinkedPictureLoadsItsImageFromBesideTheWorkbook()
		{
			// A new folder under the temp path, named by a GUID, holds the workbook and the image
			// beside it. The finally block deletes it with its contents even when an assertion
			// fails.
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				var workbook = new Workbook(WorkbookFormat.Excel2007);
				AddPicture(workbook.Worksheets.Add("Sheet1"), Color.Red, ShapePositioningMode.MoveAndSizeWithCells, "A1", "B2");
				string file = Path.Combine(folder, "book.xlsx");
				// The workbook is saved to and loaded from a file path so that the relative link
				// to linked.png points into the same folder.
				workbook.Save(file);
				Bitmap linked = CreateBitmap(Color.Green);
				linked.Save(Path.Combine(folder, "linked.png"), System.Drawing.Imaging.ImageFormat.Png);

				using (Package package = Package.Open(file, FileMode.Open, FileAccess.ReadWrite))
				{
					PackagePart drawing = package.GetPart(new Uri("/xl/drawings/drawing1.xml", UriKind.Relative));
					// Single requires the saved drawing to have exactly one relationship, which is
					// the image.
					PackageRelationship image = drawing.GetRelationships().Single();
					drawing.DeleteRelationship(image.Id);
					// The replacement keeps the id and the type but targets the external file
					// linked.png.
					drawing.CreateRelationship(new Uri("linked.png", UriKind.Relative), TargetMode.External, image.RelationshipType, image.Id);

					string xml;
					using (var reader = new StreamReader(drawing.GetStream()))
						xml = reader.ReadToEnd();
					// Replacing :embed= with :link= turns each embedded image reference into a
					// linked one with the same relationship id.
					using (var writer = new StreamWriter(drawing.GetStream(FileMode.Create)))
						writer.Write(xml.Replace(":embed=", ":link="));
				}

				WorksheetShapeCollection shapes = Workbook.Load(file).Worksheets[0].Shapes;
				Assert.Equal(1, shapes.Count);
				// The loaded pixels are those of the green bitmap on disk, not of the red picture
				// that was first saved.
				AssertPixels(linked, ((WorksheetImage)shapes[0]).Image);
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		// A group is written as its anchor alone, whether it holds two pictures or one, which it places.
		[Fact]
		public void AGroupOfPicturesIsSavedAsItsAnchor()
		{
			var workbook = new Workbook(WorkbookFormat.Excel2007);
			Worksheet sheet = workbook.Worksheets.Add("Sheet1");
			// The anchors are set on the groups, and the pictures inside have no anchors of their
			// own.
			var two = new WorksheetShapeGroup { TopLeftCornerCell = sheet.GetCell("A1"), BottomRightCornerCell = sheet.GetCell("C3") };
			two.Shapes.Add(new WorksheetImage(CreateBitmap(Color.Red)));
			two.Shapes.Add(new WorksheetImage(CreateBitmap(Color.Green)));
			var one = new WorksheetShapeGroup { TopLeftCornerCell = sheet.GetCell("E1"), BottomRightCornerCell = sheet.GetCell("F2") };
			one.Shapes.Add(new WorksheetImage(CreateBitmap(Color.Blue)));
			sheet.Shapes.Add(two);
			sheet.Shapes.Add(one);

			string drawing;
			using (Package package = Package.Open(XlsxSaveTests.Save(workbook), FileMode.Open, FileAccess.Read))
			using (var reader = new StreamReader(package.GetPart(new Uri("/xl/drawings/drawing1.xml", UriKind.Relative)).GetStream()))
				drawing = reader.ReadToEnd();

			// Columns are zero-based, so the group at A1 starts at col 0 and the one at E1 at col
			// 4. These checks match exact text, so they depend on the xdr prefix and on no
			// whitespace between elements.
			Assert.Contains("<xdr:from><xdr:col>0</xdr:col>", drawing);
			Assert.Contains("<xdr:from><xdr:col>4</xdr:col>", drawing);
			// No picture element is written for any of the grouped images.
			Assert.DoesNotContain("<xdr:pic>", drawing);
		}
	}
}
