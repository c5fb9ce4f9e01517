/*
 * Tests drive XMLReader through byte streams, character streams, system ids and files under
 * validation NONE, DTD and XSD, then check the resulting tree through the org.w3c.dom interfaces
 * and through XMLWriter's printed text. The DTD and schema files are written once, by static
 * initializers, into fresh temporary folders. Doc and Printed build a test document and the text
 * the writer is expected to produce for it. Beside puts a document next to a DTD or schema so
 * relative ids resolve, and Read sets the validation type and resolver on a new reader, then
 * parses and returns the document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using com.quavanex.xmlparser.xmlutils;
using com.quavanex.xmlutils;
using org.w3c.dom;
using org.xml.sax;
using Xunit;

public class XMLReaderTests
{
    /// <summary>
    /// Attributes appear in source order b, a, B, and their values hold escaped characters, so both
    /// ordering and unescaping can be checked.
    /// </summary>
    private const string Body = "<root b=\"x&amp;&lt;&quot;\" a=\"2\" B=\"3\">\n <item>t &amp; &lt; u \u00e9</item><![CDATA[c<d]]><?pi data?><!-- note --></root>";
    /// <summary>
    /// Root r gets attribute c with default "dflt", so a DTD-validated r has one attribute; i
    /// allows only text, so an x child is invalid. The same text is what Resolver returns.
    /// </summary>
    private const string RDtdText = "<!ELEMENT r (i*)>\n<!ATTLIST r c CDATA \"dflt\">\n<!ELEMENT i (#PCDATA)>\n";
    private const string Missing = "/nonexistent-xmlparser/r.dtd";
    // Under validation NONE this DTD must not be read: it would reject the document and add attribute c.
    private static readonly string RootDtd = TestData.File("root.dtd", "<!ELEMENT root EMPTY>\n<!ATTLIST root c CDATA \"dflt\">\n");
    /// <summary>
    /// Written once; Beside later places doc.xml in this same folder, overwriting the previous one
    /// each time.
    /// </summary>
    private static readonly string RDtd = TestData.File("r.dtd", RDtdText);
    /// <summary>
    /// Element i is typed xs:int, so the content "x" fails validation while "1" passes.
    /// </summary>
    private static readonly string Xsd = TestData.File("s.xsd", "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\"><xs:element name=\"r\"><xs:complexType><xs:sequence>"
        + "<xs:element name=\"i\" type=\"xs:int\" maxOccurs=\"unbounded\"/></xs:sequence></xs:complexType></xs:element></xs:schema>");

    /// <summary>
    /// Records close so tests see whether print closed it: the one-argument print is expected to
    /// close it, and print with false to leave it open.
    /// </summary>
    private class ClosingStream : java.io.ByteArrayOutputStream
    {
        public bool Closed;
        public override void close() { Closed = true; }
    }

    /// <summary>
    /// Records each system id it is asked for and returns the RDtdText DTD whatever the id, unless
    /// Default is set, when it returns null.
    /// </summary>
    private class Resolver : EntityResolver
    {
        public readonly List<string> Ids = new List<string>();
        public bool Default;
        public InputSource resolveEntity(string publicId, string systemId)
        {
            Ids.Add(systemId);
            return Default ? null : new InputSource(new java.io.ByteArrayInputStream(TestData.Bytes(RDtdText)));
        }
    }

    private static string Doc(string dtd, string decl = "<?xml version=\"1.0\"?>")
    {
        // The path is inserted unescaped into the system literal.
        return decl + "<!DOCTYPE root SYSTEM \"" + dtd + "\">" + Body;
    }

    private static string Printed(string dtd)
    {
        string nl = Environment.NewLine;
        // The writer is expected to add encoding UTF-8, put Environment.NewLine after the
        // declaration, the doctype, the item element and the end, keep the source "\n" as it is,
        // drop the comment, and order attributes B, a, b.
        return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + nl + "<!DOCTYPE root SYSTEM \"" + dtd + "\">" + nl
            + "<root B=\"3\" a=\"2\" b=\"x&amp;&lt;&quot;\">\n <item>t &amp; &lt; u \u00e9</item>" + nl + "<![CDATA[c<d]]><?pi data?></root>" + nl;
    }

    private static InputSource Stream(string xml)
    {
        // UTF-8 bytes with no system id, so there is no base URI.
        return new InputSource(new java.io.ByteArrayInputStream(TestData.Bytes(xml)));
    }

    // A document file in the folder of the given file, so relative system ids resolve against it.
    private static InputSource Beside(string file, string xml)
    {
        string path = Path.Combine(Path.GetDirectoryName(file), "doc.xml");
        File.WriteAllText(path, xml);
        // The system id is the file path, so relative DTD or schema names resolve in the file's
        // folder.
        return new InputSource(path);
    }

    private static Document Read(ValidationType type, InputSource source, EntityResolver resolver = null)
    {
        XMLReader reader = new XMLReader();
        reader.setValidationType(type);
        reader.setEntityResolver(resolver);
        reader.parse(source);
        return reader.getDocument();
    }

    private static string Located(string body, string xsd)
    {
        // Only the literal "<r>" is replaced, so the body must open with exactly that start tag.
        return body.Replace("<r>", "<r xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:noNamespaceSchemaLocation=\"" + xsd + "\">");
    }

    [Fact]
    public void ParsesByteStreamAndPrintsDocument()
    {
        XMLReader reader = new XMLReader();
        reader.parse(new java.io.ByteArrayInputStream(TestData.Bytes(Doc(RootDtd))));
        ClosingStream output = new ClosingStream();
        new XMLWriter(output).print(reader.getDocument());
        Assert.Equal(Printed(RootDtd), TestData.Text(output));
        Assert.True(output.Closed);

        ClosingStream part = new ClosingStream();
        new XMLWriter(part).print(reader.getDocument().getDocumentElement(), false);
        // Printing the element with false yields only the text from "<root" onward, without
        // declaration or doctype.
        Assert.Equal(Printed(RootDtd).Substring(Printed(RootDtd).IndexOf("<root")), TestData.Text(part));
    }

    [Fact]
    public void DomViewGivesTypesNamesValuesAndLinks()
    {
        Document doc = Read(ValidationType.NONE, Stream(Doc(RootDtd)));
        // DOM node types: 9 document, 10 document type, 2 attribute, 1 element, 3 text, 4 CDATA, 7
        // processing instruction, 8 comment.
        Assert.Equal(9, doc.getNodeType());
        Assert.Null(doc.getAttributes());
        NodeList top = doc.getChildNodes();
        // Doctype and root element; asking for index 2, one past the end, gives null.
        Assert.Equal(2, top.getLength());
        DocumentType type = Assert.IsAssignableFrom<DocumentType>(top.item(0));
        Assert.Equal("10 root " + RootDtd, type.getNodeType() + " " + type.getNodeName() + " " + type.getSystemId());
        Assert.Null(type.getPublicId());
        Assert.Null(top.item(2));

        Element root = doc.getDocumentElement();
        Assert.Equal("root", root.getTagName());
        NamedNodeMap attrs = root.getAttributes();
        Assert.IsAssignableFrom<Attr>(attrs.item(0));
        // The map keeps source order b, a, B, and "x&amp;&lt;&quot;" reads back as x&<".
        Assert.Equal("2 b=x&<\" a=2 B=3", attrs.item(0).getNodeType() + " "
            + string.Join(" ", Enumerable.Range(0, attrs.getLength()).Select(i => attrs.item(i).getNodeName() + "=" + attrs.item(i).getNodeValue())));

        NodeList kids = root.getChildNodes();
        // The comment is kept in the tree even though the printed form omits it.
        Assert.Equal("3 #text|1 item|4 #cdata-section|7 pi|8 #comment", string.Join("|",
            Enumerable.Range(0, kids.getLength()).Select(i => kids.item(i).getNodeType() + " " + kids.item(i).getNodeName())));
        // Whitespace before item stays as its own text node.
        Assert.Equal("\n ", kids.item(0).getNodeValue());
        Assert.Null(kids.item(0).getAttributes());
        Element item = Assert.IsAssignableFrom<Element>(kids.item(1));
        Assert.Null(item.getNodeValue());
        Assert.Equal("t & < u \u00e9", item.getChildNodes().item(0).getNodeValue());
        Assert.Equal("c<d", item.getNextSibling().getNodeValue());
        Assert.Equal("data| note ", kids.item(3).getNodeValue() + "|" + kids.item(4).getNodeValue());
        Assert.Null(kids.item(4).getNextSibling());
        Assert.Equal("root", item.getOwnerDocument().getDocumentElement().getTagName());
        Assert.NotNull(doc.getImplementation());
        Assert.Null(Utils.ToJavaNode(null));

        // Under NONE the missing DTD is not read, so the PUBLIC id only has to reach the doctype
        // node.
        Document other = Read(ValidationType.NONE, Stream("<!DOCTYPE r PUBLIC \"-//Q//EN\" \"" + Missing + "\"><r xml:space=\"preserve\"> </r>"));
        Assert.Equal("-//Q//EN", ((DocumentType) other.getChildNodes().item(0)).getPublicId());
        Node space = other.getDocumentElement().getChildNodes().item(0);
        // With xml:space="preserve", the single space remains a text child.
        Assert.Equal("3 #text", space.getNodeType() + " " + space.getNodeName());
    }

    // A character stream ignores the encoding declaration, as in SAX.
    [Fact]
    public void CharacterStreamAndSystemIdGiveTheSameTree()
    {
        string decl = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>";
        // é becomes one Latin-1 byte, so the byte-stream and file sources decode correctly only if
        // the declared encoding is honoured.
        byte[] latin1 = Encoding.GetEncoding("ISO-8859-1").GetBytes(Doc(RootDtd, decl));
        string path = TestData.File("doc.xml", "");
        File.WriteAllBytes(path, latin1);
        // Four ways in to one document; each must print the same UTF-8 text.
        InputSource[] sources = {
            new InputSource(new java.io.ByteArrayInputStream((sbyte[]) (object) latin1)),
            new InputSource(path),
            new InputSource(new java.io.StringReader(Doc(RootDtd))),
            new InputSource(new java.io.StringReader(Doc(RootDtd, decl))),
        };
        foreach (InputSource source in sources)
        {
            ClosingStream output = new ClosingStream();
            new XMLWriter(output).print(Read(ValidationType.NONE, source), false);
            Assert.Equal(Printed(RootDtd), TestData.Text(output));
            Assert.False(output.Closed);
        }
    }

    [Fact]
    public void NoValidationNeitherReadsNorResolvesExternalDtd()
    {
        Resolver resolver = new Resolver();
        Assert.Equal("root", Read(ValidationType.NONE, Stream(Doc(Missing)), resolver).getDocumentElement().getTagName());
        // Three attributes show the missing relative DTD was neither read nor reported, and no
        // default c was added.
        Assert.Equal(3, Read(ValidationType.NONE, Beside(TestData.File("x", ""), Doc("missing.dtd")), resolver).getDocumentElement().getAttributes().getLength());
        // The resolver was never consulted.
        Assert.Empty(resolver.Ids);
    }

    [Fact]
    public void DtdValidationReadsDtdFromFileOrEntityResolver()
    {
        string valid = "<!DOCTYPE r SYSTEM \"{0}\">\n<r><i>x</i></r>", invalid = "<!DOCTYPE r SYSTEM \"{0}\">\n<r>\n<x/></r>";
        // The DTD default supplies c="dflt" as the only attribute.
        Node c = Read(ValidationType.DTD, Beside(RDtd, string.Format(valid, "r.dtd"))).getDocumentElement().getAttributes().item(0);
        Assert.Equal("c=dflt", c.getNodeName() + "=" + c.getNodeValue());
        Assert.Equal(3, Assert.Throws<SAXParseException>(() => Read(ValidationType.DTD, Beside(RDtd, string.Format(invalid, "r.dtd")))).getLineNumber());

        Resolver resolver = new Resolver();
        // The resolver's DTD stands in for the missing file, giving one defaulted attribute.
        Assert.Equal(1, Read(ValidationType.DTD, Beside(RDtd, string.Format(valid, Missing)), resolver).getDocumentElement().getAttributes().getLength());
        Assert.Equal(new[] { "file://" + Missing }, resolver.Ids);
        Assert.Equal(3, Assert.Throws<SAXParseException>(() => Read(ValidationType.DTD, Beside(RDtd, string.Format(invalid, Missing)), resolver)).getLineNumber());
        // A resolver's null asks for the default resolution.
        Assert.Equal(1, Read(ValidationType.DTD, Beside(RDtd, string.Format(valid, "r.dtd")), new Resolver { Default = true }).getDocumentElement().getAttributes().getLength());

        // Without a resolver the missing file's error, kept by the resolver, is thrown.
        Assert.ThrowsAny<IOException>(() => Read(ValidationType.DTD, Beside(RDtd, string.Format(valid, Missing))));
    }

    [Fact]
    public void XsdValidationBySchemaLocationOrPreloadedSchemas()
    {
        string valid = "<r>\n<i>1</i></r>", invalid = "<r>\n<i>x</i></r>";
        Assert.Equal("r", Read(ValidationType.XSD, Beside(Xsd, Located(valid, "s.xsd"))).getDocumentElement().getTagName());
        Assert.Equal(2, Assert.Throws<SAXParseException>(() => Read(ValidationType.XSD, Beside(Xsd, Located(invalid, "s.xsd")))).getLineNumber());

        XMLReader reader = new XMLReader();
        reader.setValidationType(ValidationType.XSD);
        // An empty namespace paired with the schema path; the bodies carry no schema location, so
        // only the preloaded schema can validate them.
        reader.preloadSchemas(new[] { new javax.xml.@namespace.QName("", Xsd) });
        reader.parse(Stream(valid));
        Assert.Equal("r", reader.getDocument().getDocumentElement().getTagName());
        // The same reader parses again after a successful parse, with the preloaded schema still
        // applied.
        Assert.Equal(2, Assert.Throws<SAXParseException>(() => reader.parse(Stream(invalid))).getLineNumber());
        // Preloading a schema file that does not exist fails at once with SAXException.
        Assert.Throws<SAXException>(() => reader.preloadSchemas(new[] { new javax.xml.@namespace.QName("", Missing) }));
    }

    // Without a system id there is no base URI: absolute DTD and schema paths must still resolve.
    [Fact]
    public void ValidatesDocumentsReadFromStreams()
    {
        // RDtd is an absolute path, so it resolves without a base URI.
        Assert.Equal(1, Read(ValidationType.DTD, Stream("<!DOCTYPE r SYSTEM \"" + RDtd + "\"><r><i>x</i></r>")).getDocumentElement().getAttributes().getLength());
        Assert.Throws<SAXParseException>(() => Read(ValidationType.DTD, Stream("<!DOCTYPE r SYSTEM \"" + RDtd + "\"><r><x/></r>")));
        Assert.Equal("r", Read(ValidationType.XSD, Stream(Located("<r><i>1</i></r>", Xsd))).getDocumentElement().getTagName());
        Assert.Throws<SAXParseException>(() => Read(ValidationType.XSD, Stream(Located("<r><i>x</i></r>", Xsd))));
    }

    [Fact]
    public void MalformedInputThrowsWithPositionAndNewDocumentIsEmpty()
    {
        SAXParseException e = Assert.Throws<SAXParseException>(() => new XMLReader().parse(new java.io.ByteArrayInputStream(TestData.Bytes("<a>\n  <b></a>"))));
        Assert.Equal("2:8", e.getLineNumber() + ":" + e.getColumnNumber());

        // Built without parsing: no children and no document element.
        Document empty = new XMLReader().newDocument();
        Assert.Equal(9, empty.getNodeType());
        Assert.Equal(0, empty.getChildNodes().getLength());
        Assert.Null(empty.getDocumentElement());
        Assert.NotNull(new XMLReader().getImplementation());
    }
}
