/*
 * Shares one comparer that treats strings as equal ignoring case, so "Sheet1" matches "SHEET1".
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal static class StringUtilities
	{
		public static readonly IEqualityComparer<string> StringComparerInvariantCultureIgnoreCase = StringComparer.InvariantCultureIgnoreCase;
	}
}
