// Stand-in for the compound file writer of the structured storage manager: it creates no streams, so AddFile
// always gives null.
using System.IO;

namespace Infragistics.Documents.Core.StructuredStorage
{
	internal partial class StructuredStorageManager
	{
		public Stream AddFile( string name )
		{
			return null;
		}
	}
}
