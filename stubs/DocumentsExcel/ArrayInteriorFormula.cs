// Stand-in for the formula of one cell of an array formula; it only keeps the array formula it is given.
namespace Infragistics.Documents.Excel
{
	internal class ArrayInteriorFormula : SingleTargetFormula
	{
		public ArrayInteriorFormula(ArrayFormula arrayFormula)
			: base(arrayFormula)
		{
			this.ArrayFormula = arrayFormula;
		}

		public ArrayFormula ArrayFormula { get; private set; }
	}
}
