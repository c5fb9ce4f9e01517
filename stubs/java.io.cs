// Stand-in for the J# runtime's java.io classes (the runtime can't be had): the called members,
// and the few concrete streams that hand the library bytes or a string and take its output. The work is
// handed on to System.IO and System.Text.
namespace java.io
{
    using System.Text;

    public class IOException : java.lang.Exception
    {
        public IOException(string message) : base(message)
        {
        }
    }

    public class UnsupportedEncodingException : IOException
    {
        public UnsupportedEncodingException(string message) : base(message)
        {
        }
    }

    public class File
    {
        private readonly string _path;

        public File(string path)
        {
            _path = path;
        }

        /// <summary>The part after the last '/' or '\'.</summary>
        public virtual string getName()
        {
            // Splits on both '/' and '\' on every platform, whereas Java on Unix treats only '/'
            // as a separator.
            return _path.Substring(_path.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
        }
    }

    public abstract class InputStream
    {
        /// <summary>Gives the count read, or -1 at the end.</summary>
        public abstract int read(sbyte[] b, int off, int len);
    }

    public class ByteArrayInputStream : InputStream
    {
        private readonly sbyte[] _bytes;
        private int _position;

        public ByteArrayInputStream(sbyte[] bytes)
        {
            _bytes = bytes;
        }

        public override int read(sbyte[] b, int off, int len)
        {
            if (_position >= _bytes.Length)
                return -1;
            int count = System.Math.Min(len, _bytes.Length - _position);
            System.Array.Copy(_bytes, _position, b, off, count);
            _position += count;
            return count;
        }
    }

    public abstract class OutputStream
    {
        public abstract void write(sbyte[] b, int off, int len);

        public virtual void flush()
        {
        }

        public virtual void close()
        {
        }
    }

    public class ByteArrayOutputStream : OutputStream
    {
        private readonly System.IO.MemoryStream _stream = new System.IO.MemoryStream();

        public override void write(sbyte[] b, int off, int len)
        {
            _stream.Write((byte[]) (object) b, off, len);
        }

        public virtual sbyte[] toByteArray()
        {
            return (sbyte[]) (object) _stream.ToArray();
        }
    }

    public class FileOutputStream : OutputStream
    {
        private readonly System.IO.Stream _stream;

        public FileOutputStream(string name) : this(new System.IO.FileStream(name, System.IO.FileMode.Create, System.IO.FileAccess.Write))
        {
        }

        internal FileOutputStream(System.IO.Stream stream)
        {
            _stream = stream;
        }

        public override void write(sbyte[] b, int off, int len)
        {
            _stream.Write((byte[]) (object) b, off, len);
        }

        public override void flush()
        {
            _stream.Flush();
        }

        public override void close()
        {
            _stream.Dispose();
        }
    }

    public class PrintStream : OutputStream
    {
        private readonly OutputStream _out;

        public PrintStream(OutputStream @out)
        {
            _out = @out;
        }

        public virtual void println(string s)
        {
            // Each println flushes and lets any write exception escape. Java's PrintStream flushes
            // on println only when made with autoflush, and it never throws IOException, recording
            // the error for checkError instead.
            sbyte[] bytes = (sbyte[]) (object) Encoding.Default.GetBytes((s ?? "null") + System.Environment.NewLine);
            _out.write(bytes, 0, bytes.Length);
            _out.flush();
        }

        public override void write(sbyte[] b, int off, int len)
        {
            _out.write(b, off, len);
        }

        public override void flush()
        {
            _out.flush();
        }

        public override void close()
        {
            _out.close();
        }
    }

    public abstract class Reader
    {
        /// <summary>Gives the count read, or -1 at the end.</summary>
        public abstract int read(char[] cbuf, int off, int len);
    }

    public class StringReader : Reader
    {
        private readonly string _text;
        private int _position;

        public StringReader(string text)
        {
            _text = text;
        }

        public override int read(char[] cbuf, int off, int len)
        {
            // At the end this returns -1 even when len is 0, whereas Java's StringReader returns 0
            // for a zero length.
            if (_position >= _text.Length)
                return -1;
            int count = System.Math.Min(len, _text.Length - _position);
            _text.CopyTo(_position, cbuf, off, count);
            _position += count;
            return count;
        }
    }

    public abstract class Writer
    {
        public abstract void write(string s);

        public virtual void flush()
        {
        }

        public virtual void close()
        {
        }
    }

    public class StringWriter : Writer
    {
        private readonly java.lang.StringBuffer _buffer = new java.lang.StringBuffer();

        public override void write(string s)
        {
            _buffer.append(s);
        }

        public virtual java.lang.StringBuffer getBuffer()
        {
            return _buffer;
        }
    }

    public class OutputStreamWriter : Writer
    {
        private readonly OutputStream _out;
        private readonly Encoding _encoding;
        private readonly StringBuilder _buffer = new StringBuilder();

        public OutputStreamWriter(OutputStream @out) : this(@out, Encoding.Default)
        {
        }

        public OutputStreamWriter(OutputStream @out, string charsetName) : this(@out, encodingFor(charsetName))
        {
        }

        private OutputStreamWriter(OutputStream @out, Encoding encoding)
        {
            _out = @out;
            _encoding = encoding;
        }

        /// <summary>The .NET encoding of a Java charset name; "UTF8" is UTF-8.</summary>
        internal static Encoding encodingFor(string charsetName)
        {
            if (charsetName == "UTF8")
                return new UTF8Encoding(false);
            try
            {
                return Encoding.GetEncoding(charsetName);
            }
            catch (System.ArgumentException)
            {
                throw new UnsupportedEncodingException(charsetName);
            }
        }

        /// <summary>As in Java, what is written is held until flush or close.</summary>
        public override void write(string s)
        {
            _buffer.Append(s);
        }

        private void writeBuffer()
        {
            sbyte[] bytes = (sbyte[]) (object) _encoding.GetBytes(_buffer.ToString());
            _buffer.Length = 0;
            _out.write(bytes, 0, bytes.Length);
        }

        public override void flush()
        {
            writeBuffer();
            _out.flush();
        }

        public override void close()
        {
            writeBuffer();
            _out.close();
        }
    }

    public class PrintWriter : Writer
    {
        private readonly Writer _out;

        public PrintWriter(Writer @out)
        {
            _out = @out;
        }

        public override void write(string s)
        {
            _out.write(s);
        }

        public virtual void print(string s)
        {
            _out.write(s ?? "null");
        }

        public virtual void print(char c)
        {
            _out.write(c.ToString());
        }

        public virtual void println(string s)
        {
            print(s);
            _out.write(System.Environment.NewLine);
        }

        public override void flush()
        {
            _out.flush();
        }

        public override void close()
        {
            _out.flush();
            _out.close();
        }
    }
}
