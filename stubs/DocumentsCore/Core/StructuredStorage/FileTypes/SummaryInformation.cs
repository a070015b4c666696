// Stand-in for the SummaryInformation property set stream: it keeps the values set by property id; Save writes
// nothing.
using System.Collections;
using System.IO;

namespace Infragistics.Documents.Core.StructuredStorage.FileTypes
{
	internal class SummaryInformation
	{
		private readonly Hashtable properties = new Hashtable();

		public Hashtable Properties { get { return this.properties; } }

		public void Save( Stream stream ) { }
	}
}
