// Stand-in for the editable view of a shared font: it edits its own font data directly; fonts are not shared or
// merged between owners and no change is recorded.
namespace Infragistics.Documents.Excel
{
	internal class WorkbookFontProxy
	{
		private readonly WorkbookFontData _element;

		public WorkbookFontProxy(WorkbookFontData element)
		{
			_element = element;
		}

		public WorkbookFontData Element { get { return _element; } }

		// The index the font is saved at in the file's font table.
		public ushort SaveIndex { get; set; }

		public void SetFontFormatting(WorkbookFontData font)
		{
			_element.Bold = font.Bold;
			_element.ColorInfo = font.ColorInfo;
			_element.Height = font.Height;
			_element.Italic = font.Italic;
			_element.Name = font.Name;
			_element.Strikeout = font.Strikeout;
			_element.SuperscriptSubscriptStyle = font.SuperscriptSubscriptStyle;
			_element.UnderlineStyle = font.UnderlineStyle;
		}

		public ExcelDefaultableBoolean Bold { get { return _element.Bold; } set { _element.Bold = value; } }
		public WorkbookColorInfo ColorInfo { get { return _element.ColorInfo; } set { _element.ColorInfo = value; } }
		public int Height { get { return _element.Height; } set { _element.Height = value; } }
		public ExcelDefaultableBoolean Italic { get { return _element.Italic; } set { _element.Italic = value; } }
		public string Name { get { return _element.Name; } set { _element.Name = value; } }
		public ExcelDefaultableBoolean Strikeout { get { return _element.Strikeout; } set { _element.Strikeout = value; } }
		public FontSuperscriptSubscriptStyle SuperscriptSubscriptStyle { get { return _element.SuperscriptSubscriptStyle; } set { _element.SuperscriptSubscriptStyle = value; } }
		public FontUnderlineStyle UnderlineStyle { get { return _element.UnderlineStyle; } set { _element.UnderlineStyle = value; } }
	}
}
