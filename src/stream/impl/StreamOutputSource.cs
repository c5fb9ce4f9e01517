/*
 * Adapts a java.io.OutputStream to IOutputSource by forwarding each write straight to the wrapped
 * stream.
 */
using com.quavanex.xmlparser.stream;
using java.io;
using System;
namespace com.quavanex.xmlparser.stream.impl{
[com.ms.vjsharp.cor.JavaInterfaces("1;com/quavanex/xmlparser/stream/IOutputSource;")]
public class StreamOutputSource:com.quavanex.xmlparser.stream.IOutputSource {
    /// <summary>
    /// Stored as given with no null check; it must be open before write is called.
    /// </summary>
    private java.io.OutputStream _stream;
    
    public  StreamOutputSource(java.io.OutputStream stream) {
        _stream = stream;
    }
    
    [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
    public virtual void write(sbyte[] array, int offset, int length) {
        _stream.write(array, offset, length);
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
