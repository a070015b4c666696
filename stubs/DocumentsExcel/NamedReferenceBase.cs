// Stand-in for the base of named references: it keeps a name, its scope, its kind and its formula, but the formula is never
// parsed or evaluated.
namespace Infragistics.Documents.Excel
{
	public abstract partial class NamedReferenceBase
	{
		internal NamedReferenceBase(string name, object scope, NameType type, WorkbookReferenceBase workbookReference)
		{
			this.Name = name;
			this.Scope = scope;
			this.Type = type;
			this.WorkbookReference = workbookReference;
		}

		// the names of the built-in names, by their code
		private static readonly string[] BuiltInNames = { "Consolidate_Area", "Auto_Open", "Auto_Close", "Extract", "Database",
			"Criteria", "Print_Area", "Print_Titles", "Recorder", "Data_Form", "Auto_Activate", "Auto_Deactivate", "Sheet_Title", "_FilterDatabase" };

		internal BuiltInName BuiltInName
		{
			get { return (BuiltInName)System.Math.Max(0, this.BuiltInNameIndex); }
		}

		private int BuiltInNameIndex
		{
			get { return System.Array.FindIndex(BuiltInNames, n => string.Equals(n, this.Name, System.StringComparison.OrdinalIgnoreCase)); }
		}

		internal Formula FormulaInternal { get; private set; }

		internal bool IsBuiltIn
		{
			get { return this.BuiltInNameIndex >= 0; }
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		public string Name { get; private set; }

		internal object Scope { get; private set; }
		internal NameType Type { get; private set; }
		internal WorkbookReferenceBase WorkbookReference { get; private set; }

		internal static string NameFromBuiltInName(BuiltInName builtInName)
		{
			int index = (int)builtInName;
			return index < BuiltInNames.Length ? BuiltInNames[index] : ((char)builtInName).ToString();
		}

		internal void SetFormulaInternal(Formula formula, bool connectReferences)
		{
			this.FormulaInternal = formula;
		}

		/// <summary>
		/// Returns the name.
		/// </summary>
		public override string ToString()
		{
			return this.Name;
		}
	}
}
