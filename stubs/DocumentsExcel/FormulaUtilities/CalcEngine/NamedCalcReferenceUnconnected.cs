// Stand-in for the calc engine's reference to a name that is not defined; it is never connected to a named reference.
using Infragistics.Documents.Excel.CalcEngine;

namespace Infragistics.Documents.Excel.FormulaUtilities.CalcEngine
{
	internal sealed class NamedCalcReferenceUnconnected : NamedCalcReferenceBase
	{
		private readonly string _name;

		public NamedCalcReferenceUnconnected(string name)
		{
			_name = name;
		}

		public override string ElementName { get { return _name; } }
		protected override bool EqualsReferenceHelper(IExcelCalcReference resolvedReference)
		{
			NamedCalcReferenceUnconnected other = resolvedReference as NamedCalcReferenceUnconnected;
			return other != null && string.Equals(other._name, _name, System.StringComparison.OrdinalIgnoreCase);
		}
		public override int GetHashCode() { return _name.ToLowerInvariant().GetHashCode(); }
	}
}
