// Stand-in for the J# runtime's SAX interfaces and classes in org.xml.sax (the runtime can't be
// had): the members that the library implements and calls.
namespace org.xml.sax
{
    public interface Locator
    {
        string getPublicId();

        string getSystemId();

        int getLineNumber();

        int getColumnNumber();
    }

    public interface Attributes
    {
        int getLength();

        string getURI(int index);

        string getLocalName(int index);

        string getQName(int index);

        string getType(int index);

        string getValue(int index);

        int getIndex(string uri, string localName);

        int getIndex(string qName);

        string getType(string uri, string localName);

        string getType(string qName);

        string getValue(string uri, string localName);

        string getValue(string qName);
    }

    public interface AttributeList
    {
        int getLength();

        string getName(int index);

        string getType(int index);

        string getValue(int index);

        string getType(string name);

        string getValue(string name);
    }

    public interface ContentHandler
    {
        void setDocumentLocator(Locator locator);

        void startDocument();

        void endDocument();

        void startPrefixMapping(string prefix, string uri);

        void endPrefixMapping(string prefix);

        void startElement(string uri, string localName, string qName, Attributes atts);

        void endElement(string uri, string localName, string qName);

        void characters(char[] ch, int start, int length);

        void ignorableWhitespace(char[] ch, int start, int length);

        void processingInstruction(string target, string data);
    }

    public interface DocumentHandler
    {
        void setDocumentLocator(Locator locator);

        void startDocument();

        void endDocument();

        void startElement(string name, AttributeList atts);

        void endElement(string name);

        void characters(char[] ch, int start, int length);

        void ignorableWhitespace(char[] ch, int start, int length);

        void processingInstruction(string target, string data);
    }

    public interface ErrorHandler
    {
        void warning(SAXParseException exception);

        void error(SAXParseException exception);

        void fatalError(SAXParseException exception);
    }

    public interface EntityResolver
    {
        InputSource resolveEntity(string publicId, string systemId);
    }

    /// <summary>
    /// Unlike the SAX InputSource, which also has a no-argument constructor, an encoding and
    /// setters for the system id and both streams, this stub sets the system id, byte stream or
    /// character stream only through its constructors and has no encoding.
    /// </summary>
    public class InputSource
    {
        private java.io.InputStream _byteStream;
        private java.io.Reader _characterStream;
        private string _publicId;
        private readonly string _systemId;

        public InputSource(string systemId)
        {
            _systemId = systemId;
        }

        public InputSource(java.io.InputStream byteStream)
        {
            _byteStream = byteStream;
        }

        public InputSource(java.io.Reader characterStream)
        {
            _characterStream = characterStream;
        }

        public virtual java.io.InputStream getByteStream()
        {
            return _byteStream;
        }

        public virtual java.io.Reader getCharacterStream()
        {
            return _characterStream;
        }

        public virtual string getPublicId()
        {
            return _publicId;
        }

        public virtual void setPublicId(string publicId)
        {
            _publicId = publicId;
        }

        public virtual string getSystemId()
        {
            return _systemId;
        }
    }

    public class SAXException : java.lang.Exception
    {
        private readonly java.lang.Exception _exception;

        public SAXException(string message) : base(message)
        {
        }

        public SAXException(string message, java.lang.Exception e) : base(message)
        {
            _exception = e;
        }

        /// <summary>The exception that this one carries, or null.</summary>
        public virtual java.lang.Exception getException()
        {
            return _exception;
        }
    }

    public class SAXParseException : SAXException
    {
        private readonly int _lineNumber;
        private readonly int _columnNumber;

        /// <summary>
        /// The publicId and systemId arguments are dropped here, unlike the SAX SAXParseException,
        /// which keeps them and returns them from getPublicId and getSystemId; only the line and
        /// column survive.
        /// </summary>
        public SAXParseException(string message, string publicId, string systemId, int lineNumber, int columnNumber) : base(message)
        {
            _lineNumber = lineNumber;
            _columnNumber = columnNumber;
        }

        public virtual int getLineNumber()
        {
            return _lineNumber;
        }

        public virtual int getColumnNumber()
        {
            return _columnNumber;
        }
    }

    public class SAXNotRecognizedException : SAXException
    {
        public SAXNotRecognizedException(string message) : base(message)
        {
        }
    }
}
