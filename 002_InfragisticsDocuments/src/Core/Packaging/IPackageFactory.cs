using System.IO;

namespace Infragistics.Documents.Core.Packaging
{
	/// <summary>
	/// Opens packages (zip files following the Open Packaging Conventions).
	/// </summary>
	public interface IPackageFactory
	{
		/// <summary>
		/// Opens a package over the stream.
		/// </summary>
		IPackage Open(Stream stream, FileMode packageMode);
	}
}
