namespace Infragistics.Documents.OfficeOpenXml.Core {

	/// <summary>
	/// a:headEnd or a:tailEnd, a line's end decoration, carried from a loaded line to the saved one as it is.
	/// </summary>
	internal class CT_LineEndProperties {
	}
}
