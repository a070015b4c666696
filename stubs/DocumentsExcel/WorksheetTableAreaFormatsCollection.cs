// Stand-in for the formats of the areas of a table or table style: it holds no formats (the cell format system is a
// stand-in), so no area has a format proxy.
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Documents.Excel
{
	internal sealed class WorksheetTableAreaFormatsCollection<TArea>
	{
		internal IEnumerable<WorksheetTableAreaFormatProxy<TArea>> GetFormatProxies()
		{
			return Enumerable.Empty<WorksheetTableAreaFormatProxy<TArea>>();
		}

		internal WorksheetTableAreaFormatProxy<TArea> TryGetFormatProxy(TArea area)
		{
			return null;
		}
	}
}
