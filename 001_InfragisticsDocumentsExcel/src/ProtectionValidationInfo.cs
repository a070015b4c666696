using System;
using System.Security.Cryptography;
using System.Text;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// What a protection password can be checked against: the legacy 16-bit password verifier and/or a
	/// salted, spun hash of the password (ECMA-376 Part 1, the sheetProtection and protectedRange hash
	/// attributes).
	/// </summary>
	internal sealed class ProtectionValidationInfo
	{
		#region Constants

		internal const string DefaultAlgorithm = "SHA-512";
		internal const uint DefaultSpinCount = 100000;
		private const int SaltLength = 16;

		#endregion //Constants

		#region Member Variables

		private readonly ushort? xorVerifier;
		private readonly string algorithm;
		private readonly byte[] hash;
		private readonly byte[] salt;
		private readonly uint? spinCount;

		#endregion //Member Variables

		#region Constructor

		private ProtectionValidationInfo( ushort? xorVerifier, string algorithm, byte[] hash, byte[] salt, uint? spinCount )
		{
			this.xorVerifier = xorVerifier;
			this.algorithm = algorithm;
			this.hash = hash;
			this.salt = salt;
			this.spinCount = spinCount;
		}

		#endregion //Constructor

		#region Properties

		internal string Algorithm { get { return this.algorithm; } }

		internal byte[] Hash { get { return this.hash; } }

		internal byte[] Salt { get { return this.salt; } }

		internal uint? SpinCount { get { return this.spinCount; } }

		/// <summary>
		/// The legacy verifier, or null when only a hash is known.
		/// </summary>
		internal ushort? XorVerifier { get { return this.xorVerifier; } }

		#endregion //Properties

		#region Methods

		#region Create

		/// <summary>
		/// Validation info holding only the legacy 16-bit password verifier.
		/// </summary>
		internal static ProtectionValidationInfo Create( ushort xorVerifier )
		{
			return new ProtectionValidationInfo( xorVerifier, null, null, null, null );
		}

		/// <summary>
		/// Validation info holding only a salted, spun hash.
		/// </summary>
		internal static ProtectionValidationInfo Create( string algorithm, byte[] hash, byte[] salt, uint spinCount )
		{
			return new ProtectionValidationInfo( null, algorithm, hash, salt, spinCount );
		}

		/// <summary>
		/// Validation info for a password given as UTF-16LE bytes: both the legacy verifier and a SHA-512
		/// hash with a new random salt.
		/// </summary>
		internal static ProtectionValidationInfo CreateFromPassword( byte[] passwordUnicode )
		{
			byte[] salt = new byte[ SaltLength ];
			using ( RandomNumberGenerator random = RandomNumberGenerator.Create() )
				random.GetBytes( salt );

			string password = Encoding.Unicode.GetString( passwordUnicode );
			byte[] hash = ProtectionValidationInfo.ComputeHash( DefaultAlgorithm, passwordUnicode, salt, DefaultSpinCount );
			return new ProtectionValidationInfo( GetXorVerifier( password ), DefaultAlgorithm, hash, salt, DefaultSpinCount );
		}

		#endregion //Create

		#region ComputeHash

		/// <summary>
		/// H0 = H(salt + password); Hn = H(Hn-1 + n as a 4-byte little-endian number), for n from 0 to
		/// spinCount - 1.
		/// </summary>
		internal static byte[] ComputeHash( string algorithm, byte[] passwordUnicode, byte[] salt, uint spinCount )
		{
			using ( HashAlgorithm hashAlgorithm = CreateHashAlgorithm( algorithm ) )
			{
				byte[] buffer = new byte[ salt.Length + passwordUnicode.Length ];
				Buffer.BlockCopy( salt, 0, buffer, 0, salt.Length );
				Buffer.BlockCopy( passwordUnicode, 0, buffer, salt.Length, passwordUnicode.Length );
				byte[] hash = hashAlgorithm.ComputeHash( buffer );

				byte[] iterationBuffer = new byte[ hash.Length + 4 ];
				for ( uint i = 0; i < spinCount; i++ )
				{
					Buffer.BlockCopy( hash, 0, iterationBuffer, 0, hash.Length );
					iterationBuffer[ hash.Length ] = (byte)i;
					iterationBuffer[ hash.Length + 1 ] = (byte)( i >> 8 );
					iterationBuffer[ hash.Length + 2 ] = (byte)( i >> 16 );
					iterationBuffer[ hash.Length + 3 ] = (byte)( i >> 24 );
					hash = hashAlgorithm.ComputeHash( iterationBuffer );
				}

				return hash;
			}
		}

		private static HashAlgorithm CreateHashAlgorithm( string algorithm )
		{
			switch ( algorithm )
			{
				case "SHA-1": return SHA1.Create();
				case "SHA-256": return SHA256.Create();
				case "SHA-384": return SHA384.Create();
				case "SHA-512": return SHA512.Create();
				case "MD5": return MD5.Create();
			}

			throw new NotSupportedException( algorithm );
		}

		#endregion //ComputeHash

		#region GetXorVerifier

		/// <summary>
		/// The legacy 16-bit password verifier: the password's length followed by its characters (one byte
		/// each, at most 15), taken from last to first; each step rotates the 15-bit value left by one bit
		/// and XORs in the byte. The result is XORed with 0xCE4B. An empty password gives 0.
		/// </summary>
		internal static ushort GetXorVerifier( string password )
		{
			if ( String.IsNullOrEmpty( password ) )
				return 0;

			int length = Math.Min( password.Length, 15 );
			byte[] bytes = new byte[ length + 1 ];
			bytes[ 0 ] = (byte)length;
			for ( int i = 0; i < length; i++ )
			{
				// Each character stands for one byte: its low byte, or its high byte when the low one is 0.
				char c = password[ i ];
				byte low = (byte)( c & 0xFF );
				bytes[ i + 1 ] = low != 0 ? low : (byte)( c >> 8 );
			}

			int verifier = 0;
			for ( int i = bytes.Length - 1; i >= 0; i-- )
			{
				int highBit = ( verifier & 0x4000 ) == 0 ? 0 : 1;
				verifier = ( highBit | ( ( verifier << 1 ) & 0x7FFF ) ) ^ bytes[ i ];
			}

			return (ushort)( verifier ^ 0xCE4B );
		}

		#endregion //GetXorVerifier

		#endregion //Methods
	}
}
