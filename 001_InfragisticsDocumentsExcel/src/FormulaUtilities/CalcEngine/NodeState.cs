namespace Infragistics.Documents.Excel.FormulaUtilities.CalcEngine
{
	/// <summary>
	/// The state of a reference while the calculation network is sorted (two bits).
	/// </summary>
	internal enum NodeState : byte
	{
		NotVisited = 0,
	}
}
