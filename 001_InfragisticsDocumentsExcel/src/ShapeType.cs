namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The shape types of the binary drawing records (the Escher shape instance values).
	/// </summary>
	internal enum ShapeType
	{
		PictureFrame = 75,
	}
}
