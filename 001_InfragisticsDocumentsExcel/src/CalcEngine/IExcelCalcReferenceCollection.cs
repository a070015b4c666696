using System.Collections;

namespace Infragistics.Documents.Excel.CalcEngine
{
	/// <summary>
	/// An enumerable set of references.
	/// </summary>
	internal interface IExcelCalcReferenceCollection : IEnumerable
	{
	}
}
