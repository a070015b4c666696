using System;
using System.IO;

namespace Infragistics.Documents.Core.StructuredStorage
{
	/// <summary>
	/// Reads and writes structured storage (compound file) documents.
	/// </summary>
	internal partial class StructuredStorageManager
	{
		#region Constants

		/// <summary>
		/// The first 8 bytes of every compound file.
		/// </summary>
		private static readonly byte[] Signature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };

		#endregion //Constants

		#region IsStructuredStorageStream

		/// <summary>
		/// Gets whether the stream, from its current position, starts with the compound file signature.
		/// The stream's position is restored.
		/// </summary>
		public static bool IsStructuredStorageStream( Stream stream )
		{
			if ( stream == null )
				throw new ArgumentNullException( "stream" );

			long position = stream.Position;
			try
			{
				byte[] header = new byte[ Signature.Length ];
				int count = 0;
				int read;
				while ( count < header.Length && ( read = stream.Read( header, count, header.Length - count ) ) > 0 )
					count += read;

				if ( count < header.Length )
					return false;

				for ( int i = 0; i < header.Length; i++ )
				{
					if ( header[ i ] != Signature[ i ] )
						return false;
				}

				return true;
			}
			finally
			{
				stream.Position = position;
			}
		}

		#endregion //IsStructuredStorageStream
	}
}
