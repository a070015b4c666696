/*
 * Maps the xdr elements of a spreadsheet drawing part to and from plain values through one shared
 * instance. Write* methods start an element on XmlWriteManager and add its attributes or text; the
 * caller writes any children and ends the element. Read* methods take their values from the
 * element XmlReadManager currently sits on, and substitute a default when a value is absent. The
 * write side omits an attribute exactly when it equals the default the matching read substitutes,
 * so values survive a read followed by a write.
 */
using System.Globalization;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions
{
	/// <summary>
	/// The spreadsheet drawing (xdr) namespace of a drawing part: its root, the anchors and the picture element.
	/// </summary>
	/// <remarks>
	/// Each Write* member starts its element and writes its attributes or value; the caller writes the children and ends it.
	/// Each Read* member reads the current element's attributes or value, giving the schema's default for a missing one.
	/// </remarks>
	internal sealed class DrawingMLSpreadsheetDrawing : DrawingNamespaceDefinitionBase
	{
		/// <summary>
		/// This single instance is what StartElement passes, so every element written here gets the
		/// xdr namespace.
		/// </summary>
		public static readonly DrawingMLSpreadsheetDrawing Instance = new DrawingMLSpreadsheetDrawing();

		private DrawingMLSpreadsheetDrawing() { }

		/// <summary>
		/// Strict conformance selects the purl.oclc.org URI; every other conformance class selects
		/// the transitional 2006 URI.
		/// </summary>
		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			return conformance == ST_ConformanceClass.strict
				? "http://purl.oclc.org/ooxml/drawingml/spreadsheetDrawing"
				: "http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing";
		}

		public override string NamespacePrefix
		{
			get { return "xdr"; }
		}

		#region Helpers

		/// <summary>
		/// Reads the text of a value element such as col or rowOff. A missing value gives 0, and
		/// whitespace is trimmed before parsing, so " 3 " gives 3. Non-numeric text makes
		/// long.Parse throw FormatException.
		/// </summary>
		private static long ReadLongValue(XmlPartManagerBase pm)
		{
			string value = pm.XmlReadManager.CurrentElementValue;
			return value == null ? 0 : long.Parse(value.Trim(), CultureInfo.InvariantCulture);
		}

		private static void StartElement(XmlPartManagerBase pm, string localName)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, localName);
		}

		/// <summary>
		/// Leaves the element open after its text for the caller to end. The digits come from
		/// DrawingMLMain.ToXmlLong.
		/// </summary>
		private static void WriteValueElement(XmlPartManagerBase pm, string localName, long value)
		{
			StartElement(pm, localName);
			pm.XmlWriteManager.WriteString(DrawingMLMain.ToXmlLong(value));
		}

		#endregion //Helpers

		#region Read

		/// <summary>
		/// Both flags default to true, matching WriteClientDataElement, which writes each flag only
		/// when it is false.
		/// </summary>
		public static void ReadClientDataElement(XmlPartManagerBase pm, out bool fLocksWithSheet, out bool fPrintsWithSheet)
		{
			fLocksWithSheet = DrawingMLMain.GetBooleanAttribute(pm, "fLocksWithSheet", true);
			fPrintsWithSheet = DrawingMLMain.GetBooleanAttribute(pm, "fPrintsWithSheet", true);
		}

		/// <summary>
		/// A missing id gives 0 and a missing name gives an empty string, while descr stays null
		/// when absent. The id is cast from long to uint.
		/// </summary>
		public static void ReadCNvPrElement(XmlPartManagerBase pm, out uint id, out string name, out string descr, out bool hidden)
		{
			id = (uint)DrawingMLMain.GetLongAttribute(pm, "id", 0);
			name = DrawingMLMain.GetAttribute(pm, "name") ?? string.Empty;
			descr = DrawingMLMain.GetAttribute(pm, "descr");
			hidden = DrawingMLMain.GetBooleanAttribute(pm, "hidden", false);
		}

		/// <summary>
		/// Reads the value of a col or row element: a 0-based column or row index.
		/// </summary>
		public static void ReadColOrRowElement(XmlPartManagerBase pm, out int value)
		{
			// The index is read as a long and cast to int.
			value = (int)ReadLongValue(pm);
		}

		/// <summary>
		/// Reads the value of a colOff or rowOff element: an offset in EMUs.
		/// </summary>
		public static void ReadColOffOrRowOffElement(XmlPartManagerBase pm, out ST_Coordinate value)
		{
			value = (ST_Coordinate)ReadLongValue(pm);
		}

		/// <summary>
		/// A missing cx or cy gives an extent of 0.
		/// </summary>
		public static void ReadExtElement(XmlPartManagerBase pm, out ST_PositiveCoordinate cx, out ST_PositiveCoordinate cy)
		{
			cx = new ST_PositiveCoordinate(DrawingMLMain.GetLongAttribute(pm, "cx", 0));
			cy = new ST_PositiveCoordinate(DrawingMLMain.GetLongAttribute(pm, "cy", 0));
		}

		public static void ReadPicElement(XmlPartManagerBase pm, out string macro, out bool fPublished)
		{
			macro = DrawingMLMain.GetAttribute(pm, "macro");
			fPublished = DrawingMLMain.GetBooleanAttribute(pm, "fPublished", false);
		}

		public static void ReadPosElement(XmlPartManagerBase pm, out ST_Coordinate x, out ST_Coordinate y)
		{
			x = (ST_Coordinate)DrawingMLMain.GetLongAttribute(pm, "x", 0);
			y = (ST_Coordinate)DrawingMLMain.GetLongAttribute(pm, "y", 0);
		}

		public static void ReadTwoCellAnchorElement(XmlPartManagerBase pm, out ST_EditAs editAs)
		{
			// When GetEnumAttribute yields no value, editAs falls back to twoCell, which is the
			// value WriteTwoCellAnchorElement leaves out.
			editAs = DrawingMLMain.GetEnumAttribute<ST_EditAs>(pm, "editAs") ?? ST_EditAs.twoCell;
		}

		#endregion //Read

		#region Write

		public static void WriteAbsoluteAnchorElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "absoluteAnchor");
		}

		public static void WriteBlipFillElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "blipFill");
		}

		public static void WriteClientDataElement(XmlPartManagerBase pm, bool fLocksWithSheet, bool fPrintsWithSheet)
		{
			StartElement(pm, "clientData");
			// Each attribute is written only for false, so the read defaults of true give back the
			// same values.
			if (fLocksWithSheet == false)
				pm.XmlWriteManager.WriteAttribute("fLocksWithSheet", DrawingMLMain.ToXmlBoolean(false));

			if (fPrintsWithSheet == false)
				pm.XmlWriteManager.WriteAttribute("fPrintsWithSheet", DrawingMLMain.ToXmlBoolean(false));
		}

		public static void WriteCNvPicPrElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "cNvPicPr");
		}

		public static void WriteCNvPrElement(XmlPartManagerBase pm, uint id, string name, string descr, bool hidden)
		{
			StartElement(pm, "cNvPr");
			// id is always written and name falls back to an empty string, so both attributes
			// appear even when unset. hidden appears only when true, matching ReadCNvPrElement's
			// default of false.
			pm.XmlWriteManager.WriteAttribute("id", DrawingMLMain.ToXmlLong(id));
			pm.XmlWriteManager.WriteAttribute("name", name ?? string.Empty);
			pm.XmlWriteManager.WriteAttribute("descr", descr);
			if (hidden)
				pm.XmlWriteManager.WriteAttribute("hidden", DrawingMLMain.ToXmlBoolean(true));
		}

		public static void WriteColElement(XmlPartManagerBase pm, int value)
		{
			WriteValueElement(pm, "col", value);
		}

		public static void WriteColOffElement(XmlPartManagerBase pm, ST_Coordinate value)
		{
			WriteValueElement(pm, "colOff", (long)value);
		}

		public static void WriteExtElement(XmlPartManagerBase pm, ST_PositiveCoordinate cx, ST_PositiveCoordinate cy)
		{
			StartElement(pm, "ext");
			pm.XmlWriteManager.WriteAttribute("cx", DrawingMLMain.ToXmlLong((long)cx));
			pm.XmlWriteManager.WriteAttribute("cy", DrawingMLMain.ToXmlLong((long)cy));
		}

		public static void WriteFromElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "from");
		}

		public static void WriteNvPicPrElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "nvPicPr");
		}

		public static void WriteOneCellAnchorElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "oneCellAnchor");
		}

		public static void WritePicElement(XmlPartManagerBase pm, string macro, bool fPublished)
		{
			StartElement(pm, "pic");
			// macro is passed through as given. fPublished appears only when true, matching
			// ReadPicElement's default of false.
			pm.XmlWriteManager.WriteAttribute("macro", macro);
			if (fPublished)
				pm.XmlWriteManager.WriteAttribute("fPublished", DrawingMLMain.ToXmlBoolean(true));
		}

		public static void WritePosElement(XmlPartManagerBase pm, ST_Coordinate x, ST_Coordinate y)
		{
			StartElement(pm, "pos");
			pm.XmlWriteManager.WriteAttribute("x", DrawingMLMain.ToXmlLong((long)x));
			pm.XmlWriteManager.WriteAttribute("y", DrawingMLMain.ToXmlLong((long)y));
		}

		public static void WriteRowElement(XmlPartManagerBase pm, int value)
		{
			WriteValueElement(pm, "row", value);
		}

		public static void WriteRowOffElement(XmlPartManagerBase pm, ST_Coordinate value)
		{
			WriteValueElement(pm, "rowOff", (long)value);
		}

		public static void WriteSpPrElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "spPr");
		}

		public static void WriteToElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "to");
		}

		public static void WriteTwoCellAnchorElement(XmlPartManagerBase pm, ST_EditAs editAs)
		{
			StartElement(pm, "twoCellAnchor");
			if (editAs != ST_EditAs.twoCell)
				pm.XmlWriteManager.WriteAttribute("editAs", DrawingMLMain.ToXmlEnum(editAs));
		}

		/// <summary>
		/// Starts the root element in the xdr namespace, declaring the DrawingML main namespace (a:) and the relationships
		/// namespace (r:) its pictures use.
		/// </summary>
		public static void WriteWsDrElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "wsDr");
			pm.XmlWriteManager.WriteNamespaceDeclaration(DrawingMLMain.Instance, false);
			pm.XmlWriteManager.WriteNamespaceDeclaration(OfficeDocumentRelationships.Instance, false);
		}

		#endregion //Write
	}
}
