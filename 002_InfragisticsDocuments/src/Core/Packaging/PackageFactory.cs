/*
 * Opens a System.IO.Packaging package over a stream and returns it behind a PackageWrapper.
 */
using System.IO;
using System.IO.Packaging;

namespace Infragistics.Documents.Core.Packaging {
	internal class PackageFactory : IPackageFactory {
		public IPackage Open(Stream stream, System.IO.FileMode packageMode) {
			FileAccess fileAccess;
			// FileMode.Open gets read-only access; every other mode gets read/write access.
			if (packageMode == FileMode.Open)
				fileAccess = FileAccess.Read;
			else
				fileAccess = FileAccess.ReadWrite;

			return new PackageWrapper(System.IO.Packaging.Package.Open(stream, packageMode, fileAccess));
		}
	}
}
