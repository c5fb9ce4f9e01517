/*
 * Adapts System.Xml's XmlReader to the SAX 1 and SAX 2 handler interfaces. parse pulls nodes one
 * at a time and turns each into calls on whichever content, document and lexical handlers are set.
 * It tracks namespace declarations by element depth so that each prefix mapping ends with its
 * element. Feature flags and an optional preloaded XmlSchemaSet choose the reader's validation
 * mode, and XML errors and validation messages reach the error handler as SAXParseException. The
 * nested ResolverWrapper serves DTDs and external entities; because the reader calls it from
 * inside Read, it hands failures back through a field that the parse loop checks after each node.
 */
using org.xml.sax;
using org.xml.sax.ext;
using java.io;
using System.Collections.Generic;

namespace com.quavanex.xmlparser.xmlutils
{
    using System;
    using JavaWriter = java.io.Writer;
    using System.Xml;
    using System.Xml.Schema;
    using System.Runtime.CompilerServices;
    using com.quavanex.v5jsystem.v5jsymonitor;
    using javax.xml.@namespace;
    using vjsharp = com.ms.vjsharp;
    using com.quavanex.xmlutils;
    using java.util;

    /// <summary>
    /// Keeps handlers and feature flags between calls; _source, _resolverException and _parsing
    /// belong to the parse in progress, so an instance runs one parse at a time.
    /// </summary>
    public class SAXReader
    {
        /// <summary>
        /// Feature identifiers accepted by setFeature and getFeature; any other string is rejected
        /// with SAXNotRecognizedException.
        /// </summary>
        public const System.String FEATURE_NAMESPACES = "http://xml.org/sax/features/namespaces";
        public const System.String FEATURE_NAMESPACE_PREFIXES = "http://xml.org/sax/features/namespace-prefixes";
        public const System.String FEATURE_VALIDATION = "http://xml.org/sax/features/validation";
        public const System.String FEATURE_VALIDATION_SCHEMA = "http://apache.org/xml/features/validation/schema";
        /// <summary>
        /// The only property identifier that setProperty and getProperty recognise.
        /// </summary>
        public const System.String PROPERTY_LEXICAL_HANDLER = "http://xml.org/sax/properties/lexical-handler";

        /// <summary>
        /// SAX 2 and SAX 1 handlers may both be set; parse sends each event to every non-null
        /// handler, the SAX 2 one first.
        /// </summary>
        private ContentHandler _contentHandler;      // SAX 2
        private DocumentHandler _documentHandler;    // SAX 1.0
        /// <summary>
        /// Copied into a new ResolverWrapper when parse starts, so changing it during a parse does
        /// not affect the current document.
        /// </summary>
        private EntityResolver _entityResolver;
        /// <summary>
        /// Receives CDATA bounds, comments and entity bounds, which have no ContentHandler event.
        /// </summary>
        private LexicalHandler _lexicalHandler;      // SAX 2 Ext
        private ErrorHandler _errorHandler;

        // --------------------------------------------------------------------
        // Features & Properties
        // --------------------------------------------------------------------

        private bool _namespaces = true;           // default "true"
        /// <summary>
        /// Only passed on to AttributesImpl and AttributeListImpl; the parse loop makes no other
        /// use of it.
        /// </summary>
        private bool _namespacePrefixes = false;   // default "false"
        /// <summary>
        /// Together with _validationSchema this encodes the three ValidationType values: false with
        /// either schema value is NONE, true with false is DTD, true with true is XSD.
        /// </summary>
        private bool _validation;                  // default "false"
        private bool _validationSchema;            // default "false"

        // --------------------------------------------------------------------
        // Used when parsing (non-final)
        // --------------------------------------------------------------------
        private const System.String NS_XMLNS = "http://www.w3.org/2000/xmlns/";
        /// <summary>
        /// Input of the parse in progress; ValidationCallBack reads its public and system ids to
        /// place messages.
        /// </summary>
        private InputSource _source;

        public const System.String TRACE = "JXMLParser";

        /// <summary>
        /// Shared by all instances; used to trace dropped exceptions and the paths the resolver
        /// opens.
        /// </summary>
        private static CATIMonitor _monitor = CATIMonitor.getMonitor();

        /// <summary>
        /// Set by ResolverWrapper.GetEntity when loading an entity fails inside XmlReader.Read; the
        /// parse loop rethrows it and clears it.
        /// </summary>
        private System.SystemException _resolverException = null;

        /// <summary> Tells if parsing is in progress</summary>
        private bool _parsing = false;

        /// <summary> The schemas for the XML</summary>
        private System.Xml.Schema.XmlSchemaSet _schemaSet;

        public SAXReader()
        {
        }

        public virtual void setErrorHandler(ErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        public virtual void setEntityResolver(EntityResolver entityResolver)
        {
            _entityResolver = entityResolver;
        }

        /// <summary>
        /// A SAX 1 handler gets element names only as qualified names, with no namespace URI or
        /// local name.
        /// </summary>
        [Obsolete("This method is no longer recommended. You should use: setContentHandler()")]
        public virtual void setDocumentHandler(DocumentHandler documentHandler)
        {
            _documentHandler = documentHandler;
        }

        public virtual void setContentHandler(ContentHandler contentHandler)
        {
            _contentHandler = contentHandler;
        }

        public virtual ContentHandler getContentHandler()
        {
            return _contentHandler;
        }

        public virtual DocumentHandler getDocumentHandler()
        {
            return _documentHandler;
        }

        public virtual ErrorHandler getErrorHandler()
        {
            return _errorHandler;
        }

        public virtual EntityResolver getEntityResolver()
        {
            return _entityResolver;
        }

        /// <summary>
        /// Example: setFeature(FEATURE_VALIDATION, true) alone gives DTD, and also setting
        /// FEATURE_VALIDATION_SCHEMA gives XSD. With _validation false the schema flag is ignored
        /// and NONE is returned.
        /// </summary>
        public virtual ValidationType getValidationType()
        {
            ValidationType validationType;

            if (_validation)
                // If _validationSchema is true, we use XML Schema, it uses a DTD in another case
                validationType = !_validationSchema ? ValidationType.DTD : ValidationType.XSD;
            else validationType = ValidationType.NONE;

            return validationType;
        }

        /// <summary>
        /// A value other than NONE, DTD or XSD leaves both flags unchanged. After NONE, a preloaded
        /// schema set still turns on schema validation in parse.
        /// </summary>
        public virtual void setValidationType(ValidationType validationType)
        {
            if (validationType == ValidationType.NONE)
            {

                _validation = false;
                _validationSchema = false;
            }
            else if (validationType == ValidationType.DTD)
            {

                _validation = true;
                _validationSchema = false;
            }
            else if (validationType == ValidationType.XSD)
            {

                _validation = true;
                _validationSchema = true;
            }
        }

        /// <summary>
        /// These answers are fixed. The matching setters accept their argument and discard it, so a
        /// caller cannot change these behaviours.
        /// </summary>
        public virtual bool getAllowJavaEncodingName()
        {
            return false;
        }

        public virtual void setAllowJavaEncoding(bool iFlag)
        {
            // ignore
        }

        public virtual bool getContinueAfterFatalError()
        {
            return false;
        }

        public virtual void setContinueAfterFatalError(bool iFlag)
        {
            // ignore
        }

        [vjsharp.cor.JavaThrownExceptions("2;org/xml/sax/SAXNotRecognizedException;org/xml/sax/SAXNotSupportedException;")]
        public virtual void setFeature(System.String iFeatureId, bool iState)
        {

            // The constant is the receiver of Equals, so a null id compares false and ends in
            // SAXNotRecognizedException rather than a null dereference.
            if (FEATURE_NAMESPACES.Equals(iFeatureId))
                _namespaces = iState;
            else if (FEATURE_NAMESPACE_PREFIXES.Equals(iFeatureId))
                _namespacePrefixes = iState;
            else if (FEATURE_VALIDATION.Equals(iFeatureId))
                _validation = iState;
            else if (FEATURE_VALIDATION_SCHEMA.Equals(iFeatureId))
                _validationSchema = iState;
            else
                throw new SAXNotRecognizedException("Unrecognized feature: " + iFeatureId);
        }

        [vjsharp.cor.JavaThrownExceptions("2;org/xml/sax/SAXNotRecognizedException;org/xml/sax/SAXNotSupportedException;")]
        public virtual bool getFeature(System.String iFeatureId)
        {

            if (FEATURE_NAMESPACES.Equals(iFeatureId))
                return _namespaces;
            else if (FEATURE_NAMESPACE_PREFIXES.Equals(iFeatureId))
                return _namespacePrefixes;
            else if (FEATURE_VALIDATION.Equals(iFeatureId))
                return _validation;
            else if (FEATURE_VALIDATION_SCHEMA.Equals(iFeatureId))
                return _validationSchema;
            else
                throw new SAXNotRecognizedException("Unrecognized feature: " + iFeatureId);
        }

        [vjsharp.cor.JavaThrownExceptions("2;org/xml/sax/SAXNotRecognizedException;org/xml/sax/SAXNotSupportedException;")]
        public virtual void setProperty(System.String propertyId, System.Object value)
        {

            // The cast throws InvalidCastException when value is not a LexicalHandler; null passes
            // the cast and clears the handler.
            if (PROPERTY_LEXICAL_HANDLER.Equals(propertyId))
                _lexicalHandler = (LexicalHandler)value;
            else
                throw new SAXNotRecognizedException("Unrecognized property: " + propertyId);
        }

        [vjsharp.cor.JavaThrownExceptions("2;org/xml/sax/SAXNotRecognizedException;org/xml/sax/SAXNotSupportedException;")]
        public virtual System.Object getProperty(System.String propertyId)
        {

            if (PROPERTY_LEXICAL_HANDLER.Equals(propertyId))
                return _lexicalHandler;
            else
                throw new SAXNotRecognizedException("Unrecognized property: " + propertyId);
        }

        /// <summary>
        /// Wraps the stream in an InputSource with no system id, so ResolverWrapper skips its
        /// file-name match. Both overloads lock this instance, and the lock is reentrant for the
        /// calling thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [vjsharp.cor.JavaThrownExceptions("2;org/xml/sax/SAXException;java/io/IOException;")]
        public virtual void parse(java.io.InputStream inputStream)
        {
            parse(new InputSource(inputStream));
        }

        /// <summary>
        /// Attached as the reader's ValidationEventHandler whenever validation is on, so the reader
        /// reports validation problems here instead of throwing. With no error handler set they are
        /// dropped and parsing goes on.
        /// </summary>
        [vjsharp.cor.JavaThrownExceptions("1;org/xml/sax/SAXException;")]
        private void ValidationCallBack(System.Object sender, System.Xml.Schema.ValidationEventArgs args)
        {
            if (_errorHandler != null)
            {
                // Line and column come from the validation exception, but the ids come from
                // _source, so a message about an external DTD or schema carries the main
                // document's ids.
                org.xml.sax.SAXParseException se = new SAXParseException(args.Exception.Message,
                    _source.getPublicId(), _source.getSystemId(),
                    args.Exception.LineNumber, args.Exception.LinePosition);

                // Call the application error handler.
                if (args.Severity.Equals(System.Xml.Schema.XmlSeverityType.Warning))
                    _errorHandler.warning(se);
                else
                    _errorHandler.error(se);
            }
        }

        /// <summary>
        /// Synchronized makes other threads wait until the current parse ends, while the _parsing
        /// check rejects a reentrant call from the same thread, such as a handler calling parse
        /// again.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [vjsharp.cor.JavaThrownExceptions("2;org/xml/sax/SAXException;java/io/IOException;")]
        public virtual void parse(InputSource inputSource)
        {
            if (_parsing)
                throw new SAXException("Parse is already in progress");
            // Declared outside try so that finally can close whatever reader was created.
            System.Xml.XmlReader xmlReader = null;
            try
            {


                // Set inside try so that finally clears it even when setup fails.
                _parsing = true;
                _source = inputSource;



                System.Xml.XmlReaderSettings xmlReaderSettings = new System.Xml.XmlReaderSettings();

                // DTDs must be allowed for DTD validation and for entity declarations; with
                // ProhibitDtd true, any DOCTYPE raises XmlException.
                xmlReaderSettings.ProhibitDtd = false;

                // A preloaded schema set turns validation on by itself. Example: _validation false
                // with _schemaSet set gives Schema validation against that set; _validation true,
                // _validationSchema false and no set gives DTD.
                if (this._validation || _schemaSet != null)
                {
                    if (_validationSchema || _schemaSet != null)
                    {
                        xmlReaderSettings.ValidationType = System.Xml.ValidationType.Schema;
                        // Without preloaded schemas the reader can find schemas only from the
                        // document's xsi:schemaLocation attributes, so ProcessSchemaLocation is
                        // added to the existing flags.
                        if (_schemaSet == null)
                            xmlReaderSettings.ValidationFlags = xmlReaderSettings.ValidationFlags | System.Xml.Schema.XmlSchemaValidationFlags.ProcessSchemaLocation;
                        else
                            xmlReaderSettings.Schemas = _schemaSet;
                    }
                    else
                        xmlReaderSettings.ValidationType = System.Xml.ValidationType.DTD;

                    // Add the Validation Callback function                    
                    xmlReaderSettings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(ValidationCallBack);
                }
                else
                    xmlReaderSettings.ValidationType = System.Xml.ValidationType.None;


                System.String systemId = inputSource.getSystemId();
                // A new wrapper is built for each parse. It holds this reader, so GetEntity can
                // store failures in _resolverException, plus the current resolver and system id.
                xmlReaderSettings.XmlResolver = new SAXReader.ResolverWrapper(this, _entityResolver, systemId);

                // The input is taken in this order: character stream, then byte stream, then the
                // system id opened as a URI. Both stream kinds are wrapped so that
                // XmlReader.Create can read them.
                if (!(inputSource.getCharacterStream() == null))
                {
                    java.io.Reader reader = inputSource.getCharacterStream();
                    xmlReader = System.Xml.XmlReader.Create(new JavaReaderStream(reader), xmlReaderSettings);
                }
                else if (!(inputSource.getByteStream() == null))
                {
                    java.io.InputStream
                        inputStream = inputSource.getByteStream();
                    xmlReader = System.Xml.XmlReader.Create(new JavaInputStreamStream(inputStream), xmlReaderSettings);
                }
                else
                    xmlReader = System.Xml.XmlReader.Create(systemId, xmlReaderSettings);


                // used for namespace processing & cleanup
                java.util.Map prefixes = new java.util.HashMap();

                // Stays true until the first node is read. The start-of-document events fire on
                // that node, and endDocument below runs only if this flag was cleared.
                bool startDocument = true;

                // Cleared before reading so a failure left over from an earlier parse cannot
                // surface in this one.
                _resolverException = null;
                // Each Read advances one node in document order. Attributes are not separate nodes
                // here; they are read through their element.
                while (xmlReader.Read())
                {
                    // GetEntity runs inside Read and returns null on failure. The stored exception
                    // is rethrown here, but only when Read returned true, and the SystemException
                    // catch turns it into a SAXException with the same message.
                    if (_resolverException != null)
                    {
                        System.SystemException
                            ex = _resolverException;
                        _resolverException = null;
                        throw ex;
                    }

                    if (startDocument)
                    {
                        startDocument = false;
                        // One locator is built from the reader, used as IXmlLineInfo, and the
                        // input source, and shared by both handlers.
                        LocatorImpl locatorImpl = new LocatorImpl((System.Xml.IXmlLineInfo)xmlReader, inputSource);
                        if (!(_contentHandler == null))
                        {
                            // For each handler setDocumentLocator comes before startDocument, so
                            // the locator is available from the first event.
                            _contentHandler.setDocumentLocator(locatorImpl);
                            _contentHandler.startDocument();
                        }
                        if (!(_documentHandler == null))
                        {
                            _documentHandler.setDocumentLocator(locatorImpl);
                            _documentHandler.startDocument();
                        }


                    }
                    if (xmlReader.NodeType.Equals(System.Xml.XmlNodeType.Element))
                    {
                        // SAX2 ContentHandler#startElement() event
                        if (!(_contentHandler == null))
                        {
                            // setup prefix mappings, if any
                            if (_namespaces)
                            {
                                // Namespace declarations appear as attributes in the xmlns
                                // namespace. Each one found starts its mapping before startElement
                                // is sent.
                                int length = xmlReader.AttributeCount;
                                if (length > 0)
                                {
                                    java.util.List prefixList = null;
                                    for (int i = 0; i < length; i++)
                                    {
                                        xmlReader.MoveToAttribute(i);
                                        System.String aname = xmlReader.NamespaceURI;
                                        if (NS_XMLNS.Equals(aname))
                                        {
                                            System.String akeyName = xmlReader.LocalName;
                                            // A default declaration xmlns="u" has local name xmlns
                                            // and maps to prefix "", while xmlns:p="v" has local
                                            // name p.
                                            if ("xmlns".Equals(akeyName))
                                                akeyName = "";
                                            _contentHandler.startPrefixMapping(akeyName, xmlReader.Value);
                                            // The list is created only when needed, so an element
                                            // with no declarations stores nothing in the map.
                                            if (prefixList == null)
                                                prefixList = new java.util.ArrayList();
                                            prefixList.add(akeyName);
                                        }
                                    }
                                    // Moves back from the last attribute to the element so that
                                    // Depth, the names and the attribute wrapper all refer to the
                                    // element itself.
                                    xmlReader.MoveToElement();
                                    // Declarations are stored under the element's depth. Example:
                                    // a root declaring xmlns:a and then xmlns:b stores [a, b]
                                    // under 0, and its end tag at depth 0 takes them back out.
                                    if (prefixList != null)
                                        prefixes.put(new java.lang.Integer(xmlReader.Depth), prefixList);
                                }
                            }
                            // With namespaces off, the URI and local name are passed as empty
                            // strings and only the qualified name carries the element's name.
                            _contentHandler.startElement(!_namespaces ? "" : xmlReader.NamespaceURI, !_namespaces ? "" : xmlReader.LocalName, xmlReader.Name, new AttributesImpl(xmlReader, _namespaces, _namespacePrefixes));
                        }

                        // SAX1 DocumentHandler#startElement() event
                        xmlReader.MoveToElement();
                        // The reader is moved back to the element before each later use, so the
                        // position the attribute wrappers leave it in cannot affect names or
                        // IsEmptyElement.
                        if (!(_documentHandler == null))
                            _documentHandler.startElement(xmlReader.Name, new AttributeListImpl(xmlReader, _namespaces, _namespacePrefixes));

                        xmlReader.MoveToElement();
                        // XmlReader reports <a/> as one Element node with no EndElement, so the
                        // end events and prefix cleanup are sent here, at the same depth under
                        // which the start stored the prefixes.
                        if (xmlReader.IsEmptyElement)
                        {
                            // SAX2 ContentHandler#endElement()
                            if (!(_contentHandler == null))
                            {
                                _contentHandler.endElement(!_namespaces ? "" : xmlReader.NamespaceURI, !_namespaces ? "" : xmlReader.LocalName, xmlReader.Name);

                                java.util.List prefixList = (java.util.List)prefixes.remove(new java.lang.Integer(xmlReader.Depth));
                                if (prefixList != null)
                                {
                                    // Prefixes end in reverse order of declaration: the list [a,
                                    // b] gives endPrefixMapping(b) and then endPrefixMapping(a).
                                    for (int i = prefixList.size() - 1; i >= 0; i--)
                                    {
                                        _contentHandler.endPrefixMapping((System.String)prefixList.get(i));
                                    }
                                }
                            }

                            // SAX1 DocumentHandler#endElement() event
                            if (!(_documentHandler == null))
                                _documentHandler.endElement(xmlReader.Name);
                        }
                    }
                    else if (xmlReader.NodeType.Equals(System.Xml.XmlNodeType.EndElement))
                    {
                        // SAX2 ContentHandler#endElement() event
                        if (!(_contentHandler == null))
                        {
                            // An EndElement has the same Depth as its start tag, which pairs it
                            // with the prefix list stored at the start.
                            _contentHandler.endElement(!_namespaces ? "" : xmlReader.NamespaceURI, !_namespaces ? "" : xmlReader.LocalName, xmlReader.Name);

                            java.util.List prefixList = (java.util.List)prefixes.remove(new java.lang.Integer(xmlReader.Depth));
                            if (prefixList != null)
                            {
                                for (int i = prefixList.size() - 1; i >= 0; i--)
                                {
                                    _contentHandler.endPrefixMapping((System.String)prefixList.get(i));
                                }
                            }
                        }

                        // SAX1 DocumentHandler#endElement() event
                        if (!(_documentHandler == null))
                            _documentHandler.endElement(xmlReader.Name);
                    }
                    else if (xmlReader.NodeType.Equals(System.Xml.XmlNodeType.Text) && xmlReader.Depth > 0)
                    {
                        // SAX2 ContentHandler#characters() event
                        if (!(_contentHandler == null))
                        {
                            // Text at depth 0 lies outside the root element and is skipped. Inside
                            // it, each handler gets its own array built from the node value, in a
                            // single characters call.
                            char[] ch = xmlReader.Value.ToCharArray();
                            _contentHandler.characters(ch, 0, ch.Length);
                        }

                        // SAX1 DocumentHandler#characters() event
                        if (!(_documentHandler == null))
                        {
                            char[] ch = xmlReader.Value.ToCharArray();
                            _documentHandler.characters(ch, 0, ch.Length);
                        }
                    }
                    else if (xmlReader.NodeType.Equals(System.Xml.XmlNodeType.Whitespace) && xmlReader.Depth > 0)
                    {
                        // Plain whitespace counts as ignorable only while validation is active,
                        // either by flag or through preloaded schemas. Otherwise both kinds of
                        // handler get it as character data.
                        char[] ch;

                        if (_contentHandler != null)
                        {
                            if (this._validation || _schemaSet != null)
                            {
                                ch = xmlReader.Value.ToCharArray();
                                _contentHandler.ignorableWhitespace(ch, 0, ch.Length);
                            }
                            else
                            {
                                ch = xmlReader.Value.ToCharArray();
                                _contentHandler.characters(ch, 0, ch.Length);
                            }

                        }

                        // SAX1 DocumentHandler#characters() event
                        if (_documentHandler != null)
                        {
                            if (this._validation || _schemaSet != null)
                            {
                                ch = xmlReader.Value.ToCharArray();
                                _documentHandler.ignorableWhitespace(ch, 0, ch.Length);
                            }
                            else
                            {
                                ch = xmlReader.Value.ToCharArray();
                                _documentHandler.characters(ch, 0, ch.Length);
                            }
                        }
                    }
                    else if (xmlReader.NodeType.Equals(System.Xml.XmlNodeType.SignificantWhitespace) && xmlReader.Depth > 0)
                    {
                        // SAX2 ContentHandler#characters() event
                        if (!(_contentHandler == null))
                        {
                            // Significant whitespace, such as whitespace in mixed content or under
                            // xml:space="preserve", is always sent as character data.
                            char[] ch = xmlReader.Value.ToCharArray();
                            _contentHandler.characters(ch, 0, ch.Length);
                        }
                        // SAX1 DocumentHandler#characters() event
                        if (!(_documentHandler == null))
                        {
                            char[] ch = xmlReader.Value.ToCharArray();
                            _documentHandler.characters(ch, 0, ch.Length);
                        }
                    }
                    else if (xmlReader.NodeType.Equals(System.Xml.XmlNodeType.CDATA))
                    {
                        // SAX2 LexicalHandler
                        if (!(_lexicalHandler == null))
                            _lexicalHandler.startCDATA();

                        // SAX2 ContentHandler#characters() event
                        if (!(_contentHandler == null))
                        {
                            // The whole CDATA text arrives in one characters call, placed between
                            // startCDATA and endCDATA when a lexical handler is set.
                            char[] ch = xmlReader.Value.ToCharArray();
                            _contentHandler.characters(ch, 0, ch.Length);
                        }

                        // SAX1 DocumentHandler#characters() event
                        if (!(_documentHandler == null))
                        {
                            char[] ch = xmlReader.Value.ToCharArray();
                            _documentHandler.characters(ch, 0, ch.Length);
                        }

                        // SAX2 LexicalHandler
                        if (!(_lexicalHandler == null))
                            _lexicalHandler.endCDATA();
                    }
                    else if (xmlReader.NodeType.Equals(System.Xml.XmlNodeType.Comment))
                    {
                        // SAX2 LexicalHandler comment() event
                        if (!(_lexicalHandler == null))
                        {
                            // Comments reach only the lexical handler, since neither
                            // ContentHandler nor DocumentHandler has a comment event.
                            char[] ch = xmlReader.Value.ToCharArray();
                            _lexicalHandler.comment(ch, 0, ch.Length);
                        }
                    }
                    else if (xmlReader.NodeType.Equals(System.Xml.XmlNodeType.ProcessingInstruction))
                    {

                        // SAX2 ContentHandler#processingInstruction() event
                        if (!(_contentHandler == null))
                            _contentHandler.processingInstruction(xmlReader.Name, xmlReader.Value);

                        // SAX1 DocumentHandler#processingInstruction()
                        if (!(_documentHandler == null))
                            _documentHandler.processingInstruction(xmlReader.Name, xmlReader.Value);
                    }
                    else if (xmlReader.NodeType.Equals(System.Xml.XmlNodeType.EntityReference))
                    {
                        // SAX2 LexicalHandler#startEntity() event
                        if (!(_lexicalHandler == null))
                            _lexicalHandler.startEntity(xmlReader.Name);

                        // ResolveEntity makes the next Read step into the entity's replacement
                        // content; the EndEntity node that follows that content triggers
                        // endEntity.
                        xmlReader.ResolveEntity();
                    }
                    else if (xmlReader.NodeType.Equals(System.Xml.XmlNodeType.EndEntity))
                    {
                        // SAX2 LexicalHandler#endEntity() event
                        if (!(_lexicalHandler == null))
                            _lexicalHandler.endEntity(xmlReader.Name);
                    }

                }

                // Skipped when no node was read, so endDocument is never sent without
                // startDocument. When an exception leaves the loop, no endDocument is sent at all.
                if (!startDocument)
                {
                    // set end of document
                    if (!(_contentHandler == null))
                        _contentHandler.endDocument();
                    if (!(_documentHandler == null))
                        _documentHandler.endDocument();
                }
            }
            catch (System.Xml.XmlException e)
            {
                // For malformed XML, fatalError is called first and then the same
                // SAXParseException is thrown. An exception thrown from a catch block leaves this
                // try, so the later catch clauses do not see it.
                SAXParseException parseException = new SAXParseException(e.Message,
                    inputSource.getPublicId(), inputSource.getSystemId(),
                    e.LineNumber, e.LinePosition);

                if (!(_errorHandler == null))
                    _errorHandler.fatalError(parseException);
                throw parseException;
            }
            catch (System.Xml.Schema.XmlSchemaValidationException e)
            {
                // Reported as error rather than fatalError, and the method then returns normally
                // without endDocument. With no error handler the exception goes unreported.
                if (!(_errorHandler == null))
                {
                    SAXParseException parseException = new SAXParseException(e.Message,
                        inputSource.getPublicId(), inputSource.getSystemId(),
                        e.LineNumber, e.LinePosition);
                    _errorHandler.error(parseException);
                }
            }
            catch (SAXException)
            {
                // A SAXException raised by a handler passes through unchanged, keeping its type
                // and details.
                throw;
            }
            catch (System.SystemException ex)
            {
                // Any other runtime failure, including a resolver exception rethrown from the
                // loop, keeps only its message inside a new SAXException.
                throw new SAXException(ex.Message);
            }
            catch (System.Exception thr)
            {
                // Remaining exceptions are converted to Java throwables. IOException and
                // RuntimeException are rethrown; any other is traced when _monitor.isTracing(1) is
                // true and is otherwise dropped, and parse returns as if it had finished.
                java.lang.Throwable ex = vjsharp.lang.ThrowableWrapper.wrapThrowable(thr);
                if (ex is java.io.IOException)
                    throw (java.io.IOException)ex;

                if (ex is java.lang.RuntimeException)
                    throw (java.lang.RuntimeException)ex;

                if (_monitor.isTracing(1))
                    _monitor.traceText(ErrorUtils.toString(ex));

                return;
            }
            finally
            {
                // Always closes the reader and clears _parsing, so the same instance can parse
                // again after a failure.
                if (xmlReader != null)
                    xmlReader.Close();
                _parsing = false;
            }
        }

        /// <summary>
        /// Each QName names one schema: its namespace URI is the target namespace, and its local
        /// part is the location, which PlatformErrorUtils.toUrl turns into a URL string.
        /// </summary>
        [vjsharp.cor.JavaThrownExceptions("2;java/io/IOException;org/xml/sax/SAXException;")]
        public virtual void preloadSchemas(javax.xml.@namespace.QName[] schemas)
        {
            try
            {
                System.Xml.Schema.XmlSchemaSet schemaSet = new System.Xml.Schema.XmlSchemaSet();
                for (int i = 0; i < schemas.Length; i++)
                {
                    // An empty namespace URI becomes null, which lets XmlSchemaSet take the target
                    // namespace from the schema itself. Example: a QName with namespace "" and
                    // local part a.xsd is added as (null, URL of a.xsd).
                    System.String id = schemas[i].getNamespaceURI();
                    if (id != null && id.Length == 0)
                        id = null;

                    System.String location = PlatformErrorUtils.toUrl(schemas[i].getLocalPart()).toExternalForm();
                    schemaSet.Add(id, location);
                }
                // Assigned only after every schema has loaded, so a failure leaves the previous
                // set in place.
                _schemaSet = schemaSet;
            }
            catch (System.Exception thr)
            {
                // Any failure, including a null array or a schema that cannot be loaded, becomes a
                // SAXException that carries only the message.
                throw new SAXException(vjsharp.lang.ThrowableWrapper.wrapThrowable(thr).Message);
            }
        }

        /// <summary>
        /// Returns validation to flag control; the next parse uses no preloaded schemas.
        /// </summary>
        public virtual void clearPreloadedSchemas()
        {
            _schemaSet = null;
        }

        /// <deprecated>use setValidationType instead.
        /// </deprecated>
        [Obsolete("use setValidationType instead.")]
        public virtual void setValidation(bool iFlag)
        {
            // ignore
        }

        // --------------------------------------------------------------------
        // Object overrides
        // --------------------------------------------------------------------

        [vjsharp.cor.JavaFlags(0x408005)]
        [vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        public virtual System.Object MemberwiseClone()
        {
            // Calls the vjsharp clone helper, which is declared to throw
            // CloneNotSupportedException, and then makes a shallow copy. The copy shares handlers
            // and the schema set with this instance and takes _parsing as it currently is.
            vjsharp.lang.ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }

        [vjsharp.cor.JavaFlags(0x408001)]
        public override System.String ToString()
        {
            return vjsharp.lang.ObjectImpl.jloToString(this);
        }

        #region "Inner Class" Ajout
        /// <summary>
        /// XmlResolver given to XmlReaderSettings. For each request GetEntity tries a direct file
        /// open when the file name matches the document's, then the SAX entity resolver, then the
        /// request's local path.
        /// </summary>
        [vjsharp.cor.InnerAttribute()]
        [vjsharp.cor.JavaFlags(32)]
        public class ResolverWrapper : System.Xml.XmlResolver
        {
            public override System.Net.ICredentials Credentials
            {
                set
                {
                    _credentials = value;
                }
            }

            private System.Net.ICredentials _credentials;
            private org.xml.sax.EntityResolver _resolver;
            private System.String _systemId;
            /// <summary>
            /// Used only to store failures in the outer reader's _resolverException.
            /// </summary>
            private SAXReader _container;

            [vjsharp.cor.JavaFlags(0)]
            public ResolverWrapper(SAXReader container, org.xml.sax.EntityResolver resolver, System.String systemId)
            {
                // Calling GetType on a null container throws NullReferenceException, so a wrapper
                // cannot be built without a container.
                if (container == null)
                {
                    container.GetType();
                }
                this._container = container;
                this._resolver = resolver;
                this._systemId = systemId;
            }

            [com.ms.vjsharp.cor.JavaThrownExceptions("2;java/io/IOException;org/xml/sax/SAXException;")]
            public override System.Object GetEntity(System.Uri absoluteUri, System.String role, System.Type ofObjectToReturn)
            {
                try
                {
                    if (this._systemId != null)
                    {
                        java.io.File entityFile = new java.io.File(absoluteUri.LocalPath);
                        java.io.File systFile = new java.io.File(this._systemId);
                        if (vjsharp.lang.StringImpl.equals(entityFile.getName(), systFile.getName()))
                        {
                            return new System.IO.FileStream(absoluteUri.LocalPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                        }
                    }
                    // The resolver gets an empty public id and the absolute URI as system id. With
                    // no resolver, or a null result, control falls through to the local-path open
                    // at the end.
                    org.xml.sax.InputSource inputSrc = this._resolver == null ? null : this._resolver.resolveEntity("", absoluteUri.ToString());
                    if (inputSrc != null)
                    {
                        // The returned source is used in the same order as in parse: character
                        // stream, then byte stream, then its system id as a file path.
                        if (inputSrc.getCharacterStream() != null)
                        {
                            java.io.Reader reader = inputSrc.getCharacterStream();
                            return new com.quavanex.xmlutils.JavaReaderStream(reader);
                        }
                        if (inputSrc.getByteStream() != null)
                        {
                            java.io.InputStream inputStream = inputSrc.getByteStream();
                            return new com.quavanex.xmlutils.JavaInputStreamStream(inputStream);
                        }
                        else
                        {
                            System.String uriRef = inputSrc.getSystemId();

                            int ind = uriRef.IndexOf("file://");
                            if (ind != -1)
                            {
                                uriRef = uriRef.Substring(ind + "file:".Length).Replace('/', '\\');

                                // En cas de file:///
                                if (uriRef.IndexOf(":") != -1) uriRef = uriRef.Substring("///".Length);
                            }

                            // Traces the requested URI together with the path that is about to be
                            // opened.
                            if (SAXReader._monitor.isTracing(1))
                                SAXReader._monitor.traceText("ResolverWrapper(" + absoluteUri + ") = " + uriRef);

                            return new System.IO.FileStream(uriRef, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                        }
                    }
                    // Used when no resolver is set or it returned null: the request's local path
                    // is opened as a file.
                    return new System.IO.FileStream(absoluteUri.LocalPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                }
                catch (System.SystemException exc)
                {
                    // Failures such as a missing file are not thrown into XmlReader. They are
                    // stored on the container, GetEntity returns null, and parse rethrows the
                    // stored exception after the next Read that returns true.
                    this._container._resolverException = exc;
                }
                return null;
            }

            [vjsharp.cor.JavaFlags(0x408005)]
            [vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
            public virtual System.Object MemberwiseClone()
            {
                vjsharp.lang.ObjectImpl.clone(this);
                return base.MemberwiseClone();
            }

            [vjsharp.cor.JavaFlags(0x408001)]
            public override System.String ToString()
            {
                return vjsharp.lang.ObjectImpl.jloToString(this);
            }
        }
        #endregion
    }
}
