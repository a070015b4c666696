using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;

namespace Infragistics.Documents.Core.Packaging
{
	/// <summary>
	/// An <see cref="IPackage"/> over a System.IO.Packaging package.
	/// </summary>
	internal class PackageWrapper : IPackage
	{
		private readonly Package _package;
		private readonly Dictionary<PackagePart, PackagePartWrapper> _partWrappers = new Dictionary<PackagePart, PackagePartWrapper>();

		public PackageWrapper(Package package)
		{
			this._package = package;

			// Mono creates the package's relationships part before it first reads the relationships, and then fails to read
			// that empty part; reading them while there is no such part yet avoids this.
			if (package.FileOpenAccess != FileAccess.Read)
				package.GetRelationships();
		}

		public IPackagePart CreatePart(Uri partUri, string contentType)
		{
			return this.GetPackagePartWrapper(this._package.CreatePart(PackageUtilities.ToPartUri(partUri), contentType));
		}

		public IPackageRelationship CreateRelationship(Uri targetUri, RelationshipTargetMode targetMode, string relationshipType, string id)
		{
			return new PackageRelationshipWrapper(this._package.CreateRelationship(targetUri, PackageUtilities.ToTargetMode(targetMode), relationshipType, id));
		}

		public void Dispose()
		{
			this._package.Close();
		}

		/// <summary>
		/// Returns the single wrapper of the part.
		/// </summary>
		public IPackagePart GetPackagePartWrapper(PackagePart part)
		{
			PackagePartWrapper wrapper;
			if (!this._partWrappers.TryGetValue(part, out wrapper))
			{
				wrapper = new PackagePartWrapper(part, this);
				this._partWrappers.Add(part, wrapper);
			}

			return wrapper;
		}

		public IPackagePart GetPart(Uri partUri)
		{
			Uri uri = PackageUtilities.ToPartUri(partUri);
			if (!this._package.PartExists(uri))
				return null;

			return this.GetPackagePartWrapper(this._package.GetPart(uri));
		}

		public IEnumerable<IPackagePart> GetParts()
		{
			return new PackagePartCollectionWrapper(this._package.GetParts(), this);
		}

		public IPackageRelationship GetRelationship(string id)
		{
			if (!this._package.RelationshipExists(id))
				return null;

			return new PackageRelationshipWrapper(this._package.GetRelationship(id));
		}

		public IEnumerable<IPackageRelationship> GetRelationships()
		{
			return PackageRelationshipWrapper.Wrap(this._package.GetRelationships());
		}

		public bool PartExists(Uri partUri)
		{
			return this._package.PartExists(PackageUtilities.ToPartUri(partUri));
		}
	}
}
