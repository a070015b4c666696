// Stand-in for the workbook's counter of BIFF drawing object ids: the next id follows the given one, wrapping from
// 65535 to 1; ids that loaded objects already use are not skipped.
namespace Infragistics.Documents.Excel
{
	public partial class Workbook
	{
		internal void GetNextObjId( ref ushort objId )
		{
			objId = objId == ushort.MaxValue ? (ushort)1 : (ushort)( objId + 1 );
		}
	}
}
