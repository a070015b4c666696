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
	internal sealed class DrawingMLSpreadsheetDrawing : XmlNamespaceDefinitionBase
	{
		public static readonly DrawingMLSpreadsheetDrawing Instance = new DrawingMLSpreadsheetDrawing();

		private DrawingMLSpreadsheetDrawing() { }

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

		private static long ReadLongValue(XmlPartManagerBase pm)
		{
			string value = pm.XmlReadManager.CurrentElementValue;
			return value == null ? 0 : long.Parse(value.Trim(), CultureInfo.InvariantCulture);
		}

		private static void StartElement(XmlPartManagerBase pm, string localName)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, localName);
		}

		private static void WriteValueElement(XmlPartManagerBase pm, string localName, long value)
		{
			StartElement(pm, localName);
			pm.XmlWriteManager.WriteString(DrawingMLMain.ToXmlLong(value));
		}

		#endregion //Helpers

		#region Read

		public static void ReadClientDataElement(XmlPartManagerBase pm, out bool fLocksWithSheet, out bool fPrintsWithSheet)
		{
			fLocksWithSheet = DrawingMLMain.GetBooleanAttribute(pm, "fLocksWithSheet", true);
			fPrintsWithSheet = DrawingMLMain.GetBooleanAttribute(pm, "fPrintsWithSheet", true);
		}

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
			value = (int)ReadLongValue(pm);
		}

		/// <summary>
		/// Reads the value of a colOff or rowOff element: an offset in EMUs.
		/// </summary>
		public static void ReadColOffOrRowOffElement(XmlPartManagerBase pm, out ST_Coordinate value)
		{
			value = (ST_Coordinate)ReadLongValue(pm);
		}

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
			editAs = DrawingMLMain.GetEnumAttribute<ST_EditAs>(pm, "editAs") ?? ST_EditAs.twoCell;
		}

		#endregion //Read

		#region Write

		public static void WriteAbsoluteAnchorElement(XmlPartManagerBase partManager)
		{
			StartElement(partManager, "absoluteAnchor");
		}

		public static void WriteBlipFillElement(XmlPartManagerBase partManager)
		{
			StartElement(partManager, "blipFill");
		}

		public static void WriteClientDataElement(XmlPartManagerBase partManager, bool fLocksWithSheet, bool fPrintsWithSheet)
		{
			StartElement(partManager, "clientData");
			if (fLocksWithSheet == false)
				partManager.XmlWriteManager.WriteAttribute("fLocksWithSheet", DrawingMLMain.ToXmlBoolean(false));

			if (fPrintsWithSheet == false)
				partManager.XmlWriteManager.WriteAttribute("fPrintsWithSheet", DrawingMLMain.ToXmlBoolean(false));
		}

		public static void WriteCNvPicPrElement(XmlPartManagerBase partManager)
		{
			StartElement(partManager, "cNvPicPr");
		}

		public static void WriteCNvPrElement(XmlPartManagerBase partManager, uint id, string name, string descr, bool hidden)
		{
			StartElement(partManager, "cNvPr");
			partManager.XmlWriteManager.WriteAttribute("id", DrawingMLMain.ToXmlLong(id));
			partManager.XmlWriteManager.WriteAttribute("name", name ?? string.Empty);
			partManager.XmlWriteManager.WriteAttribute("descr", descr);
			if (hidden)
				partManager.XmlWriteManager.WriteAttribute("hidden", DrawingMLMain.ToXmlBoolean(true));
		}

		public static void WriteColElement(XmlPartManagerBase partManager, int value)
		{
			WriteValueElement(partManager, "col", value);
		}

		public static void WriteColOffElement(XmlPartManagerBase partManager, ST_Coordinate value)
		{
			WriteValueElement(partManager, "colOff", (long)value);
		}

		public static void WriteExtElement(XmlPartManagerBase partManager, ST_PositiveCoordinate cx, ST_PositiveCoordinate cy)
		{
			StartElement(partManager, "ext");
			partManager.XmlWriteManager.WriteAttribute("cx", DrawingMLMain.ToXmlLong((long)cx));
			partManager.XmlWriteManager.WriteAttribute("cy", DrawingMLMain.ToXmlLong((long)cy));
		}

		public static void WriteFromElement(XmlPartManagerBase partManager)
		{
			StartElement(partManager, "from");
		}

		public static void WriteNvPicPrElement(XmlPartManagerBase partManager)
		{
			StartElement(partManager, "nvPicPr");
		}

		public static void WriteOneCellAnchorElement(XmlPartManagerBase partManager)
		{
			StartElement(partManager, "oneCellAnchor");
		}

		public static void WritePicElement(XmlPartManagerBase partManager, string macro, bool fPublished)
		{
			StartElement(partManager, "pic");
			partManager.XmlWriteManager.WriteAttribute("macro", macro);
			if (fPublished)
				partManager.XmlWriteManager.WriteAttribute("fPublished", DrawingMLMain.ToXmlBoolean(true));
		}

		public static void WritePosElement(XmlPartManagerBase partManager, ST_Coordinate x, ST_Coordinate y)
		{
			StartElement(partManager, "pos");
			partManager.XmlWriteManager.WriteAttribute("x", DrawingMLMain.ToXmlLong((long)x));
			partManager.XmlWriteManager.WriteAttribute("y", DrawingMLMain.ToXmlLong((long)y));
		}

		public static void WriteRowElement(XmlPartManagerBase partManager, int value)
		{
			WriteValueElement(partManager, "row", value);
		}

		public static void WriteRowOffElement(XmlPartManagerBase partManager, ST_Coordinate value)
		{
			WriteValueElement(partManager, "rowOff", (long)value);
		}

		public static void WriteSpPrElement(XmlPartManagerBase partManager)
		{
			StartElement(partManager, "spPr");
		}

		public static void WriteToElement(XmlPartManagerBase partManager)
		{
			StartElement(partManager, "to");
		}

		public static void WriteTwoCellAnchorElement(XmlPartManagerBase partManager, ST_EditAs editAs)
		{
			StartElement(partManager, "twoCellAnchor");
			if (editAs != ST_EditAs.twoCell)
				partManager.XmlWriteManager.WriteAttribute("editAs", DrawingMLMain.ToXmlEnum(editAs));
		}

		/// <summary>
		/// Starts the root element in the xdr namespace, declaring the DrawingML main namespace (a:) and the relationships
		/// namespace (r:) its pictures use.
		/// </summary>
		public static void WriteWsDrElement(XmlPartManagerBase partManager)
		{
			StartElement(partManager, "wsDr");
			partManager.XmlWriteManager.WriteNamespaceDeclaration(DrawingMLMain.Instance, false);
			partManager.XmlWriteManager.WriteNamespaceDeclaration(OfficeDocumentRelationships.Instance, false);
		}

		#endregion //Write
	}
}
