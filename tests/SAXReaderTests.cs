/*
 * Drives SAXReader with recording handlers and compares the events they log, as strings, with the
 * expected sequences. Sax2 logs SAX2 content and lexical events, with the locator's line at each
 * start tag; Sax1 logs the SAX1 document events; ErrorLog logs error-handler calls and entity
 * resolutions. Parse and ErrorsOf install a fresh recorder on a reader and parse one source. The
 * tests cover the kinds of input source, namespace features, DTD and XSD validation, entity
 * resolution, re-entrant parsing and stopping a parse from a handler.
 */
using System;
using System.Collections.Generic;
using com.quavanex.xmlparser.xmlutils;
using java.io;
using javax.xml.@namespace;
using org.xml.sax;
using org.xml.sax.ext;
using Xunit;

public class SAXReaderTests
{
    private class Sax2 : ContentHandler, LexicalHandler
    {
        public readonly List<string> Log = new List<string>();
        public Locator Locator;
        public Action<string> OnStart = q => { };

        public void setDocumentLocator(Locator l) { Locator = l; Log.Add("locator"); }
        public void startDocument() { Log.Add("startDocument"); }
        public void endDocument() { Log.Add("endDocument"); }
        public void startPrefixMapping(string p, string u) { Log.Add("map " + p + "=" + u); }
        public void endPrefixMapping(string p) { Log.Add("unmap " + p); }
        public void startElement(string u, string l, string q, Attributes a)
        {
            // Reads the locator that setDocumentLocator stored, so the reader must call
            // setDocumentLocator before the first startElement or this throws
            // NullReferenceException.
            string s = "start " + u + "|" + l + "|" + q + " @" + Locator.getLineNumber();
            for (int i = 0; i < a.getLength(); i++)
                s += " " + a.getURI(i) + "|" + a.getLocalName(i) + "|" + a.getQName(i) + "=" + a.getValue(i);
            Log.Add(s);
            // Runs after the line is logged, so a test can throw from here or start another parse
            // and still see this start tag in the log.
            OnStart(q);
        }
        public void endElement(string u, string l, string q) { Log.Add("end " + u + "|" + l + "|" + q); }
        public void characters(char[] c, int s, int n) { Log.Add("chars " + new string(c, s, n)); }
        public void ignorableWhitespace(char[] c, int s, int n) { Log.Add("ws " + new string(c, s, n)); }
        public void processingInstruction(string t, string d) { Log.Add("pi " + t + " " + d); }
        public void comment(char[] c, int s, int n) { Log.Add("comment " + new string(c, s, n)); }
        public void startCDATA() { Log.Add("startCDATA"); }
        public void endCDATA() { Log.Add("endCDATA"); }
        /// <summary>
        /// Entity boundaries are not logged, which is why expanded entity text shows up merged with
        /// the text around it.
        /// </summary>
        public void startEntity(string name) { }
        public void endEntity(string name) { }
    }

    /// <summary>
    /// Logs the SAX1 view: qualified names only, attributes as name=value, and ignorable whitespace
    /// dropped.
    /// </summary>
    private class Sax1 : DocumentHandler
    {
        public readonly List<string> Log = new List<string>();
        public void setDocumentLocator(Locator l) { Log.Add("locator"); }
        public void startDocument() { Log.Add("startDocument"); }
        public void endDocument() { Log.Add("endDocument"); }
        public void startElement(string q, AttributeList a)
        {
            string s = "start " + q;
            for (int i = 0; i < a.getLength(); i++)
                s += " " + a.getName(i) + "=" + a.getValue(i);
            Log.Add(s);
        }
        public void endElement(string q) { Log.Add("end " + q); }
        public void characters(char[] c, int s, int n) { Log.Add("chars " + new string(c, s, n)); }
        public void ignorableWhitespace(char[] c, int s, int n) { }
        public void processingInstruction(string t, string d) { Log.Add("pi " + t + " " + d); }
    }

    private class ErrorLog : ErrorHandler, EntityResolver
    {
        public readonly List<string> Log = new List<string>();
        /// <summary>
        /// Must be set before any entity is resolved; resolveEntity calls it without a null check.
        /// </summary>
        public Func<string, InputSource> Resolve;
        public void warning(SAXParseException e) { Log.Add("warning " + e.getLineNumber()); }
        public void error(SAXParseException e) { Log.Add("error " + e.getLineNumber()); }
        /// <summary>
        /// Fatal errors log line and column, the other two only the line.
        /// </summary>
        public void fatalError(SAXParseException e) { Log.Add("fatal " + e.getLineNumber() + ":" + e.getColumnNumber()); }
        public InputSource resolveEntity(string p, string id) { Log.Add("resolve " + id); return Resolve(id); }
    }

    private static InputSource Bytes(string xml)
    {
        return new InputSource(new ByteArrayInputStream(TestData.Bytes(xml)));
    }

    private static List<string> Parse(SAXReader reader, InputSource source)
    {
        Sax2 sax2 = new Sax2();
        reader.setContentHandler(sax2);
        reader.parse(source);
        return sax2.Log;
    }

    /// <summary>
    /// Swaps in a new ErrorLog but leaves the reader's current content handler in place.
    /// </summary>
    private static List<string> ErrorsOf(SAXReader reader, string xml)
    {
        ErrorLog errors = new ErrorLog();
        reader.setErrorHandler(errors);
        reader.parse(Bytes(xml));
        return errors.Log;
    }

    [Fact]
    public void ParsesByteStreamIntoContentHandlerEvents()
    {
        List<string> log = Parse(new SAXReader(), Bytes("<p:a xmlns:p='urn:p' k='v'>t</p:a>"));
        // The xmlns:p declaration is not listed as an attribute; it comes as the map and unmap
        // events around the element, and the unprefixed k gets an empty namespace URI.
        Assert.Equal(new[] { "locator", "startDocument", "map p=urn:p", "start urn:p|a|p:a @1 |k|k=v",
            "chars t", "end urn:p|a|p:a", "unmap p", "endDocument" }, log);
    }

    [Fact]
    public void FullDocumentGivesSax2Sax1AndLexicalEventsInOrder()
    {
        SAXReader reader = new SAXReader();
        Sax2 sax2 = new Sax2();
        Sax1 sax1 = new Sax1();
        // Both handlers at once: the reader fires the SAX1 and SAX2 events of each node.
        reader.setContentHandler(sax2);
        reader.setDocumentHandler(sax1);
        reader.setProperty(SAXReader.PROPERTY_LEXICAL_HANDLER, sax2);
        reader.parse(Bytes("<?xml version='1.0'?>\n<!DOCTYPE p:root [<!ENTITY ent 'ENT'>]>\n" +
            "<p:root xmlns:p='urn:p' xmlns='urn:d' p:a='1' b='2'>\n" +
            "<?pi data?><!--note--><e>t&ent;x<![CDATA[<c>]]></e><empty/></p:root>"));
        // "chars tENTx" shows text, expanded entity and text arriving as one characters call;
        // prefix mappings end in reverse order of their start, the default ("") before p.
        Assert.Equal(new[] { "locator", "startDocument", "map p=urn:p", "map =urn:d",
            "start urn:p|root|p:root @3 urn:p|a|p:a=1 |b|b=2", "chars \n", "pi pi data", "comment note",
            "start urn:d|e|e @4", "chars tENTx", "startCDATA", "chars <c>", "endCDATA", "end urn:d|e|e",
            "start urn:d|empty|empty @4", "end urn:d|empty|empty",
            "end urn:p|root|p:root", "unmap ", "unmap p", "endDocument" }, sax2.Log);
        // The SAX1 handler sees the same nodes without prefix mappings, the comment or CDATA
        // boundaries, and with prefixed attribute names.
        Assert.Equal(new[] { "locator", "startDocument", "start p:root p:a=1 b=2", "chars \n", "pi pi data",
            "start e", "chars tENTx", "chars <c>", "end e", "start empty", "end empty",
            "end p:root", "endDocument" }, sax1.Log);
    }

    [Fact]
    public void NamespaceFeaturesDecideNamesAndXmlnsAttributes()
    {
        const string xml = "<p:a xmlns:p='urn:p' p:k='v'/>";
        SAXReader reader = new SAXReader();
        reader.setFeature(SAXReader.FEATURE_NAMESPACES, false);
        // With namespaces off, URI and local name are empty, only the qualified name is given,
        // xmlns:p is an ordinary attribute and no mapping events fire.
        Assert.Equal(new[] { "locator", "startDocument", "start ||p:a @1 ||xmlns:p=urn:p ||p:k=v",
            "end ||p:a", "endDocument" }, Parse(reader, Bytes(xml)));

        reader.setFeature(SAXReader.FEATURE_NAMESPACES, true);
        reader.setFeature(SAXReader.FEATURE_NAMESPACE_PREFIXES, true);
        // Index 3 is the start line after locator, startDocument and the mapping; with prefixes
        // on, xmlns:p is listed as an attribute (its URI part left open by ".*") and p:k carries
        // urn:p.
        Assert.Matches("^start urn:p\\|a\\|p:a @1 .*\\|xmlns:p=urn:p urn:p\\|k\\|p:k=v$", Parse(reader, Bytes(xml))[3]);
    }

    // The emoji's surrogate pair straddles the 4096-char reads of the character stream.
    private static string Straddling(string encoding)
    {
        // The head is padded to 50 characters plus "<!--", making 54, and the tail "--><r a='é'>"
        // is 12, so 4029 x's bring the text to exactly 4095 characters; the emoji's high surrogate
        // is then index 4095, the last of the first 4096 read, and its low surrogate index 4096.
        string head = ("<?xml version='1.0' encoding='" + encoding + "'?>").PadRight(50) + "<!--";
        string tail = "--><r a='\u00e9'>";
        return head + new string('x', 4095 - head.Length - tail.Length) + tail + "\U0001F600\u00fc</r>";
    }

    [Fact]
    public void CharacterStreamAndSystemIdGiveTheSameEventsAsByteStream()
    {
        // The byte-stream parse is the reference; the comment and its filler give no events
        // because no lexical handler is set.
        List<string> expected = Parse(new SAXReader(), Bytes(Straddling("UTF-8")));
        Assert.Equal(new[] { "locator", "startDocument", "start |r|r @1 |a|a=\u00e9", "chars \U0001F600\u00fc",
            "end |r|r", "endDocument" }, expected);
        // The same text from a reader, from a file named by system id (with a space in its name)
        // and from a reader whose declaration says UTF-16 must all give the reference events.
        InputSource[] sources = { new InputSource(new StringReader(Straddling("UTF-8"))),
            new InputSource(TestData.File("sax doc.xml", Straddling("UTF-8"))),
            new InputSource(new StringReader(Straddling("UTF-16"))) };
        foreach (InputSource source in sources)
            Assert.Equal(expected, Parse(new SAXReader(), source));
        // The file that the reader opened itself is closed again.
        System.IO.File.Open(sources[1].getSystemId(), System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None).Close();
    }

    [Fact]
    public void RejectsUnknownFeaturesAndPropertiesAndNestedParse()
    {
        SAXReader reader = new SAXReader();
        const string x = "urn:unknown";
        // Each of the four accessors rejects an unrecognised name.
        foreach (Action call in new Action[] { () => reader.setFeature(x, true), () => reader.getFeature(x),
            () => reader.setProperty(x, null), () => reader.getProperty(x) })
            Assert.Throws<SAXNotRecognizedException>(call);

        // The handler starts a second parse on the same reader from inside the outer parse's start
        // of r; the outer parse must fail with SAXException.
        reader.setContentHandler(new Sax2 { OnStart = q => { if (q == "r") reader.parse(Bytes("<x/>")); } });
        Assert.Throws<SAXException>(() => reader.parse(Bytes("<r/>")));
        // After the failed nested call the reader must still complete a new parse to endDocument.
        Assert.Contains("endDocument", Parse(reader, Bytes("<x/>")));
    }

    [Fact]
    public void MalformedDocumentIsFatalWithLineAndColumn()
    {
        SAXReader reader = new SAXReader();
        // ParserErrorHandler prints to the console, so output is captured and restored in the
        // finally block even if the parse does not throw as expected.
        reader.setErrorHandler(new ParserErrorHandler());
        System.IO.TextWriter console = Console.Out;
        System.IO.StringWriter printed = new System.IO.StringWriter();
        Console.SetOut(printed);
        SAXParseException e;
        try
        {
            e = Assert.Throws<SAXParseException>(() => reader.parse(Bytes("<r>\n  <a></b>\n</r>")));
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Equal("2:8", e.getLineNumber() + ":" + e.getColumnNumber());
        Assert.StartsWith("Received a fatal error: org.xml.sax.SAXParseException: ", printed.ToString());
        Assert.EndsWith("Line: 2 Column: 8" + Environment.NewLine, printed.ToString());
    }

    [Fact]
    public void DtdValidationReportsErrorsWithTheirLine()
    {
        // TestData.File writes the file and gives its path, which the DOCTYPE then names as its
        // system id.
        string dtd = TestData.File("doc.dtd", "<!ELEMENT r (a)*><!ELEMENT a (#PCDATA)>");
        string valid = "<!DOCTYPE r SYSTEM '" + dtd + "'>\n<r>\n<a>x</a>\n</r>";
        string invalid = "<!DOCTYPE r SYSTEM '" + dtd + "'>\n<r>\n<b/>\n</r>";
        SAXReader reader = new SAXReader();
        reader.setValidationType(ValidationType.DTD);
        Assert.Same(ValidationType.DTD, reader.getValidationType());
        Sax2 sax2 = new Sax2();
        reader.setContentHandler(sax2);
        Assert.Empty(ErrorsOf(reader, valid));
        // GetRange(2, 4) skips locator and startDocument; with the DTD giving r element-only
        // content, the newline inside r comes as ignorable whitespace.
        Assert.Equal(new[] { "start |r|r @2", "ws \n", "start |a|a @3", "chars x" }, sax2.Log.GetRange(2, 4));
        Assert.Equal("error 3", Assert.Single(new HashSet<string>(ErrorsOf(reader, invalid))));

        // This copy refers to "doc.dtd" relatively and is parsed by system id, so the DTD has to
        // be found next to the document's file.
        string file = dtd.Replace("doc.dtd", "doc.xml");
        System.IO.File.WriteAllText(file, invalid.Replace(dtd, "doc.dtd"));
        ErrorLog errors = new ErrorLog();
        reader.setErrorHandler(errors);
        reader.parse(new InputSource(file));
        Assert.Equal("error 3", Assert.Single(new HashSet<string>(errors.Log)));

        // A DTD that cannot be found ends the parse with an exception rather than a call to error.
        Assert.Throws<SAXParseException>(() => reader.parse(Bytes(invalid.Replace(dtd, dtd + ".missing"))));
        reader.setValidationType(ValidationType.NONE);
        // With validation back to NONE the same invalid document reports nothing.
        Assert.Empty(ErrorsOf(reader, invalid));
    }

    [Fact]
    public void XsdValidationBySchemaLocationOrPreloadedSchema()
    {
        string xsd = TestData.File("s.xsd", "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' " +
            "targetNamespace='urn:s' elementFormDefault='qualified'><xs:element name='r'><xs:complexType><xs:sequence>" +
            "<xs:element name='a' type='xs:int' maxOccurs='unbounded'/></xs:sequence></xs:complexType></xs:element></xs:schema>");
        string located = "<r xmlns='urn:s' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' " +
            "xsi:schemaLocation='urn:s " + xsd + "'>\n<a>1</a>\n<a>{0}</a>\n</r>";
        SAXReader reader = new SAXReader();
        reader.setFeature(SAXReader.FEATURE_VALIDATION, true);
        reader.setFeature(SAXReader.FEATURE_VALIDATION_SCHEMA, true);
        // Turning on both the validation and schema features makes the reader report XSD as its
        // validation type.
        Assert.Same(ValidationType.XSD, reader.getValidationType());
        Assert.Empty(ErrorsOf(reader, string.Format(located, "2")));
        Assert.Equal(new[] { "error 3" }, ErrorsOf(reader, string.Format(located, "z")));

        string plain = "<r xmlns='urn:s'>\n<a>1</a>\n<a>{0}</a>\n</r>";
        reader = new SAXReader();
        // The QName carries the target namespace and, as its local part, the schema file's path; a
        // preloaded schema validates documents that have no schemaLocation.
        reader.preloadSchemas(new[] { new QName("urn:s", xsd) });
        Assert.Empty(ErrorsOf(reader, string.Format(plain, "2")));
        Assert.Equal(new[] { "error 3" }, ErrorsOf(reader, string.Format(plain, "z")));
        reader.clearPreloadedSchemas();
        // After clearing, the same invalid document passes because nothing validates it.
        Assert.Empty(ErrorsOf(reader, string.Format(plain, "z")));
    }

    [Fact]
    public void EntityResolverSuppliesTheDtd()
    {
        const string dtd = "<!ENTITY e 'h\u00e9llo'>";
        string file = TestData.File("ent.dtd", dtd);
        Func<string, InputSource>[] answers = {
            id => Bytes(dtd), id => new InputSource(new StringReader(dtd)), id => new InputSource("file://" + file) };
        foreach (var answer in answers)
        {
            SAXReader reader = new SAXReader();
            ErrorLog resolver = new ErrorLog { Resolve = answer };
            reader.setEntityResolver(resolver);
            List<string> log = Parse(reader, Bytes("<!DOCTYPE r SYSTEM '/nonexistent/ent.dtd'>\n<r>&e;</r>"));
            Assert.Equal("chars h\u00e9llo", log[3]);
            // The resolver is asked once, with the DOCTYPE's absolute path already turned into a
            // file URL.
            Assert.Equal(new[] { "resolve file:///nonexistent/ent.dtd" }, resolver.Log);
        }
        // A resolver's null asks for the default resolution.
        SAXReader plain = new SAXReader();
        // The resolver returns null here, and the reader is expected to load the DTD from its own
        // system id.
        plain.setEntityResolver(new ErrorLog { Resolve = id => null });
        Assert.Equal("chars h\u00e9llo", Parse(plain, Bytes("<!DOCTYPE r SYSTEM '" + file + "'>\n<r>&e;</r>"))[3]);
    }

    [Fact]
    public void SAXStoppingExceptionFromHandlerStopsTheParse()
    {
        SAXReader reader = new SAXReader();
        Sax2 handler = new Sax2 { OnStart = q => { if (q == "b") throw new SAXStoppingException(); } };
        reader.setContentHandler(handler);
        // The stopping exception comes out of parse as it was thrown, and nothing after the start
        // of b is reported: no end tags, no c and no endDocument.
        Assert.Throws<SAXStoppingException>(() => reader.parse(Bytes("<a><b/><c/></a>")));
        Assert.Equal(new[] { "locator", "startDocument", "start |a|a @1", "start |b|b @1" }, handler.Log);
    }
}
