/*
 * Supplies one shared reference collection that holds nothing: both the generic and the
 * non-generic enumerator end at once, so any loop over it runs zero times.
 */
using System.Collections;
using System.Collections.Generic;
using Infragistics.Documents.Excel.CalcEngine;

namespace Infragistics.Documents.Excel.FormulaUtilities.CalcEngine
{
	/// <summary>
	/// A set of references that holds none.
	/// </summary>
	internal sealed class EmptyReferencesCollection : IExcelCalcReferenceCollectionEx
	{
		/// <summary>
		/// The constructor is private, so this field is the only instance.
		/// </summary>
		public static readonly IExcelCalcReferenceCollectionEx Instance = new EmptyReferencesCollection();

		private EmptyReferencesCollection()
		{
		}

		IEnumerator<IExcelCalcReference> IEnumerable<IExcelCalcReference>.GetEnumerator()
		{
			yield break;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			yield break;
		}
	}
}
