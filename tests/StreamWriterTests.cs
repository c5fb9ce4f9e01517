/*
 * Exercises the stream writer made by Factory and FactoryImpl by writing documents into a
 * ByteArrayOutputStream and checking the exact text. One sample document is written under several
 * option maps, compared with a fixed indented form and read back with System.Xml. Other tests
 * check encoding, the scope of prefix bindings, the message of each well-formedness error,
 * rejection of every call once the document is closed, and ConfigurationException for bad option
 * values. Writer builds a fresh writer per call, so each case starts from an empty document.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using com.quavanex.xmlparser.stream;
using com.quavanex.xmlparser.stream.impl;
using Xunit;
using Bytes = java.io.ByteArrayOutputStream;
using Int = java.lang.Integer;

public class StreamWriterTests
{
    private const string NS_URI = "http://www.w3.org/2000/xmlns/";
    private const string XML_URI = "http://www.w3.org/XML/1998/namespace";
    /// <summary>
    /// Options take boxed Java values; a plain string "true" is rejected by the option test below.
    /// </summary>
    private static readonly java.lang.Boolean Sorted = new java.lang.Boolean(true);

    /// <summary>
    /// Expected output for indentation 2, sorted attributes and UTF-8: attributes in ordinal order
    /// (a, b, xmlns:p), and the tab, LF and CR in b written as character references so that reading
    /// back keeps them.
    /// </summary>
    private static readonly string Indented = string.Join("\n",
        "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>",
        "<!DOCTYPE p:root SYSTEM \"root.dtd\" [<!ENTITY ent \"E\">]>",
        "<p:root a=\"1\" b=\"x&amp;&quot;&lt;&#x9;&#xA;&#xD;\" xmlns:p=\"urn:p\">",
        "  <p:child>1 &amp; 2 &lt; 3 é</p:child>",
        "  <x/>",
        "  <data>",
        "    <![CDATA[<raw> & ]]>",
        "    <!-- note -->",
        "    <?pi go ?>&ent;&#xe9;<raw/>",
        "  </data>",
        "</p:root>",
        "");

    /// <summary>
    /// Takes alternating key and value arguments; an odd count would index past the end of the
    /// array.
    /// </summary>
    private static java.util.Map Options(params object[] pairs)
    {
        var map = new java.util.HashMap();
        for (int i = 0; i < pairs.Length; i += 2)
            map.put(pairs[i], pairs[i + 1]);
        return map;
    }

    private static IWriter Writer(java.util.Map options, Bytes output = null)
    {
        Factory factory = new FactoryImpl();
        return factory.createWriter(factory.createOutputSource(output ?? new Bytes()), options);
    }

    private static string WriteSample(java.util.Map options)
    {
        var output = new Bytes();
        IWriter w = Writer(options, output);
        // Passing false leaves out the standalone declaration; true, as in the IMPL_DS test,
        // writes standalone="yes".
        w.writeStartDocument(false);
        w.writeDocumentType("p:root", null, "root.dtd", "<!ENTITY ent \"E\">");
        w.writeStartElement("root", "urn:p", "p");
        w.writeAttribute("b", "x&\"<\t\n\r");
        // The prefix binding is declared as an attribute in the xmlns namespace after the start
        // tag; the child below, given only the URI, is written as "p:child" through this binding.
        w.writeAttribute("p", "urn:p", NS_URI);
        w.writeAttribute("a", "1");
        w.writeStartElement("child", "urn:p");
        w.writeCharacters("1 & 2 < 3 é");
        w.writeEndElement();
        w.writeCharacters("  ");
        w.writeStartElement("x"); w.writeEndElement();
        w.writeStartElement("data");
        w.writeCData("<raw> & ");
        w.writeComment(" note ");
        w.writeProcessingInstruction("pi", "go");
        // 233 is written in hex as "&#xe9;".
        w.writeEntityReference("ent"); w.writeCharacterEntity(233);
        w.writeRawXml("<raw/>");
        w.writeEndDocument();
        return TestData.Text(output);
    }

    private static XmlElement Read(byte[] bytes)
    {
        var doc = new XmlDocument();
        // DtdProcessing.Parse lets &ent; expand from the internal subset, while a null XmlResolver
        // keeps root.dtd from being fetched.
        var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null };
        using (XmlReader reader = XmlReader.Create(new MemoryStream(bytes), settings))
            doc.Load(reader);
        return doc.DocumentElement;
    }

    private static void Rejects(string message, Action call) =>
        Assert.Equal(message, Assert.Throws<NotWellFormedException>(call).Message);

    [Fact]
    public void WritesDocumentThroughFactoryNamedInImplDs()
    {
        // IMPL_DS holds the name of a type in the Factory's assembly, which is created by
        // reflection; null options give the compact form with only a final newline.
        var factory = (Factory) Activator.CreateInstance(typeof(Factory).Assembly.GetType(Factory.IMPL_DS));
        var output = new Bytes();
        IWriter w = factory.createWriter(factory.createOutputSource(output), null);
        w.writeStartDocument(true);
        w.writeStartElement("doc");
        w.writeAttribute("id", "1");
        w.writeCharacters("hi");
        w.writeEndElement();
        w.writeEndDocument();
        Assert.Equal("<?xml version=\"1.0\" standalone=\"yes\" ?><doc id=\"1\">hi</doc>\n", TestData.Text(output));
    }

    [Fact]
    public void IndentedOutputIsSortedEscapedClosedAndReadsBack()
    {
        string xml = WriteSample(Options(Factory.OPT_CATINDENTATION, new Int(2),
            Factory.OPT_SORTATTRIBUTES, Sorted, Factory.OPT_ENCODING, "UTF-8"));
        Assert.Equal(Indented, xml);
        XmlElement root = Read(Encoding.UTF8.GetBytes(xml));
        Assert.Equal("urn:p", root.NamespaceURI);
        Assert.Equal("x&\"<\t\n\r", root.GetAttribute("b"));
        XmlNode[] children = root.ChildNodes.Cast<XmlNode>().ToArray();
        // Indentation and the "  " text are whitespace-only and not kept by the default
        // XmlDocument, so only the three elements remain.
        Assert.Equal(new[] { "p:child", "x", "data" }, children.Select(n => n.Name));
        Assert.Equal("1 & 2 < 3 é", children[0].InnerText);
        // "<raw> & " from the CDATA, "E" from the entity and é from the character reference; the
        // comment, PI and empty raw element add no text.
        Assert.Equal("<raw> & Eé", children[2].InnerText);
    }

    [Fact]
    public void NoOptionsGiveCompactFormAndCrlfWithTabsBreaksEveryLine()
    {
        string compact = WriteSample(null);
        // Without sorting the attribute order is not fixed.
        string attributes = Regex.Match(compact, "<p:root ([^>]*)>").Groups[1].Value;
        Assert.Equal(new[] { "a=\"1\"", "b=\"x&amp;&quot;&lt;&#x9;&#xA;&#xD;\"", "xmlns:p=\"urn:p\"" },
            attributes.Split(' ').OrderBy(a => a, StringComparer.Ordinal));
        // Without an encoding option the declaration has no encoding attribute; a newline follows
        // the declaration, none follows the DOCTYPE.
        Assert.Equal("<?xml version=\"1.0\" ?>\n<!DOCTYPE p:root SYSTEM \"root.dtd\" [<!ENTITY ent \"E\">]>"
            + "<p:root " + attributes + "><p:child>1 &amp; 2 &lt; 3 é</p:child>  <x/><data><![CDATA[<raw> & ]]>"
            + "<!-- note --><?pi go ?>&ent;&#xe9;<raw/></data></p:root>\n", compact);

        string crlf = WriteSample(Options(Factory.OPT_CATINDENTATION, new Int(1),
            Factory.OPT_INDENTATIONCHAR, new java.lang.Character('\t'), Factory.OPT_LINESEPARATOR, "\r\n",
            Factory.OPT_SORTATTRIBUTES, Sorted, Factory.OPT_ENCODING, "UTF-8"));
        // Each "\n" plus N spaces becomes "\r\n" plus N/2 tabs, so "\n    <![CDATA" turns into
        // "\r\n\t\t<![CDATA".
        Assert.Equal(Regex.Replace(Indented, "\n( *)", m => "\r\n" + new string('\t', m.Groups[1].Length / 2)), crlf);
    }

    [Fact]
    public void OtherEncodingEncodesEveryFragmentInIt()
    {
        var output = new Bytes();
        IWriter w = Writer(Options(Factory.OPT_ENCODING, "ISO-8859-1"), output);
        w.writeStartDocument(false);
        w.writeStartElement("é");
        w.writeCharacters("é");
        w.writeEndDocument();
        byte[] bytes = (byte[]) (object) output.toByteArray();
        // In ISO-8859-1 é is a single byte, in the element name as in the text.
        Assert.Equal(Encoding.GetEncoding("ISO-8859-1").GetBytes("<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?><é>é</é>\n"), bytes);
    }

    [Fact]
    public void PrefixBindingsAreScopedToTheElementThatMadeThem()
    {
        var output = new Bytes();
        IWriter w = Writer(null, output);
        w.writeStartElement("r");
        w.writeStartElement("a", "urn:q", "q");
        w.writeAttribute("q", "urn:q", NS_URI);
        w.writeStartElement("b", "urn:q");
        // The xml prefix needs no declaration.
        w.writeAttribute("space", "preserve", XML_URI);
        w.writeEndElement(); w.writeEndElement();
        // After a is closed, urn:q has no prefix any more; the failed call writes nothing and r
        // stays open in the output.
        Rejects("No defined prefix for uri.", () => w.writeStartElement("s", "urn:q"));
        Assert.Equal("<r><q:a xmlns:q=\"urn:q\"><q:b xml:space=\"preserve\"/></q:a>", TestData.Text(output));
    }

    private static Action<IWriter> InA(Action<IWriter> call) => w => { w.writeStartElement("a"); call(w); };

    [Fact]
    public void EachWellFormednessCheckThrowsItsMessage()
    {
        // Each case runs on a fresh writer: text or a top-level position leaves no element to take
        // attributes, a DOCTYPE after the root has started is refused, and 0x110000 lies past the
        // last code point 0x10FFFF.
        var cases = new (string, Action<IWriter>)[]
        {
            ("No current element.", w => { w.writeStartElement("a"); w.writeCharacters("t"); w.writeAttribute("b", "1"); }),
            ("No current element.", w => w.writeCharacters("t")),
            ("No open document.", w => w.writeEndDocument()),
            ("Cannot write the XML declaration.", w => { w.writeStartDocument(false); w.writeStartDocument(false); }),
            ("Cannot write the document type.", w => { w.writeStartDocument(false); w.writeStartElement("a"); w.writeDocumentType("a", null, null, null); }),
            ("Invalid public id.", w => { w.writeStartDocument(false); w.writeDocumentType("a", "p{", "s", null); }),
            ("Illegal sequence '--' in comment.", w => w.writeComment("a--b")),
            ("Illegal sequence ']]>' in character data.", InA(w => w.writeCharacters("]]>"))),
            ("Attribute already defined.", w => { w.writeStartElement("a"); w.writeAttribute("b", "1"); w.writeAttribute("b", "2"); }),
            ("No defined prefix for uri.", InA(w => w.writeAttribute("b", "1", "urn:x"))),
            ("Invalid value for attribute xml:space.", InA(w => w.writeAttribute("space", "keep", XML_URI))),
            ("Invalid name.", w => w.writeStartElement("1a")),
            ("Invalid ncname.", w => w.writeStartElement("a", "urn:x", "p:q")),
            ("Invalid XML characters.", InA(w => w.writeCharacters("\u0001"))),
            ("Illegal processing instruction target.", w => w.writeProcessingInstruction("XmL", "d")),
            ("Invalid characters in processing instruction data.", w => w.writeProcessingInstruction("t", "?>")),
            ("Invalid character entity.", w => w.writeCharacterEntity(0x110000)),
        };
        foreach (var (message, call) in cases)
            Rejects(message, () => call(Writer(null)));
    }

    [Fact]
    public void EveryCallAfterEndDocumentIsRejected()
    {
        // writeEndDocument closes the still open a, after which every method, a second
        // writeEndDocument too, must throw the same message.
        IWriter w = Writer(null);
        w.writeStartDocument(false);
        w.writeStartElement("a");
        w.writeEndDocument();
        foreach (Action call in new Action[] {
            () => w.writeStartDocument(false), () => w.writeStartElement("a", "u", "p"), () => w.writeAttribute("a", "v", "u", "p"),
            () => w.writeProcessingInstruction("t", "d"), () => w.writeComment("c"), () => w.writeDocumentType("a", null, null, null),
            () => w.writeCData("c"), () => w.writeCharacters("c"), () => w.writeEntityReference("e"),
            () => w.writeCharacterEntity(65), () => w.writeEndElement(), () => w.writeEndDocument(), () => w.writeRawXml("<b/>") })
            Rejects("The document has already been closed.", call);
    }

    [Fact]
    public void BadOptionThrowsConfigurationExceptionNamingItWithCause()
    {
        var cases = new (string, object, string)[]
        {
            (Factory.OPT_CATINDENTATION, "2", null),
            (Factory.OPT_CATINDENTATION, new Int(-1), "Negative indentation not allowed."),
            (Factory.OPT_INDENTATIONCHAR, "x", null),
            (Factory.OPT_SORTATTRIBUTES, "true", null),
            (Factory.OPT_ENCODING, new Int(1), null),
            (Factory.OPT_LINESEPARATOR, "\t", "Invalid line separator."),
        };
        foreach (var (option, value, cause) in cases)
        {
            var e = Assert.Throws<ConfigurationException>(() => Writer(Options(option, value)));
            Assert.Equal("Invalid value for option " + option + ".", e.Message);
            // Whatever the option, the message names it and a cause is attached.
            Assert.NotNull(e.getCause());
            Assert.Equal(cause ?? e.getCause().getMessage(), e.getCause().getMessage());
        }
    }
}
