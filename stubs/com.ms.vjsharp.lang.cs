// Stand-in for the J# runtime's helpers in com.ms.vjsharp.lang (the runtime can't be had): Java's
// Object and String semantics over System.Object and System.String.
namespace com.ms.vjsharp.lang
{
    public class ObjectImpl
    {
        /// <summary>Java's Object.clone check: only a java.lang.Cloneable may be cloned.</summary>
        public static void clone(object o)
        {
            if (!(o is java.lang.Cloneable))
                throw new java.lang.CloneNotSupportedException();
        }

        /// <summary>Java's Object.toString: the class name, '@' and the hash code in hex.</summary>
        public static string jloToString(object o)
        {
            return o.GetType().FullName + "@" + java.lang.Integer.toHexString(o.GetHashCode());
        }
    }

    public class StringImpl
    {
        public static char charAt(string s, int index)
        {
            return s[index];
        }

        public static int compareTo(string s1, string s2)
        {
            return string.CompareOrdinal(s1, s2);
        }

        public static string createString(char[] chars)
        {
            return new string(chars);
        }

        public static bool equals(string s1, string s2)
        {
            return s1.Equals(s2);
        }

        public static bool equalsIgnoreCase(string s1, string s2)
        {
            return s1.Equals(s2, System.StringComparison.OrdinalIgnoreCase);
        }

        public static sbyte[] getBytes(string s, string charsetName)
        {
            return (sbyte[]) (object) java.io.OutputStreamWriter.encodingFor(charsetName).GetBytes(s);
        }

        /// <summary>Java's String.hashCode.</summary>
        public static int hashCode(string s)
        {
            int hash = 0;
            foreach (char c in s)
                hash = 31 * hash + c;
            return hash;
        }

        public static int indexOf(string s, string str)
        {
            return s.IndexOf(str, System.StringComparison.Ordinal);
        }

        public static int indexOf(string s, string str, int fromIndex)
        {
            return s.IndexOf(str, fromIndex, System.StringComparison.Ordinal);
        }

        public static int indexOf(string s, int ch)
        {
            return s.IndexOf((char) ch);
        }

        /// <summary>As in Java, a null string throws.</summary>
        public static int length(string s)
        {
            return s.Length;
        }

        public static string substring(string s, int beginIndex)
        {
            return s.Substring(beginIndex);
        }

        /// <summary>endIndex is an index, not a length.</summary>
        public static string substring(string s, int beginIndex, int endIndex)
        {
            return s.Substring(beginIndex, endIndex - beginIndex);
        }
    }

    public class ThrowableWrapper
    {
        /// <summary>A Throwable comes back as it is, any other exception as a
        /// java.lang.RuntimeException carrying its message.</summary>
        public static java.lang.Throwable wrapThrowable(System.Exception e)
        {
            return e as java.lang.Throwable ?? new java.lang.RuntimeException(e.Message);
        }
    }
}
