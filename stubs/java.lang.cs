// Stand-in for the J# runtime's java.lang classes (the runtime can't be had): only the members
// that the library, its tests and its example call, with Java semantics where a caller depends on
// them.
namespace java.lang
{
    public class Throwable : global::System.Exception
    {
        private readonly string _message;

        public Throwable() : this(null)
        {
        }

        public Throwable(string message) : base(message)
        {
            _message = message;
        }

        public virtual string getMessage()
        {
            return _message;
        }

        public virtual void printStackTrace()
        {
            global::System.Console.Error.WriteLine(trace());
        }

        public virtual void printStackTrace(java.io.PrintStream s)
        {
            s.println(trace());
        }

        public virtual void printStackTrace(java.io.PrintWriter w)
        {
            w.println(trace());
        }

        public new virtual object MemberwiseClone()
        {
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }

        /// <summary>Java's toString: the class's full name, then ": message" when there is one.</summary>
        public override string ToString()
        {
            return _message == null ? GetType().FullName : GetType().FullName + ": " + _message;
        }

        private string trace()
        {
            // .NET fills StackTrace only once the exception is thrown, so a Throwable that was
            // never thrown prints just its ToString. Java records the trace when the Throwable is
            // constructed.
            return StackTrace == null ? ToString() : ToString() + global::System.Environment.NewLine + StackTrace;
        }
    }

    public class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message)
        {
        }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message)
        {
        }
    }

    public class CloneNotSupportedException : Exception
    {
    }

    public interface Cloneable
    {
    }

    public interface Comparable
    {
        int compareTo(object o);
    }

    public class Integer
    {
        private readonly int _value;

        public Integer(int value)
        {
            _value = value;
        }

        public virtual int intValue()
        {
            return _value;
        }

        public static string toHexString(int i)
        {
            return i.ToString("x");
        }

        public override bool Equals(object o)
        {
            return o is Integer && ((Integer) o)._value == _value;
        }

        public override int GetHashCode()
        {
            return _value;
        }
    }

    public class Character
    {
        private readonly char _value;

        public Character(char value)
        {
            _value = value;
        }

        public virtual char charValue()
        {
            return _value;
        }

        /// <summary>Java's rule: separators other than the no-break spaces, and the controls
        /// \t to \r and \u001C to \u001F.</summary>
        public static bool isWhitespace(char c)
        {
            global::System.Globalization.UnicodeCategory category = char.GetUnicodeCategory(c);
            if (category == global::System.Globalization.UnicodeCategory.SpaceSeparator || category == global::System.Globalization.UnicodeCategory.LineSeparator || category == global::System.Globalization.UnicodeCategory.ParagraphSeparator)
                return c != '\u00A0' && c != '\u2007' && c != '\u202F';
            return (c >= '\t' && c <= '\r') || (c >= '\u001C' && c <= '\u001F');
        }
    }

    public class Boolean
    {
        private readonly bool _value;

        public Boolean(bool value)
        {
            _value = value;
        }

        public virtual bool booleanValue()
        {
            return _value;
        }
    }

    public class StringBuffer
    {
        private readonly global::System.Text.StringBuilder _builder = new global::System.Text.StringBuilder();

        public virtual StringBuffer append(string s)
        {
            _builder.Append(s ?? "null");
            return this;
        }

        public virtual StringBuffer append(object o)
        {
            return append(o == null ? null : o.ToString());
        }

        public override string ToString()
        {
            return _builder.ToString();
        }
    }

    public class System
    {
        public static readonly java.io.PrintStream @out = new java.io.PrintStream(new java.io.FileOutputStream(global::System.Console.OpenStandardOutput()));

        public static java.util.Properties getProperties()
        {
            java.util.Properties properties = new java.util.Properties();
            // Only line.separator is set, unlike Java, which also supplies the other standard
            // system properties.
            properties.put("line.separator", global::System.Environment.NewLine);
            return properties;
        }
    }
}
