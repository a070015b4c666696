/*
 * Turns the DrawingML of a drawing part into CT_* objects while loading, and writes a CT_Picture
 * back out while saving. Each load callback is keyed by a namespace prefix plus a local name. A
 * callback checks the type of the context stack's current object, attaches a new object to it when
 * the type fits, and pushes that object when the element has children to fill it. When the type
 * does not fit, the callback attaches and pushes nothing, so the element's children see the
 * enclosing object instead. Saving opens each element with a DrawingMLSpreadsheetDrawing or
 * DrawingMLMain write call and closes it with a matching WriteEndElement, in schema order.
 */
using System;
using System.Drawing;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel;
using Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	/// <summary>
	/// Reads and writes the DrawingML of a drawing part's anchors and pictures: the anchors with their cells, offsets, position,
	/// size and client data, and a picture's identity, image, transform, geometry, fill and line.
	/// </summary>
	/// <remarks>
	/// <p class="body">
	/// Loading builds the elements on the part manager's context stack: each element that has children pushes the object it
	/// makes, which its children fill; the object is popped when the element ends. Shapes other than pictures (sp, cxnSp,
	/// grpSp, graphicFrame) are not read and not written: only their anchors are.
	/// </p>
	/// </remarks>
	internal static class DrawingPartManagerHelpers
	{
		#region Constants

		/// <summary>
		/// Callback keys are one of these prefixes followed by a local name. The spreadsheet
		/// drawing prefix covers anchors and the structure of a picture; the main prefix covers
		/// blips, transforms, geometry, fills and colours.
		/// </summary>
		private const string SpreadsheetDrawingUri = "http://purl.oclc.org/ooxml/drawingml/spreadsheetDrawing/";
		private const string DrawingMLMainUri = "http://purl.oclc.org/ooxml/drawingml/main/";

		#endregion // Constants

		#region RegisterLoadCallbacks

		/// <summary>
		/// Registers the callbacks which read the anchors and the graphical objects of a drawing part.
		/// </summary>
		public static void RegisterLoadCallbacks(XmlPartManagerBase partManager)
		{
			// The anchor callbacks are registered apart; the rest cover a picture's subtree and
			// the shape elements whose content is skipped.
			RegisterAnchorLoadCallbacks(partManager);

			// pic pushes the CT_Picture that nvPicPr, blipFill and spPr attach to.
			partManager.RegisterOnElementLoadedCallback(SpreadsheetDrawingUri + "pic", LoadPicElement);
			// These four callbacks do nothing, so nothing inside these shapes is attached to a
			// picture.
			partManager.RegisterOnElementLoadedCallback(SpreadsheetDrawingUri + "cxnSp", LoadUnreadShapeElement);
			partManager.RegisterOnElementLoadedCallback(SpreadsheetDrawingUri + "graphicFrame", LoadUnreadShapeElement);
			partManager.RegisterOnElementLoadedCallback(SpreadsheetDrawingUri + "grpSp", LoadUnreadShapeElement);
			partManager.RegisterOnElementLoadedCallback(SpreadsheetDrawingUri + "sp", LoadUnreadShapeElement);

			// nvPicPr pushes a CT_PictureNonVisual, which cNvPr and cNvPicPr attach to; picLocks
			// then attaches to the CT_NonVisualPictureProperties that cNvPicPr pushes.
			partManager.RegisterOnElementLoadedCallback(SpreadsheetDrawingUri + "nvPicPr", p => LoadChildElement<CT_Picture, CT_PictureNonVisual>(p, (picture, child) => picture.NvPicPr = child));
			partManager.RegisterOnElementLoadedCallback(SpreadsheetDrawingUri + "cNvPr", LoadCNvPrElement);
			partManager.RegisterOnElementLoadedCallback(SpreadsheetDrawingUri + "cNvPicPr", p => LoadChildElement<CT_PictureNonVisual, CT_NonVisualPictureProperties>(p, (nonVisual, child) => nonVisual.CNvPicPr = child));
			partManager.RegisterOnElementLoadedCallback(DrawingMLMainUri + "picLocks", LoadPicLocksElement);
			// blipFill is registered in both namespaces: the spreadsheet one is a picture's image,
			// and the main one is a fill of spPr or ln.
			partManager.RegisterOnElementLoadedCallback(SpreadsheetDrawingUri + "blipFill", LoadBlipFillElement);
			partManager.RegisterOnElementLoadedCallback(DrawingMLMainUri + "blipFill", LoadBlipFillElement);
			partManager.RegisterOnElementLoadedCallback(DrawingMLMainUri + "blip", LoadBlipElement);
			partManager.RegisterOnElementLoadedCallback(DrawingMLMainUri + "stretch", p => LoadChildElement<CT_BlipFillProperties, CT_StretchInfoProperties>(p, (blipFill, child) => blipFill.FillMode = child));
			partManager.RegisterOnElementLoadedCallback(DrawingMLMainUri + "fillRect", p => LoadChildElement<CT_StretchInfoProperties, CT_RelativeRect>(p, (stretch, child) => stretch.FillRect = child));
			// spPr pushes the CT_ShapeProperties that xfrm, prstGeom, ln and the fills are read
			// into while it is current.
			partManager.RegisterOnElementLoadedCallback(SpreadsheetDrawingUri + "spPr", p => LoadChildElement<CT_Picture, CT_ShapeProperties>(p, (picture, child) => picture.SpPr = child));
			partManager.RegisterOnElementLoadedCallback(DrawingMLMainUri + "xfrm", LoadXfrmElement);
			partManager.RegisterOnElementLoadedCallback(DrawingMLMainUri + "prstGeom", LoadPrstGeomElement);
			partManager.RegisterOnElementLoadedCallback(DrawingMLMainUri + "avLst", p => LoadChildElement<CT_PresetGeometry2D, CT_GeomGuideList>(p, (geometry, child) => geometry.AvLst = child));
			// Fill callbacks go through SetFill, and colour callbacks go through SetColor, which
			// accepts them only under a solid fill.
			partManager.RegisterOnElementLoadedCallback(DrawingMLMainUri + "noFill", LoadNoFillElement);
			partManager.RegisterOnElementLoadedCallback(DrawingMLMainUri + "solidFill", LoadSolidFillElement);
			partManager.RegisterOnElementLoadedCallback(DrawingMLMainUri + "srgbClr", LoadSrgbClrElement);
			partManager.RegisterOnElementLoadedCallback(DrawingMLMainUri + "sysClr", LoadSysClrElement);
			partManager.RegisterOnElementLoadedCallback(DrawingMLMainUri + "schemeClr", LoadSchemeClrElement);
			// Each element gets a fresh transform object, so two alpha elements under one colour
			// give two separate transforms.
			partManager.RegisterOnElementLoadedCallback(DrawingMLMainUri + "alpha", p => LoadColorTransformElement(p, new ColorTransform_Alpha()));
			partManager.RegisterOnElementLoadedCallback(DrawingMLMainUri + "lumMod", p => LoadColorTransformElement(p, new ColorTransform_LumMod()));
			partManager.RegisterOnElementLoadedCallback(DrawingMLMainUri + "lumOff", p => LoadColorTransformElement(p, new ColorTransform_LumOff()));
			partManager.RegisterOnElementLoadedCallback(DrawingMLMainUri + "ln", LoadLnElement);
		}

		private static void RegisterAnchorLoadCallbacks(XmlPartManagerBase partManager)
		{
			// absoluteAnchor and oneCellAnchor read no attributes; twoCellAnchor goes through a
			// callback so that its editAs attribute is read.
			partManager.RegisterOnElementLoadedCallback(SpreadsheetDrawingUri + "absoluteAnchor", p => p.ContextStack.Push(new CT_AbsoluteAnchor()));
			partManager.RegisterOnElementLoadedCallback(SpreadsheetDrawingUri + "oneCellAnchor", p => p.ContextStack.Push(new CT_OneCellAnchor()));
			partManager.RegisterOnElementLoadedCallback(SpreadsheetDrawingUri + "twoCellAnchor", LoadTwoCellAnchorElement);
			// from and to push a CT_Marker; the col, colOff, row and rowOff callbacks set its
			// fields through the setter lambdas.
			partManager.RegisterOnElementLoadedCallback(SpreadsheetDrawingUri + "from", p => LoadMarkerElement(p, true));
			partManager.RegisterOnElementLoadedCallback(SpreadsheetDrawingUri + "to", p => LoadMarkerElement(p, false));
			partManager.RegisterOnElementLoadedCallback(SpreadsheetDrawingUri + "col", p => LoadMarkerIndexElement(p, (marker, value) => marker.Col = value));
			partManager.RegisterOnElementLoadedCallback(SpreadsheetDrawingUri + "colOff", p => LoadMarkerOffsetElement(p, (marker, value) => marker.ColOff = value));
			partManager.RegisterOnElementLoadedCallback(SpreadsheetDrawingUri + "row", p => LoadMarkerIndexElement(p, (marker, value) => marker.Row = value));
			partManager.RegisterOnElementLoadedCallback(SpreadsheetDrawingUri + "rowOff", p => LoadMarkerOffsetElement(p, (marker, value) => marker.RowOff = value));
			// pos counts only under an absolute anchor, ext only under a one-cell or absolute
			// anchor, and clientData under any anchor.
			partManager.RegisterOnElementLoadedCallback(SpreadsheetDrawingUri + "pos", LoadPosElement);
			partManager.RegisterOnElementLoadedCallback(SpreadsheetDrawingUri + "ext", LoadExtElement);
			partManager.RegisterOnElementLoadedCallback(SpreadsheetDrawingUri + "clientData", LoadClientDataElement);
		}

		#endregion // RegisterLoadCallbacks

		#region Anchor load callbacks

		private static void LoadClientDataElement(XmlPartManagerBase partManager)
		{
			// EG_Anchor covers all three anchor kinds; a clientData element found anywhere else is
			// ignored.
			EG_Anchor anchor = partManager.ContextStack.Current as EG_Anchor;
			if (anchor == null)
				return;

			bool fLocksWithSheet, fPrintsWithSheet;
			DrawingMLSpreadsheetDrawing.ReadClientDataElement(partManager, out fLocksWithSheet, out fPrintsWithSheet);
			anchor.ClientData = new CT_AnchorClientData { FLocksWithSheet = fLocksWithSheet, FPrintsWithSheet = fPrintsWithSheet };
		}

		private static void LoadExtElement(XmlPartManagerBase partManager)
		{
			ST_PositiveCoordinate cx, cy;
			// ext is read before the anchor is checked; under a two-cell anchor or any other
			// object the values are discarded.
			DrawingMLSpreadsheetDrawing.ReadExtElement(partManager, out cx, out cy);
			var ext = new CT_PositiveSize2D { CX = cx, CY = cy };

			object anchor = partManager.ContextStack.Current;
			if (anchor is CT_OneCellAnchor)
				((CT_OneCellAnchor)anchor).Ext = ext;
			else if (anchor is CT_AbsoluteAnchor)
				((CT_AbsoluteAnchor)anchor).Ext = ext;
		}

		// col or row: a 0-based column or row index.
		private static void LoadMarkerIndexElement(XmlPartManagerBase partManager, Action<CT_Marker, int> setValue)
		{
			// Only acts while a from or to marker is current: for example, a col of 3 inside from
			// sets From.Col to 3.
			CT_Marker marker = partManager.ContextStack.Current as CT_Marker;
			if (marker == null)
				return;

			int value;
			DrawingMLSpreadsheetDrawing.ReadColOrRowElement(partManager, out value);
			setValue(marker, value);
		}

		// colOff or rowOff: an offset in the cell in EMUs.
		private static void LoadMarkerOffsetElement(XmlPartManagerBase partManager, Action<CT_Marker, ST_Coordinate> setValue)
		{
			CT_Marker marker = partManager.ContextStack.Current as CT_Marker;
			if (marker == null)
				return;

			ST_Coordinate value;
			DrawingMLSpreadsheetDrawing.ReadColOffOrRowOffElement(partManager, out value);
			setValue(marker, value);
		}

		private static void LoadMarkerElement(XmlPartManagerBase partManager, bool isFrom)
		{
			object anchor = partManager.ContextStack.Current;
			var marker = new CT_Marker();

			// A two-cell anchor takes both from and to, and a one-cell anchor takes only from. A
			// to under a one-cell anchor, or either marker under an absolute anchor, creates no
			// marker and pushes nothing, so its col and row children are ignored.
			if (anchor is CT_TwoCellAnchor && isFrom)
				((CT_TwoCellAnchor)anchor).From = marker;
			else if (anchor is CT_TwoCellAnchor)
				((CT_TwoCellAnchor)anchor).To = marker;
			else if (anchor is CT_OneCellAnchor && isFrom)
				((CT_OneCellAnchor)anchor).From = marker;
			else
				return;

			// The marker is pushed so that its col, colOff, row and rowOff children can set its
			// fields.
			partManager.ContextStack.Push(marker);
		}

		private static void LoadPosElement(XmlPartManagerBase partManager)
		{
			// Only absolute anchors have a position.
			CT_AbsoluteAnchor anchor = partManager.ContextStack.Current as CT_AbsoluteAnchor;
			if (anchor == null)
				return;

			ST_Coordinate x, y;
			DrawingMLSpreadsheetDrawing.ReadPosElement(partManager, out x, out y);
			anchor.Pos = new CT_Point2D { X = x, Y = y };
		}

		private static void LoadTwoCellAnchorElement(XmlPartManagerBase partManager)
		{
			ST_EditAs editAs;
			DrawingMLSpreadsheetDrawing.ReadTwoCellAnchorElement(partManager, out editAs);
			// The pushed anchor is what from, to, ext and clientData look for as the current
			// object.
			partManager.ContextStack.Push(new CT_TwoCellAnchor { EditAs = editAs });
		}

		#endregion // Anchor load callbacks

		#region Picture load callbacks

		private static void LoadBlipElement(XmlPartManagerBase partManager)
		{
			// A blip counts only inside a blipFill; its embed and link values are kept as they
			// were read.
			CT_BlipFillProperties blipFill = partManager.ContextStack.Current as CT_BlipFillProperties;
			if (blipFill == null)
				return;

			string embed, link;
			DrawingMLMain.ReadBlipElement(partManager, out embed, out link);
			blipFill.Blip = new CT_Blip { Embed = embed, Link = link };
		}

		// A picture's xdr:blipFill, or an a:blipFill filling a shape.
		private static void LoadBlipFillElement(XmlPartManagerBase partManager)
		{
			var blipFill = new CT_BlipFillProperties();

			// Inside a picture, the blipFill becomes the picture's image. Elsewhere SetFill gives
			// it to the current shape properties or line. If neither accepts it, nothing is
			// pushed, so its blip and stretch children are ignored.
			CT_Picture picture = partManager.ContextStack.Current as CT_Picture;
			if (picture != null)
				picture.BlipFill = blipFill;
			else if (SetFill(partManager, blipFill) == false)
				return;

			partManager.ContextStack.Push(blipFill);
		}

		private static void LoadCNvPrElement(XmlPartManagerBase partManager)
		{
			// Attaches to any CT_NonVisualBase that is current, such as the CT_PictureNonVisual
			// pushed by nvPicPr.
			CT_NonVisualBase nonVisual = partManager.ContextStack.Current as CT_NonVisualBase;
			if (nonVisual == null)
				return;

			uint id;
			string name, descr;
			bool hidden;
			DrawingMLSpreadsheetDrawing.ReadCNvPrElement(partManager, out id, out name, out descr, out hidden);
			nonVisual.CNvPr = new CT_NonVisualDrawingProps { Id = id, Name = name, Descr = descr, Hidden = hidden };
		}

		// Gives a new object for the element to the object of the element holding it, and makes it current for its children.
		private static void LoadChildElement<TParent, TChild>(XmlPartManagerBase partManager, Action<TParent, TChild> setChild)
			where TParent : class
			where TChild : new()
		{
			TParent parent = partManager.ContextStack.Current as TParent;
			if (parent == null)
				return;

			var child = new TChild();
			setChild(parent, child);
			partManager.ContextStack.Push(child);
		}

		private static void LoadColorTransformElement(XmlPartManagerBase partManager, IEG_ColorTransform transform)
		{
			// A transform counts only on a colour that SetColor has pushed, that is, inside a
			// srgbClr, sysClr or schemeClr.
			EG_ColorChoice color = partManager.ContextStack.Current as EG_ColorChoice;
			if (color == null)
				return;

			double value;
			DrawingMLMain.ReadColorTransformElement(partManager, out value);

			// The value read is stored through whichever of the two percentage types the transform
			// object is.
			if (transform is CT_Percentage)
				((CT_Percentage)transform).Value = value;
			else
				((CT_PositiveFixedPercentage)transform).Value = value;

			// Transforms keep their document order in ColorTransforms, and SaveColor writes them
			// back in that order.
			color.ColorTransforms.Add(transform);
		}

		private static void LoadLnElement(XmlPartManagerBase partManager)
		{
			CT_ShapeProperties shapeProperties = partManager.ContextStack.Current as CT_ShapeProperties;
			if (shapeProperties == null)
				return;

			ST_LineWidth? w;
			DrawingMLMain.ReadLnElement(partManager, out w);
			// The line is pushed so that a noFill or solidFill inside it reaches SetFill's line
			// branch.
			shapeProperties.Ln = new CT_LineProperties { W = w };
			partManager.ContextStack.Push(shapeProperties.Ln);
		}

		private static void LoadNoFillElement(XmlPartManagerBase partManager)
		{
			// noFill has no children, so nothing is pushed.
			SetFill(partManager, new CT_NoFillProperties());
		}

		private static void LoadPicElement(XmlPartManagerBase partManager)
		{
			string macro;
			bool fPublished;
			DrawingMLSpreadsheetDrawing.ReadPicElement(partManager, out macro, out fPublished);
			// Pushed first so that everything inside pic attaches to this picture.
			partManager.ContextStack.Push(new CT_Picture { Macro = macro, FPublished = fPublished });
		}

		private static void LoadPicLocksElement(XmlPartManagerBase partManager)
		{
			// picLocks counts only directly under cNvPicPr.
			CT_NonVisualPictureProperties properties = partManager.ContextStack.Current as CT_NonVisualPictureProperties;
			if (properties == null)
				return;

			bool noChangeAspect;
			DrawingMLMain.ReadPicLocksElement(partManager, out noChangeAspect);
			properties.PicLocks = new CT_PictureLocking { NoChangeAspect = noChangeAspect };
		}

		private static void LoadPrstGeomElement(XmlPartManagerBase partManager)
		{
			CT_ShapeProperties shapeProperties = partManager.ContextStack.Current as CT_ShapeProperties;
			if (shapeProperties == null)
				return;

			ST_ShapeType? prst;
			DrawingMLMain.ReadPrstGeomElement(partManager, out prst);
			// When no preset type is read, no geometry is set and nothing is pushed, so an avLst
			// inside it is ignored.
			if (prst == null)
				return;

			var geometry = new CT_PresetGeometry2D { Prst = prst.Value };
			shapeProperties.Geom = geometry;
			partManager.ContextStack.Push(geometry);
		}

		private static void LoadSchemeClrElement(XmlPartManagerBase partManager)
		{
			ST_SchemeColorVal? value;
			DrawingMLMain.ReadSchemeClrElement(partManager, out value);
			// When no scheme colour value is read, no colour is set or pushed, so any transforms
			// inside it are ignored.
			if (value != null)
				SetColor(partManager, new CT_SchemeColor { Value = value.Value });
		}

		private static void LoadSolidFillElement(XmlPartManagerBase partManager)
		{
			var fill = new CT_SolidFillProperties();
			// The fill is pushed only when it was attached, so that its colour child finds it
			// current.
			if (SetFill(partManager, fill))
				partManager.ContextStack.Push(fill);
		}

		private static void LoadSrgbClrElement(XmlPartManagerBase partManager)
		{
			Color value;
			DrawingMLMain.ReadSrgbClrElement(partManager, out value);
			// srgbClr always produces a colour, but SetColor drops it unless a solid fill is
			// current.
			SetColor(partManager, new CT_SRgbColor { Value = value });
		}

		private static void LoadSysClrElement(XmlPartManagerBase partManager)
		{
			ST_SystemColorVal? value;
			Color? lastClr;
			DrawingMLMain.ReadSysClrElement(partManager, out value, out lastClr);
			// Kept only when the system colour value was read; lastClr can stay null.
			if (value != null)
				SetColor(partManager, new CT_SysColor { Value = value.Value, LastColor = lastClr });
		}

		// Shapes other than pictures are not read; their elements push nothing, so their children find no parent.
		private static void LoadUnreadShapeElement(XmlPartManagerBase partManager)
		{
		}

		private static void LoadXfrmElement(XmlPartManagerBase partManager)
		{
			CT_ShapeProperties shapeProperties = partManager.ContextStack.Current as CT_ShapeProperties;
			if (shapeProperties == null)
				return;

			ST_Angle rot;
			bool flipH, flipV;
			DrawingMLMain.ReadXfrmElement(partManager, out rot, out flipH, out flipV);
			// Only the rotation and the flips are read here, so this callback leaves Offset and
			// Extents unset.
			shapeProperties.Xfrm = new CT_Transform2D { Rotation = rot, HorizontalFlip = flipH, VerticalFlip = flipV };
		}

		// Gives the colour to the solid fill being read, and makes it current for its transforms.
		private static void SetColor(XmlPartManagerBase partManager, EG_ColorChoice color)
		{
			// A colour is kept only inside a solid fill; colours found elsewhere are dropped.
			CT_SolidFillProperties fill = partManager.ContextStack.Current as CT_SolidFillProperties;
			if (fill == null)
				return;

			fill.Value = color;
			// Pushed so that alpha, lumMod and lumOff inside it find an EG_ColorChoice current.
			partManager.ContextStack.Push(color);
		}

		// Gives the fill to the shape properties or line being read; false when neither is.
		private static bool SetFill(XmlPartManagerBase partManager, object fill)
		{
			object owner = partManager.ContextStack.Current;
			// Shape properties take any fill, but a line takes only fills that are
			// IEG_LineFillProperties. A false result tells the caller not to push the fill.
			if (owner is CT_ShapeProperties)
				((CT_ShapeProperties)owner).Fill = (IEG_FillProperties)fill;
			else if (owner is CT_LineProperties && fill is IEG_LineFillProperties)
				((CT_LineProperties)owner).Fill = (IEG_LineFillProperties)fill;
			else
				return false;

			return true;
		}

		#endregion // Picture load callbacks

		#region SaveGraphicalObjectContent

		/// <summary>
		/// Writes a picture's element; other graphical objects are not written.
		/// </summary>
		public static void SaveGraphicalObjectContent(XmlPartManagerBase partManager, IGraphicalObjectContent content)
		{
			// Any content that is not a picture writes nothing at all, not even an empty element.
			CT_Picture picture = content as CT_Picture;
			if (picture == null)
				return;

			XmlWriteManager writer = partManager.XmlWriteManager;
			// Opens pic, which the final WriteEndElement closes; every write call below is matched
			// by exactly one WriteEndElement.
			DrawingMLSpreadsheetDrawing.WritePicElement(partManager, picture.Macro, picture.FPublished);

			if (picture.NvPicPr != null)
			{
				DrawingMLSpreadsheetDrawing.WriteNvPicPrElement(partManager);
				// A missing cNvPr is written from default props, so a cNvPr element is always
				// present inside nvPicPr.
				CT_NonVisualDrawingProps props = picture.NvPicPr.CNvPr ?? new CT_NonVisualDrawingProps();
				DrawingMLSpreadsheetDrawing.WriteCNvPrElement(partManager, (uint)props.Id, props.Name, props.Descr, props.Hidden);
				writer.WriteEndElement();

				// cNvPicPr is written even when the picture has none, as an empty element.
				DrawingMLSpreadsheetDrawing.WriteCNvPicPrElement(partManager);
				CT_NonVisualPictureProperties picProps = picture.NvPicPr.CNvPicPr;
				if (picProps != null && picProps.PicLocks != null)
				{
					DrawingMLMain.WritePicLocksElement(partManager, picProps.PicLocks.NoChangeAspect);
					writer.WriteEndElement();
				}

				// Closes cNvPicPr, then nvPicPr, in reverse of the order they were opened.
				writer.WriteEndElement();
				writer.WriteEndElement();
			}

			// blipFill and spPr are always written; when the picture holds none, the helpers
			// return at once and the elements stay empty.
			DrawingMLSpreadsheetDrawing.WriteBlipFillElement(partManager);
			SaveBlipFillChildren(partManager, picture.BlipFill);
			writer.WriteEndElement();

			DrawingMLSpreadsheetDrawing.WriteSpPrElement(partManager);
			SaveShapePropertiesChildren(partManager, picture.SpPr);
			writer.WriteEndElement();

			// Closes the pic element opened at the start.
			writer.WriteEndElement();
		}

		private static void SaveBlipFillChildren(XmlPartManagerBase partManager, CT_BlipFillProperties blipFill)
		{
			if (blipFill == null)
				return;

			if (blipFill.Blip != null)
			{
				// The blip is written before the stretch, in the schema's order; any fill mode
				// other than stretch is not written.
				DrawingMLMain.WriteBlipElement(partManager, blipFill.Blip.Embed, blipFill.Blip.Link);
				partManager.XmlWriteManager.WriteEndElement();
			}

			CT_StretchInfoProperties stretch = blipFill.FillMode as CT_StretchInfoProperties;
			if (stretch != null)
			{
				DrawingMLMain.WriteStretchElement(partManager);
				if (stretch.FillRect != null)
				{
					// fillRect is written as an empty element; the CT_RelativeRect's values are
					// not passed to the writer.
					DrawingMLMain.WriteFillRectElement(partManager);
					partManager.XmlWriteManager.WriteEndElement();
				}

				partManager.XmlWriteManager.WriteEndElement();
			}
		}

		private static void SaveColor(XmlPartManagerBase partManager, EG_ColorChoice color)
		{
			// An unknown colour type returns before anything is opened, so neither its transforms
			// nor an end element are written.
			if (color is CT_SRgbColor)
				DrawingMLMain.WriteSrgbClrElement(partManager, ((CT_SRgbColor)color).Value);
			else if (color is CT_SysColor)
				DrawingMLMain.WriteSysClrElement(partManager, ((CT_SysColor)color).Value, ((CT_SysColor)color).LastColor);
			else if (color is CT_SchemeColor)
				DrawingMLMain.WriteSchemeClrElement(partManager, ((CT_SchemeColor)color).Value);
			else
				return;

			foreach (IEG_ColorTransform transform in color.ColorTransforms)
			{
				// Only alpha, lumMod and lumOff are written; for any other transform, continue
				// also skips WriteEndElement, since nothing was opened.
				if (transform is ColorTransform_Alpha)
					DrawingMLMain.WriteColorTransformElement(partManager, "alpha", ((ColorTransform_Alpha)transform).Value);
				else if (transform is ColorTransform_LumMod)
					DrawingMLMain.WriteColorTransformElement(partManager, "lumMod", ((ColorTransform_LumMod)transform).Value);
				else if (transform is ColorTransform_LumOff)
					DrawingMLMain.WriteColorTransformElement(partManager, "lumOff", ((ColorTransform_LumOff)transform).Value);
				else
					continue;

				partManager.XmlWriteManager.WriteEndElement();
			}

			// Closes the colour element opened above, after its transforms.
			partManager.XmlWriteManager.WriteEndElement();
		}

		// Writes a shape's or line's fill: no fill, a solid colour or an image.
		private static void SaveFill(XmlPartManagerBase partManager, object fill)
		{
			// A null fill or another fill type takes the else branch, which returns before
			// WriteEndElement, so no element is left open.
			if (fill is CT_NoFillProperties)
			{
				DrawingMLMain.WriteNoFillElement(partManager);
			}
			else if (fill is CT_SolidFillProperties)
			{
				DrawingMLMain.WriteSolidFillElement(partManager);
				// The solid fill's colour is written nested inside the solidFill element.
				SaveColor(partManager, ((CT_SolidFillProperties)fill).Value);
			}
			else if (fill is CT_BlipFillProperties)
			{
				DrawingMLMain.WriteBlipFillElement(partManager);
				// Written in the main namespace, unlike the picture's own blipFill, which uses the
				// spreadsheet drawing writer.
				SaveBlipFillChildren(partManager, (CT_BlipFillProperties)fill);
			}
			else
			{
				return;
			}

			partManager.XmlWriteManager.WriteEndElement();
		}

		private static void SaveShapePropertiesChildren(XmlPartManagerBase partManager, CT_ShapeProperties shapeProperties)
		{
			if (shapeProperties == null)
				return;

			XmlWriteManager writer = partManager.XmlWriteManager;
			CT_Transform2D xfrm = shapeProperties.Xfrm;
			// Children are written in the order xfrm, prstGeom, fill, ln, which is the order
			// DrawingML requires inside spPr.
			if (xfrm != null)
			{
				DrawingMLMain.WriteXfrmElement(partManager, xfrm.Rotation, xfrm.HorizontalFlip, xfrm.VerticalFlip);
				// off and ext are written together or not at all: both Offset and Extents must be
				// set.
				if (xfrm.Offset != null && xfrm.Extents != null)
				{
					DrawingMLMain.WriteOffElement(partManager, xfrm.Offset.X, xfrm.Offset.Y);
					writer.WriteEndElement();
					DrawingMLMain.WriteExtElement(partManager, xfrm.Extents.CX, xfrm.Extents.CY);
					writer.WriteEndElement();
				}

				writer.WriteEndElement();
			}

			CT_PresetGeometry2D geometry = shapeProperties.Geom as CT_PresetGeometry2D;
			if (geometry != null)
			{
				DrawingMLMain.WritePrstGeomElement(partManager, geometry.Prst);
				// avLst is written empty, and geometry.AvLst is not written; the next two calls
				// close avLst, then prstGeom.
				DrawingMLMain.WriteAvLstElement(partManager);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}

			SaveFill(partManager, shapeProperties.Fill);

			CT_LineProperties line = shapeProperties.Ln;
			if (line != null)
			{
				DrawingMLMain.WriteLnElement(partManager, line.W);
				// The line's fill is nested inside ln, through the same SaveFill that writes the
				// shape's own fill.
				SaveFill(partManager, line.Fill);
				writer.WriteEndElement();
			}
		}

		#endregion // SaveGraphicalObjectContent
	}
}
