namespace Infragistics.Documents.Core.Packaging
{
	/// <summary>
	/// Whether the target of a relationship is inside or outside of the package.
	/// </summary>
	public enum RelationshipTargetMode
	{
		/// <summary>The target is a part of the package.</summary>
		Internal,

		/// <summary>The target is outside of the package.</summary>
		External,
	}
}
