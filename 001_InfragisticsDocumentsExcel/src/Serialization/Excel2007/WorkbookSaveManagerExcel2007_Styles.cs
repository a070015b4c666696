using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel.Serialization.Excel2007
{
	// The cell formats, cell styles, fonts, fills and number formats that the styles part writes, each once, with the
	// indexes the worksheet parts give their rows, columns and cells.
	internal partial class WorkbookSaveManagerExcel2007
	{
		#region Constants

		// The number format a date gets when its cell's format has none: the built-in short date format.
		private const int ShortDateFormatIndex = 14;

		#endregion //Constants

		#region Member Variables

		private readonly Dictionary<WorksheetCellFormatData, ushort> _cellFormatIndexes = new Dictionary<WorksheetCellFormatData, ushort>();
		private readonly Dictionary<WorksheetCellFormatData, ushort> _dateCellFormatIndexes = new Dictionary<WorksheetCellFormatData, ushort>();
		private readonly Dictionary<FormatInfo, ushort> _cellXfIndexes = new Dictionary<FormatInfo, ushort>();
		private readonly List<FormatInfo> _cellXfsToSave = new List<FormatInfo>();
		private readonly List<FormatInfo> _cellStyleXfsToSave = new List<FormatInfo>();
		private readonly List<WorkbookStyle> _cellStylesToSave = new List<WorkbookStyle>();
		private readonly List<FillInfo> _fillsToSave = new List<FillInfo>();
		private readonly SortedDictionary<int, string> _numberFormatsToSave = new SortedDictionary<int, string>();

		#endregion //Member Variables

		#region Base Class Overrides

		#region GetCellFormatIndex

		/// <summary>
		/// The index in cellXfs of the cell format: formats that would be written the same way share one index; no format
		/// (null) has the default format's index, 0.
		/// </summary>
		public override ushort GetCellFormatIndex(WorksheetCellFormatData cellFormat)
		{
			if (cellFormat == null)
				return 0;

			ushort index;
			if (_cellFormatIndexes.TryGetValue(cellFormat, out index))
				return index;

			WorkbookStyle style = cellFormat.Style ?? this.Workbook.Styles.NormalStyle;
			FormatInfo formatInfo = this.CreateFormatInfo(cellFormat, style);
			formatInfo.XfId = this.GetStyleFormatIndex(style);

			if (_cellXfIndexes.TryGetValue(formatInfo, out index) == false)
			{
				index = (ushort)_cellXfsToSave.Count;
				_cellXfsToSave.Add(formatInfo);
				_cellXfIndexes.Add(formatInfo, index);
			}

			_cellFormatIndexes.Add(cellFormat, index);
			return index;
		}

		#endregion //GetCellFormatIndex

		#region GetStyleFormatIndex

		/// <summary>
		/// The index in cellStyleXfs of the cell style; a style the workbook does not hold gets the Normal style's, 0.
		/// </summary>
		public override ushort GetStyleFormatIndex(WorkbookStyle style)
		{
			ushort index;
			this.StyleFormatXfIds.TryGetValue(style, out index);
			return index;
		}

		#endregion //GetStyleFormatIndex

		#region InitializeCellFormats

		/// <summary>
		/// Gives indexes to the cell styles of the workbook and to the formats of the saved columns, rows and cells, the
		/// workbook's default format first.
		/// </summary>
		public override void InitializeCellFormats()
		{
			_fillsToSave.Add(new FillInfo(CellFill.NoColor));
			_fillsToSave.Add(new FillInfo(null));

			foreach (WorkbookBuiltInStyle presetStyle in WorkbookStyleCollection.PresetCellStyles)
			{
				WorkbookStyle style = this.Workbook.Styles.GetBuiltInStyle(presetStyle.Type);
				if (style == null)
					continue;

				this.StyleFormatXfIds[style] = (ushort)_cellStyleXfsToSave.Count;
				_cellStylesToSave.Add(style);
				_cellStyleXfsToSave.Add(this.CreateFormatInfo(null, style));
			}

			this.GetCellFormatIndex(this.Workbook.CellFormats.DefaultElement);

			foreach (Worksheet worksheet in this.Worksheets)
			{
				foreach (WorksheetColumnBlock columnBlock in worksheet.ColumnBlocks)
					this.GetCellFormatIndex(columnBlock.CellFormat);

				foreach (WorksheetRow row in this.GetRowsToSave(worksheet))
				{
					if (row.HasCellFormat)
						this.GetCellFormatIndex(row.CellFormatInternal.Element);

					foreach (CellDataContext cellDataContext in row.GetCellsWithData(0, int.MaxValue))
						this.GetCellFormatIndex(row.TryGetCellFormat(cellDataContext.ColumnIndex));
				}
			}
		}

		#endregion //InitializeCellFormats

		#endregion //Base Class Overrides

		#region Methods

		/// <summary>
		/// The index in cellXfs of a cell's format; a date whose format has no number format is written with a copy of the
		/// format that has the short date format, and the cell keeps its own.
		/// </summary>
		public ushort GetCellFormatIndex(WorksheetCellFormatData cellFormat, bool isDate)
		{
			if (isDate == false || cellFormat == null || cellFormat.FormatString != null)
				return this.GetCellFormatIndex(cellFormat);

			ushort index;
			if (_dateCellFormatIndexes.TryGetValue(cellFormat, out index) == false)
			{
				WorksheetCellFormatData dateFormat = cellFormat.CloneInternal();
				dateFormat.FormatString = this.Workbook.Formats[ShortDateFormatIndex];
				index = this.GetCellFormatIndex(dateFormat);
				_dateCellFormatIndexes.Add(cellFormat, index);
			}

			return index;
		}

		/// <summary>
		/// The styles-part entry of a cell format (or of a cell style, when the format is null): the indexes of its font (the
		/// workbook's default font, then the style's settings, then the format's own settings over it), fill and number format,
		/// and its wrapping.
		/// </summary>
		private FormatInfo CreateFormatInfo(WorksheetCellFormatData cellFormat, WorkbookStyle style)
		{
			WorkbookFontData font = new WorkbookFontData();
			font.Name = WorksheetCellFormatData.DefaultFontName;
			font.Height = WorksheetCellFormatData.DefaultFontHeight;
			CopyFontSettings(this.Workbook.Fonts.DefaultElement, font);

			WorkbookBuiltInStyle builtInStyle = style as WorkbookBuiltInStyle;
			if (builtInStyle != null && builtInStyle.Type != BuiltInStyleType.Normal)
			{
				font.UnderlineStyle = FontUnderlineStyle.Single;
				font.ColorInfo = new WorkbookColorInfo(builtInStyle.Type == BuiltInStyleType.Hyperlink
					? WorkbookThemeColorType.Hyperlink
					: WorkbookThemeColorType.FollowedHyperlink);
			}

			FormatInfo formatInfo = new FormatInfo();
			formatInfo.FormatDataObject = cellFormat;

			if (cellFormat != null)
			{
				CopyFontSettings(cellFormat.Font, font);

				formatInfo.FillId = this.GetFillIndex(cellFormat.Fill);
				formatInfo.WrapText = cellFormat.WrapText == ExcelDefaultableBoolean.True;

				if (cellFormat.FormatString != null)
				{
					int numFmtId = this.Workbook.Formats.GetFormatIndex(cellFormat.FormatString);
					if (numFmtId >= WorkbookNumberFormatCollection.FirstCustomFormatIndex)
						_numberFormatsToSave[numFmtId] = cellFormat.FormatString;

					formatInfo.NumFmtId = (uint)numFmtId;
				}
			}

			WorkbookFontProxy fontProxy = new WorkbookFontProxy(font);
			this.AddFont(fontProxy, cellFormat);
			formatInfo.FontId = fontProxy.SaveIndex;

			return formatInfo;
		}

		// Copies the settings the source font sets (those not left at their defaults) to the target font.
		private static void CopyFontSettings(WorkbookFontData source, WorkbookFontData target)
		{
			if (source.Bold != ExcelDefaultableBoolean.Default)
				target.Bold = source.Bold;
			if (source.ColorInfo != null)
				target.ColorInfo = source.ColorInfo;
			if (source.Height >= 0)
				target.Height = source.Height;
			if (source.Italic != ExcelDefaultableBoolean.Default)
				target.Italic = source.Italic;
			if (source.Name != null)
				target.Name = source.Name;
			if (source.Strikeout != ExcelDefaultableBoolean.Default)
				target.Strikeout = source.Strikeout;
			if (source.SuperscriptSubscriptStyle != FontSuperscriptSubscriptStyle.Default)
				target.SuperscriptSubscriptStyle = source.SuperscriptSubscriptStyle;
			if (source.UnderlineStyle != FontUnderlineStyle.Default)
				target.UnderlineStyle = source.UnderlineStyle;
		}

		// The index of the fill in the saved fills; no fill is the first one.
		private uint GetFillIndex(CellFill fill)
		{
			if (fill == null || fill.Equals(CellFill.NoColor))
				return 0;

			int index = _fillsToSave.FindIndex(f => fill.Equals(f.Fill));
			if (index < 0)
			{
				index = _fillsToSave.Count;
				_fillsToSave.Add(new FillInfo(fill));
			}

			return (uint)index;
		}

		#endregion //Methods

		#region Properties

		/// <summary>
		/// The cell styles written, in the order of their formats in <see cref="CellStyleXfsToSave"/>.
		/// </summary>
		public IList<WorkbookStyle> CellStylesToSave
		{
			get { return _cellStylesToSave; }
		}

		public IList<FormatInfo> CellStyleXfsToSave
		{
			get { return _cellStyleXfsToSave; }
		}

		public IList<FormatInfo> CellXfsToSave
		{
			get { return _cellXfsToSave; }
		}

		/// <summary>
		/// The fills written: no fill and the gray125 fill (a null fill), then the fills of the cell formats.
		/// </summary>
		public IList<FillInfo> FillsToSave
		{
			get { return _fillsToSave; }
		}

		/// <summary>
		/// The number formats the cell formats use that are not built in, by index.
		/// </summary>
		public IEnumerable<KeyValuePair<int, string>> NumberFormatsToSave
		{
			get { return _numberFormatsToSave; }
		}

		#endregion //Properties
	}
}
