using System;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The diagonal borders of a cell.
	/// </summary>
	[Flags]
	public enum DiagonalBorders
	{
		/// <summary>No diagonal border.</summary>
		None = 0,

		/// <summary>A border from the top-left to the bottom-right corner.</summary>
		DiagonalDown = 1,

		/// <summary>A border from the bottom-left to the top-right corner.</summary>
		DiagonalUp = 2,
	}
}
