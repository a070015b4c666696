using System.Diagnostics.CodeAnalysis;

// Use 2 steps to build the resource name/assembly name such that it is replaced
// automatically by the version number in SKU trimming.
internal class AssemblyRef
{
	/// <summary>
	/// The base name of the string resources.
	/// </summary>
	public const string BaseResourceName = "Infragistics.Documents.Core.strings";

	internal const string AssemblyPrefix = "Fensarix";
	internal const string AssemblySuffix = ".v16.1";

	internal const string AssemblyName = AssemblyPrefix + ".Documents.Core" + AssemblySuffix;
	internal const string AssemblyProduct = AssemblyPrefix + ".Documents.Core";
	internal const string AssemblyDescriptionBase = "Infragistics Document Core class library";
	internal const string Configuration = "Release";

	internal const string ProductTitleSuffix = "";
}
