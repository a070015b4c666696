using System;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Options for placing a shape by its bounds.
	/// </summary>
	[Flags]
	public enum PositioningOptions
	{
		/// <summary>The bounds are taken as they are given, hidden rows and columns included.</summary>
		None = 0,
	}
}
