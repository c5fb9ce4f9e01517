/*
 * A concrete Factory that builds a new WriterImpl or StreamOutputSource on each call and passes
 * the arguments through unchanged.
 */
using java.io;
using java.util;
namespace com.quavanex.xmlparser.stream.impl{
public class FactoryImpl:Factory {
    public  FactoryImpl() {
    }
    
    [com.ms.vjsharp.cor.JavaThrownExceptions("1;com/quavanex/xmlparser/stream/ConfigurationException;")]
    public override IWriter createWriter(IOutputSource source, java.util.Map options) {
        // Any ConfigurationException comes from the WriterImpl constructor; no checks run here.
        return new WriterImpl(source, options);
    }
    
    public override IOutputSource createOutputSource(java.io.OutputStream outputStream) {
        return new StreamOutputSource(outputStream);
    }
    
}
}
