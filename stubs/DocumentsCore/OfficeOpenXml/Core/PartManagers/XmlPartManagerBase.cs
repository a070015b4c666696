// Stand-in for the writing side of the XML part managers: there is no XML writer behind it (XmlWriteManager is
// null until a writer is given), and round-trip data is written as it was loaded.
using System.Collections.Generic;

namespace Infragistics.Documents.OfficeOpenXml.Core.PartManagers
{
	internal abstract partial class XmlPartManagerBase
	{
		public XmlWriteManager XmlWriteManager { get; set; }

		public virtual OverwriteRoundTripDataResult TryOverwriteRoundTripData( UnknownElementCache elementData, Stack<UnknownElementCache> ancestorStack )
		{
			return OverwriteRoundTripDataResult.NotOverwritten;
		}
	}
}
