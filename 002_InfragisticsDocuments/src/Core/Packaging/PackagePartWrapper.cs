/*
 * Adapts a System.IO.Packaging part to IPackagePart by forwarding each member to it. Relationships
 * come back wrapped in PackageRelationshipWrapper. Package returns the owning PackageWrapper,
 * which creates and caches one wrapper per part.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;

namespace Infragistics.Documents.Core.Packaging
{
	/// <summary>
	/// An <see cref="IPackagePart"/> over a System.IO.Packaging part.
	/// </summary>
	internal class PackagePartWrapper : IPackagePart
	{
		private readonly PackagePart _part;
		private readonly PackageWrapper _package;

		public PackagePartWrapper(PackagePart part, PackageWrapper package)
		{
			this._part = part;
			this._package = package;
		}

		public IPackage Package
		{
			get { return this._package; }
		}

		public Uri Uri
		{
			get { return this._part.Uri; }
		}

		public string ContentType
		{
			get { return this._part.ContentType; }
		}

		public Stream GetStream(FileMode mode, FileAccess access)
		{
			return this._part.GetStream(mode, access);
		}

		public IPackageRelationship CreateRelationship(Uri targetUri, RelationshipTargetMode targetMode, string relationshipType, string id)
		{
			// The interface's target mode is mapped to the library's TargetMode before the
			// relationship is created.
			return new PackageRelationshipWrapper(this._part.CreateRelationship(targetUri, PackageUtilities.ToTargetMode(targetMode), relationshipType, id));
		}

		public IEnumerable<IPackageRelationship> GetRelationships()
		{
			return PackageRelationshipWrapper.Wrap(this._part.GetRelationships());
		}

		public IPackageRelationship GetRelationship(string id)
		{
			// Checking first lets an unknown id give null instead of reaching the library's
			// GetRelationship.
			if (!this._part.RelationshipExists(id))
				return null;

			return new PackageRelationshipWrapper(this._part.GetRelationship(id));
		}
	}
}
