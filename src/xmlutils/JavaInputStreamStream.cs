/*
 * Adapts a Java byte stream to a forward-only, read-only .NET Stream. Read hands the caller's
 * buffer straight to the Java read, and seeking, length, position and writing all throw
 * NotSupportedException.
 */
namespace com.quavanex.xmlutils
{
	using System;
	using System.IO;

	/// <summary>
	/// A read-only System.IO.Stream over a java.io.InputStream, for System.Xml to read.
	/// </summary>
	public class JavaInputStreamStream : Stream
	{
		private java.io.InputStream _input;

		public JavaInputStreamStream(java.io.InputStream input)
		{
			_input = input;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			// Casting through object reinterprets byte[] as sbyte[], which the CLR allows for
			// same-sized element types, so the Java stream fills the caller's buffer with no copy.
			int read = _input.read((sbyte[]) (object) buffer, offset, count);
			// Java signals the end with -1; a .NET Stream signals it with 0.
			return read < 0 ? 0 : read;
		}

		public override bool CanRead
		{
			get { return true; }
		}

		public override bool CanSeek
		{
			get { return false; }
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override long Length
		{
			get { throw new NotSupportedException(); }
		}

		public override long Position
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		public override void Flush()
		{
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException();
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}
	}
}
