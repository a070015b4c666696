using System;
using System.Collections.Generic;
using System.IO;

namespace Infragistics.Documents.Core.Packaging
{
	/// <summary>
	/// A part of a package.
	/// </summary>
	public interface IPackagePart
	{
		/// <summary>The package which owns the part.</summary>
		IPackage Package { get; }

		/// <summary>The URI of the part.</summary>
		Uri Uri { get; }

		/// <summary>The content type of the part.</summary>
		string ContentType { get; }

		/// <summary>Opens the content of the part.</summary>
		Stream GetStream(FileMode mode, FileAccess access);

		/// <summary>Creates a relationship from the part to a target.</summary>
		IPackageRelationship CreateRelationship(Uri targetUri, RelationshipTargetMode targetMode, string relationshipType, string id);

		/// <summary>Returns the relationships of the part.</summary>
		IEnumerable<IPackageRelationship> GetRelationships();

		/// <summary>Returns the relationship of the part with the id.</summary>
		IPackageRelationship GetRelationship(string id);
	}
}
