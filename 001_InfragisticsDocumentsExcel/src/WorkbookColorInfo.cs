using System;
using System.Drawing;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// An immutable colour of a workbook: an explicit colour, a colour of the workbook's theme with an optional tint, or
	/// the automatic colour.
	/// </summary>
	/// <remarks>
	/// <p class="body">
	/// A tint lightens (positive, up to 1) or darkens (negative, down to -1) the colour by changing its luminance.
	/// Two instances are equal when they describe the same colour in the same way.
	/// </p>
	/// </remarks>
	public sealed class WorkbookColorInfo
	{
		#region Constants

		private const int AutomaticColorIndex = 0x7FFF;
		private const int SystemForegroundColorIndex = 64;
		private const int FirstPaletteIndex = 8;

		#endregion //Constants

		#region Static Members

		/// <summary>
		/// The automatic colour: the window text colour for text and the window colour for backgrounds.
		/// </summary>
		public static readonly WorkbookColorInfo Automatic = new WorkbookColorInfo(null, null, null, true, false);

		// The colours of the default theme, in WorkbookThemeColorType order, used while a workbook has no theme of its own.
		private static readonly Color[] DefaultThemeColors = new Color[]
		{
			System.Drawing.Color.FromArgb(255, 0xFF, 0xFF, 0xFF), System.Drawing.Color.FromArgb(255, 0x00, 0x00, 0x00),
			System.Drawing.Color.FromArgb(255, 0xEE, 0xEC, 0xE1), System.Drawing.Color.FromArgb(255, 0x1F, 0x49, 0x7D),
			System.Drawing.Color.FromArgb(255, 0x4F, 0x81, 0xBD), System.Drawing.Color.FromArgb(255, 0xC0, 0x50, 0x4D),
			System.Drawing.Color.FromArgb(255, 0x9B, 0xBB, 0x59), System.Drawing.Color.FromArgb(255, 0x80, 0x64, 0xA2),
			System.Drawing.Color.FromArgb(255, 0x4B, 0xAC, 0xC6), System.Drawing.Color.FromArgb(255, 0xF7, 0x96, 0x46),
			System.Drawing.Color.FromArgb(255, 0x00, 0x00, 0xFF), System.Drawing.Color.FromArgb(255, 0x80, 0x00, 0x80),
		};

		// The default colour palette of the binary file format, indexes 8 to 63 (0 to 7 repeat the first eight).
		private static readonly int[] DefaultPalette = new int[]
		{
			0x000000, 0xFFFFFF, 0xFF0000, 0x00FF00, 0x0000FF, 0xFFFF00, 0xFF00FF, 0x00FFFF,
			0x800000, 0x008000, 0x000080, 0x808000, 0x800080, 0x008080, 0xC0C0C0, 0x808080,
			0x9999FF, 0x993366, 0xFFFFCC, 0xCCFFFF, 0x660066, 0xFF8080, 0x0066CC, 0xCCCCFF,
			0x000080, 0xFF00FF, 0xFFFF00, 0x00FFFF, 0x800080, 0x800000, 0x008080, 0x0000FF,
			0x00CCFF, 0xCCFFFF, 0xCCFFCC, 0xFFFF99, 0x99CCFF, 0xFF99CC, 0xCC99FF, 0xFFCC99,
			0x3366FF, 0x33CCCC, 0x99CC00, 0xFFCC00, 0xFF9900, 0xFF6600, 0x666699, 0x969696,
			0x003366, 0x339966, 0x003300, 0x333300, 0x993300, 0x993366, 0x333399, 0x333333,
		};

		#endregion //Static Members

		#region Member Variables

		private readonly Color? _color;
		private readonly WorkbookThemeColorType? _themeColorType;
		private readonly double? _tint;
		private readonly bool _isAutomatic;

		#endregion //Member Variables

		#region Constructors

		/// <summary>
		/// Creates a colour info for an explicit colour.
		/// </summary>
		public WorkbookColorInfo(Color color)
			: this(color, null, null, false, true) { }

		/// <summary>
		/// Creates a colour info for a colour of the workbook's theme.
		/// </summary>
		/// <exception cref="System.ComponentModel.InvalidEnumArgumentException"><paramref name="themeColorType"/> is not defined.</exception>
		public WorkbookColorInfo(WorkbookThemeColorType themeColorType)
			: this(null, themeColorType, null, false, true) { }

		/// <summary>
		/// Creates a colour info for a colour of the workbook's theme, lightened or darkened by a tint.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="tint"/> is below -1 or above 1.</exception>
		public WorkbookColorInfo(WorkbookThemeColorType themeColorType, double tint)
			: this(null, themeColorType, tint, false, true) { }

		/// <summary>
		/// The colour of an index of the binary format's palette: the automatic colour for the automatic index (0x7FFF)
		/// and the system indexes (64 and above).
		/// </summary>
		internal WorkbookColorInfo(Workbook workbook, int colorIndex)
			: this(GetPaletteColor(colorIndex), null, null, GetPaletteColor(colorIndex) == null, false) { }

		internal WorkbookColorInfo(Color? color, WorkbookThemeColorType? themeColorType, double? tint, bool isAutomatic, bool validate)
		{
			if (validate)
			{
				if (themeColorType != null && Enum.IsDefined(typeof(WorkbookThemeColorType), themeColorType.Value) == false)
					throw new System.ComponentModel.InvalidEnumArgumentException("themeColorType", (int)themeColorType.Value, typeof(WorkbookThemeColorType));

				if (tint != null && (tint.Value < -1 || tint.Value > 1 || double.IsNaN(tint.Value)))
					throw new ArgumentOutOfRangeException("tint", tint.Value, Utilities.GetString("LE_ArgumentOutOfRangeException_InvalidTint"));
			}

			_color = color;
			_themeColorType = themeColorType;
			_tint = tint;
			_isAutomatic = isAutomatic;
		}

		#endregion //Constructors

		#region Properties

		/// <summary>
		/// Gets the explicit colour, or null for a theme colour or the automatic colour.
		/// </summary>
		public Color? Color { get { return _color; } }

		/// <summary>
		/// Gets whether this is the automatic colour.
		/// </summary>
		public bool IsAutomatic { get { return _isAutomatic; } }

		/// <summary>
		/// Gets the theme colour, or null when the colour is not one of the theme.
		/// </summary>
		public WorkbookThemeColorType? ThemeColorType { get { return _themeColorType; } }

		/// <summary>
		/// Gets the tint applied to the colour (-1 to 1), or null when there is none.
		/// </summary>
		public double? Tint { get { return _tint; } }

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Gets the colour this info stands for in the workbook: a theme colour from the workbook's theme (the default
		/// theme when the workbook is null or has none), with the tint applied; the automatic colour is the window text
		/// colour.
		/// </summary>
		public Color GetResolvedColor(Workbook workbook)
		{
			return this.GetResolvedColorInternal(workbook, true, true);
		}

		/// <param name="workbook">The workbook whose theme colours are used.</param>
		/// <param name="isForeground">Whether the colour is drawn as text or a line: the automatic colour is then the
		/// window text colour, else the window colour.</param>
		/// <param name="allowNullWorkbook">Whether a null workbook (the default theme) is allowed.</param>
		internal Color GetResolvedColorInternal(Workbook workbook, bool isForeground, bool allowNullWorkbook)
		{
			if (workbook == null && allowNullWorkbook == false)
				throw new ArgumentNullException("workbook");

			if (_isAutomatic)
				return isForeground ? SystemColorsInternal.WindowTextColor : SystemColorsInternal.WindowColor;

			Color color;
			if (_themeColorType != null)
				color = DefaultThemeColors[(int)_themeColorType.Value];
			else
				color = _color.Value;

			if (_tint != null)
			{
				Color tinted = color.ApplyTint(_tint.Value);
				color = System.Drawing.Color.FromArgb(color.A, tinted.R, tinted.G, tinted.B);
			}

			return color;
		}

		/// <summary>
		/// The index of the colour in the binary format's palette: the automatic index for the automatic colour, else
		/// the index of the nearest palette colour.
		/// </summary>
		internal int GetIndex(Workbook workbook, ColorableItem item)
		{
			if (_isAutomatic)
				return item == ColorableItem.CellFont ? AutomaticColorIndex : SystemForegroundColorIndex;

			Color color = this.GetResolvedColorInternal(workbook, item == ColorableItem.CellFont, true);

			int bestIndex = 0;
			int bestDistance = int.MaxValue;
			for (int i = 0; i < DefaultPalette.Length; i++)
			{
				int rgb = DefaultPalette[i];
				int dr = ((rgb >> 16) & 0xFF) - color.R;
				int dg = ((rgb >> 8) & 0xFF) - color.G;
				int db = (rgb & 0xFF) - color.B;
				int distance = dr * dr + dg * dg + db * db;
				if (distance < bestDistance)
				{
					bestDistance = distance;
					bestIndex = i;
				}
			}

			return bestIndex + FirstPaletteIndex;
		}

		private static Color? GetPaletteColor(int colorIndex)
		{
			if (colorIndex < 0 || colorIndex >= SystemForegroundColorIndex)
				return null;

			int rgb = DefaultPalette[colorIndex < FirstPaletteIndex ? colorIndex : colorIndex - FirstPaletteIndex];
			return System.Drawing.Color.FromArgb(255, (rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF);
		}

		/// <summary>
		/// An info holding the explicit colour this one resolves to (the automatic colour stays automatic).
		/// </summary>
		internal WorkbookColorInfo ToResolved(Workbook workbook, bool isForeground)
		{
			if (_isAutomatic)
				return this;

			return new WorkbookColorInfo(this.GetResolvedColorInternal(workbook, isForeground, true));
		}

		#endregion //Methods

		#region Base Class Overrides

		/// <summary>
		/// Determines whether the other object is a colour info describing the same colour in the same way.
		/// </summary>
		public override bool Equals(object obj)
		{
			WorkbookColorInfo other = obj as WorkbookColorInfo;
			if (other == null)
				return false;

			if (_isAutomatic != other._isAutomatic || _themeColorType != other._themeColorType || _tint != other._tint)
				return false;

			if (_color == null || other._color == null)
				return _color == null && other._color == null;

			return _color.Value.ToArgb() == other._color.Value.ToArgb();
		}

		/// <summary>
		/// Gets the hash code of the colour info.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = _isAutomatic ? 1 : 0;
			if (_color != null)
				hash ^= _color.Value.ToArgb();
			if (_themeColorType != null)
				hash ^= ((int)_themeColorType.Value + 1) << 24;
			if (_tint != null)
				hash ^= _tint.Value.GetHashCode();

			return hash;
		}

		/// <summary>
		/// Describes the colour: "Automatic", the theme colour with its tint, or the colour.
		/// </summary>
		public override string ToString()
		{
			if (_isAutomatic)
				return "Automatic";

			string text = _themeColorType != null ? _themeColorType.Value.ToString() : _color.Value.ToString();
			if (_tint != null)
				text += ", Tint: " + _tint.Value.ToString(System.Globalization.CultureInfo.CurrentCulture);

			return text;
		}

		/// <summary>
		/// Determines whether two colour infos describe the same colour in the same way.
		/// </summary>
		public static bool operator ==(WorkbookColorInfo a, WorkbookColorInfo b)
		{
			if (ReferenceEquals(a, b))
				return true;

			if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
				return false;

			return a.Equals(b);
		}

		/// <summary>
		/// Determines whether two colour infos differ.
		/// </summary>
		public static bool operator !=(WorkbookColorInfo a, WorkbookColorInfo b)
		{
			return !(a == b);
		}

		#endregion //Base Class Overrides
	}
}
