// Stand-in for the workbook's VBA project of macro-enabled .xlsx workbooks and its Office 2007/2010 extension data: it
// only keeps the data it is given.
namespace Infragistics.Documents.Excel
{
	public partial class Workbook
	{
		internal byte[] VBAData2007 { get; set; }
		internal Core.RoundTripControlData Office2007ExtensibilityCache { get; set; }
		internal Core.RoundTripControlData Office2010ExtensibilityCache { get; set; }
	}
}
