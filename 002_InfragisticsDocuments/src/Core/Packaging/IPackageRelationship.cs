using System;

namespace Infragistics.Documents.Core.Packaging
{
	/// <summary>
	/// A relationship from a package or part to a target.
	/// </summary>
	public interface IPackageRelationship
	{
		/// <summary>The id of the relationship.</summary>
		string Id { get; }

		/// <summary>The type of the relationship.</summary>
		string RelationshipType { get; }

		/// <summary>The URI of the source: the package root or a part.</summary>
		Uri SourceUri { get; }

		/// <summary>Whether the target is inside or outside of the package.</summary>
		RelationshipTargetMode TargetMode { get; }

		/// <summary>The URI of the target, relative to the source for internal targets.</summary>
		Uri TargetUri { get; }
	}
}
