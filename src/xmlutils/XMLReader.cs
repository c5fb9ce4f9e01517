/*
 * Holds the parse settings (validation type, preloaded schema set, SAX entity resolver) and the
 * parsed Document. parse wraps a byte stream in an InputSource and calls the InputSource overload
 * while holding the lock on this, which getDocument also takes. The nested XmlReaderResolver
 * answers .NET entity and URI lookups for a given owner: with validation NONE it returns empty
 * content, otherwise it asks the SAX resolver and falls back to opening a local file. Errors in
 * the resolver are not thrown; they are stored in the owner's _resolverException.
 */
using org.w3c.dom;
using System.Net;
using com.quavanex.xmlutils;
using System;
using com.quavanex.v5jsystem.v5jsymonitor;
namespace com.quavanex.xmlparser.xmlutils{
public partial class XMLReader {
    public const String TRACE = "JXMLParser"
    ;
    /// <summary>
    /// Shared by all instances; the resolver traces lookups and errors only when tracing level 1 is
    /// on.
    /// </summary>
    private static CATIMonitor _monitor = CATIMonitor.getMonitor();
    private Document _document = default(Document);
    /// <summary>
    /// NONE after construction; the resolver reads it on every lookup, so a change takes effect for
    /// later lookups.
    /// </summary>
    private ValidationType _validationType = default(ValidationType);
    /// <summary>
    /// Null until preloadSchemas succeeds; clearPreloadedSchemas sets it back to null.
    /// </summary>
    private System.Xml.Schema.XmlSchemaSet _schemaSet = null;
    /// <summary>
    /// Written by the resolver; GetEntity keeps the first error, while ResolveUri overwrites any
    /// earlier one.
    /// </summary>
    private SystemException _resolverException = default(SystemException);
    private org.xml.sax.EntityResolver _resolver = default(org.xml.sax.EntityResolver);
    
    public XMLReader() {
        _validationType = ValidationType.NONE;
    }
    
    public virtual ValidationType getValidationType() {
        return _validationType;
    }
    
    public virtual void setValidationType(ValidationType validationType) {
        _validationType = validationType;
    }
    
    /*synchronized*/  public virtual Document getDocument() {
        // Takes the same lock as parse, so a reader waits until a running parse finishes.
        lock(this){
            return _document;
        }
    }
    
    /*synchronized*/  [com.ms.vjsharp.cor.JavaThrownExceptions("2;org/xml/sax/SAXException;java/io/IOException;")]
    public virtual void parse(java.io.InputStream inputStream) {
        lock(this){
            // Monitor locks are reentrant for the same thread, so the InputSource overload can
            // lock this again without deadlock.
            this.parse(new org.xml.sax.InputSource(inputStream));
        }
    }
    
    public virtual Document newDocument() {
        System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
        // The cast assumes Utils.ToJavaNode returns a Document wrapper for an XmlDocument.
        return (Document)Utils.ToJavaNode(xmlDocument);
    }
    
    public virtual org.w3c.dom.DOMImplementation getImplementation() {
        // A new empty document is built on each call only to read its DOM implementation.
        Document dom = this.newDocument();
        return dom.getImplementation();
    }
    
    [com.ms.vjsharp.cor.JavaThrownExceptions("2;java/io/IOException;org/xml/sax/SAXException;")]
    public virtual void preloadSchemas(javax.xml.@namespace.QName[] schemas) {
        try {
            // The set is built locally and stored only after every schema is added, so a failure
            // leaves the previous _schemaSet in place.
            System.Xml.Schema.XmlSchemaSet set = new System.Xml.Schema.XmlSchemaSet();
            for(int index = 0; index<schemas.Length; index ++) {
                String nsIdentifier = schemas[index].getNamespaceURI()
                ;
                // An empty namespace becomes null, and XmlSchemaSet.Add then takes the namespace
                // from the schema's own targetNamespace.
                if(((nsIdentifier!=null) &&  nsIdentifier.Length==0))
                    nsIdentifier = null;
                // The QName's local part is the schema location, turned into a URL string through
                // PlatformErrorUtils.toUrl.
                String schemaLocation = PlatformErrorUtils.toUrl(schemas[index].getLocalPart()).toExternalForm();
                set.Add(nsIdentifier, schemaLocation);
            }
            this._schemaSet = set;
        }
        catch (System.Exception ex) {
            // Any failure, including a missing or invalid schema, is rethrown as a SAXException
            // carrying only the message.
            throw new org.xml.sax.SAXException(ex.Message);
        }
    }
    
    public virtual void clearPreloadedSchemas() {
        this._schemaSet = null;
    }
    
    public virtual org.xml.sax.EntityResolver getEntityResolver() {
        return _resolver;
    }
    
    public virtual void setEntityResolver(org.xml.sax.EntityResolver iResolver) {
        _resolver = iResolver;
    }
    
    [Obsolete()]
    public virtual void setFeature(String iFeatureId, bool iState) {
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
    
    [com.ms.vjsharp.cor.InnerAttribute][com.ms.vjsharp.cor.JavaFlags(32)]
    public class XmlReaderResolver : System.Xml.XmlResolver {
        private System.Net.ICredentials _credentials = null;
        /// <summary>
        /// Used by ResolveUri when the caller passes a null or empty base URI.
        /// </summary>
        private Uri _baseUri = default(Uri);
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [com.ms.vjsharp.cor.JavaFlags(32770)]
        private XMLReader _owner;
        private org.xml.sax.EntityResolver _resolver = default(org.xml.sax.EntityResolver);
        
        public override System.Net.ICredentials Credentials {
            set {
                _credentials = value;
            }
        }
        
        [com.ms.vjsharp.cor.JavaFlags(0)]
        public  XmlReaderResolver(XMLReader owner, org.xml.sax.EntityResolver resolver, Uri baseUri) {
            _owner = owner;
            // GetType on null throws NullReferenceException, so a null owner fails here at
            // construction, not on a later lookup.
            if(owner==null)
                owner.GetType();
            _resolver = resolver;
            _baseUri = baseUri;
        }
        
        [com.ms.vjsharp.cor.JavaThrownExceptions("2;java/io/IOException;org/xml/sax/SAXException;")]
        public override Object GetEntity(Uri absoluteUri, String role, Type ofObjectToReturn) {
            // With validation off every external entity resolves to empty content, so no file or
            // resolver is touched.
            if(_owner._validationType == ValidationType.NONE) {
                return new System.IO.MemoryStream(new Byte[0]);
            }
            Object streamForURI = null;
            try {
                // The SAX resolver is asked with an empty public id and the absolute URI as system
                // id; a character stream is preferred, then a byte stream, then the system id as a
                // path.
                org.xml.sax.InputSource result = this._resolver==null ? null : _resolver.resolveEntity("", absoluteUri.ToString());
                if(result!=null) {
                    if(result.getCharacterStream()!=null) {
                        java.io.Reader reader = result.getCharacterStream();
                        streamForURI = new JavaReaderStream(reader);
                    }
                    else if(result.getByteStream()!=null) {
                        java.io.InputStream input = result.getByteStream();
                        streamForURI = new JavaInputStreamStream(input);
                    }
                    else {
                        String filename = result.getSystemId()
                        ;
                        int filePos = filename.IndexOf("file://", StringComparison.Ordinal);
                        if(filePos!=-1) {
                            filename = filename.Substring(filePos+"file:".Length).Replace('/', '\\');
                            if(filename.IndexOf(":", StringComparison.Ordinal)!=-1) {
                                filename = filename.Substring("///".Length);
                            }
                        }
                        if(_monitor.isTracing(1))
                            _monitor.traceText(new System.Text.StringBuilder("XmlReaderResolver(").Append(absoluteUri).Append(") = ").Append(filename).ToString());
                        streamForURI = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    }
                }
                else {
                    // With no resolver, or a null result from it, the absolute URI itself goes
                    // through the same file-path conversion.
                    String filename = absoluteUri.ToString();
                    int filePos = filename.IndexOf("file://", StringComparison.Ordinal);
                    if(filePos!=-1) {
                        filename = filename.Substring(filePos+"file:".Length).Replace('/', '\\');
                        if(filename.IndexOf(":", StringComparison.Ordinal)!=-1) {
                            filename = filename.Substring("///".Length);
                        }
                    }
                    if(_monitor.isTracing(1))
                        _monitor.traceText(new System.Text.StringBuilder("XmlReaderResolver(").Append(absoluteUri).Append(") = ").Append(filename).ToString());
                    streamForURI = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                }
            }
            catch (System.SystemException exc) {
                // System.IO.IOException, such as a missing file, and NullReferenceException both
                // derive from SystemException and end up here.
                if(_monitor.isTracing(1))
                    _monitor.traceText(exc.StackTrace);
                if(_owner._resolverException == null) {
                    _owner._resolverException = exc;
                }
            }
            // Null whenever a lookup failed; the error is left for the owner to read.
            return streamForURI;
        }
        
        public override Uri ResolveUri(Uri baseUri, String relativeUri) {
            if(_owner._validationType == ValidationType.NONE) {
                // With validation off only plain base resolution runs, with no tracing or error
                // capture.
                return base.ResolveUri(baseUri, relativeUri);
            }
            Uri result = null;
            try {
                // A null or empty base is replaced by the base URI given at construction.
                result = base.ResolveUri((baseUri == null || baseUri.OriginalString.Length == 0) ? this._baseUri : baseUri, relativeUri);
                if(_monitor.isTracing(1))
                    _monitor.traceText(new System.Text.StringBuilder("XmlReaderResolver.ResolveUri(").Append(baseUri).Append(",").Append(relativeUri).Append(") = ").Append(result).ToString());
            }
            catch (System.SystemException exc) {
                if(_monitor.isTracing(1))
                    _monitor.traceText(exc.StackTrace);
                // Overwrites any earlier stored error, and the returned URI is then null.
                _owner._resolverException = exc;
            }
            return result;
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
}
