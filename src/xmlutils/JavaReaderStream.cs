namespace com.quavanex.xmlutils
{
	using System;
	using System.Text;
	using System.Text.RegularExpressions;

	/// <summary>
	/// A read-only System.IO.Stream over a java.io.Reader, for System.Xml to read: the text is
	/// encoded as its XML declaration names (UTF-8 when it names none), which System.Xml then
	/// decodes, so every character reaches the parser unchanged.
	/// </summary>
	public class JavaReaderStream : JavaInputStreamStream
	{
		private java.io.Reader _reader;
		private Encoder _encoder;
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
				byte[] preamble = new byte[0];
				if (_encoder == null)
				{
					Encoding encoding = declaredEncoding(new string(_chars, 0, read));
					_encoder = encoding.GetEncoder();
					preamble = encoding.GetPreamble();
				}
				// The encoder keeps a high surrogate that ends one read for the next.
				_bytes = new byte[preamble.Length + _encoder.GetByteCount(_chars, 0, read, false)];
				preamble.CopyTo(_bytes, 0);
				_encoder.GetBytes(_chars, 0, read, _bytes, preamble.Length, false);
				_byteOffset = 0;
			}
			int length = Math.Min(count, _bytes.Length - _byteOffset);
			Array.Copy(_bytes, _byteOffset, buffer, offset, length);
			_byteOffset += length;
			return length;
		}

		private static Encoding declaredEncoding(string text)
		{
			Match match = Regex.Match(text, "^<\\?xml[^>]*encoding\\s*=\\s*[\"']([^\"']+)[\"']");
			try
			{
				return match.Success ? Encoding.GetEncoding(match.Groups[1].Value) : new UTF8Encoding(false);
			}
			catch (ArgumentException)
			{
				return new UTF8Encoding(false);
			}
		}
	}
}
