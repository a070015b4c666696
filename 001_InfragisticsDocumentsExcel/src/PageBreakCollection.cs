using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The page breaks of one direction of a printed worksheet.
	/// </summary>
	public abstract class PageBreakCollection<T> : IEnumerable<T>
		where T : PageBreak
	{
		private readonly List<T> pageBreaks = new List<T>();

		internal PageBreakCollection() { }

		/// <summary>
		/// Gets the number of page breaks.
		/// </summary>
		public int Count
		{
			get { return this.pageBreaks.Count; }
		}

		internal void Add( T pageBreak )
		{
			this.pageBreaks.Add( pageBreak );
		}

		internal int GetManualBreakCount()
		{
			int count = 0;
			foreach ( T pageBreak in this.pageBreaks )
			{
				if ( pageBreak.ManuallyCreated )
					count++;
			}

			return count;
		}

		/// <summary>
		/// Returns an enumerator over the page breaks.
		/// </summary>
		public IEnumerator<T> GetEnumerator()
		{
			return this.pageBreaks.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
