namespace Infragistics.Documents.Core
{
	/// <summary>
	/// The raw bytes of a package part that is carried through unchanged.
	/// </summary>
	internal class BinaryData
	{
		private readonly byte[] _buffer;

		public BinaryData(byte[] buffer)
		{
			this._buffer = buffer;
		}

		public byte[] Buffer
		{
			get { return this._buffer; }
		}
	}
}
