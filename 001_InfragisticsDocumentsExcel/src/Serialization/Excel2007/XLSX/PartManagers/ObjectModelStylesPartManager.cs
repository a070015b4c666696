/*
 * Converts between the workbook's formatting objects and the styles part. Saving writes the lists
 * the save manager prepared, in a fixed order, so each font, fill and cell style format sits at
 * the index the xf elements name by id. Loading runs on element callbacks: the start of a font,
 * fill, xf or dxf pushes a holder on the context stack, and child elements such as b, sz or
 * fgColor fill in that holder. End callbacks then file the holder into the load manager's lists or
 * into the enclosing differential format. Cell styles and the cell format data of each cellXfs
 * entry are built only when styleSheet ends, because that needs every list complete.
 */
using System.Collections.Generic;
using Infragistics.Documents.Core;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	/// <summary>
	/// The part manager of the workbook's styles part (xl/styles.xml): number formats, fonts,
	/// pattern fills, one border without lines, the cell style formats, the cell formats the cells index, the cell styles
	/// and the differential formats.
	/// </summary>
	internal sealed class ObjectModelStylesPartManager : XmlPartManagerBase
	{
		#region Constants

		/// <summary>
		/// Every callback key is this prefix plus an element's local name, so callbacks fire only
		/// for elements of this namespace.
		/// </summary>
		private const string MainNamespace = "http://purl.oclc.org/ooxml/spreadsheetml/main/";

		#endregion // Constants

		#region Static Members

		/// <summary>
		/// The constructor is private, so this one instance serves every styles part; load state
		/// goes to the load manager or the context stack, not to fields of the instance.
		/// </summary>
		public static readonly ObjectModelStylesPartManager Instance = new ObjectModelStylesPartManager();

		// The underlines of fonts, by their names in SpreadsheetML.
		private static readonly Dictionary<string, FontUnderlineStyle> underlineStyles = new Dictionary<string, FontUnderlineStyle>
		{
			{ "none", FontUnderlineStyle.None },
			{ "single", FontUnderlineStyle.Single },
			{ "double", FontUnderlineStyle.Double },
			{ "singleAccounting", FontUnderlineStyle.SingleAccounting },
			{ "doubleAccounting", FontUnderlineStyle.DoubleAccounting },
		};

		#endregion // Static Members

		#region Constructor

		/// <summary>
		/// Element-loaded callbacks run when an element starts. Children-loaded callbacks run after
		/// its children. Font, fill and dxf need both: the start pushes an empty holder, the
		/// children fill it, and the end places the finished holder.
		/// </summary>
		private ObjectModelStylesPartManager()
		{
			this.RegisterOnElementLoadedCallback(MainNamespace + "alignment", LoadAlignmentElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "b", LoadBElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "bgColor", LoadBgColorElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "cellStyle", LoadCellStyleElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "cellStyles", LoadCollectionElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "cellStyleXfs", LoadCollectionElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "cellXfs", LoadCollectionElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "color", LoadColorElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "dxf", LoadDxfElement);
			this.RegisterOnChildrenLoadedCallback(MainNamespace + "dxf", LoadDxfEndElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "dxfs", LoadCollectionElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "fgColor", LoadFgColorElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "fill", LoadFillElement);
			this.RegisterOnChildrenLoadedCallback(MainNamespace + "fill", LoadFillEndElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "fills", LoadCollectionElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "font", LoadFontElement);
			this.RegisterOnChildrenLoadedCallback(MainNamespace + "font", LoadFontEndElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "fonts", LoadCollectionElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "i", LoadIElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "name", LoadNameElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "numFmt", LoadNumFmtElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "numFmts", LoadCollectionElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "patternFill", LoadPatternFillElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "strike", LoadStrikeElement);
			// The styleSheet callback runs after all its children, so fonts, fills, number
			// formats, both xf lists and the cell styles are all loaded when it links them
			// together.
			this.RegisterOnChildrenLoadedCallback(MainNamespace + "styleSheet", LoadStyleSheetEndElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "sz", LoadSzElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "u", LoadUElement);
			this.RegisterOnElementLoadedCallback(MainNamespace + "vertAlign", LoadVertAlignElement);
			// The xf callback registers only the start: the FormatInfo joins its list at once, and
			// its alignment child later sets WrapText on it through the context stack.
			this.RegisterOnElementLoadedCallback(MainNamespace + "xf", LoadXfElement);
		}

		#endregion // Constructor

		#region Base Class Overrides

		public override string ContentType
		{
			get { return "application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml"; }
		}

		public override string GetPartName(OfficeApplication application)
		{
			return "/xl/styles.xml";
		}

		public override string GetRelationshipType(ST_ConformanceClass conformance)
		{
			return OfficeDocumentRelationships.GetRelationshipType(conformance, "styles");
		}

		/// <summary>
		/// The lists go in the order numFmts, fonts, fills, borders, cellStyleXfs, cellXfs,
		/// cellStyles, dxfs. Each collection element gets the count of the list whose items follow
		/// it.
		/// </summary>
		protected override WorkItem SaveCore(object context)
		{
			WorkbookSaveManagerExcel2007 saveManager = ((ObjectModelExcelDocumentManager)this.DocumentManager).SaveManager;

			SpreadsheetMLMain.WriteStyleSheetElement(this);

			// The number formats are copied into a list so their count can be written before they
			// are enumerated.
			List<KeyValuePair<int, string>> numberFormats = new List<KeyValuePair<int, string>>(saveManager.NumberFormatsToSave);
			// With no custom number formats the numFmts element is left out entirely.
			if (numberFormats.Count > 0)
			{
				SpreadsheetMLMain.WriteNumFmtsElement(this, (uint)numberFormats.Count);
				foreach (KeyValuePair<int, string> numberFormat in numberFormats)
				{
					// The key is the numFmtId that xf elements refer to; the value is the format
					// code.
					SpreadsheetMLMain.WriteNumFmtElement(this, (uint)numberFormat.Key, numberFormat.Value);
					this.XmlWriteManager.WriteEndElement();
				}
				this.XmlWriteManager.WriteEndElement();
			}

			// Fonts are written in the save manager's order, so a font's position here is the
			// fontId that the xf elements carry.
			SpreadsheetMLMain.WriteFontsElement(this, (uint)saveManager.Fonts.Count);
			foreach (WorkbookFontData font in saveManager.Fonts)
				this.SaveFontElement(font);
			this.XmlWriteManager.WriteEndElement();

			// As with fonts, a fill's position in this list is its fillId.
			SpreadsheetMLMain.WriteFillsElement(this, (uint)saveManager.FillsToSave.Count);
			foreach (FillInfo fill in saveManager.FillsToSave)
				this.SaveFillElement(fill.Fill);
			this.XmlWriteManager.WriteEndElement();

			// One border with no children is written, and SaveXfElement always passes borderId 0,
			// so every xf points at this border.
			SpreadsheetMLMain.WriteBordersElement(this, 1);
			SpreadsheetMLMain.WriteBorderElement(this);
			this.XmlWriteManager.WriteEndElement();
			this.XmlWriteManager.WriteEndElement();

			// Style formats are passed no style format, so none of their apply flags are set.
			SpreadsheetMLMain.WriteCellStyleXfsElement(this, (uint)saveManager.CellStyleXfsToSave.Count);
			foreach (FormatInfo formatInfo in saveManager.CellStyleXfsToSave)
				this.SaveXfElement(formatInfo, null);
			this.XmlWriteManager.WriteEndElement();

			SpreadsheetMLMain.WriteCellXfsElement(this, (uint)saveManager.CellXfsToSave.Count);
			foreach (FormatInfo formatInfo in saveManager.CellXfsToSave)
				this.SaveXfElement(formatInfo, saveManager.CellStyleXfsToSave[(int)formatInfo.XfId.Value]);
			this.XmlWriteManager.WriteEndElement();

			SpreadsheetMLMain.WriteCellStylesElement(this, (uint)saveManager.CellStylesToSave.Count);
			// Each cell style is written with xfId i, so the i-th entry of CellStylesToSave must
			// belong to the i-th entry of CellStyleXfsToSave. The cast requires every entry to be
			// a WorkbookBuiltInStyle, and its Type becomes the builtinId.
			for (int i = 0; i < saveManager.CellStylesToSave.Count; i++)
			{
				WorkbookBuiltInStyle style = (WorkbookBuiltInStyle)saveManager.CellStylesToSave[i];
				SpreadsheetMLMain.WriteCellStyleElement(this, style.Name, (uint)i, (uint)style.Type);
				this.XmlWriteManager.WriteEndElement();
			}
			this.XmlWriteManager.WriteEndElement();

			// Every differential format writes a font element, which may be empty. A fill is
			// written only when the format has one.
			SpreadsheetMLMain.WriteDxfsElement(this, (uint)saveManager.Dxfs.Count);
			foreach (WorksheetCellFormatData dxf in saveManager.Dxfs)
			{
				SpreadsheetMLMain.WriteDxfElement(this);
				this.SaveFontElement(dxf.Font);
				if (dxf.Fill != null)
					this.SaveFillElement(dxf.Fill);
				this.XmlWriteManager.WriteEndElement();
			}
			this.XmlWriteManager.WriteEndElement();

			// Closes styleSheet, opened by WriteStyleSheetElement above.
			this.XmlWriteManager.WriteEndElement();
			return null;
		}

		#endregion // Base Class Overrides

		#region Save Methods

		// Writes the font element with the settings the font sets.
		private void SaveFontElement(WorkbookFontData font)
		{
			// Child elements go in the order b, i, strike, u, vertAlign, sz, color, name. Each one
			// appears only when the font sets that value.
			SpreadsheetMLMain.WriteFontElement(this);

			// Only True writes the flag element; both False and Default leave it out.
			this.SaveEmptyElement(font.Bold == ExcelDefaultableBoolean.True, SpreadsheetMLMain.WriteBElement);
			this.SaveEmptyElement(font.Italic == ExcelDefaultableBoolean.True, SpreadsheetMLMain.WriteIElement);
			this.SaveEmptyElement(font.Strikeout == ExcelDefaultableBoolean.True, SpreadsheetMLMain.WriteStrikeElement);

			// The loop looks for the dictionary entry with the font's underline. For example,
			// DoubleAccounting writes u with val "doubleAccounting". None is skipped, and Default
			// matches no entry, so neither writes a u element.
			foreach (KeyValuePair<string, FontUnderlineStyle> underline in underlineStyles)
			{
				if (underline.Value == font.UnderlineStyle && underline.Value != FontUnderlineStyle.None)
				{
					SpreadsheetMLMain.WriteUElement(this, underline.Key);
					this.XmlWriteManager.WriteEndElement();
				}
			}

			// Only superscript and subscript are written; any other value writes no vertAlign
			// element.
			if (font.SuperscriptSubscriptStyle == FontSuperscriptSubscriptStyle.Superscript || font.SuperscriptSubscriptStyle == FontSuperscriptSubscriptStyle.Subscript)
			{
				SpreadsheetMLMain.WriteVertAlignElement(this, font.SuperscriptSubscriptStyle == FontSuperscriptSubscriptStyle.Superscript ? "superscript" : "subscript");
				this.XmlWriteManager.WriteEndElement();
			}

			// Height is in twentieths of a point: 220 is written as sz 11, and 210 as 10.5. A
			// negative height writes no sz element.
			if (font.Height >= 0)
			{
				SpreadsheetMLMain.WriteSzElement(this, font.Height / 20d);
				this.XmlWriteManager.WriteEndElement();
			}

			if (font.ColorInfo != null)
			{
				ObjectModelCommonPartHelpers.SaveColorInfo(this, font.ColorInfo, ColorableItem.CellFont, SpreadsheetMLMain.WriteColorElement);
			}

			if (font.Name != null)
			{
				SpreadsheetMLMain.WriteNameElement(this, font.Name);
				this.XmlWriteManager.WriteEndElement();
			}

			this.XmlWriteManager.WriteEndElement();
		}

		/// <summary>
		/// Writes a content-free element, opened and closed at once, but only when shouldWrite is
		/// true.
		/// </summary>
		private void SaveEmptyElement(bool shouldWrite, System.Action<XmlPartManagerBase> writeElement)
		{
			if (!shouldWrite)
				return;

			writeElement(this);
			this.XmlWriteManager.WriteEndElement();
		}

		// Writes a fill: a solid fill in its colour, no fill, or the gray125 pattern for a fill the object model does not know.
		private void SaveFillElement(CellFill fill)
		{
			SpreadsheetMLMain.WriteFillElement(this);

			// A CellFill that is not a CellFillPattern is written as a gray125 pattern with no
			// colours.
			CellFillPattern patternFill = fill as CellFillPattern;
			if (patternFill == null)
			{
				SpreadsheetMLMain.WritePatternFillElement(this, "gray125");
			}
			else if (patternFill.PatternStyle == FillPatternStyle.Solid)
			{
				// The solid fill's BackgroundColorInfo goes out as fgColor. LoadFillEndElement
				// reads fgColor first for a fill of the fills list, so the colour comes back to
				// the same place.
				SpreadsheetMLMain.WritePatternFillElement(this, "solid");
				ObjectModelCommonPartHelpers.SaveColorInfo(this, patternFill.BackgroundColorInfo, ColorableItem.CellFont, SpreadsheetMLMain.WriteFgColorElement);
			}
			else
			{
				// Every pattern style other than Solid is written as none.
				SpreadsheetMLMain.WritePatternFillElement(this, "none");
			}

			// Closes patternFill, then fill.
			this.XmlWriteManager.WriteEndElement();
			this.XmlWriteManager.WriteEndElement();
		}

		// Writes an xf element: one of cellStyleXfs (no style format) or of cellXfs, which applies what differs from its style.
		private void SaveXfElement(FormatInfo formatInfo, FormatInfo styleFormatInfo)
		{
			// Only a cell format has a style format. Its apply flags are true only where it
			// differs from that style format: for example, numFmtId 14 on a cell format whose
			// style format has 0 sets applyNumberFormat. Style formats get no apply flags.
			bool isCellFormat = styleFormatInfo != null;
			SpreadsheetMLMain.WriteXfElement(this, formatInfo.NumFmtId, formatInfo.FontId, formatInfo.FillId, 0, formatInfo.XfId,
				isCellFormat && formatInfo.NumFmtId != styleFormatInfo.NumFmtId,
				isCellFormat && formatInfo.FontId != styleFormatInfo.FontId,
				isCellFormat && formatInfo.FillId != styleFormatInfo.FillId,
				isCellFormat && formatInfo.WrapText);

			// The alignment child is written for any xf with WrapText, style formats included,
			// though only a cell format sets the apply flag for it.
			if (formatInfo.WrapText)
			{
				SpreadsheetMLMain.WriteAlignmentElement(this, true);
				this.XmlWriteManager.WriteEndElement();
			}

			this.XmlWriteManager.WriteEndElement();
		}

		#endregion // Save Methods

		#region Load callbacks

		// Collections (fonts, fills, cellXfs, ...) need no settings; registering them lets their children load.
		private static void LoadCollectionElement(XmlPartManagerBase partManager) { }

		/// <summary>
		/// An alignment element can sit in an xf, with a FormatInfo on top of the stack, or in a
		/// dxf, with a WorksheetCellFormatData on top.
		/// </summary>
		private static void LoadAlignmentElement(XmlPartManagerBase partManager)
		{
			bool wrapText;
			SpreadsheetMLMain.ReadAlignmentElement(partManager, out wrapText);

			FormatInfo formatInfo = partManager.ContextStack.Current as FormatInfo;
			// In an xf the read value replaces WrapText, whether true or false.
			if (formatInfo != null)
				formatInfo.WrapText = wrapText;

			WorksheetCellFormatData dxf = partManager.ContextStack.Current as WorksheetCellFormatData;
			// In a dxf only true is stored, so an alignment without wrapText leaves the
			// differential format at its default.
			if (dxf != null && wrapText)
				dxf.WrapText = ExcelDefaultableBoolean.True;
		}

		private static void LoadBElement(XmlPartManagerBase partManager)
		{
			LoadFontFlagElement(partManager, SpreadsheetMLMain.ReadBElement, (font, value) => font.Bold = value);
		}

		private static void LoadIElement(XmlPartManagerBase partManager)
		{
			LoadFontFlagElement(partManager, SpreadsheetMLMain.ReadIElement, (font, value) => font.Italic = value);
		}

		private static void LoadStrikeElement(XmlPartManagerBase partManager)
		{
			LoadFontFlagElement(partManager, SpreadsheetMLMain.ReadStrikeElement, (font, value) => font.Strikeout = value);
		}

		private delegate void ReadFlagElementCallback(XmlPartManagerBase partManager, out bool val);

		// Sets a setting of the font on the context stack that a b, i or strike element turns on or off.
		private static void LoadFontFlagElement(XmlPartManagerBase partManager, ReadFlagElementCallback readElement, System.Action<WorkbookFontData, ExcelDefaultableBoolean> setFlag)
		{
			// The element is read even when no font is found, so the reader moves past it either
			// way.
			WorkbookFontData font = partManager.ContextStack.Get<WorkbookFontData>();
			bool val;
			readElement(partManager, out val);
			// An explicit false, such as b with val "0", stores False, not Default.
			// SetDifferentFontSettings then sees it as a setting of its own.
			if (font != null)
				setFlag(font, val ? ExcelDefaultableBoolean.True : ExcelDefaultableBoolean.False);
		}

		private static void LoadUElement(XmlPartManagerBase partManager)
		{
			WorkbookFontData font = partManager.ContextStack.Get<WorkbookFontData>();
			string val;
			SpreadsheetMLMain.ReadUElement(partManager, out val);

			FontUnderlineStyle underlineStyle;
			// A value that is not a key of underlineStyles leaves the font's underline as it was.
			if (font != null && underlineStyles.TryGetValue(val, out underlineStyle))
				font.UnderlineStyle = underlineStyle;
		}

		private static void LoadVertAlignElement(XmlPartManagerBase partManager)
		{
			WorkbookFontData font = partManager.ContextStack.Get<WorkbookFontData>();
			string val;
			SpreadsheetMLMain.ReadVertAlignElement(partManager, out val);
			if (font == null)
				return;

			// Any value other than superscript or subscript, such as baseline, sets None.
			font.SuperscriptSubscriptStyle = val == "superscript" ? FontSuperscriptSubscriptStyle.Superscript
				: val == "subscript" ? FontSuperscriptSubscriptStyle.Subscript
				: FontSuperscriptSubscriptStyle.None;
		}

		private static void LoadSzElement(XmlPartManagerBase partManager)
		{
			WorkbookFontData font = partManager.ContextStack.Get<WorkbookFontData>();
			double val;
			SpreadsheetMLMain.ReadSzElement(partManager, out val);
			// Points are turned into twentieths and rounded: 10.5 gives 210, and 11 gives 220. A
			// size of zero or less leaves Height unchanged.
			if (font != null && val > 0)
				font.Height = (int)System.Math.Round(val * 20);
		}

		private static void LoadNameElement(XmlPartManagerBase partManager)
		{
			WorkbookFontData font = partManager.ContextStack.Get<WorkbookFontData>();
			string val;
			SpreadsheetMLMain.ReadNameElement(partManager, out val);
			if (font != null)
				font.Name = val;
		}

		// The colour of a font (a border's colour is not kept).
		private static void LoadColorElement(XmlPartManagerBase partManager)
		{
			// Current, not Get, is used, so the colour is taken only when the font itself is on
			// top of the stack.
			WorkbookFontData font = partManager.ContextStack.Current as WorkbookFontData;
			if (font != null)
				font.ColorInfo = ObjectModelCommonPartHelpers.LoadColorInfo(partManager, SpreadsheetMLMain.ReadColorElement);
		}

		private static void LoadFontElement(XmlPartManagerBase partManager)
		{
			// The pushed font collects the settings of its child elements until LoadFontEndElement
			// places it.
			partManager.ContextStack.Push(new WorkbookFontData());
		}

		// A font of the fonts element joins the loaded fonts; the font of a differential format becomes its font.
		private static void LoadFontEndElement(XmlPartManagerBase partManager)
		{
			WorkbookFontData font = partManager.ContextStack.Current as WorkbookFontData;
			if (font == null)
				return;

			// A font inside a dxf is copied into the differential format's own font through the
			// proxy. Any other font joins Fonts, so its position matches the fontId of the xf
			// elements.
			WorksheetCellFormatData dxf = partManager.ContextStack.Get<WorksheetCellFormatData>();
			if (dxf != null)
				new WorkbookFontProxy(dxf.Font).SetFontFormatting(font);
			else
				GetLoadManager(partManager).Fonts.Add(font);
		}

		private static void LoadFillElement(XmlPartManagerBase partManager)
		{
			partManager.ContextStack.Push(new FillData());
		}

		// A fill of the fills element joins the loaded fills; the fill of a differential format becomes its fill.
		private static void LoadFillEndElement(XmlPartManagerBase partManager)
		{
			FillData fillData = partManager.ContextStack.Current as FillData;
			if (fillData == null)
				return;

			WorksheetCellFormatData dxf = partManager.ContextStack.Get<WorksheetCellFormatData>();

			CellFill fill = null;
			// A pattern other than none or solid leaves fill null. A null fill is still added
			// below, so the later fills keep their positions: with fills none and gray125, index 0
			// gets NoColor and index 1 gets null.
			if (fillData.PatternType == "none")
				fill = CellFill.NoColor;
			else if (fillData.PatternType == "solid")
			{
				// A solid fill shows its foreground colour; a differential format may give it as the background colour.
				WorkbookColorInfo color = dxf != null ? (fillData.Background ?? fillData.Foreground) : (fillData.Foreground ?? fillData.Background);
				// When neither fgColor nor bgColor was given, the solid fill gets a null colour.
				fill = new CellFillPattern(color, null, FillPatternStyle.Solid, null, dxf != null);
			}

			if (dxf != null)
				dxf.Fill = fill;
			else
				GetLoadManager(partManager).Fills.Add(new FillInfo(fill));
		}

		private static void LoadPatternFillElement(XmlPartManagerBase partManager)
		{
			// The patternType attribute is read straight into the FillData on the stack.
			FillData fillData = partManager.ContextStack.Get<FillData>();
			if (fillData != null)
				SpreadsheetMLMain.ReadPatternFillElement(partManager, out fillData.PatternType);
		}

		private static void LoadFgColorElement(XmlPartManagerBase partManager)
		{
			FillData fillData = partManager.ContextStack.Get<FillData>();
			if (fillData != null)
				fillData.Foreground = ObjectModelCommonPartHelpers.LoadColorInfo(partManager, SpreadsheetMLMain.ReadFgColorElement);
		}

		private static void LoadBgColorElement(XmlPartManagerBase partManager)
		{
			FillData fillData = partManager.ContextStack.Get<FillData>();
			if (fillData != null)
				fillData.Background = ObjectModelCommonPartHelpers.LoadColorInfo(partManager, SpreadsheetMLMain.ReadBgColorElement);
		}

		private static void LoadNumFmtElement(XmlPartManagerBase partManager)
		{
			uint numFmtId;
			string formatCode;
			SpreadsheetMLMain.ReadNumFmtElement(partManager, out numFmtId, out formatCode);

			WorksheetCellFormatData dxf = partManager.ContextStack.Get<WorksheetCellFormatData>();
			// A numFmt inside a dxf becomes its format string. Any other numFmt is registered with
			// the workbook under its id, which CreateFormatData later resolves through
			// workbook.Formats.
			if (dxf != null)
				dxf.FormatString = formatCode;
			else
				GetLoadManager(partManager).Workbook.Formats.AddLoadedFormat((int)numFmtId, formatCode);
		}

		// A cell format of cellStyleXfs or cellXfs; its cell format data is made once the cell styles are known.
		private static void LoadXfElement(XmlPartManagerBase partManager)
		{
			FormatInfo formatInfo = new FormatInfo();
			uint numFmtId, fontId, fillId, borderId;
			uint? xfId;
			// The attributes go into a new FormatInfo, and its position in CellXfs or CellStyleXfs
			// becomes the index that cells or cell styles use.
			SpreadsheetMLMain.ReadXfElement(partManager, out numFmtId, out fontId, out fillId, out borderId, out xfId);
			formatInfo.NumFmtId = numFmtId;
			formatInfo.FontId = fontId;
			formatInfo.FillId = fillId;
			formatInfo.BorderId = borderId;

			WorkbookLoadManagerExcel2007 loadManager = GetLoadManager(partManager);
			// The parent decides the list. Only entries under cellXfs get an XfId, 0 when the
			// attribute is missing, which is the style format CreateFormatData looks up.
			if (partManager.XmlReadManager.HasParent(MainNamespace + "cellXfs"))
			{
				formatInfo.XfId = xfId ?? 0;
				loadManager.CellXfs.Add(formatInfo);
			}
			else
			{
				loadManager.CellStyleXfs.Add(formatInfo);
			}

			// The FormatInfo is pushed so that an alignment child can set its WrapText.
			partManager.ContextStack.Push(formatInfo);
		}

		private static void LoadCellStyleElement(XmlPartManagerBase partManager)
		{
			string name;
			uint xfId;
			uint? builtinId;
			SpreadsheetMLMain.ReadCellStyleElement(partManager, out name, out xfId, out builtinId);
			// Cell styles are kept as read and resolved only when styleSheet ends, because their
			// xfId points into CellStyleXfs.
			GetLoadManager(partManager).CellStyles.Add(new StyleInfo(name, xfId, builtinId));
		}

		private static void LoadDxfElement(XmlPartManagerBase partManager)
		{
			Workbook workbook = GetLoadManager(partManager).Workbook;
			// The new differential format is pushed so that its font, fill, numFmt and alignment
			// children write into it.
			partManager.ContextStack.Push(workbook.CreateNewWorksheetCellFormatInternal(WorksheetCellFormatType.DifferentialFormat));
		}

		private static void LoadDxfEndElement(XmlPartManagerBase partManager)
		{
			WorksheetCellFormatData dxf = partManager.ContextStack.Current as WorksheetCellFormatData;
			// Differential formats join Dxfs in document order, so a position in that list is a
			// dxf index.
			if (dxf != null)
				GetLoadManager(partManager).Dxfs.Add(dxf);
		}

		/// <summary>
		/// Once the whole part is read: the built-in cell styles join the workbook, every cell format gets its cell format
		/// data, which sets what differs from its cell style's format, and the first font becomes the workbook's default font.
		/// </summary>
		private static void LoadStyleSheetEndElement(XmlPartManagerBase partManager)
		{
			WorkbookLoadManagerExcel2007 loadManager = GetLoadManager(partManager);
			Workbook workbook = loadManager.Workbook;

			foreach (StyleInfo styleInfo in loadManager.CellStyles)
			{
				// A cell style with no builtinId does not enter the map, so a cell format using it
				// gets no style.
				if (styleInfo.BuiltinId == null)
					continue;

				WorkbookStyle style = null;
				foreach (WorkbookBuiltInStyle presetStyle in WorkbookStyleCollection.PresetCellStyles)
				{
					if ((uint)presetStyle.Type != styleInfo.BuiltinId.Value)
						continue;

					// For each preset whose type matches the builtinId, the workbook's existing
					// built-in style is reused, or a clone of the preset is added.
					style = workbook.Styles.GetBuiltInStyle(presetStyle.Type) ?? workbook.Styles.Add(presetStyle.Clone(workbook));
				}

				if (style != null)
					loadManager.StylesByCellStyleXfId[(int)styleInfo.XfId] = style;
			}

			// This needs StylesByCellStyleXfId, so it must come after the loop above.
			foreach (FormatInfo formatInfo in loadManager.CellXfs)
				formatInfo.FormatDataObject = CreateFormatData(loadManager, formatInfo);

			// The first font of the fonts list becomes the workbook's default font; with no fonts
			// the default stays as it was.
			if (loadManager.Fonts.Count > 0)
				workbook.Fonts.DefaultElement = loadManager.Fonts[0];
		}

		#endregion // Load callbacks

		#region Load Methods

		private static WorksheetCellFormatData CreateFormatData(WorkbookLoadManagerExcel2007 loadManager, FormatInfo formatInfo)
		{
			Workbook workbook = loadManager.Workbook;
			WorksheetCellFormatData formatData = workbook.CreateNewWorksheetCellFormatInternal(WorksheetCellFormatType.CellFormat);

			WorkbookStyle style;
			// TryGetValue leaves style null when no built-in style is mapped to this XfId. The
			// Normal style is never assigned, so such cells keep the default style.
			loadManager.StylesByCellStyleXfId.TryGetValue((int)formatInfo.XfId.Value, out style);
			if (style != workbook.Styles.NormalStyle)
				formatData.Style = style;

			// A cell style the object model does not know leaves the cell with the Normal style (the first cell style format),
			// so the cell's font settings are those that differ from the Normal style's font.
			FormatInfo styleFormatInfo = GetItem(loadManager.CellStyleXfs, style != null ? formatInfo.XfId.Value : 0);
			WorkbookFontData styleFont = GetItem(loadManager.Fonts, styleFormatInfo != null ? styleFormatInfo.FontId : 0);
			WorkbookFontData font = GetItem(loadManager.Fonts, formatInfo.FontId);
			// An out-of-range fontId yields null from GetItem, and then no font settings are
			// copied.
			if (font != null && styleFont != null)
				SetDifferentFontSettings(font, styleFont, formatData.Font);

			FillInfo fill = GetItem(loadManager.Fills, formatInfo.FillId);
			// A null fill, as from gray125, and the NoColor fill both leave the format data's fill
			// unset.
			if (fill != null && fill.Fill != null && !fill.Fill.Equals(CellFill.NoColor))
				formatData.Fill = fill.Fill;

			// A numFmtId of 0 leaves the format string unset; any other id is looked up in
			// workbook.Formats, which holds the formats LoadNumFmtElement added.
			if (formatInfo.NumFmtId != 0)
				formatData.FormatString = workbook.Formats[(int)formatInfo.NumFmtId];

			if (formatInfo.WrapText)
				formatData.WrapText = ExcelDefaultableBoolean.True;

			return formatData;
		}

		private static T GetItem<T>(List<T> items, uint index) where T : class
		{
			// A uint index cannot be negative, so one comparison covers the range: index 5 in a
			// list of 3 returns null instead of throwing.
			return index < items.Count ? items[(int)index] : null;
		}

		private static WorkbookLoadManagerExcel2007 GetLoadManager(XmlPartManagerBase partManager)
		{
			return ((ObjectModelExcelDocumentManager)partManager.DocumentManager).LoadManager;
		}

		// Sets on the target the settings in which the font differs from the base font.
		private static void SetDifferentFontSettings(WorkbookFontData font, WorkbookFontData baseFont, WorkbookFontData target)
		{
			// Only the settings that differ from the base font are copied. A Default in the font
			// is turned into an explicit False or None, because the base font sets a value the
			// cell must override. For example, base Bold True and font Bold Default give target
			// Bold False.
			if (font.Bold != baseFont.Bold)
				target.Bold = font.Bold == ExcelDefaultableBoolean.Default ? ExcelDefaultableBoolean.False : font.Bold;
			if (font.ColorInfo != baseFont.ColorInfo)
				target.ColorInfo = font.ColorInfo ?? WorkbookColorInfo.Automatic;
			if (font.Height != baseFont.Height)
				target.Height = font.Height;
			if (font.Italic != baseFont.Italic)
				target.Italic = font.Italic == ExcelDefaultableBoolean.Default ? ExcelDefaultableBoolean.False : font.Italic;
			if (font.Name != baseFont.Name)
				target.Name = font.Name;
			if (font.Strikeout != baseFont.Strikeout)
				target.Strikeout = font.Strikeout == ExcelDefaultableBoolean.Default ? ExcelDefaultableBoolean.False : font.Strikeout;
			if (font.SuperscriptSubscriptStyle != baseFont.SuperscriptSubscriptStyle)
				target.SuperscriptSubscriptStyle = font.SuperscriptSubscriptStyle == FontSuperscriptSubscriptStyle.Default ? FontSuperscriptSubscriptStyle.None : font.SuperscriptSubscriptStyle;
			if (font.UnderlineStyle != baseFont.UnderlineStyle)
				target.UnderlineStyle = font.UnderlineStyle == FontUnderlineStyle.Default ? FontUnderlineStyle.None : font.UnderlineStyle;
		}

		#endregion // Load Methods

		#region FillData class

		// The settings of a fill element while it loads.
		private sealed class FillData
		{
			/// <summary>
			/// Background is set from bgColor, Foreground from fgColor and PatternType from
			/// patternFill. Each stays null when its element is missing, and LoadFillEndElement
			/// treats a null pattern like an unknown one.
			/// </summary>
			public WorkbookColorInfo Background;
			public WorkbookColorInfo Foreground;
			public string PatternType;
		}

		#endregion // FillData class
	}
}
