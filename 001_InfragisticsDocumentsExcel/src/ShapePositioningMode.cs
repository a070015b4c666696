namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// How a shape follows the cells under it when rows and columns change.
	/// </summary>
	public enum ShapePositioningMode
	{
		/// <summary>The shape moves and resizes with the cells under it.</summary>
		MoveAndSizeWithCells = 0,

		/// <summary>The shape moves with the cells but keeps its size.</summary>
		MoveWithCells = 1,

		/// <summary>The shape keeps its place and size.</summary>
		DontMoveOrSizeWithCells = 2,
	}
}
