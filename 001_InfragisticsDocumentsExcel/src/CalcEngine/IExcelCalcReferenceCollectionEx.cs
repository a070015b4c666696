using System.Collections.Generic;

namespace Infragistics.Documents.Excel.CalcEngine
{
	/// <summary>
	/// A set of references that can also be enumerated as references.
	/// </summary>
	internal interface IExcelCalcReferenceCollectionEx : IExcelCalcReferenceCollection, IEnumerable<IExcelCalcReference>
	{
	}
}
