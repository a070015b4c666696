using System.IO;

namespace Infragistics.Documents.Core
{
	internal static class Utilities
	{
		#region GetFileName

		/// <summary>
		/// Returns the path of the file the stream reads or writes, or null if it is not a file stream.
		/// </summary>
		public static string GetFileName(Stream stream)
		{
			var fileStream = stream as FileStream;
			return fileStream != null ? fileStream.Name : null;
		}

		#endregion //GetFileName

		#region GetString

		public static string GetString(string name)
		{
			return SR.GetString(name);
		}

		#endregion //GetString

		#region StreamToArray

		/// <summary>
		/// Reads the stream from its current position to its end.
		/// </summary>
		public static byte[] StreamToArray(this Stream stream)
		{
			var memoryStream = new MemoryStream();
			stream.CopyTo(memoryStream);
			return memoryStream.ToArray();
		}

		#endregion //StreamToArray
	}
}
