using System;
using System.IO.Packaging;

namespace Infragistics.Documents.Core.Packaging
{
	/// <summary>
	/// Helpers for part and relationship URIs.
	/// </summary>
	internal static class PackageUtilities
	{
		/// <summary>
		/// Returns the relative URI leading from the source part to the target part.
		/// </summary>
		public static Uri GetRelativePath(Uri sourcePartUri, Uri targetPartUri)
		{
			// The package root is no part: its relationships lead to paths relative to the root.
			if (sourcePartUri.OriginalString == "/")
				return new Uri(ToPartUri(targetPartUri).OriginalString.Substring(1), UriKind.Relative);

			return PackUriHelper.GetRelativeUri(ToPartUri(sourcePartUri), ToPartUri(targetPartUri));
		}

		/// <summary>
		/// Returns the path of the target file relative to the base path (the folder of the base file when
		/// <paramref name="basePathIsFile"/> is true), using the separator given.
		/// </summary>
		public static string GetRelativePath(string basePath, string targetPath, char separator, bool basePathIsFile)
		{
			string folder = basePathIsFile ? System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(basePath)) : System.IO.Path.GetFullPath(basePath);
			Uri baseUri = new Uri(folder.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar);
			Uri relative = baseUri.MakeRelativeUri(new Uri(System.IO.Path.GetFullPath(targetPath)));
			return Uri.UnescapeDataString(relative.OriginalString).Replace('/', separator);
		}

		/// <summary>
		/// Returns the absolute part URI of the internal target of the relationship.
		/// </summary>
		public static Uri GetTargetPartPath(this IPackageRelationship relationship)
		{
			return PackUriHelper.ResolvePartUri(relationship.SourceUri, relationship.TargetUri);
		}

		/// <summary>
		/// Makes a part URI of a path such as "xl/workbook.xml" or "/xl/workbook.xml".
		/// </summary>
		internal static Uri ToPartUri(Uri uri)
		{
			// On Mono a path such as "/xl/workbook.xml" made with UriKind.RelativeOrAbsolute is an absolute file URI: its
			// original string is the part path.
			string path = uri.OriginalString;
			if (!path.StartsWith("/", StringComparison.Ordinal))
			{
				if (uri.IsAbsoluteUri)
					return uri;

				path = "/" + path;
			}

			return PackUriHelper.CreatePartUri(new Uri(path, UriKind.Relative));
		}

		internal static TargetMode ToTargetMode(RelationshipTargetMode targetMode)
		{
			return targetMode == RelationshipTargetMode.External ? TargetMode.External : TargetMode.Internal;
		}
	}
}
