/*
 * Reads and writes the drawing part of an XLSX worksheet. On load it turns DrawingML anchors and
 * their objects into worksheet shapes; on save it turns the shapes back into anchored DrawingML.
 * During load, element callbacks keep a nesting counter so that only a finished root-level object
 * is handed to the nested ShapeLoader visitor. That visitor builds pictures, charts, groups,
 * connectors, shapes and slicer placeholders into the list that LoadCore registers, and the
 * anchor's end callback then copies its client data onto that shape. During save, SaveCore first
 * numbers every resolved shape depth-first and saves the images into a relationship-id map, which
 * it pushes on the context stack. It then writes each shape in a two-cell anchor through chained
 * work items, merging in the DrawingML content kept from load and wrapping slicers in
 * AlternateContent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Infragistics.Documents.Excel.PredefinedShapes;
using Infragistics.Documents.Core;
using Infragistics.Documents.Core.Packaging;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel.PartManagers;
using NamespaceDefinitions = Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using ExcelNamespaceDefinitions = Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;
using System.Linq;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
    /// <summary>
    /// A single shared instance is created through the private constructor and the static Instance
    /// field, so the member variables at the end of the class live across uses. LoadCore replaces
    /// _rootLevelShapes, SaveCore rebuilds _shapeIds and InitializeForSerialization replaces
    /// _shapeLoader; the nesting counter and _previouslyLoadedShape are kept balanced by the load
    /// callbacks themselves.
    /// </summary>
    internal sealed class ObjectModelDrawingPartManager : DrawingPartManager
    {
        #region ShapeIdentity

        /// <summary>
        /// Holds the cNvPr id and name written for one shape on save. CacheShapeIdentityInfo
        /// creates one per shape before any DrawingML is built, and the Create methods look it up
        /// in _shapeIds, so a shape gets the same id wherever it is written.
        /// </summary>
        class ShapeIdentity
        {
            public readonly uint Id;
            public readonly string Name;

            public ShapeIdentity(WorksheetShape shape, uint id)
            {
                this.Id = id;
                // A shape that has a name keeps it. An unnamed shape gets a name derived from its
                // kind and its new id, so names written on save are never null.
                this.Name = shape.Name ?? NameFromId(shape, id);
            }

            private static string NameFromId(WorksheetShape shape, uint id)
            {
                string resourceName;

                // Checks for an image before a group; any other shape, connectors and charts
                // included, takes the generic shape resource.
                if (shape is WorksheetImage)
                    resourceName = "WorksheetShapeSerialization_ImageName";
                else if (shape is WorksheetShapeGroup)
                    resourceName = "WorksheetShapeSerialization_GroupName";
                else
                    resourceName = "WorksheetShapeSerialization_ShapeName";

                // The result is the localized resource text, one space, then the id: an unnamed
                // image numbered 3 becomes that image text followed by " 3".
                return string.Format("{0} {1}", Utilities.GetString(resourceName), id);
            }
        }

        #endregion // ShapeIdentity

        #region ShapeLoader

        /// <summary>
        /// Visitor that converts one loaded graphical object into a WorksheetShape. Each Visit
        /// method that succeeds adds the new shape to context.Shapes and returns it. A null result
        /// means the object could not be represented, and then nothing is added.
        /// </summary>
        class ShapeLoader :
            IGraphicalObjectContentVisitor<ShapeLoadContext, WorksheetShape>
        {
            private readonly WorkbookLoadManagerExcel2007 _loadManager;
            private readonly ObjectModelDrawingPartManager _partManager;
            private readonly ShapeFillCreator _fillCreator;

            public ShapeLoader(ObjectModelDrawingPartManager partManager)
            {
                // The fill creator is handed this loader so that blip fills can reach
                // _loadManager's document manager and resolve relationship ids to image data.
                _fillCreator = new ShapeFillCreator(this);
                // Reads the load manager through the part manager, so the loader can only be built
                // once ExcelDocumentManager is available, which is why InitializeForSerialization
                // creates it.
                _loadManager = partManager.ExcelDocumentManager.LoadManager;
                _partManager = partManager;
            }

            WorksheetShape IGraphicalObjectContentVisitor<ShapeLoadContext, WorksheetShape>.VisitAlternateGraphicalObjectContent(AlternateGraphicalObjectContent value, ShapeLoadContext argument)
            {
                // AlternateContent is not turned into a shape here. The null result lets
                // LoadGraphicalObjectContentEndElement mark the current choice as unsupported when
                // it is inside one.
                return null;
            }

            WorksheetShape IGraphicalObjectContentVisitor<ShapeLoadContext, WorksheetShape>.VisitCT_Connector(CT_Connector value, ShapeLoadContext context)
            {
                WorksheetShape shape;

                // A preset or custom geometry picks the concrete shape class through
                // ShapeTypeCreator. Without spPr or geometry the connector still loads, as an
                // UnknownShape.
                if (value.SpPr != null && value.SpPr.Geom != null)
                    shape = value.SpPr.Geom.Accept(ShapeTypeCreator.Instance, false);
                else
                    shape = new UnknownShape();

                // The loaded element is kept on the shape; CreateRootGraphicalObjectContent merges
                // it back on save, so attributes not modelled here can survive a round trip.
                shape.Excel2007GraphicalObjectContent = value;

                shape.Macro = value.Macro;
                shape.FPublished = value.FPublished;
                shape.Name = GetNameValue(value.NvCxnSpPr);
                // A missing nvCxnSpPr or cNvPr gives a null id, which becomes 0 here instead of
                // failing.
                shape.ShapeId = (uint)GetIdValue(value.NvCxnSpPr).GetValueOrDefault();
                shape.Visible = !GetHiddenValue(value.NvCxnSpPr);

                // This flag is what CreateRootGraphicalObjectContentHelper checks on save to write
                // the shape back as cxnSp through CreateCT_Connector rather than as sp.
                shape.UseCxnShapePropertiesElement = true;
                // The style references are applied before spPr, so an explicit fill or line in
                // spPr overrides the colour taken from the style matrix.
                this.ApplyStyle(shape, value.Style, context);

                if (value.SpPr != null)
                {
                    if (value.SpPr.Fill != null)
                        shape.Fill = value.SpPr.Fill.Accept(_fillCreator, context.Worksheet.Workbook);

                    if (value.SpPr.Ln != null)
                        shape.Outline = UpdateShapeOutline(shape.Outline, value.SpPr.Ln, context);

                    this.ApplyXfrm(shape, value.SpPr.Xfrm);
                }

                context.Shapes.Add(shape);

                return shape;
            }

            WorksheetShape IGraphicalObjectContentVisitor<ShapeLoadContext, WorksheetShape>.VisitCT_GraphicalObjectFrame(CT_GraphicalObjectFrame value, ShapeLoadContext context)
            {
                // A frame with no graphic or graphicData holds nothing that can be loaded, so no
                // shape is created for it.
                if (value.Graphic == null || value.Graphic.GraphicData == null)
                    return null;

                // Looks for chart content by its strict element name among the graphicData
                // children; the first match wins.
                Tuple<string, object> t = value.Graphic.GraphicData.ContentByStrictElementName.FirstOrDefault(tuple => tuple.Item1 == "http://purl.oclc.org/ooxml/drawingml/chart/chart");
                if (t != null)
                {
                    var rel = t.Item2 as CT_RelId;
                    if (rel == null || rel.Id == null)
                        return null;

                    // The relationship id is resolved against the part being read. Only binary
                    // chart data is accepted, and anything else drops the frame.
                    var chartData = _partManager.ExcelDocumentManager.GetRelationshipDataFromActivePart(rel.Id) as BinaryData;
                    if (chartData == null)
                        return null;

                    // The chart keeps its part as opaque round-trip bytes. No fill, outline or
                    // text is read for it, only the identity, visibility and transform.
                    var chart = new WorksheetChart
                    {
                        Excel2007GraphicalObjectContent = value,
                        Excel2007RoundTripData = chartData,
                        FPublished = value.FPublished,
                        Macro = value.Macro,
                        Name = GetNameValue(value.NvGraphicFramePr),
                        ShapeId = (uint)GetIdValue(value.NvGraphicFramePr).GetValueOrDefault(),
                        Visible = !GetHiddenValue(value.NvGraphicFramePr),
                    };

                    ApplyXfrm(chart, value.Xfrm);
                    context.Shapes.Add(chart);
                    return chart;
                }
                else
                {
                    // When there is no chart, the frame is checked for slicer content. A slicer
                    // without a name is dropped, because the name is what the save side writes
                    // back.
                    Tuple<string, object> slicerContent = value.Graphic.GraphicData.ContentByStrictElementName.FirstOrDefault(tuple => tuple.Item1 == "http://schemas.microsoft.com/office/drawing/2010/slicer/slicer");
                    if (slicerContent != null)
                    {
                        var slicerData = slicerContent.Item2 as CT_Slicer;
                        if (slicerData == null || slicerData.Name == null)
                            return null;

                        // The slicer is shown as a plain rectangle with a white fill and a green
                        // outline. SlicerName2007 and the original frame are kept so that
                        // CreateCT_GraphicalObjectFrameForSlicer can rebuild the slicer on save.
                        var slicer = new RectangleShape
                        {
                            SlicerName2007 = slicerData.Name,
                            Slicer2007GraphicalObjectContent = value,
                            ShapeId = (uint)GetIdValue(value.NvGraphicFramePr).GetValueOrDefault(),
                            Fill = ShapeFill.FromColor(ColorsInternal.White),
                            Outline = ShapeOutline.FromColor(ColorsInternal.Green),
                        };

                        // The placeholder text tells users of the workbook what the rectangle
                        // stands for; it is saved with the rectangle as the AlternateContent
                        // fallback.
                        slicer.Text = new FormattedText("This shape represents a slicer. Slicers can be used in at least Excel 2010.\r\n\r\nIf the shape was modified in an earlier version of Excel, or if the workbook was saved in Excel 2003 or earlier, the slicer cannot be used.");

                        this.ApplyXfrm(slicer, value.Xfrm);
                        context.Shapes.Add(slicer);
                        return slicer;
                    }

                    // A frame holding neither chart nor slicer content yields no shape.
                    return null;
                }
            }

            WorksheetShape IGraphicalObjectContentVisitor<ShapeLoadContext, WorksheetShape>.VisitCT_GroupShape(CT_GroupShape value, ShapeLoadContext context)
            {
                // The group's fill and transform come only from grpSpPr; groups take no style or
                // outline here.
                var group = new WorksheetShapeGroup(true)
                {
                    Excel2007GraphicalObjectContent = value,
                    ShapeId = (uint)GetIdValue(value.NvGrpSpPr).GetValueOrDefault(),
                    Name = GetNameValue(value.NvGrpSpPr),
                    Visible = !GetHiddenValue(value.NvGrpSpPr),
                };

                if (value.GrpSpPr != null)
                {
                    if (value.GrpSpPr.Fill != null)
                        group.Fill = value.GrpSpPr.Fill.Accept(_fillCreator, context.Worksheet.Workbook);

                    this.ApplyXfrm(group, value.GrpSpPr.Xfrm);
                }

                // Recursively process each child shape found
                var childContext = new ShapeLoadContext
                {
                    Worksheet = context.Worksheet,
                    Shapes = group.Shapes,
                };

                // Each child is visited with a context whose Shapes is the group's own collection.
                // Children therefore land inside the group, not in the root list, and nested
                // groups recurse the same way.
                value.Shapes.ForEach(s => s.Accept(this, childContext));

                // The group is added to its parent only after all its children are loaded, so the
                // parent sees a complete group.
                context.Shapes.Add(group);

                return group;
            }

            WorksheetShape IGraphicalObjectContentVisitor<ShapeLoadContext, WorksheetShape>.VisitCT_Picture(CT_Picture value, ShapeLoadContext context)
            {
                ImageData imageData = null;
                // The image source is looked for in the blip. The external link is tried first,
                // and the embedded relationship is used only if the link gave no image.
                if (value.BlipFill != null)
                {
                    var blip = value.BlipFill.Blip;
                    if (blip != null)
                    {
                        var manager = _partManager.ExcelDocumentManager;
                        if (blip.Link != null)
                        {
                            // A link resolves to a Uri, and the image is loaded from it through
                            // the workbook. If that gives nothing, the code falls through to
                            // Embed.
                            var imageUri = manager.GetRelationshipDataFromActivePart(blip.Link) as Uri;
                            if (imageUri != null)
                                imageData = Utilities.LoadImageFromUri(manager.LoadManager.Workbook, imageUri);
                        }

                        if (imageData == null && blip.Embed != null)
                            imageData = manager.GetRelationshipDataFromActivePart(blip.Embed) as ImageData;

                        // Both relationship ids are cleared on the blip that stays in the kept
                        // content. The merged element on save then carries no ids from the loaded
                        // package, and CreateCT_Picture writes a fresh Embed from the image
                        // relationship map.
                        blip.Embed = null;
                        blip.Link = null;
                    }
                }

                // A picture whose image could not be resolved is dropped entirely; no placeholder
                // shape is added.
                if (imageData == null)
                    return null;

                var image = new WorksheetImage(false)
                {
                    Excel2007GraphicalObjectContent = value,
                    FPublished = value.FPublished,
                    Macro = value.Macro,
                    Name = GetNameValue(value.NvPicPr),
                    ShapeId = (uint)GetIdValue(value.NvPicPr).GetValueOrDefault(),
                    Visible = !GetHiddenValue(value.NvPicPr),
                };

                // The image holder supplies both the image and the format it prefers, and both are
                // stored so the image can be written back in that format.
                ImageHolder imageHolder = Utilities.GetImageHolder(imageData);
                image.Image = imageHolder.Image;
                ((IWorksheetImage)image).PreferredFormat = imageHolder.PreferredFormat;

                // Pictures take fill and line only from spPr; style references are not read for
                // them.
                if (value.SpPr != null)
                {
                    if (value.SpPr.Fill != null)
                        image.Fill = value.SpPr.Fill.Accept(_fillCreator, context.Worksheet.Workbook);

                    if (value.SpPr.Ln != null)
                        image.Outline = UpdateShapeOutline(image.Outline, value.SpPr.Ln, context);

                    this.ApplyXfrm(image, value.SpPr.Xfrm);
                }

                context.Shapes.Add(image);

                return image;
            }

            WorksheetShape IGraphicalObjectContentVisitor<ShapeLoadContext, WorksheetShape>.VisitCT_Shape(CT_Shape value, ShapeLoadContext context)
            {
                // Same geometry rule as connectors: a known preset gives a predefined shape class,
                // and anything else gives UnknownShape.
                var wsShape = value.SpPr != null && value.SpPr.Geom != null
                    ? value.SpPr.Geom.Accept(ShapeTypeCreator.Instance, false)
                    : new UnknownShape();

                wsShape.Excel2007GraphicalObjectContent = value;

                wsShape.Macro = value.Macro;
                // The text link, text lock and publish flags are copied as read, so CreateCT_Shape
                // can write them back unchanged.
                wsShape.Textlink = value.Textlink;
                wsShape.FLocksText = value.FLocksText;
                wsShape.FPublished = value.FPublished;
                wsShape.Name = GetNameValue(value.NvSpPr);
                wsShape.ShapeId = (uint)GetIdValue(value.NvSpPr).GetValueOrDefault();
                wsShape.Visible = !GetHiddenValue(value.NvSpPr);

                var wsShapeWithText = wsShape as WorksheetShapeWithText;
                // Only shapes that can hold text get text. The style's font colour is passed in so
                // that runs without their own colour still pick it up.
                if (wsShapeWithText != null)
                    wsShapeWithText.Text = this.CreateFormattedText(value.TxBody, GetStyleFontColor(value));

                // Cleared explicitly so that a shape read from sp is saved through CreateCT_Shape,
                // whatever default the shape class has.
                wsShape.UseCxnShapePropertiesElement = false;
                this.ApplyStyle(wsShape, value.Style, context);

                if (value.SpPr != null)
                {
                    if (value.SpPr.Fill != null)
                        wsShape.Fill = value.SpPr.Fill.Accept(_fillCreator, context.Worksheet.Workbook);

                    if (value.SpPr.Ln != null)
                        wsShape.Outline = UpdateShapeOutline(wsShape.Outline, value.SpPr.Ln, context);

                    this.ApplyXfrm(wsShape, value.SpPr.Xfrm);
                }

                context.Shapes.Add(wsShape);

                return wsShape;
            }

            /// <summary>
            /// Applies only the style's fill and line references. Their colour becomes a solid fill
            /// or outline; effect and font references are not used here.
            /// </summary>
            private void ApplyStyle(WorksheetShape shape, CT_ShapeStyle style, ShapeLoadContext context)
            {
                if (style == null)
                    return;

                CT_StyleMatrixReference fillRef = style.FillRef;
                // A fill reference whose index equals StyleMatrixIndexNoBackground or
                // StyleMatrixIndexNoBackground2 is skipped, so the shape keeps its default fill.
                // CreateDefaultCT_ShapeStyle writes index 0 for connectors, so a saved connector's
                // style colour does not come back as a fill.
                if (fillRef != null && fillRef.Color != null &&
                    fillRef.Idx != StyleMatrixIndexNoBackground &&
                    fillRef.Idx != StyleMatrixIndexNoBackground2)
                {
                    shape.Fill = new ShapeFillSolid(
                        Utilities.ToWorkbookColorInfo(fillRef.Color, context.Worksheet.Workbook));
                }

                CT_StyleMatrixReference lnRef = style.LnRef;
                // Any line reference that has a colour becomes a solid outline, whatever its
                // index. UpdateShapeOutline may later change its width or replace it.
                if (lnRef != null && lnRef.Color != null)
                {
                    shape.Outline = new ShapeOutlineSolid(
                        Utilities.ToWorkbookColorInfo(lnRef.Color, context.Worksheet.Workbook));
                }
            }

            /// <summary>
            /// Sets rotation and flips on the shape. Position and size are left to the load
            /// manager, which receives the whole transform.
            /// </summary>
            private void ApplyXfrm(WorksheetShape shape, CT_Transform2D transform)
            {
                if (transform == null)
                    return;

                shape.Rotation = transform.Rotation.ToDegrees();
                shape.FlippedHorizontally = transform.HorizontalFlip;
                shape.FlippedVertically = transform.VerticalFlip;

                _loadManager.SetShapeTransform(shape, transform);
            }

            /// <summary>
            /// Group overload with the same steps; the group transform type also carries the child
            /// coordinate space, which the load manager receives.
            /// </summary>
            private void ApplyXfrm(WorksheetShapeGroup shape, CT_GroupTransform2D transform)
            {
                if (transform == null)
                    return;

                shape.Rotation = transform.Rotation.ToDegrees();
                shape.FlippedHorizontally = transform.HorizontalFlip;
                shape.FlippedVertically = transform.VerticalFlip;

                _loadManager.SetShapeTransform(shape, transform);
            }

            /// <summary>
            /// Builds FormattedText from a text body. A missing body or one with no paragraphs
            /// gives null, and the shape then has no text.
            /// </summary>
            private FormattedText CreateFormattedText(CT_TextBody textBody, WorkbookColorInfo styleFontColor)
            {
                if (textBody == null || textBody.P.Count == 0)
                    return null;

                var manager = _partManager.ExcelDocumentManager;
                Workbook workbook = manager.Workbook;
                
                // One run creator is shared by every paragraph, so every run gets the same style
                // font colour.
                var runCreator = new RunCreator(_partManager, styleFontColor);
                // The body properties are kept as read, and CreateCT_TextBody reuses them on save
                // so that unmodelled settings survive.
                var text = new FormattedText
                {
                    RoundTrip2007Properties = textBody.BodyProperties
                };

                // Vertical alignment is set only when the anchor attribute is present; otherwise
                // the FormattedText default stays.
                if (textBody.BodyProperties != null &&
                    textBody.BodyProperties.Anchor.HasValue)
                {
                    text.VerticalAlignment = Utilities.ToVerticalTextAlignment(
                        textBody.BodyProperties.Anchor.Value);
                }

                foreach (CT_TextParagraph p in textBody.P)
                {
                    // Each paragraph starts empty. The run creator appends each run's text to
                    // UnformattedString, so run start offsets follow from the order in which runs
                    // are visited.
                    FormattedTextParagraph paragraph = text.Paragraphs.Add(string.Empty);
                    if (p.PPr != null && p.PPr.Algn.HasValue)
                        paragraph.Alignment = Utilities.ToHorizontalTextAlignment(p.PPr.Algn.Value);

                    p.R.ForEach(r => r.Accept(runCreator, paragraph));
                }

                return text;
            }

            #region RunCreator
            /// <summary>
            /// Visitor that appends one text run to a paragraph and turns its character properties
            /// into font formatting.
            /// </summary>
            private class RunCreator : IEG_TextRunVisitor<FormattedTextParagraph, FormattedTextRun>
            {
                private readonly ObjectModelDrawingPartManager _partManager;
                private readonly Workbook _workbook;
                private readonly WorkbookColorInfo _styleFontColor;

                public RunCreator(
                    ObjectModelDrawingPartManager partManager,
                    WorkbookColorInfo styleFontColor)
                {
                    _partManager = partManager;
                    _styleFontColor = styleFontColor;
                    _workbook = _partManager.ExcelDocumentManager.Workbook;
                }

                FormattedTextRun IEG_TextRunVisitor<FormattedTextParagraph, FormattedTextRun>.VisitCT_RegularTextRun(CT_RegularTextRun value, FormattedTextParagraph paragraph)
                {
                    // The run starts at the paragraph's current length: after "Hello", a run "
                    // World" starts at index 5. The text is appended only after the run is added,
                    // so this offset is read first.
                    FormattedTextRun run = new FormattedTextRun(paragraph, paragraph.UnformattedString.Length)
                    {
                        RoundTrip2007Properties = value.RPr,
                    };

                    paragraph.AddFormattingRun(run);

                    paragraph.UnformattedString += value.T;

                    // The font defaults resolver comes from the part manager's context stack and
                    // fills in whatever the run leaves unset.
                    IWorkbookFontDefaultsResolver workbookFontDefaultsResolver =
                        _partManager.ContextStack.Get<IWorkbookFontDefaultsResolver>();

                    // The style colour is set on the run's font before the defaults are resolved,
                    // and a colour in rPr later replaces it.
                    var fontRef = run.GetFontInternal(_workbook);

                    // HACK: Apply style color if font color wasn't specified directly.
                    if (_styleFontColor != null)
                        fontRef.ColorInfo = _styleFontColor;

                    // Starts from the fully resolved font and then overrides only the attributes
                    // present in rPr.
                    WorkbookFontData resolvedFont = fontRef.Element.ResolvedFontData(workbookFontDefaultsResolver);
                    var prevFont = value.RPr;
                    if (prevFont != null)
                    {
                        if (prevFont.Sz.HasValue)
                            resolvedFont.Height = (int)Math.Ceiling(prevFont.Sz.Value / 100f * 20);

                        if (prevFont.B.HasValue)
                            resolvedFont.Bold = Utilities.ToExcelDefaultableBoolean(prevFont.B.Value);

                        if (prevFont.Baseline.HasValue)
                        {
                            // Baselines of 30% or more become superscript and those of -25% or
                            // less become subscript; anything in between clears the style. The
                            // save side writes exactly these two constants, so they round-trip.
                            if ((double)prevFont.Baseline.Value >= SuperscriptBaseline)
                                resolvedFont.SuperscriptSubscriptStyle = FontSuperscriptSubscriptStyle.Superscript;
                            else if ((double)prevFont.Baseline.Value <= SubscriptBaseline)
                                resolvedFont.SuperscriptSubscriptStyle = FontSuperscriptSubscriptStyle.Subscript;
                            else
                                resolvedFont.SuperscriptSubscriptStyle = FontSuperscriptSubscriptStyle.None;
                        }

                        if (prevFont.Fill != null)
                        {
                            // The rPr fill is converted straight into the font colour, so it
                            // replaces both the resolved default and the style colour.
                            resolvedFont.ColorInfo = Utilities.ToWorkbookColorInfo(prevFont.Fill, _workbook);
                        }

                        if (prevFont.I.HasValue)
                            resolvedFont.Italic = Utilities.ToExcelDefaultableBoolean(prevFont.I.Value);

                        if (prevFont.U.HasValue)
                            resolvedFont.UnderlineStyle = Utilities.ToFontUnderlineStyle(prevFont.U.Value);

                        if (prevFont.Strike.HasValue)
                            resolvedFont.Strikeout = prevFont.Strike.Value == ST_TextStrikeType.noStrike ?
                                ExcelDefaultableBoolean.False :
                                ExcelDefaultableBoolean.True;

                        // The typeface is taken only from the latin font; other script fonts in
                        // rPr are not read.
                        if (prevFont.Latin != null && prevFont.Latin.Typeface != null)
                            resolvedFont.Name = prevFont.Latin.Typeface;
                    }
                    // The overridden data is written back through the run's font, and this step is
                    // what applies the formatting to the run.
                    fontRef.SetFontFormatting(resolvedFont);

                    return run;
                }
            }
            #endregion RunCreator

            /// <summary>
            /// Returns the colour of the style's font reference, or null when the shape has no
            /// style or no font reference.
            /// </summary>
            private WorkbookColorInfo GetStyleFontColor(CT_Shape shape)
            {
                CT_ShapeStyle style = shape.Style;
                if (style == null)
                    return null;

                CT_FontReference fontRef = style.FontRef;
                if (fontRef == null)
                    return null;

                return Utilities.ToWorkbookColorInfo(fontRef.Color, _partManager.ExcelDocumentManager.Workbook);
            }

            /// <summary>
            /// Combines the outline coming from the style with spPr's line. If the line has a fill,
            /// that fill replaces the outline completely. Without one, the outline from the style
            /// is kept and only its width and line ends change.
            /// </summary>
            private ShapeOutline UpdateShapeOutline(ShapeOutline outline, 
                CT_LineProperties lineProperties, ShapeLoadContext context)
            {
                if (lineProperties != null)
                {
                    // The outline visitor returns null for noFill, so an explicit noFill removes
                    // the outline.
                    if (lineProperties.Fill != null)
                        outline = lineProperties.Fill.Accept(ShapeOutlineCreator.Instance, context.Worksheet.Workbook);

                    // When there is no outline at this point, either removed above or never set,
                    // the width and line ends have nothing to be stored on and are dropped.
                    if (outline == null)
                        return null;

                    // The width is cast straight to int from the line's w attribute, with no unit
                    // conversion here.
                    if (lineProperties.W.HasValue)
                        outline.WidthInternal = (int)lineProperties.W.Value;

                    outline.HeadEndProperties = lineProperties.HeadEnd;
                    outline.TailEndProperties = lineProperties.TailEnd;
                }

                return outline;
            }

            #region ShapeFillCreator
            /// <summary>
            /// Maps DrawingML fill choices to ShapeFill. Blip fills become image fills, solid fills
            /// become solid fills, and group fill and noFill give null.
            /// </summary>
            private class ShapeFillCreator :
                IEG_FillPropertiesVisitor<Workbook, ShapeFill>
            {
                private readonly ShapeLoader _owner;
                public ShapeFillCreator(ShapeLoader owner)
                {
                    _owner = owner;
                }

                ShapeFill IEG_FillPropertiesVisitor<Workbook, ShapeFill>.VisitCT_BlipFillProperties(CT_BlipFillProperties value, Workbook workbook)
                {
                    // Only an embedded blip whose relationship resolves to ImageData gives a fill;
                    // linked blips and other relationship data give null.
                    if (value.Blip != null && value.Blip.Embed != null)
                    {
                        var rel = _owner._loadManager.DocumentManager.GetRelationshipDataFromActivePart(value.Blip.Embed);
                        var imageData = rel as ImageData;
                        if (imageData != null)
                            return new ShapeFillImage(imageData);
                    }

                    return null;
                }

                /// <summary>
                /// Group fill gives null, so a child shape with grpFill ends up with no fill rather
                /// than its group's fill.
                /// </summary>
                ShapeFill IEG_FillPropertiesVisitor<Workbook, ShapeFill>.VisitCT_GroupFillProperties(CT_GroupFillProperties value, Workbook workbook) { return null; }

                ShapeFill IEG_FillPropertiesVisitor<Workbook, ShapeFill>.VisitCT_NoFillProperties(CT_NoFillProperties value, Workbook workbook) { return null; }

                /// <summary>
                /// A solid fill without a colour choice gives null instead of a default colour.
                /// </summary>
                ShapeFill IEG_FillPropertiesVisitor<Workbook, ShapeFill>.VisitCT_SolidFillProperties(CT_SolidFillProperties value, Workbook workbook)
                {
                    if (value.Value == null)
                        return null;

                    return new ShapeFillSolid(Utilities.ToWorkbookColorInfo(value.Value, workbook));
                }
            }
            #endregion // ShapeFillCreator

            #region ShapeOutlineCreator
            /// <summary>
            /// Maps line fill choices to an outline. noFill gives null, and a solid fill with a
            /// colour gives a solid outline.
            /// </summary>
            private class ShapeOutlineCreator : IEG_LineFillPropertiesVisitor<Workbook, ShapeOutline>
            {
                private ShapeOutlineCreator()
                {
                }

                ShapeOutline IEG_LineFillPropertiesVisitor<Workbook, ShapeOutline>.VisitCT_NoFillProperties(CT_NoFillProperties value, Workbook workbook) { return null; }

                ShapeOutline IEG_LineFillPropertiesVisitor<Workbook, ShapeOutline>.VisitCT_SolidFillProperties(CT_SolidFillProperties value, Workbook workbook)
                {
                    if (value.Value == null)
                        return null;

                    return new ShapeOutlineSolid(Utilities.ToWorkbookColorInfo(value.Value, workbook));
                }

                /// <summary>
                /// Stateless, so one shared instance serves every load.
                /// </summary>
                public static readonly ShapeOutlineCreator Instance = new ShapeOutlineCreator();
            }
            #endregion // ShapeOutlineCreator

            #region ShapeTypeCreator
            /// <summary>
            /// Chooses the shape class from the geometry. The bool argument is not read.
            /// </summary>
            private class ShapeTypeCreator :
                IEG_GeometryVisitor<bool, WorksheetShape>
            {
                private ShapeTypeCreator()
                {
                }

                WorksheetShape IEG_GeometryVisitor<bool, WorksheetShape>.VisitCT_PresetGeometry2D(CT_PresetGeometry2D value, bool argument)
                {
                    // A preset maps to a PredefinedShapeType only if ConvertShapeType knows the
                    // preset and the resulting value is a defined member of that enum.
                    ShapeType? type = WorksheetShape.ConvertShapeType(value.Prst);
                    if (type != null)
                    {
                        PredefinedShapeType predefShapeType = (PredefinedShapeType)type;

                        // The false argument is passed to CreatePredefinedShape the same way it is
                        // passed to the WorksheetImage and WorksheetShapeGroup constructors
                        // elsewhere in this class.
                        if (Enum.IsDefined(typeof(PredefinedShapeType), predefShapeType))
                            return WorksheetShape.CreatePredefinedShape(predefShapeType, false);
                    }

                    // Any other preset becomes an UnknownShape that remembers both the converted
                    // type, which may be null, and the raw preset, so it can be written back.
                    var shape = new UnknownShape();
                    shape.SetType(type, value.Prst);

                    return shape;
                }

                /// <summary>
                /// Custom geometry is not kept as a shape type; the shape loads as an UnknownShape.
                /// </summary>
                WorksheetShape IEG_GeometryVisitor<bool, WorksheetShape>.VisitCT_CustomGeometry2D(CT_CustomGeometry2D value, bool argument)
                {
                    return new UnknownShape();
                }

                public static readonly ShapeTypeCreator Instance = new ShapeTypeCreator();
            }
            #endregion // ShapeTypeCreator

            /// <summary>
            /// A missing non-visual element or cNvPr counts as not hidden, so such shapes load as
            /// visible.
            /// </summary>
            public static bool GetHiddenValue(CT_NonVisualBase nonVisual)
            {
                return nonVisual != null && nonVisual.CNvPr != null
                    ? nonVisual.CNvPr.Hidden
                    : false;
            }

            /// <summary>
            /// Returns null when there is no cNvPr. Callers turn that into id 0.
            /// </summary>
            public static ST_DrawingElementId? GetIdValue(CT_NonVisualBase nonVisual)
            {
                return nonVisual != null && nonVisual.CNvPr != null
                    ? nonVisual.CNvPr.Id
                    : (ST_DrawingElementId?)null;
            }

            /// <summary>
            /// Returns null when there is no cNvPr, which leaves the shape unnamed until
            /// ShapeIdentity names it on save.
            /// </summary>
            public static string GetNameValue(CT_NonVisualBase nonVisual)
            {
                return nonVisual != null && nonVisual.CNvPr != null
                    ? nonVisual.CNvPr.Name
                    : null;
            }
        }
        #endregion // ShapeLoader

        #region ShapeLoadContext

        /// <summary>
        /// Where a visit puts its result: the root list for top-level objects, or a group's Shapes
        /// for its children. The worksheet supplies the workbook for colour conversion.
        /// </summary>
        class ShapeLoadContext
        {
            public ICollection<WorksheetShape> Shapes;
            public Worksheet Worksheet;
        }

        #endregion // ShapeLoadContext

        #region Constructors

        /// <summary>
        /// Element callbacks for wsDr and the custom colour elements are registered once here,
        /// because they do not depend on per-serialization state.
        /// </summary>
        private ObjectModelDrawingPartManager()
        {
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/spreadsheetDrawing/wsDr", LoadWsDrElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/custClr", LoadCustClrElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/custClrLst", LoadCustClrLstElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/extraClrScheme", LoadExtraClrSchemeElement);
            this.RegisterOnElementLoadedCallback("http://purl.oclc.org/ooxml/drawingml/main/extraClrSchemeLst", LoadExtraClrSchemeLstElement);

            ObjectModelCommonPartHelpers.RegisterShapeAnchorElementCallbacks(this);
        }

        /// <summary>
        /// Per-serialization setup: a fresh ShapeLoader and the graphical object callbacks.
        /// </summary>
        protected override void InitializeForSerialization()
        {
            base.InitializeForSerialization();

            _shapeLoader = new ShapeLoader(this);

            // The shared drawing callbacks must be registered first, because
            // RegisterGraphicalObjectContentLoadCallbacks reads the existing OnElementLoaded
            // callback and wraps it. Reversing the order would wrap nothing or be overwritten.
            DrawingPartManagerHelpers.RegisterLoadCallbacks(this);

            // Each of these five object elements raises the nesting level when it starts and, when
            // its children are done, lowers it and loads the object if it is at root level.
            RegisterGraphicalObjectContentLoadCallbacks("http://purl.oclc.org/ooxml/drawingml/spreadsheetDrawing/cxnSp");
            RegisterGraphicalObjectContentLoadCallbacks("http://purl.oclc.org/ooxml/drawingml/spreadsheetDrawing/graphicFrame");
            RegisterGraphicalObjectContentLoadCallbacks("http://purl.oclc.org/ooxml/drawingml/spreadsheetDrawing/grpSp");
            RegisterGraphicalObjectContentLoadCallbacks("http://purl.oclc.org/ooxml/drawingml/spreadsheetDrawing/pic");
            RegisterGraphicalObjectContentLoadCallbacks("http://purl.oclc.org/ooxml/drawingml/spreadsheetDrawing/sp");

            // All three anchor kinds share one end callback, which copies clientData to the object
            // loaded inside that anchor.
            this.RegisterOnChildrenLoadedCallback("http://purl.oclc.org/ooxml/drawingml/spreadsheetDrawing/absoluteAnchor", LoadAnchorEndElement);
            this.RegisterOnChildrenLoadedCallback("http://purl.oclc.org/ooxml/drawingml/spreadsheetDrawing/oneCellAnchor", LoadAnchorEndElement);
            this.RegisterOnChildrenLoadedCallback("http://purl.oclc.org/ooxml/drawingml/spreadsheetDrawing/twoCellAnchor", LoadAnchorEndElement);
        }

        #endregion // Constructors

        #region Methods

        #region CacheShapeIdentityInfo

        /// <summary>
        /// Rebuilds the shape-to-identity map before each save. Ids start at 1, so no saved shape
        /// gets the id 0 that a missing id turns into on load.
        /// </summary>
        private void CacheShapeIdentityInfo(WorkbookSaveManagerExcel2007 saveManager, Worksheet worksheet)
        {
            _shapeIds = new Dictionary<WorksheetShape, ShapeIdentity>();

            uint currentId = 1;
            CacheShapeIdentityInfo(saveManager, worksheet.Shapes, ref currentId);
        }

        /// <summary>
        /// Numbers shapes in depth-first order, each one before its children. For top-level A,
        /// group G containing B and C, then D, the ids are A=1, G=2, B=3, C=4, D=5.
        /// </summary>
        private void CacheShapeIdentityInfo(WorkbookSaveManager saveManager, WorksheetShapeCollection shapes, ref uint currentId)
        {
            for (int i = 0; i < shapes.Count; i++)
            {
                // Shapes are looked up by their resolved form, the same form the Create methods
                // are handed, and entries that resolve to null are skipped without using an id.
                WorksheetShape shape = saveManager.GetResolvedShape(shapes[i]);
                if (shape == null)
                    continue;

                // Dictionary.Add throws if the same resolved shape is met twice.
                _shapeIds.Add(shape, new ShapeIdentity(shape, currentId++));

                var shapeGroup = shape as WorksheetShapeGroup;
                if (shapeGroup != null)
                    CacheShapeIdentityInfo(saveManager, shapeGroup.Shapes, ref currentId);
            }
        }

        #endregion // CacheShapeIdentityInfo

        #region CreateCT_Connector

        /// <summary>
        /// Writes a shape flagged as a connector as cxnSp. A shape without a 2007 preset type gives
        /// null.
        /// </summary>
        private CT_Connector CreateCT_Connector(WorksheetShape shape)
        {
            if (shape.Type2007 == null)
                return null;

            // The identity must already be cached by CacheShapeIdentityInfo, or the indexer
            // throws.
            ShapeIdentity id = _shapeIds[shape];
            // Fill and line come from the resolved fill and outline, and the style comes from
            // CreateDefaultCT_ShapeStyle with connector indices.
            return new CT_Connector
            {
                Macro = shape.Macro,
                FPublished = shape.FPublished,
    
                NvCxnSpPr = new CT_ConnectorNonVisual
                {
                    CNvPr = new CT_NonVisualDrawingProps { 
                        Id = id.Id,
                        Name = id.Name,
                        Hidden = !shape.Visible,
                    },
                    CNvCxnSpPr = new CT_NonVisualConnectorProperties(),
                },

                SpPr = new CT_ShapeProperties
                {
                    Geom = new CT_PresetGeometry2D
                    {
                        Prst = shape.Type2007.Value,
                        AvLst = new CT_GeomGuideList(),
                    },
                    Fill = shape.FillResolved.ToIEG_FillProperties(ExcelDocumentManager),
                    Ln = shape.OutlineResolved.ToCT_LineProperties(),
                    Xfrm = Utilities.GetCT_Transform2D(shape),
                },

                Style = CreateDefaultCT_ShapeStyle(shape)
            };
        }

        #endregion // CreateCT_Connector

        #region CreateCT_GraphicalObjectFrame

        /// <summary>
        /// Charts without loaded frame content give null. Otherwise the chart part is created
        /// first, and the frame is built in the continuation from the relationship id it returns.
        /// </summary>
        private WorkItem<IGraphicalObjectContent> CreateCT_GraphicalObjectFrame(WorksheetChart chart)
        {
            if (chart.Excel2007GraphicalObjectContent == null)
                return null;

            var excelManager = this.ExcelDocumentManager;

            // The frame cannot exist until CreatePart has produced the relationship id, so it is
            // built inside Then.
            return excelManager.CreatePart(ObjectModelChartPartManager.Instance, chart, null)
                .Then<Tuple<Uri, string>, IGraphicalObjectContent>(t =>
                {
                    Tuple<Uri, string> r = t.GetResult();
                    Uri chartUri = r.Item1;
                    string relId = r.Item2;

                    ShapeIdentity id = _shapeIds[ chart ];

                    // The frame sets only graphic data, macro, publish flag and transform.
                    // CreateRootGraphicalObjectContent then merges it with the frame kept from
                    // load.
                    return new CT_GraphicalObjectFrame
                    {
                        Graphic = new CT_GraphicalObject
                        {
                            GraphicData = new CT_GraphicalObjectData
                            {
                                ContentByStrictElementName = new List<Tuple<string, object>>
                                {
                                    Tuple.Create("http://purl.oclc.org/ooxml/drawingml/chart/chart", (object)new CT_RelId { Id = relId })
                                }
                            }
                        },

                        Macro = chart.Macro,
                        FPublished = chart.FPublished,
                        Xfrm = Utilities.GetCT_Transform2D(chart),
                    };
                });
        }

        /// <summary>
        /// Builds the slicer choice for a shape that was loaded from a slicer. Shapes without a
        /// slicer name give null, and their content is then written without AlternateContent.
        /// </summary>
        private IGraphicalObjectContent CreateCT_GraphicalObjectFrameForSlicer(WorksheetShape shape)
        {
            if (shape.SlicerName2007 == null)
                return null;

            var excelManager = this.ExcelDocumentManager;

            ShapeIdentity id = _shapeIds[ shape ];
            // The graphicData URI follows the document's conformance, and the cNvPr name is the
            // slicer name rather than the cached shape name.
            var s = new CT_GraphicalObjectFrame
            {
                Graphic = new CT_GraphicalObject
                {
                    GraphicData = new CT_GraphicalObjectData
                    {
                        Uri = NamespaceDefinitions.Drawing2010Slicer.Instance.GetNamespaceUri(excelManager.Conformance),

                        ContentByStrictElementName = new List<Tuple<string, object>>
                        {
                            Tuple.Create("http://schemas.microsoft.com/office/drawing/2010/slicer/slicer",
                                (object)new CT_Slicer { Name = shape.SlicerName2007 })
                        }
                    }
                },

                Macro = shape.Macro,
                FPublished = shape.FPublished,

                NvGraphicFramePr = new CT_GraphicalObjectFrameNonVisual
                {
                    CNvPr = new CT_NonVisualDrawingProps
                    {
                        Id = id.Id,
                        Name = shape.SlicerName2007,
                    },

                    CNvGraphicFramePr = new CT_NonVisualGraphicFrameProperties()
                },

                Xfrm = Utilities.GetCT_Transform2D(shape),
            };

            // Merged with the frame kept from load, so unmodelled parts of the original slicer
            // frame are written again.
            return Utilities.MergeObject<IGraphicalObjectContent>(s, shape.Slicer2007GraphicalObjectContent);
        }

        #endregion // CreateCT_GraphicalObjectFrame

        #region CreateCT_GroupShape

        /// <summary>
        /// Builds the grpSp header at once, then adds each child's content in order as its work
        /// item completes.
        /// </summary>
        private WorkItem<IGraphicalObjectContent> CreateCT_GroupShape(WorkbookSaveManagerExcel2007 saveManager, WorksheetShapeGroup group)
        {
            ShapeIdentity id = _shapeIds[group];

            var groupShape = new CT_GroupShape
            {
                NvGrpSpPr = new CT_GroupShapeNonVisual
                {
                    CNvPr = new CT_NonVisualDrawingProps
                    {
                        Id = id.Id,
                        Hidden = !group.Visible,
                        Name = id.Name,
                    },

                    CNvGrpSpPr = new CT_NonVisualGroupDrawingShapeProps()
                },

                GrpSpPr = new CT_GroupShapeProperties
                { 
                    Xfrm = Utilities.GetCT_GroupTransform2D(group)
                }
            };

            // Children go through CreateRootGraphicalObjectContent too, so each one is merged with
            // its loaded content and may itself become AlternateContent.
            return Async.For(0, group.Shapes.Count, 1, i =>
            {
                WorksheetShape shape = saveManager.GetResolvedShape(group.Shapes[i]);
                
                // The Shapes collection may contain null shapes, which should simply be skipped.
                return Async.If(
                    shape != null,
                    () =>
                        this.CreateRootGraphicalObjectContent(saveManager, shape)
                        .Then(t =>
                            groupShape.Shapes.Add(t.GetResult())),
                    null);
            }).Then(() => (IGraphicalObjectContent)groupShape);
        }

        #endregion // CreateCT_GroupShape

        #region CreateCT_Picture

        /// <summary>
        /// Writes a picture. It needs the image relationship map that SaveCore pushes on the
        /// context stack, and without it gives null.
        /// </summary>
        private CT_Picture CreateCT_Picture(WorksheetImage image)
        {
            Dictionary<Image, string> relIds = this.ContextStack.Get<Dictionary<Image, string>>();
            if (relIds == null)
                return null;

            // The identity has to be cached already, and image.Image must be in the relationship
            // map, or the indexers throw.
            ShapeIdentity id = _shapeIds[image];

            // The description is set to the same text as the name. The picture is always written
            // as a stretched rectangle with its aspect ratio locked.
            return new CT_Picture
            {
                Macro = image.Macro,
                FPublished = image.FPublished,

                NvPicPr = new CT_PictureNonVisual
                {
                    CNvPr = new CT_NonVisualDrawingProps
                    {
                        Id = id.Id,
                        Name = id.Name,
                        Descr = id.Name,
                        Hidden = !image.Visible,
                    },

                    CNvPicPr = new CT_NonVisualPictureProperties
                    {
                        PicLocks = new CT_PictureLocking
                        {
                            NoChangeAspect = true,
                        },
                    },
                },

                BlipFill = new CT_BlipFillProperties()
                {
                    Blip = new CT_Blip()
                    { 
                        Embed = relIds[image.Image],
                    },

                    FillMode = new CT_StretchInfoProperties()
                    {
                        FillRect = new CT_RelativeRect()
                    }
                },

                SpPr = new CT_ShapeProperties()
                {
                    Geom = new CT_PresetGeometry2D()
                    {
                        Prst = ST_ShapeType.rect,
                        AvLst = new CT_GeomGuideList()
                    },

                    Xfrm = Utilities.GetCT_Transform2D(image),
                    Fill = image.Fill == null ? null : image.Fill.ToIEG_FillProperties(ExcelDocumentManager),
                    Ln = image.Outline == null ? null : image.Outline.ToCT_LineProperties(),
                },
            };
        }

        #endregion // CreateCT_Picture

        #region CreateCT_Shape

        /// <summary>
        /// Writes an ordinary shape as sp. A shape without a 2007 preset type gives null, and
        /// nothing is written for it.
        /// </summary>
        private CT_Shape CreateCT_Shape(WorksheetShape shape)
        {
            if (shape.Type2007 == null)
                return null;

            ShapeIdentity id = _shapeIds[shape];
            // Text link, lock and publish flags are written as loaded, and the text body comes
            // from CreateCT_TextBody.
            return new CT_Shape
            {
                Macro = shape.Macro,
                Textlink = shape.Textlink,
                FLocksText = shape.FLocksText,
                FPublished = shape.FPublished,
    
                NvSpPr = new CT_ShapeNonVisual
                {
                    CNvPr = new CT_NonVisualDrawingProps
                    {
                        Id = id.Id,
                        Name = id.Name,
                        Hidden = !shape.Visible,
                    },
                    CNvSpPr = new CT_NonVisualDrawingShapeProps(),
                },

                SpPr = new CT_ShapeProperties
                {
                    Geom = new CT_PresetGeometry2D
                    {
                        Prst = shape.Type2007.Value,
                        AvLst = new CT_GeomGuideList(),
                    },
                    Fill = shape.FillResolved.ToIEG_FillProperties(ExcelDocumentManager),
                    Ln = shape.OutlineResolved.ToCT_LineProperties(),
                    Xfrm = Utilities.GetCT_Transform2D(shape),
                },

                Style = CreateDefaultCT_ShapeStyle(shape),

                TxBody = this.CreateCT_TextBody(shape)
            };
        }

        /// <summary>
        /// Turns a workbook colour into a DrawingML solid fill. The order of choices is automatic,
        /// theme, explicit colour and then resolved colour.
        /// </summary>
        public static CT_SolidFillProperties CreateCT_SolidFillProperties(WorkbookColorInfo solidFillColor)
        {
            EG_ColorChoice color;
            // An automatic colour is written as the windowText system colour, and any tint is
            // ignored in this branch.
            if (solidFillColor.IsAutomatic)
            {
                color = new CT_SysColor
                {
                    Value = ST_SystemColorVal.windowText,
                    LastColor = SystemColorsInternal.WindowColor,
                };
            }
            else
            {
                ST_SystemColorVal? systemColor;

                Color c;
                // A theme colour becomes a scheme colour, and the tint below is then added as
                // luminance transforms.
                if (solidFillColor.ThemeColorType != null)
                    color = new CT_SchemeColor { Value = Utilities.ToST_SchemeColorVal(solidFillColor.ThemeColorType.Value) };
                else if (solidFillColor.Color != null)
                {
                    c = solidFillColor.Color.Value;
                    // An explicit colour that matches a system colour is written as that system
                    // colour, with the RGB value kept as lastClr.
                    systemColor = Utilities.ToST_SystemColorVal(c);

                    if (systemColor != null)
                        color = new CT_SysColor { Value = systemColor.Value, LastColor = c };
                    else
                    {
                        color = new CT_SRgbColor { Value = c };

                        // Alpha is written only when the colour is not opaque, as a percentage:
                        // A=128 gives 128/255×100 ≈ 50.2%.
                        if (c.A != 255)
                            ((CT_SRgbColor)color).ColorTransforms.Add(
                                new ColorTransform_Alpha { Value = (ST_PositiveFixedPercentage)new ST_Percentage(c.A / 255.0 * 100) });
                    }
                }
                else
                    color = new CT_SRgbColor { Value = Utilities.ToNative(solidFillColor.GetResolvedColorInternal(null, false, true)) };

                // Tint ranges from -1 to 1 here. A negative tint darkens: d = -0.25 gives lumMod
                // 75%.
                double? tint = solidFillColor.Tint;
                if (tint != null)
                {
                    double d = solidFillColor.Tint.Value;
                    if (d < 0)
                    {
                        // For a tint of exactly 0, the else branch runs and writes lumMod 100% and
                        // lumOff 0%.
                        color.ColorTransforms.Add(new ColorTransform_LumMod { Value = (ST_Percentage)((1.0 + d) * 100) });
                    }
                    else
                    {
                        // A tint t lightens to L*(1-t) + t*HLSMAX: lumMod 1-t and lumOff t, as the loading side reads them.
                        color.ColorTransforms.Add(new ColorTransform_LumMod { Value = (ST_Percentage)((1.0 - d) * 100) });
                        color.ColorTransforms.Add(new ColorTransform_LumOff { Value = (ST_Percentage)(d * 100) });
                    }
                }
            }

            return new CT_SolidFillProperties { Value = color };
        }

        /// <summary>
        /// Builds the text body for a shape with text, or null for shapes that cannot hold text or
        /// have none.
        /// </summary>
        private CT_TextBody CreateCT_TextBody(WorksheetShape shape)
        {
            ShapeIdentity id = _shapeIds[shape];

            Workbook workbook = this.ExcelDocumentManager.Workbook;

            var wsShapeWithText = shape as WorksheetShapeWithText;
            if (wsShapeWithText == null)
                return null;

            if (wsShapeWithText.Text == null)
                return null;

            var textBody = new CT_TextBody
            {
                LstStyle = new CT_TextListStyle(),
            };

            // The body properties kept from load are reused when present. Only the anchor is
            // overwritten from the current vertical alignment.
            textBody.BodyProperties = wsShapeWithText.Text.RoundTrip2007Properties ?? new CT_TextBodyProperties();
            textBody.BodyProperties.Anchor = Utilities.ToST_TextAnchoringType(wsShapeWithText.Text.VerticalAlignment);

            foreach (FormattedTextParagraph paragraph in wsShapeWithText.Text.Paragraphs)
            {
                var p = new CT_TextParagraph
                {
                    PPr = new CT_TextParagraphProperties
                    {
                        Algn = Utilities.ToST_TextAlignType(paragraph.Alignment),
                    },
                };

                // Runs come from the paragraph's formatting runs for this workbook. Each run
                // reuses its loaded rPr when it has one, so unmodelled run settings are written
                // back.
                foreach (FormattedTextRun run in paragraph.GetFormattingRuns(workbook))
                {
                    var r = new CT_RegularTextRun
                    {
                        RPr = run.RoundTrip2007Properties ?? new CT_TextCharacterProperties(),
                        T = run.UnformattedString,
                    };

                    // Runs without a font of their own leave rPr as it is.
                    var font = run.HasFont ? run.GetFontInternal(workbook) : null;
                    if (font != null)
                    {
                        if (font.Height > 0)
                            r.RPr.Sz = font.Height * 100 / 20; // twips to hundredths of a point, keeping half points

                        // Only True is written for bold, italic and strikeout. Any other value
                        // leaves whatever the reused rPr already holds.
                        if (font.Bold == ExcelDefaultableBoolean.True)
                            r.RPr.B = Utilities.ToBoolean(font.Bold);

                        if (font.Italic == ExcelDefaultableBoolean.True)
                            r.RPr.I = Utilities.ToBoolean(font.Italic);

                        var underline = font.UnderlineStyle;
                        if (underline != FontUnderlineStyle.Default)
                            r.RPr.U = Utilities.ToST_TextUnderlineType(underline);

                        if (font.Strikeout == ExcelDefaultableBoolean.True)
                            r.RPr.Strike = ST_TextStrikeType.sngStrike;

                        // Only subscript and superscript write a baseline, using the same
                        // constants the loader compares against. Other values leave the baseline
                        // untouched.
                        switch (font.SuperscriptSubscriptStyle)
                        {
                            case FontSuperscriptSubscriptStyle.Subscript:
                                r.RPr.Baseline = new ST_Percentage(SubscriptBaseline);
                                break;
                            case FontSuperscriptSubscriptStyle.Superscript:
                                r.RPr.Baseline = new ST_Percentage(SuperscriptBaseline);
                                break;
                        }

                        // The font colour goes through CreateCT_SolidFillProperties, the same
                        // conversion that text and shape colours use elsewhere in this class.
                        if (font.ColorInfo != null)
                            r.RPr.Fill = CreateCT_SolidFillProperties(font.ColorInfo);

                        if (!string.IsNullOrEmpty(font.Name))
                            r.RPr.Latin = new CT_TextFont { Typeface = font.Name };
                    }

                    p.R.Add(r);
                }

                textBody.P.Add(p);
            }

            return textBody;
        }

        /// <summary>
        /// Builds the style written with every shape and connector. All four references use
        /// accent1, except the font colour, which is tx1 for connectors and lt1 for shapes.
        /// </summary>
        private static CT_ShapeStyle CreateDefaultCT_ShapeStyle(WorksheetShape shape)
        {
            // Connectors get line index 1 and fill index 0, and other shapes get line index 2 and
            // fill index 1. On reload, ApplyStyle ignores the connector's fill index 0.
            var style = new CT_ShapeStyle
            {
                LnRef = new CT_StyleMatrixReference
                {
                    Idx = (uint)(shape.IsConnector ? 1 : 2),
                    Color = new CT_SchemeColor { Value = ST_SchemeColorVal.accent1 },
                },

                FillRef = new CT_StyleMatrixReference
                {
                    Idx = (uint)(shape.IsConnector ? 0 : 1),
                    Color = new CT_SchemeColor { Value = ST_SchemeColorVal.accent1 },
                },

                EffectRef = new CT_StyleMatrixReference
                {
                    Idx = 0,
                    Color = new CT_SchemeColor { Value = ST_SchemeColorVal.accent1 },
                },

                FontRef = new CT_FontReference
                {
                    Idx = ST_FontCollectionIndex.minor,
                    Color = new CT_SchemeColor { Value = shape.IsConnector ?
                        ST_SchemeColorVal.tx1 :
                        ST_SchemeColorVal.lt1
                    },
                }
            };

            // Only shapes get the 50% shade on the line colour; connectors keep plain accent1.
            if (!shape.IsConnector)
                style.LnRef.Color.ColorTransforms.Add(new ColorTransform_Shade { Value = (ST_PositiveFixedPercentage)new ST_Percentage(50.0) });

            return style;
        }

        #endregion // CreateCT_Shape

        #region CreateRootGraphicalObjectContent


        /// <summary>
        /// Wraps the content produced for a shape in two steps. First it merges in the content kept
        /// from load. Then, for slicer shapes, it puts the result inside AlternateContent, with the
        /// slicer frame as the choice that needs the 2010 drawing namespace.
        /// </summary>
        private WorkItem<IGraphicalObjectContent> CreateRootGraphicalObjectContent(WorkbookSaveManagerExcel2007 saveManager, WorksheetShape shape)
        {
            return this.CreateRootGraphicalObjectContentHelper(saveManager, shape)
                .Then(t =>
                {
                    IGraphicalObjectContent roundTripContent = t.GetResult();
                    roundTripContent = Utilities.MergeObject<IGraphicalObjectContent>(roundTripContent, shape.Excel2007GraphicalObjectContent);

                    // Slicer content is created after the merge, so the fallback is the merged
                    // placeholder shape and the slicer frame is separate from it.
                    IGraphicalObjectContent slicerFallbackContent = this.CreateCT_GraphicalObjectFrameForSlicer(shape);

                    if (slicerFallbackContent != null)
                    {
                        // Readers that know the required namespace take the slicer frame, and
                        // others take the fallback rectangle with its explanatory text.
                        return new AlternateGraphicalObjectContent
                        {
                            ChoicesByRequiredNamespaces = new List<Tuple<NamespaceDefinitions.XmlNamespaceDefinitionBase[], IGraphicalObjectContent>>
                            {
                                Tuple.Create(new NamespaceDefinitions.XmlNamespaceDefinitionBase[] { NamespaceDefinitions.Drawing2010Main.Instance }, slicerFallbackContent),
                            },

                            FallbackContent = roundTripContent
                        };
                    }

                    return roundTripContent;
                });
        }

        /// <summary>
        /// Picks the writer by the shape's type. Groups come first, then images and charts, and
        /// after those the connector flag decides between cxnSp and sp.
        /// </summary>
        private WorkItem<IGraphicalObjectContent> CreateRootGraphicalObjectContentHelper(
            WorkbookSaveManagerExcel2007 saveManager, WorksheetShape shape)
        {
            var shapeGroup = shape as WorksheetShapeGroup;
            if (shapeGroup != null)
                return this.CreateCT_GroupShape(saveManager, shapeGroup);

            var img = shape as WorksheetImage;
            if (img != null)
                return WorkItem.FromResult<IGraphicalObjectContent>(this.CreateCT_Picture(img));

            // Chart and group writers return pending work items. The others wrap an immediate
            // result, which may be null.
            var chart = shape as WorksheetChart;
            if (chart != null)
                return this.CreateCT_GraphicalObjectFrame(chart);

            else if (shape.UseCxnShapePropertiesElement)
                return WorkItem.FromResult<IGraphicalObjectContent>(this.CreateCT_Connector(shape));
            else
                return WorkItem.FromResult<IGraphicalObjectContent>(this.CreateCT_Shape(shape));
        }

        #endregion // CreateRootGraphicalObjectContent

        #region GetOffsetsInCell

        /// <summary>
        /// Position holds percentages of the cell's width and height, 0 to 100. For example, X = 50
        /// in a 1440-twip column gives 720 twips, which is then converted to EMUs.
        /// </summary>
        private static void GetOffsetsInCell(WorksheetCell cell, PointF position,
            out long colOffsetEmus, out long rowOffsetEmus)
        {
            Worksheet ws = cell.Worksheet;
            int cellWidthTwips = ws.GetColumnWidthInTwips(cell.ColumnIndex, false);
            int cellHeightTwips = ws.GetRowHeightInTwips(cell.RowIndex, false);

            float percentX = position.X / 100f;
            float percentY = position.Y / 100f;
             
            // Midpoint rounding goes away from zero, so 0.5 twip becomes 1 before the conversion.
            colOffsetEmus = Utilities.TwipsToEMU(MathUtilities.MidpointRoundingAwayFromZero(percentX * cellWidthTwips));
            rowOffsetEmus = Utilities.TwipsToEMU(MathUtilities.MidpointRoundingAwayFromZero(percentY * cellHeightTwips));
        }

        #endregion // GetOffsetsInCell

        #region LoadAnchorEndElement

        /// <summary>
        /// Runs when an anchor's children are done, after the object's own end callback has set
        /// _previouslyLoadedShape.
        /// </summary>
        private void LoadAnchorEndElement(XmlPartManagerBase partManager)
        {
            // The shape is this anchor's only; an anchor whose object is not loaded must not give its client data to it.
            WorksheetShape shape = _previouslyLoadedShape;
            _previouslyLoadedShape = null;
            if (shape == null)
                return;

            // Without an anchor or clientData on the context stack, the shape keeps its default
            // lock and print settings.
            Infragistics.Documents.OfficeOpenXml.Excel.EG_Anchor anchor = partManager.ContextStack.Get<Infragistics.Documents.OfficeOpenXml.Excel.EG_Anchor>();
            if (anchor == null)
                return;

            var clientData = anchor.ClientData;
            if (clientData == null)
                return;

            shape.FLocksWithSheet = clientData.FLocksWithSheet;
            shape.FPrintsWithSheet = clientData.FPrintsWithSheet;
        }

        #endregion // LoadAnchorEndElement

        #region LoadCustClrElement

        private static void LoadCustClrElement(XmlPartManagerBase partManager)
        {
            string s;
            // The element is read so the reader consumes it, and the value read is discarded.
            NamespaceDefinitions.DrawingMLMain.ReadCustClrElement(partManager, out s);
        }

        #endregion // LoadCustClrElement

        #region LoadCustClrLstElement

        private static void LoadCustClrLstElement(XmlPartManagerBase partManager)
        {
            // DO NOTHING: Right now we don't actually need to do any partclar custom handling for this element.
        }

        #endregion // LoadCustClrLstElement

        #region LoadExtraClrSchemeElement

        private static void LoadExtraClrSchemeElement(XmlPartManagerBase partManager)
        {
            // DO NOTHING: Right now we don't actually need to do any partclar custom handling for this element.
        }

        #endregion // LoadExtraClrSchemeElement

        #region LoadExtraClrSchemeLstElement

        private static void LoadExtraClrSchemeLstElement(XmlPartManagerBase partManager)
        {
            // DO NOTHING: Right now we don't actually need to do any partclar custom handling for this element.
        }

        #endregion // LoadExtraClrSchemeLstElement

        #region LoadGraphicalObjectContentEndElement

        /// <summary>
        /// Runs at the end of each registered object element, nested ones included. It loads the
        /// object only when the outermost one closes.
        /// </summary>
        private void LoadGraphicalObjectContentEndElement(XmlPartManagerBase partManager)
        {
            IGraphicalObjectContent content = partManager.ContextStack.Get<IGraphicalObjectContent>();
            Worksheet worksheet = partManager.ContextStack.Get<Worksheet>();
            Infragistics.Documents.OfficeOpenXml.Excel.EG_Anchor anchor = partManager.ContextStack.Get<Infragistics.Documents.OfficeOpenXml.Excel.EG_Anchor>();

            // The decrement happens before any early return, so the counter stays balanced with
            // the increments even when context is missing.
            --_currentObjectNestingLevel;
            if (content == null || worksheet == null || anchor == null)
                return;

            // For example, a grpSp containing an sp goes: grpSp start 1, sp start 2, sp end 1
            // (return), grpSp end 0 (load). The group visitor handles the child itself.
            if (0 < _currentObjectNestingLevel) // Not actually the end element of our root level graphical object
                return;

            var context = new ShapeLoadContext { Worksheet = worksheet, Shapes = _rootLevelShapes };
            // The result is kept for the anchor's end callback. If it is null, that callback does
            // nothing.
            _previouslyLoadedShape = content.Accept(_shapeLoader, context);
            // The anchor's position and size are applied only to a shape that loaded. An object
            // that failed inside an AlternateContent choice marks the choice unsupported.
            if (_previouslyLoadedShape != null)
                this.ExcelDocumentManager.LoadManager.SetShapeAnchor(_previouslyLoadedShape, anchor);
            else if (this.XmlReadManager.IsInAlternateContentChoice)
                this.XmlReadManager.MarkCurrentAlternateContentChoiceUnsupported();
        }

        #endregion // LoadGraphicalObjectContentEndElement

        #region LoadWsDrElement

        /// <summary>
        /// Finds the worksheet that owns this drawing through the parent part, which is on top of
        /// ParentPartStack, and pushes it for the object callbacks to use.
        /// </summary>
        private static void LoadWsDrElement(XmlPartManagerBase partManager)
        {
            ObjectModelExcelDocumentManager documentManager = ObjectModelDrawingPartManager.GetExcelDocumentManager(partManager);
            IPackagePart currentPart = documentManager.ActivePart;
            if (currentPart == null)
                return;

            Worksheet worksheet = null;
            if (documentManager.ParentPartStack.Count > 0)
            {
                IPackagePart parentPart = documentManager.ParentPartStack.Peek();
                worksheet = documentManager.LoadManager.GetWorksheet(parentPart.Uri.ToString());
            }

            // Without a worksheet nothing is pushed, and LoadGraphicalObjectContentEndElement then
            // returns early for every object in this part.
            if (worksheet == null)
                return;

            partManager.ContextStack.Push(worksheet);
        }

        #endregion // LoadWsDrElement

        #region RegisterGraphicalObjectContentLoadCallbacks

        private void RegisterGraphicalObjectContentLoadCallbacks(string strictElementName)
        {
            // Captures the callback registered earlier for the element, so the wrapper still runs
            // it after raising the nesting level.
            Action<XmlPartManagerBase> originalCallback = this.GetElementLoadCallbacks(strictElementName).OnElementLoaded;
            this.RegisterOnElementLoadedCallback(strictElementName, p => { ++_currentObjectNestingLevel; originalCallback(p); });
            this.RegisterOnChildrenLoadedCallback(strictElementName, LoadGraphicalObjectContentEndElement);
        }

        #endregion // RegisterGraphicalObjectContentLoadCallbacks

        #region SaveAbsoluteAnchorElement

        /// <summary>
        /// Writes an absoluteAnchor: pos and ext from the bounds in twips, then the object,
        /// clientData and the closing tag.
        /// </summary>
        private WorkItem SaveAbsoluteAnchorElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetShape shape)
        {
            ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteAbsoluteAnchorElement(this);

            this.SavePosElement(shape);
            this.SaveExtElement(shape);
            // The object, clientData and end tag are written in the continuation, so they follow
            // pos and ext even when the content is built asynchronously.
            return this.CreateRootGraphicalObjectContent(saveManager, shape)
                .Then(t =>
                {
                    DrawingPartManagerHelpers.SaveGraphicalObjectContent(this, t.GetResult());
                    this.SaveClientDataElement(shape);

                    this.XmlWriteManager.WriteEndElement();
                });
        }

        #endregion // SaveAbsoluteAnchorElement

        #region SaveClientDataElement

        /// <summary>
        /// Writes the lock and print flags that LoadAnchorEndElement reads back, and closes the
        /// element at once.
        /// </summary>
        private void SaveClientDataElement(WorksheetShape shape)
        {
            ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteClientDataElement(this, shape.FLocksWithSheet, shape.FPrintsWithSheet);
            this.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveClientDataElement

        #region SaveColElement

        /// <summary>
        /// Each of these small writers opens its element with the value and closes it immediately.
        /// </summary>
        private void SaveColElement(int colValue)
        {
            ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteColElement(this, colValue);
            this.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveColElement

        #region SaveColOffElement

        private void SaveColOffElement(long colOffset)
        {
            ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteColOffElement(this, (ST_Coordinate)colOffset);
            this.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveColOffElement

        #region SaveExtElement

        /// <summary>
        /// Width and height come from the bounds in twips, converted with TwipsToEMU.
        /// </summary>
        private void SaveExtElement(WorksheetShape shape)
        {
            Rectangle bounds = shape.GetBoundsInTwips();
            ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteExtElement(this,
                new ST_PositiveCoordinate(Utilities.TwipsToEMU(bounds.Width)),
                new ST_PositiveCoordinate(Utilities.TwipsToEMU(bounds.Height)));

            this.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveExtElement

        #region SaveFromElement

        /// <summary>
        /// Writes the from marker as column, offset, row and offset of the top-left cell.
        /// </summary>
        private void SaveFromElement(WorksheetShape shape)
        {
            ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteFromElement(this);
            this.SaveToOrFromChildElements(shape.TopLeftCornerCell, shape.TopLeftCornerPosition);
            this.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveFromElement

        #region SaveOneCellAnchorElement

        /// <summary>
        /// Writes a oneCellAnchor: the from marker and the extent, then the object, clientData and
        /// the closing tag.
        /// </summary>
        private WorkItem SaveOneCellAnchorElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetShape shape)
        {
            ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteOneCellAnchorElement(this);

            this.SaveFromElement(shape);
            this.SaveExtElement(shape);
            return this.CreateRootGraphicalObjectContent(saveManager, shape)
                .Then(t =>
                {
                    DrawingPartManagerHelpers.SaveGraphicalObjectContent(this, t.GetResult());
                    this.SaveClientDataElement(shape);

                    this.XmlWriteManager.WriteEndElement();
                });
        }

        #endregion // SaveOneCellAnchorElement

        #region SavePosElement

        /// <summary>
        /// The x and y of the bounds in twips are converted with TwipsToEMU and cast to the
        /// coordinate type.
        /// </summary>
        private void SavePosElement(WorksheetShape shape)
        {
            Rectangle bounds = shape.GetBoundsInTwips();
            ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WritePosElement(this,
                new ST_Coordinate((ST_CoordinateUnqualified)Utilities.TwipsToEMU(bounds.X)),
                new ST_Coordinate((ST_CoordinateUnqualified)Utilities.TwipsToEMU(bounds.Y)));

            this.XmlWriteManager.WriteEndElement();
        }

        #endregion // SavePosElement

        #region SaveRowElement

        private void SaveRowElement(int rowValue)
        {
            ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteRowElement(this, rowValue);
            this.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveRowElement

        #region SaveRowOffElement

        private void SaveRowOffElement(long rowOffset)
        {
            ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteRowOffElement(this, (ST_Coordinate)rowOffset);
            this.XmlWriteManager.WriteEndElement();
        }

        #endregion // SaveRowOffElement

        #region SaveToElement

        /// <summary>
        /// Writes the to marker from the bottom-right cell and its position within that cell.
        /// </summary>
        private void SaveToElement(WorksheetShape shape)
        {
            ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteToElement(this);
            this.SaveToOrFromChildElements(shape.BottomRightCornerCell, shape.BottomRightCornerPosition);
            this.XmlWriteManager.WriteEndElement();
        }

		#endregion // SaveToElement

		#region SaveToOrFromChildElements

		/// <summary>
		/// The children must come in the order col, colOff, row, rowOff. Offsets are the percentage
		/// position converted to EMUs by GetOffsetsInCell.
		/// </summary>
		private void SaveToOrFromChildElements(WorksheetCell cell, PointF position)
		{
			long offsetX, offsetY;
			GetOffsetsInCell(cell, position, out offsetX, out offsetY);

			this.SaveColElement(cell.ColumnIndex);
			this.SaveColOffElement(offsetX);
			this.SaveRowElement(cell.RowIndex);
			this.SaveRowOffElement(offsetY);
		}

		#endregion // SaveToOrFromChildElements

		#region SaveTwoCellAnchorElement

		/// <summary>
		/// Writes a twoCellAnchor, with editAs taken from the positioning mode, then from, to, the
		/// object, clientData and the closing tag.
		/// </summary>
		private WorkItem SaveTwoCellAnchorElement(WorkbookSaveManagerExcel2007 saveManager, WorksheetShape shape)
        {
            ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteTwoCellAnchorElement(this, Utilities.ToST_EditAs(shape.PositioningMode));

            this.SaveFromElement(shape);
            this.SaveToElement(shape);
            // The closing tag is written only after the object content work item completes, so
            // nested output stays inside this anchor.
            return this.CreateRootGraphicalObjectContent(saveManager, shape)
                .Then(t =>
                {
                    DrawingPartManagerHelpers.SaveGraphicalObjectContent(this, t.GetResult());
                    this.SaveClientDataElement(shape);

                    this.XmlWriteManager.WriteEndElement();
                });
        }

        #endregion // SaveTwoCellAnchorElement

        #region SaveCore

        /// <summary>
        /// Save entry point for one worksheet's drawing. Any other context gives null and writes
        /// nothing.
        /// </summary>
        protected override WorkItem SaveCore(object context)
        {
            Worksheet worksheet = context as Worksheet;
            if (worksheet == null)
                return null;

            WorkbookSaveManagerExcel2007 saveManager = this.ExcelDocumentManager.SaveManager;
            // Identities must exist before any Create method runs, because they look shapes up in
            // _shapeIds.
            this.CacheShapeIdentityInfo(saveManager, worksheet);

            // SaveAllImages fills this map from image to relationship id, and CreateCT_Picture
            // reads it to set each blip's embed id.
            Dictionary<Image, string> imageRelationshipIds = new Dictionary<Image, string>();

            return saveManager.SaveAllImages(worksheet.Shapes, imageRelationshipIds)
                .Then(() =>
                {
                    // The map is pushed only after all images are saved, so every id is present
                    // when pictures are written.
                    base.ContextStack.Push(imageRelationshipIds);

                    WorksheetShapeCollection shapes = worksheet.Shapes;
                    List<WorksheetShape> resolvedShapes = new List<WorksheetShape>(shapes.Count);
                    WorksheetShape currentShape;
                    // Top-level shapes are resolved once here, and null results are skipped, as
                    // they are in CacheShapeIdentityInfo.
                    for (int i = 0; i < shapes.Count; i++)
                    {
                        currentShape = saveManager.GetResolvedShape(shapes[i]);
                        if (currentShape != null)
                            resolvedShapes.Add(currentShape);
                    }

                    ExcelNamespaceDefinitions.DrawingMLSpreadsheetDrawing.WriteWsDrElement(this);

                    // Every resolved top-level shape is written in a two-cell anchor, one after
                    // another, and wsDr is closed after the last one.
                    return Async.ForEach(resolvedShapes, shape => this.SaveTwoCellAnchorElement(saveManager, shape))
                        .Then(() => this.XmlWriteManager.WriteEndElement());
                });
        }

        #endregion // SaveCore

        #endregion // Methods

        #region Properties

		#region Instance
		/// <summary>
		/// The one shared instance, used for every drawing part.
		/// </summary>
		public static readonly ObjectModelDrawingPartManager Instance = new ObjectModelDrawingPartManager();
		#endregion // Instance

		#region ExcelDocumentManager

		/// <summary>
		/// Casts the generic document manager; it throws if the manager is of another type.
		/// </summary>
		public ObjectModelExcelDocumentManager ExcelDocumentManager { get { return GetExcelDocumentManager(this); } }

        #endregion // ExcelDocumentManager

        #endregion // Properties

        #region Static Methods

        #region GetExcelDocumentManager

        private static ObjectModelExcelDocumentManager GetExcelDocumentManager(XmlPartManagerBase partManager)
        {
            return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
        }

        #endregion // GetExcelDocumentManager

        #region LoadCore

        /// <summary>
        /// Starts a fresh root shape list for each drawing part being loaded, before the base load
        /// runs the element callbacks that fill it.
        /// </summary>
        protected override WorkItem<object> LoadCore()
        {
            _rootLevelShapes = new List<WorksheetShape>();

            ObjectModelExcelDocumentManager docManager = ExcelDocumentManager;
            // Registered under the drawing part's URI, so the load manager can find this part's
            // shapes; adding the same URI twice throws.
            docManager.LoadManager.RootLevelShapesByDrawingPartName.Add(docManager.ActivePart.Uri.ToString(), _rootLevelShapes);

            return base.LoadCore();
        }

        #endregion // LoadCore

		#endregion // Static Methods

		#region Constants

        /// <summary>
        /// Baseline percentages shared by load and save. Load compares against them, and save
        /// writes exactly these values.
        /// </summary>
        private const double SuperscriptBaseline = 30.0; // In percentage.
        private const double SubscriptBaseline = -25.0; // In percentage.

        /// <summary>
        /// Fill reference indices that ApplyStyle treats as giving no fill.
        /// </summary>
        private const int StyleMatrixIndexNoBackground = 0;
        private const int StyleMatrixIndexNoBackground2 = 1000;

		#endregion // Constants

		#region Member Variables

        /// <summary>
        /// Depth of open graphical object elements. It is raised by the wrapped element callbacks
        /// and lowered in LoadGraphicalObjectContentEndElement.
        /// </summary>
        private int _currentObjectNestingLevel;
        /// <summary>
        /// The shape loaded by the last root-level object, held until its anchor ends and then
        /// cleared.
        /// </summary>
        private WorksheetShape _previouslyLoadedShape;
        /// <summary>
        /// The root-level shapes of the drawing part being loaded, shared with the load manager.
        /// </summary>
        private List<WorksheetShape> _rootLevelShapes;
        /// <summary>
        /// Identities for the current save, keyed by resolved shape.
        /// </summary>
        private Dictionary<WorksheetShape, ShapeIdentity> _shapeIds;
        /// <summary>
        /// Visitor rebuilt in InitializeForSerialization for the current document manager.
        /// </summary>
        private ShapeLoader _shapeLoader;

		#endregion // Member Variables
	}
}
