// Stand-in for the common object data (ftCmo) of a shape's OBJ record: it keeps the object id.
namespace Infragistics.Documents.Excel.Serialization.BIFF8
{
	internal class ShapeObjCommonData
	{
		public ushort Id { get; set; }
	}
}
