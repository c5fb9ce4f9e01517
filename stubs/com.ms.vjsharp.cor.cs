// Stand-in for the J# runtime's com.ms.vjsharp.cor: the attributes that mark decompiled J# code,
// which carry no behaviour here, and JavaUtilities.STR.
namespace com.ms.vjsharp.cor
{
    public class JavaFlagsAttribute : System.Attribute
    {
        public JavaFlagsAttribute(int flags)
        {
        }
    }

    public class JavaThrownExceptionsAttribute : System.Attribute
    {
        public JavaThrownExceptionsAttribute(string exceptions)
        {
        }
    }

    public class JavaInterfacesAttribute : System.Attribute
    {
        public JavaInterfacesAttribute(string interfaces)
        {
        }
    }

    public class InnerAttribute : System.Attribute
    {
    }

    public class JavaUtilities
    {
        /// <summary>Stands for a string that the code hides from a reader; it is not decoded here.</summary>
        public const string STR = null;
    }
}
