using System;
using System.Drawing;
using System.Globalization;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel;
using Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	/// <summary>
	/// Element callbacks and writers that several XLSX part managers share: cell values, rich text and colours.
	/// </summary>
	internal static partial class ObjectModelCommonPartHelpers
	{
		#region Constants

		private const string MainNamespace = "http://purl.oclc.org/ooxml/spreadsheetml/main/";

		#endregion // Constants

		#region Delegates

		public delegate void ReadColorElementCallback(XmlPartManagerBase partManager, out bool? auto, out uint? indexed, out string rgb, out uint? theme, out double tint);

		public delegate void WriteColorElementCallback(XmlPartManagerBase partManager, bool? auto, uint? indexed, string rgb, uint? theme, double tint);

		#endregion // Delegates

		#region LoadColorInfo

		/// <summary>
		/// The colour of the current element (a CT_Color): the automatic colour, an explicit colour, a theme colour with its
		/// tint, or a colour of the palette; null when the element names none of them.
		/// </summary>
		public static WorkbookColorInfo LoadColorInfo(XmlPartManagerBase partManager, ReadColorElementCallback readColorElement)
		{
			bool? auto;
			uint? indexed;
			string rgb;
			uint? theme;
			double tint;
			readColorElement(partManager, out auto, out indexed, out rgb, out theme, out tint);

			if (auto == true)
				return WorkbookColorInfo.Automatic;

			uint argb;
			if (rgb != null && uint.TryParse(rgb, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb))
				return new WorkbookColorInfo(Color.FromArgb(255, Color.FromArgb((int)argb)));

			if (theme != null && Enum.IsDefined(typeof(WorkbookThemeColorType), (int)theme.Value))
			{
				double? themeTint = tint == 0 ? (double?)null : Math.Max(-1, Math.Min(1, tint));
				return new WorkbookColorInfo(null, (WorkbookThemeColorType)theme.Value, themeTint, false, false);
			}

			if (indexed != null)
				return new WorkbookColorInfo(GetWorkbook(partManager), (int)indexed.Value);

			return null;
		}

		#endregion // LoadColorInfo

		#region LoadVElementHelper

		/// <summary>
		/// The value of the current v element, by the type of its cell on the context stack: a number (n, the default), a
		/// string of the shared string table (s), a boolean (b), an error (e), a string (str) or an ISO 8601 date (d).
		/// </summary>
		public static object LoadVElementHelper(XmlPartManagerBase partManager, short columnIndex)
		{
			string value = ST_Xstring.Decode(partManager.XmlReadManager.CurrentElementValue);
			ST_CellType cellType = partManager.ContextStack.Get<ST_CellType?>() ?? ST_CellType.n;

			switch (cellType)
			{
				case ST_CellType.s:
					{
						SharedStringTable sharedStrings = GetWorkbook(partManager).SharedStringTable;
						int index;
						if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out index) || index < 0 || index >= sharedStrings.Count)
							return null;

						return GetCellValue(sharedStrings[index]);
					}

				case ST_CellType.b:
					return value == "1" || value == "true";

				case ST_CellType.e:
					return value == null ? null : ErrorValue.FromText(value);

				case ST_CellType.str:
				case ST_CellType.inlineStr:
					return value ?? string.Empty;

				case ST_CellType.d:
					{
						DateTime date;
						if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date))
							return date;

						return null;
					}

				default:
					{
						double number;
						if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
							return number;

						return null;
					}
			}
		}

		#endregion // LoadVElementHelper

		#region RegisterFormattedStringElementCallbacks

		/// <summary>
		/// Registers the callbacks of the text of a string item (si) or an inline string (is): the text of its t element, or
		/// of the t elements of its runs (r), goes to the formatted string element on the context stack. Phonetic runs
		/// (rPh) and run properties are skipped.
		/// </summary>
		public static void RegisterFormattedStringElementCallbacks(XmlPartManagerBase partManager)
		{
			partManager.RegisterOnElementLoadedCallback(MainNamespace + "r", LoadRElement);
			partManager.RegisterOnElementLoadedCallback(MainNamespace + "rPh", LoadRPhElement);
			partManager.RegisterOnElementLoadedCallback(MainNamespace + "t", LoadTElement);
		}

		// A run has no settings of its own to load; registering it lets its t element load.
		private static void LoadRElement(XmlPartManagerBase partManager) { }

		// The text of a phonetic run is no part of the string: the marker hides the string element from its t element.
		private static void LoadRPhElement(XmlPartManagerBase partManager)
		{
			partManager.ContextStack.Push(IgnoreChildrenMarker.Instance);
		}

		private static void LoadTElement(XmlPartManagerBase partManager)
		{
			FormattedStringElement element = partManager.ContextStack.Current as FormattedStringElement;
			if (element == null)
				return;

			string text;
			SpreadsheetMLMain.ReadTElement(partManager, out text);
			element.UnformattedString += text;
		}

		#endregion // RegisterFormattedStringElementCallbacks

		#region SaveColorInfo

		/// <summary>
		/// Writes the colour's element with the element writer, and ends it: the automatic colour, a theme colour with its
		/// tint, or an explicit colour; nothing for no colour.
		/// </summary>
		public static void SaveColorInfo(XmlPartManagerBase partManager, WorkbookColorInfo colorInfo, ColorableItem item, WriteColorElementCallback writeColorElement)
		{
			if (colorInfo == null)
				return;

			if (colorInfo.IsAutomatic)
			{
				writeColorElement(partManager, true, null, null, null, 0);
			}
			else if (colorInfo.ThemeColorType != null)
			{
				writeColorElement(partManager, null, null, null, (uint)colorInfo.ThemeColorType.Value, colorInfo.Tint ?? 0);
			}
			else if (colorInfo.Color != null)
			{
				Color color = colorInfo.Color.Value;
				string rgb = string.Format(CultureInfo.InvariantCulture, "{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
				writeColorElement(partManager, null, null, rgb, null, 0);
			}
			else
			{
				return;
			}

			partManager.XmlWriteManager.WriteEndElement();
		}

		#endregion // SaveColorInfo

		#region Private Methods

		/// <summary>
		/// The value a cell gets for a string element: the element itself when it is formatted, else its text.
		/// </summary>
		internal static object GetCellValue(StringElement element)
		{
			FormattedStringElement formatted = element as FormattedStringElement;
			if (formatted != null && formatted.HasFormatting)
				return formatted;

			return element.UnformattedString;
		}

		private static Workbook GetWorkbook(XmlPartManagerBase partManager)
		{
			return ((ObjectModelExcelDocumentManager)partManager.DocumentManager).Workbook;
		}

		#endregion // Private Methods
	}
}
