using System;
using System.Drawing;
using System.Globalization;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	/// <summary>
	/// The DrawingML main namespace: the elements of a picture's image, transform, geometry, fill and line.
	/// </summary>
	/// <remarks>
	/// Each Write* member starts its element and writes its attributes; the caller writes the children and ends it. Each
	/// Read* member reads the attributes of the current element, giving the schema's default for a missing one.
	/// </remarks>
	internal sealed partial class DrawingMLMain : XmlNamespaceDefinitionBase
	{
		public static readonly DrawingMLMain Instance = new DrawingMLMain();

		private const string TransitionalNamespace = "http://schemas.openxmlformats.org/drawingml/2006/main";
		private const string StrictNamespace = "http://purl.oclc.org/ooxml/drawingml/main";

		// Percentages and angles are written in thousandths of a percent and 60000ths of a degree.
		private const double PercentUnits = 1000.0;

		private DrawingMLMain() { }

		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			return conformance == ST_ConformanceClass.strict ? StrictNamespace : TransitionalNamespace;
		}

		public override string NamespacePrefix
		{
			get { return "a"; }
		}

		#region Attribute helpers

		/// <summary>
		/// The value of the current element's attribute with the local name, in any namespace, or null when it is absent.
		/// </summary>
		internal static string GetAttribute(XmlPartManagerBase pm, string localName)
		{
			foreach (AttributeValue attribute in pm.XmlReadManager.CurrentElementAttributes)
			{
				if (attribute.AttributeName.LocalName == localName)
					return attribute.Value;
			}

			return null;
		}

		internal static bool GetBooleanAttribute(XmlPartManagerBase pm, string localName, bool defaultValue)
		{
			string value = GetAttribute(pm, localName);
			return value == null ? defaultValue : value == "1" || value == "true";
		}

		internal static long GetLongAttribute(XmlPartManagerBase pm, string localName, long defaultValue)
		{
			string value = GetAttribute(pm, localName);
			return value == null ? defaultValue : long.Parse(value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The attribute's value as an enumeration member (a leading digit is spelled with an underscore in the enumeration),
		/// or null when the attribute is absent or names no member.
		/// </summary>
		internal static T? GetEnumAttribute<T>(XmlPartManagerBase pm, string localName) where T : struct
		{
			string value = GetAttribute(pm, localName);
			if (value != null && value.Length > 0 && char.IsDigit(value[0]))
				value = "_" + value;

			T result;
			if (value == null || Enum.TryParse(value, out result) == false)
				return null;

			return result;
		}

		internal static string ToXmlBoolean(bool value)
		{
			return value ? "1" : "0";
		}

		internal static string ToXmlEnum(Enum value)
		{
			return value.ToString().TrimStart('_');
		}

		internal static string ToXmlLong(long value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		private static string ToXmlRgb(Color color)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
		}

		private static Color FromXmlRgb(string value)
		{
			int rgb = int.Parse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			return Color.FromArgb(255, (rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF);
		}

		private static void StartElement(XmlPartManagerBase pm, string localName)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, localName);
		}

		#endregion //Attribute helpers

		#region Read

		public static void ReadBlipElement(XmlPartManagerBase pm, out string embed, out string link)
		{
			embed = GetAttribute(pm, "embed");
			link = GetAttribute(pm, "link");
		}

		/// <summary>
		/// Reads the val attribute of a colour transform (alpha, lumMod, lumOff, ...), in percent.
		/// </summary>
		public static void ReadColorTransformElement(XmlPartManagerBase pm, out double value)
		{
			value = GetLongAttribute(pm, "val", 0) / PercentUnits;
		}

		public static void ReadLnElement(XmlPartManagerBase pm, out ST_LineWidth? w)
		{
			string value = GetAttribute(pm, "w");
			w = value == null ? (ST_LineWidth?)null : new ST_LineWidth((ST_Coordinate32Unqualified)int.Parse(value, CultureInfo.InvariantCulture));
		}

		public static void ReadPicLocksElement(XmlPartManagerBase pm, out bool noChangeAspect)
		{
			noChangeAspect = GetBooleanAttribute(pm, "noChangeAspect", false);
		}

		/// <summary>
		/// Reads the preset of a prstGeom element; null for a preset the library does not know.
		/// </summary>
		public static void ReadPrstGeomElement(XmlPartManagerBase pm, out ST_ShapeType? prst)
		{
			prst = GetEnumAttribute<ST_ShapeType>(pm, "prst");
		}

		public static void ReadSchemeClrElement(XmlPartManagerBase pm, out ST_SchemeColorVal? value)
		{
			value = GetEnumAttribute<ST_SchemeColorVal>(pm, "val");
		}

		public static void ReadSrgbClrElement(XmlPartManagerBase pm, out Color value)
		{
			value = FromXmlRgb(GetAttribute(pm, "val"));
		}

		public static void ReadSysClrElement(XmlPartManagerBase pm, out ST_SystemColorVal? value, out Color? lastClr)
		{
			value = GetEnumAttribute<ST_SystemColorVal>(pm, "val");

			string last = GetAttribute(pm, "lastClr");
			lastClr = last == null ? (Color?)null : FromXmlRgb(last);
		}

		public static void ReadXfrmElement(XmlPartManagerBase pm, out ST_Angle rot, out bool flipH, out bool flipV)
		{
			rot = new ST_Angle((int)GetLongAttribute(pm, "rot", 0));
			flipH = GetBooleanAttribute(pm, "flipH", false);
			flipV = GetBooleanAttribute(pm, "flipV", false);
		}

		#endregion //Read

		#region Write

		public static void WriteAvLstElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "avLst");
		}

		public static void WriteBlipElement(XmlPartManagerBase pm, string embed, string link)
		{
			StartElement(pm, "blip");
			pm.XmlWriteManager.WriteAttribute(OfficeDocumentRelationships.Instance, "embed", embed);
			pm.XmlWriteManager.WriteAttribute(OfficeDocumentRelationships.Instance, "link", link);
		}

		public static void WriteBlipFillElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "blipFill");
		}

		/// <summary>
		/// Starts a colour transform element (alpha, lumMod, lumOff, ...) with its value in percent.
		/// </summary>
		public static void WriteColorTransformElement(XmlPartManagerBase pm, string localName, double value)
		{
			StartElement(pm, localName);
			pm.XmlWriteManager.WriteAttribute("val", ToXmlLong((long)Math.Round(value * PercentUnits)));
		}

		public static void WriteExtElement(XmlPartManagerBase pm, ST_PositiveCoordinate cx, ST_PositiveCoordinate cy)
		{
			StartElement(pm, "ext");
			pm.XmlWriteManager.WriteAttribute("cx", ToXmlLong((long)cx));
			pm.XmlWriteManager.WriteAttribute("cy", ToXmlLong((long)cy));
		}

		public static void WriteFillRectElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "fillRect");
		}

		public static void WriteLnElement(XmlPartManagerBase pm, ST_LineWidth? w)
		{
			StartElement(pm, "ln");
			if (w.HasValue)
				pm.XmlWriteManager.WriteAttribute("w", ToXmlLong((int)w.Value));
		}

		public static void WriteNoFillElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "noFill");
		}

		public static void WriteOffElement(XmlPartManagerBase pm, ST_Coordinate x, ST_Coordinate y)
		{
			StartElement(pm, "off");
			pm.XmlWriteManager.WriteAttribute("x", ToXmlLong((long)x));
			pm.XmlWriteManager.WriteAttribute("y", ToXmlLong((long)y));
		}

		public static void WritePicLocksElement(XmlPartManagerBase pm, bool noChangeAspect)
		{
			StartElement(pm, "picLocks");
			if (noChangeAspect)
				pm.XmlWriteManager.WriteAttribute("noChangeAspect", ToXmlBoolean(true));
		}

		public static void WritePrstGeomElement(XmlPartManagerBase pm, ST_ShapeType prst)
		{
			StartElement(pm, "prstGeom");
			pm.XmlWriteManager.WriteAttribute("prst", ToXmlEnum(prst));
		}

		public static void WriteSchemeClrElement(XmlPartManagerBase pm, ST_SchemeColorVal value)
		{
			StartElement(pm, "schemeClr");
			pm.XmlWriteManager.WriteAttribute("val", ToXmlEnum(value));
		}

		public static void WriteSolidFillElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "solidFill");
		}

		public static void WriteSrgbClrElement(XmlPartManagerBase pm, Color value)
		{
			StartElement(pm, "srgbClr");
			pm.XmlWriteManager.WriteAttribute("val", ToXmlRgb(value));
		}

		public static void WriteStretchElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "stretch");
		}

		public static void WriteSysClrElement(XmlPartManagerBase pm, ST_SystemColorVal value, Color? lastClr)
		{
			StartElement(pm, "sysClr");
			pm.XmlWriteManager.WriteAttribute("val", ToXmlEnum(value));
			if (lastClr.HasValue)
				pm.XmlWriteManager.WriteAttribute("lastClr", ToXmlRgb(lastClr.Value));
		}

		public static void WriteXfrmElement(XmlPartManagerBase pm, ST_Angle rot, bool flipH, bool flipV)
		{
			StartElement(pm, "xfrm");
			if ((int)rot != 0)
				pm.XmlWriteManager.WriteAttribute("rot", ToXmlLong((int)rot));

			if (flipH)
				pm.XmlWriteManager.WriteAttribute("flipH", ToXmlBoolean(true));

			if (flipV)
				pm.XmlWriteManager.WriteAttribute("flipV", ToXmlBoolean(true));
		}

		#endregion //Write
	}
}
