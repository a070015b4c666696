using System;
using System.Globalization;
using System.Text;
using System.Xml;

namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	/// <summary>
	/// The escaped text of SpreadsheetML (ST_Xstring): a character that XML 1.0 cannot hold, or a carriage return, which
	/// an XML reader would turn into a line feed, is written as _xHHHH_ (its UTF-16 code in hexadecimal); an underscore
	/// that starts such a form in the text itself is written as _x005F_.
	/// </summary>
	internal static class ST_Xstring
	{
		/// <summary>
		/// The text an escaped value stands for: each _xHHHH_ becomes its character.
		/// </summary>
		public static string Decode(string value)
		{
			if (value == null || value.IndexOf("_x", StringComparison.Ordinal) < 0)
				return value;

			StringBuilder text = new StringBuilder(value.Length);
			for (int i = 0; i < value.Length; i++)
			{
				if (IsEscape(value, i))
				{
					text.Append((char)int.Parse(value.Substring(i + 2, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture));
					i += 6;
				}
				else
				{
					text.Append(value[i]);
				}
			}

			return text.ToString();
		}

		/// <summary>
		/// The escaped value of a text, which XML 1.0 can hold.
		/// </summary>
		public static string Encode(string value)
		{
			if (value == null)
				return null;

			StringBuilder text = new StringBuilder(value.Length);
			for (int i = 0; i < value.Length; i++)
			{
				char c = value[i];
				if (i + 1 < value.Length && XmlConvert.IsXmlSurrogatePair(value[i + 1], c))
				{
					text.Append(c).Append(value[++i]);
				}
				else if (c == '\r' || !XmlConvert.IsXmlChar(c) || IsEscape(value, i))
				{
					text.Append("_x").Append(((int)c).ToString("X4", CultureInfo.InvariantCulture)).Append('_');
				}
				else
				{
					text.Append(c);
				}
			}

			return text.ToString();
		}

		// True when an escaped form _xHHHH_ starts at the index.
		private static bool IsEscape(string value, int index)
		{
			if (index + 6 >= value.Length || value[index] != '_' || value[index + 1] != 'x' || value[index + 6] != '_')
				return false;

			for (int i = index + 2; i < index + 6; i++)
			{
				if (!Uri.IsHexDigit(value[i]))
					return false;
			}

			return true;
		}
	}
}
