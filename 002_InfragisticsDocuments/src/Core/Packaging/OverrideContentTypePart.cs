/*
 * Wraps another package part so it reports a chosen content type, while every other member
 * forwards to the wrapped part and shares its package, URI, stream and relationships.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Infragistics.Documents.Core.Packaging {
	internal class OverrideContentTypePart : IPackagePart {
		private readonly string _contentType;

		private readonly IPackagePart _innerPart;

		internal OverrideContentTypePart( IPackagePart innerPart, string contentType ) {
			this._innerPart = innerPart;
			// A null contentType falls back to the inner part's own type, read once here; if
			// contentType is null and innerPart is also null, this line throws.
			this._contentType = contentType ?? innerPart.ContentType;
		}

		public IPackage Package {
			get {
				return _innerPart.Package;
			}
		}

		public Uri Uri {
			get {
				return _innerPart.Uri;
			}
		}

		public string ContentType {
			get {
				return this._contentType;
			}
		}

		public Stream GetStream( FileMode mode, FileAccess access ) {
			return _innerPart.GetStream( mode, access );
		}

		public IPackageRelationship CreateRelationship( Uri targetUri, RelationshipTargetMode targetMode, string relationshipType, string id ) {
			return _innerPart.CreateRelationship( targetUri, targetMode, relationshipType, id );
		}

		public IEnumerable<IPackageRelationship> GetRelationships() {
			return _innerPart.GetRelationships();
		}

		public IPackageRelationship GetRelationship( string id ) {
			return _innerPart.GetRelationship( id );
		}
	}
}
