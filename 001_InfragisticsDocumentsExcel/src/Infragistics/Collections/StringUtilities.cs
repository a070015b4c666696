using System;

namespace Infragistics.Collections
{
	/// <summary>
	/// The string comparisons the library uses.
	/// </summary>
	internal static class StringUtilities
	{
		public const StringComparison StringComparisonInvariantCultureIgnoreCase = StringComparison.InvariantCultureIgnoreCase;
	}
}
