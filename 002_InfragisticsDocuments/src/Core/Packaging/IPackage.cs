using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Core.Packaging
{
	/// <summary>
	/// A package of parts and relationships.
	/// </summary>
	public interface IPackage : IDisposable
	{
		/// <summary>Creates a part.</summary>
		IPackagePart CreatePart(Uri partUri, string contentType);

		/// <summary>Creates a relationship from the package to a target.</summary>
		IPackageRelationship CreateRelationship(Uri targetUri, RelationshipTargetMode targetMode, string relationshipType, string id);

		/// <summary>Returns the part with the URI, or null.</summary>
		IPackagePart GetPart(Uri partUri);

		/// <summary>Returns the parts of the package.</summary>
		IEnumerable<IPackagePart> GetParts();

		/// <summary>Returns the package relationship with the id.</summary>
		IPackageRelationship GetRelationship(string id);

		/// <summary>Returns the package relationships.</summary>
		IEnumerable<IPackageRelationship> GetRelationships();

		/// <summary>Returns true if the package has a part with the URI.</summary>
		bool PartExists(Uri partUri);
	}
}
