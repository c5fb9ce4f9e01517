/*
 * Parses one InputSource into a System.Xml document while holding a lock on the reader, then keeps
 * a Java DOM of it in _document. Settings come from _validationType, _schemaSet and _resolver. The
 * input is the character stream if set, else the byte stream, else the file that the system id
 * names. Failures surface as SAXParseException, except that an exception recorded in
 * _resolverException is thrown in their place.
 */
using com.quavanex.xmlutils;
using System;
namespace com.quavanex.xmlparser.xmlutils{
public partial class XMLReader {
    /*synchronized*/  [com.ms.vjsharp.cor.JavaThrownExceptions("2;org/xml/sax/SAXException;java/io/IOException;")]
    public virtual void parse(org.xml.sax.InputSource source) {
        lock(this){
            System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
            // Without Parse, XmlReader rejects any document that contains a DOCTYPE.
            settings.DtdProcessing = System.Xml.DtdProcessing.Parse;
            // Disposing the XmlReader then also closes the chosen stream, including the FileStream
            // opened below.
            settings.CloseInput = true;
            if(_validationType == ValidationType.DTD) {
                settings.ValidationType = System.Xml.ValidationType.DTD;
            }
            else if(_validationType == ValidationType.XSD) {
                settings.ValidationType = System.Xml.ValidationType.Schema;
                if(_schemaSet == null)
                    settings.ValidationFlags |= System.Xml.Schema.XmlSchemaValidationFlags.ProcessSchemaLocation;
                else
                    settings.Schemas = _schemaSet;
            }
            String systemId = source.getSystemId();
            // XmlUrlResolver turns a relative system id into an absolute Uri. It is passed to the
            // resolver and also gives the local path opened when neither stream is set.
            Uri baseUri = systemId == null ? null : new System.Xml.XmlUrlResolver().ResolveUri(null, systemId);
            settings.XmlResolver = new XmlReaderResolver(this, _resolver, baseUri);
            System.IO.Stream input;
            if(source.getCharacterStream()!=null)
                input = new JavaReaderStream(source.getCharacterStream());
            else if(source.getByteStream()!=null)
                input = new JavaInputStreamStream(source.getByteStream());
            else
                input = new System.IO.FileStream(baseUri.LocalPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            document.PreserveWhitespace = true;
            org.xml.sax.SAXParseException failure = null;
            // Cleared so that an exception left by an earlier parse is not thrown again.
            _resolverException = null;
            try {
                using(System.Xml.XmlReader reader = System.Xml.XmlReader.Create(input, settings)) {
                    document.Load(reader);
                }
            }
            catch (System.Xml.XmlException ex) {
                failure = new org.xml.sax.SAXParseException(ex.Message, source.getPublicId(), systemId, ex.LineNumber, ex.LinePosition);
            }
            catch (System.Xml.Schema.XmlSchemaException ex) {
                failure = new org.xml.sax.SAXParseException(ex.Message, source.getPublicId(), systemId, ex.LineNumber, ex.LinePosition);
            }
            if(_resolverException != null)
                throw _resolverException;
            if(failure != null)
                throw failure;
            // _document changes only when parsing succeeds; every failure path throws before this
            // line.
            _document = (org.w3c.dom.Document)Utils.ToJavaNode(document);
        }
    }
}
}
