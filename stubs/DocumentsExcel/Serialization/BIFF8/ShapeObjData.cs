// Stand-in for the OBJ record data of a shape in the binary format: it keeps the common object data (the object id)
// and the macro; no OBJ record is read or written from it.
namespace Infragistics.Documents.Excel.Serialization.BIFF8
{
	internal class ShapeObjData
	{
		public ShapeObjData(ShapeObjCommonData cmo)
		{
			this.Cmo = cmo;
		}

		public ShapeObjCommonData Cmo { get; private set; }

		public ShapeObjMacro Macro { get; set; }
	}
}
