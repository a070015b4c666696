using System;
using System.IO;
using System.Security.AccessControl;
using System.Text;

namespace Infragistics.Documents.Excel.Serialization.BIFF8
{
	/// <summary>
	/// The payload of one BIFF8 record over a byte buffer. Integers are little-endian; <see cref="Position"/> and
	/// <see cref="Length"/> are those of the record's payload, without its 4-byte header.
	/// </summary>
	internal sealed partial class Biff8RecordStream
	{
		#region Constants

		private const int HeaderLength = 4;

		/// <summary>
		/// The largest payload of one record; longer data goes on in CONTINUE records.
		/// </summary>
		public const int MaxRecordDataLength = 8224;

		#endregion //Constants

		#region Member Variables

		private readonly BIFF8RecordType recordType;
		private readonly long startOfRecord;
		private byte[] data;
		private int length;
		private int position;

		#endregion //Member Variables

		#region Constructors

		/// <summary>
		/// Creates an empty record of the specified type to write.
		/// </summary>
		public Biff8RecordStream( BIFF8RecordType recordType )
		{
			this.recordType = recordType;
			this.data = new byte[ 16 ];
		}

		/// <summary>
		/// Reads the header of the record which starts at <paramref name="startOfRecord"/> in <paramref name="buffer"/>;
		/// the reads then go over its payload.
		/// </summary>
		public Biff8RecordStream( byte[] buffer, int startOfRecord )
		{
			if ( buffer == null )
				throw new ArgumentNullException( "buffer" );

			if ( startOfRecord < 0 || buffer.Length - startOfRecord < HeaderLength )
				throw new ArgumentOutOfRangeException( "startOfRecord" );

			this.recordType = (BIFF8RecordType)( buffer[ startOfRecord ] | ( buffer[ startOfRecord + 1 ] << 8 ) );
			this.length = buffer[ startOfRecord + 2 ] | ( buffer[ startOfRecord + 3 ] << 8 );

			if ( buffer.Length - startOfRecord - HeaderLength < this.length )
				throw new EndOfStreamException();

			this.data = new byte[ this.length ];
			Buffer.BlockCopy( buffer, startOfRecord + HeaderLength, this.data, 0, this.length );
			this.startOfRecord = startOfRecord;
		}

		#endregion //Constructors

		#region Properties

		/// <summary>
		/// Gets the length of the record's payload.
		/// </summary>
		public long Length
		{
			get { return this.length; }
		}

		/// <summary>
		/// Gets the position in the record's payload.
		/// </summary>
		public long Position
		{
			get { return this.position; }
		}

		/// <summary>
		/// Gets the type of the record.
		/// </summary>
		public BIFF8RecordType RecordType
		{
			get { return this.recordType; }
		}

		#endregion //Properties

		#region Methods

		#region GetStartOfRecord

		/// <summary>
		/// Gets the position of the record's header in the workbook stream.
		/// </summary>
		public long GetStartOfRecord()
		{
			return this.startOfRecord;
		}

		#endregion //GetStartOfRecord

		#region ToArray

		/// <summary>
		/// Gets the record as it is written to the workbook stream: the header, then the payload.
		/// </summary>
		public byte[] ToArray()
		{
			if ( this.length > MaxRecordDataLength )
				throw new InvalidOperationException();

			byte[] record = new byte[ HeaderLength + this.length ];
			record[ 0 ] = (byte)this.recordType;
			record[ 1 ] = (byte)( (ushort)this.recordType >> 8 );
			record[ 2 ] = (byte)this.length;
			record[ 3 ] = (byte)( this.length >> 8 );
			Buffer.BlockCopy( this.data, 0, record, HeaderLength, this.length );
			return record;
		}

		#endregion //ToArray

		#region Read Methods

		public byte ReadByte()
		{
			if ( this.position >= this.length )
				throw new EndOfStreamException();

			return this.data[ this.position++ ];
		}

		public byte[] ReadBytes( int count )
		{
			if ( count < 0 )
				throw new ArgumentOutOfRangeException( "count" );

			if ( this.length - this.position < count )
				throw new EndOfStreamException();

			byte[] bytes = new byte[ count ];
			Buffer.BlockCopy( this.data, this.position, bytes, 0, count );
			this.position += count;
			return bytes;
		}

		public short ReadInt16()
		{
			return (short)this.ReadUInt16();
		}

		public int ReadInt32()
		{
			return (int)this.ReadUInt32();
		}

		public ushort ReadUInt16()
		{
			return (ushort)this.ReadLittleEndian( 2 );
		}

		public uint ReadUInt32()
		{
			return (uint)this.ReadLittleEndian( 4 );
		}

		private ulong ReadLittleEndian( int size )
		{
			if ( this.length - this.position < size )
				throw new EndOfStreamException();

			ulong value = 0;
			for ( int i = 0; i < size; i++ )
				value |= (ulong)this.data[ this.position + i ] << ( 8 * i );

			this.position += size;
			return value;
		}

		/// <summary>
		/// Reads an XLUnicodeString (or its rich form) whose character count has the specified size.
		/// Formatting runs and phonetic data are skipped.
		/// </summary>
		public StringElement ReadFormattedString( LengthType lengthType )
		{
			return Biff8RecordStream.ReadFormattedString( lengthType, this.ReadByte );
		}

		private static StringElement ReadFormattedString( LengthType lengthType, Func<byte> nextByte )
		{
			int charCount = nextByte();
			if ( lengthType == LengthType.SixteenBit )
				charCount |= nextByte() << 8;

			byte flags = nextByte();
			bool isUncompressed = ( flags & 0x01 ) != 0;

			int runCount = 0;
			if ( ( flags & 0x08 ) != 0 )
				runCount = nextByte() | ( nextByte() << 8 );

			long phoneticLength = 0;
			if ( ( flags & 0x04 ) != 0 )
				phoneticLength = (uint)( nextByte() | ( nextByte() << 8 ) | ( nextByte() << 16 ) | ( nextByte() << 24 ) );

			StringBuilder text = new StringBuilder( charCount );
			for ( int i = 0; i < charCount; i++ )
				text.Append( isUncompressed ? (char)( nextByte() | ( nextByte() << 8 ) ) : (char)nextByte() );

			for ( long i = runCount * 4L + phoneticLength; i > 0; i-- )
				nextByte();

			return new StringElement( text.ToString() );
		}

		#endregion //Read Methods

		#region Read...FromBuffer Methods

		// These read from the buffer while it holds bytes past bufferIndex, then from the record.

		public StringElement ReadFormattedStringFromBuffer( LengthType lengthType, ref byte[] buffer, ref int bufferIndex )
		{
			byte[] bytes = buffer;
			int index = bufferIndex;
			StringElement value = Biff8RecordStream.ReadFormattedString( lengthType, () => this.ReadByteFromBuffer( ref bytes, ref index ) );
			buffer = bytes;
			bufferIndex = index;
			return value;
		}

		public ushort ReadUInt16FromBuffer( ref byte[] buffer, ref int bufferIndex )
		{
			int low = this.ReadByteFromBuffer( ref buffer, ref bufferIndex );
			return (ushort)( low | ( this.ReadByteFromBuffer( ref buffer, ref bufferIndex ) << 8 ) );
		}

		public uint ReadUInt32FromBuffer( ref byte[] buffer, ref int bufferIndex )
		{
			uint low = this.ReadUInt16FromBuffer( ref buffer, ref bufferIndex );
			return low | ( (uint)this.ReadUInt16FromBuffer( ref buffer, ref bufferIndex ) << 16 );
		}

		private byte ReadByteFromBuffer( ref byte[] buffer, ref int bufferIndex )
		{
			if ( buffer != null && bufferIndex < buffer.Length )
				return buffer[ bufferIndex++ ];

			return this.ReadByte();
		}

		#endregion //Read...FromBuffer Methods

		#region Write Methods

		public void Write( byte value )
		{
			this.WriteByte( value );
		}

		public void Write( short value )
		{
			this.WriteLittleEndian( (ushort)value, 2 );
		}

		public void Write( ushort value )
		{
			this.WriteLittleEndian( value, 2 );
		}

		public void Write( int value )
		{
			this.WriteLittleEndian( (uint)value, 4 );
		}

		public void Write( uint value )
		{
			this.WriteLittleEndian( value, 4 );
		}

		public void Write( string value, LengthType lengthType )
		{
			this.Write( value, lengthType, true );
		}

		/// <summary>
		/// Writes an XLUnicodeString: the character count, the flags and the characters, one byte each when
		/// <paramref name="allowCompression"/> is true and every character fits in a byte, else two bytes each.
		/// </summary>
		public void Write( string value, LengthType lengthType, bool allowCompression )
		{
			if ( value == null )
				value = string.Empty;

			if ( value.Length > ( lengthType == LengthType.EightBit ? byte.MaxValue : ushort.MaxValue ) )
				throw new ArgumentOutOfRangeException( "value" );

			if ( lengthType == LengthType.EightBit )
				this.WriteByte( (byte)value.Length );
			else
				this.Write( (ushort)value.Length );

			bool compressed = allowCompression;
			for ( int i = 0; compressed && i < value.Length; i++ )
				compressed = value[ i ] <= 0xFF;

			this.WriteByte( (byte)( compressed ? 0 : 1 ) );

			foreach ( char c in value )
			{
				if ( compressed )
					this.WriteByte( (byte)c );
				else
					this.Write( (ushort)c );
			}
		}

		public void WriteByte( byte value )
		{
			this.WriteLittleEndian( value, 1 );
		}

		private void WriteBytes( byte[] value )
		{
			foreach ( byte b in value )
				this.WriteByte( b );
		}

		private void WriteLittleEndian( ulong value, int size )
		{
			if ( this.position + size > this.data.Length )
				Array.Resize( ref this.data, Math.Max( this.position + size, this.data.Length * 2 ) );

			for ( int i = 0; i < size; i++ )
				this.data[ this.position + i ] = (byte)( value >> ( 8 * i ) );

			this.position += size;
			if ( this.position > this.length )
				this.length = this.position;
		}

		#endregion //Write Methods

		#region FrtHeader

		/// <summary>
		/// Reads an FrtHeader: rt, grbitFrt and 8 reserved bytes.
		/// </summary>
		public void ReadFrtHeader()
		{
			this.ReadUInt16();
			this.ReadUInt16();
			this.ReadBytes( 8 );
		}

		/// <summary>
		/// Writes an FrtHeader whose rt is this record's type.
		/// </summary>
		public void WriteFrtHeader()
		{
			this.Write( (ushort)this.recordType );
			this.Write( (ushort)0 );
			this.WriteBytes( new byte[ 8 ] );
		}

		/// <summary>
		/// Reads an FrtRefHeaderU: rt, grbitFrt and the Ref8U of the range it applies to.
		/// </summary>
		public WorksheetRegion ReadFrtHeaderU( Worksheet worksheet )
		{
			this.ReadUInt16();
			this.ReadUInt16();
			return this.ReadRef8U( worksheet );
		}

		public void WriteFrtHeaderU( WorksheetRegion region )
		{
			this.Write( (ushort)this.recordType );
			this.Write( (ushort)1 ); // fFrtRef: a Ref8U follows
			this.WriteRef8U( region );
		}

		#endregion //FrtHeader

		#region Ref8U

		/// <summary>
		/// Reads a Ref8U (first row, last row, first column, last column) as a region of the worksheet.
		/// </summary>
		public WorksheetRegion ReadRef8U( Worksheet worksheet )
		{
			ushort firstRow = this.ReadUInt16();
			ushort lastRow = this.ReadUInt16();
			ushort firstColumn = this.ReadUInt16();
			ushort lastColumn = this.ReadUInt16();
			return worksheet.GetCachedRegion( firstRow, firstColumn, lastRow, lastColumn );
		}

		public void WriteRef8U( WorksheetRegion region )
		{
			this.Write( (ushort)region.FirstRow );
			this.Write( (ushort)region.LastRow );
			this.Write( (ushort)region.FirstColumn );
			this.Write( (ushort)region.LastColumn );
		}

		#endregion //Ref8U

		#region FeatProtection

		/// <summary>
		/// Reads a FeatProtection: the flags (fSD), the password verifier, the range's title and, when fSD is set,
		/// the security descriptor.
		/// </summary>
		public WorksheetProtectedRange ReadFeatProtection()
		{
			uint flags = this.ReadUInt32();
			ushort passwordVerifier = this.ReadUInt16();
			string title = this.ReadFormattedString( LengthType.SixteenBit ).UnformattedString;

			WorksheetProtectedRange range = new WorksheetProtectedRange( title );

			if ( passwordVerifier != 0 )
				range.PasswordInfo.PendingValidationInfo = ProtectionValidationInfo.Create( passwordVerifier );

			if ( ( flags & 0x01 ) != 0 )
			{
				byte[] securityDescriptor = this.ReadBytes( (int)this.ReadUInt32() );
				range.InitializeSecurityDescriptor( new RawSecurityDescriptor( securityDescriptor, 0 ).GetSddlForm( AccessControlSections.All ) );
			}

			return range;
		}

		public void WriteFeatProtection( WorksheetProtectedRange range )
		{
			byte[] securityDescriptor = null;
			string sddl = range.GetSecurityDescriptorAsSddlForm();
			if ( !string.IsNullOrEmpty( sddl ) )
			{
				RawSecurityDescriptor descriptor = new RawSecurityDescriptor( sddl );
				securityDescriptor = new byte[ descriptor.BinaryLength ];
				descriptor.GetBinaryForm( securityDescriptor, 0 );
			}

			this.Write( (uint)( securityDescriptor != null ? 1 : 0 ) );
			this.Write( range.PasswordInfo.GetXorPasswordValue() ?? (ushort)0 );
			this.Write( range.Title, LengthType.SixteenBit );

			if ( securityDescriptor != null )
			{
				this.Write( (uint)securityDescriptor.Length );
				this.WriteBytes( securityDescriptor );
			}
		}

		#endregion //FeatProtection

		#endregion //Methods
	}
}
