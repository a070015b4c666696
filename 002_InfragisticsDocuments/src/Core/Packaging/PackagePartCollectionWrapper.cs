/*
 * Exposes a package's part collection as IPackagePart values, converting each raw part through the
 * owning PackageWrapper while it is enumerated.
 */
using System.Collections.Generic;
using System.IO.Packaging;

namespace Infragistics.Documents.Core.Packaging {
	internal class PackagePartCollectionWrapper : IEnumerable<IPackagePart> {
		private PackagePartCollection packagePartCollection;
		private PackageWrapper packageWrapper;

		public PackagePartCollectionWrapper(PackagePartCollection packagePartCollection, PackageWrapper packageWrapper) {
			this.packagePartCollection = packagePartCollection;
			this.packageWrapper = packageWrapper;
		}

		public IEnumerator<IPackagePart> GetEnumerator() {
			// Because this is an iterator, nothing runs until enumeration starts, and each part is
			// converted only when the enumerator reaches it.
			foreach (var part in this.packagePartCollection) {
				yield return packageWrapper.GetPackagePartWrapper(part);
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}
	}
}
