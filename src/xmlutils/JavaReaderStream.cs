namespace com.quavanex.xmlutils
{
	using System;
	using System.Text;

	/// <summary>
	/// A read-only System.IO.Stream over a java.io.Reader, for System.Xml to read: the text is
	/// handed on as UTF-8, so every character reaches the parser unchanged.
	/// </summary>
	public class JavaReaderStream : JavaInputStreamStream
	{
		private java.io.Reader _reader;
		private Encoder _encoder = new UTF8Encoding(false).GetEncoder();
		private char[] _chars = new char[4096];
		private byte[] _bytes = new byte[0];
		private int _byteOffset;

		public JavaReaderStream(java.io.Reader reader) : base(null)
		{
			_reader = reader;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			while (_byteOffset == _bytes.Length)
			{
				int read = _reader.read(_chars, 0, _chars.Length);
				if (read < 0)
					return 0;
				// The encoder keeps a high surrogate that ends one read for the next.
				_bytes = new byte[_encoder.GetByteCount(_chars, 0, read, false)];
				_encoder.GetBytes(_chars, 0, read, _bytes, 0, false);
				_byteOffset = 0;
			}
			int length = Math.Min(count, _bytes.Length - _byteOffset);
			Array.Copy(_bytes, _byteOffset, buffer, offset, length);
			_byteOffset += length;
			return length;
		}
	}
}
