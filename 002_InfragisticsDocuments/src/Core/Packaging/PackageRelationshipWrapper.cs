/*
 * Adapts a System.IO.Packaging relationship to IPackageRelationship, forwarding its members and
 * translating the target mode.
 */
using System;
using System.Collections.Generic;
using System.IO.Packaging;

namespace Infragistics.Documents.Core.Packaging
{
	/// <summary>
	/// An <see cref="IPackageRelationship"/> over a System.IO.Packaging relationship.
	/// </summary>
	internal class PackageRelationshipWrapper : IPackageRelationship
	{
		private readonly PackageRelationship _relationship;

		public PackageRelationshipWrapper(PackageRelationship relationship)
		{
			this._relationship = relationship;
		}

		/// <summary>
		/// The wrapping is lazy: each relationship is wrapped only as the sequence is enumerated,
		/// and enumerating it again makes new wrappers.
		/// </summary>
		internal static IEnumerable<IPackageRelationship> Wrap(PackageRelationshipCollection relationships)
		{
			foreach (var relationship in relationships)
				yield return new PackageRelationshipWrapper(relationship);
		}

		public string Id
		{
			get { return this._relationship.Id; }
		}

		public string RelationshipType
		{
			get { return this._relationship.RelationshipType; }
		}

		public Uri SourceUri
		{
			get { return this._relationship.SourceUri; }
		}

		public RelationshipTargetMode TargetMode
		{
			// Only External maps to External; every other library mode becomes Internal.
			get { return this._relationship.TargetMode == System.IO.Packaging.TargetMode.External ? RelationshipTargetMode.External : RelationshipTargetMode.Internal; }
		}

		public Uri TargetUri
		{
			// For internal targets this is relative to SourceUri;
			// PackageUtilities.GetTargetPartPath resolves it to an absolute part URI.
			get { return this._relationship.TargetUri; }
		}
	}
}
