/*
 * An abstract factory that pairs an IOutputSource over a byte stream with an IWriter that writes
 * through it, configured by an options map. Subclasses supply both creators, and the string
 * constants give the class name in IMPL_DS and the option names. A caller builds the output source
 * first and then passes it with the options to createWriter.
 */
using System;
using com.ms.vjsharp.cor;
namespace com.quavanex.xmlparser.stream{
public abstract class Factory {
    /// <summary>
    /// Holds the full name of the FactoryImpl class in this namespace, the concrete subclass that
    /// returns WriterImpl and StreamOutputSource.
    /// </summary>
    public const String IMPL_DS = "com.quavanex.xmlparser.stream.impl.FactoryImpl"
    ;
    public const String IMPL_MS = JavaUtilities.STR
    ;
    public const String IMPL_STAX = JavaUtilities.STR
    ;
    /// <summary>
    /// Option names are exact, case-sensitive strings that all begin with CAT.
    /// </summary>
    public const String OPT_CATINDENTATION = "CATIndentation"
    ;
    public const String OPT_ENCODING = "CATEncoding"
    ;
    public const String OPT_SORTATTRIBUTES = "CATSortAttributes"
    ;
    public const String OPT_INDENTATIONCHAR = "CATIndentationCharacter"
    ;
    public const String OPT_LINESEPARATOR = "CATLineSeparator"
    ;
    /// <summary>
    /// May throw ConfigurationException; the options map is handed to the implementation as given.
    /// </summary>
    [com.ms.vjsharp.cor.JavaThrownExceptions("1;com/quavanex/xmlparser/stream/ConfigurationException;")]
    public abstract IWriter createWriter(IOutputSource source, java.util.Map options);
    
    public abstract IOutputSource createOutputSource(java.io.OutputStream outputStream);
    
    [com.ms.vjsharp.cor.JavaFlags(4)]
    public Factory() {
    }
    
    [com.ms.vjsharp.cor.JavaFlags(4227077)]
    [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
    public virtual Object MemberwiseClone() {
        com.ms.vjsharp.lang.ObjectImpl.clone(this);
        return base.MemberwiseClone();
    }
    
    [com.ms.vjsharp.cor.JavaFlags(4227073)]
    public override String ToString() {
        return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
    }
    
}
}
