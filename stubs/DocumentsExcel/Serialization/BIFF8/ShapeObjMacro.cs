// Stand-in for the macro formula of a shape's OBJ record: it keeps the formula it is given.
namespace Infragistics.Documents.Excel.Serialization.BIFF8
{
	internal class ShapeObjMacro
	{
		private readonly Formula _formula;

		public ShapeObjMacro(Formula formula)
		{
			_formula = formula;
		}

		public Formula GetFormula()
		{
			return _formula;
		}
	}
}
