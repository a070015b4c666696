namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// What to do with an element for which the part manager has no callbacks.
	/// </summary>
	internal enum UnknownElementAction
	{
		/// <summary>Skip the element and its children.</summary>
		Ignore,

		/// <summary>Pass the element's outer XML to the part manager.</summary>
		CacheXml,

		/// <summary>Pass the element and its children as an <see cref="UnknownStructure"/> to the part manager.</summary>
		CacheStructure,

		/// <summary>Load the element's children as if the element were known.</summary>
		LoadChildrenNormally,

		/// <summary>The element is kept whole to be written back: cached as a structure.</summary>
		RoundTrip = CacheStructure,

		/// <summary>The element and its children form one unit the part manager handles: cached as a structure.</summary>
		SelfContained = CacheStructure,
	}
}
