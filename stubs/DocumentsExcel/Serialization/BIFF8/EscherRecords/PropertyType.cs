// Stand-in for the Escher (Office drawing) shape property ids of the BIFF8 drawing records: only the ids the shapes use.
namespace Infragistics.Documents.Excel.Serialization.BIFF8.EscherRecords
{
	internal enum PropertyType : ushort
	{
		BLIPPictureId = 0x0104,
		FillStyleColor = 0x0181,
		FillStyleOpacity = 0x0182,
		fNoFillHitTest = 0x01BF,
		LineStyleColor = 0x01C0,
		LineStyleOpacity = 0x01C1,
		fNoLineDrawDash = 0x01FF,
	}
}
