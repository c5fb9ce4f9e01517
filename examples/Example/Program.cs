/*
 * Parses the file named by the first argument or, given none, a small catalog written to a
 * temporary file. The same file is read twice: a SAX pass that reports only element starts through
 * ElementPrinter, then an XMLReader pass whose document XMLWriter prints to java.lang.System.out.
 * Main returns 0 when both passes succeed and 1 when either throws a SAXException.
 */
using System;
using com.quavanex.xmlparser.stream;
using com.quavanex.xmlparser.stream.impl;
using com.quavanex.xmlparser.xmlutils;

/// <summary>
/// Reads an XML file with SAXReader, printing each element start, then with XMLReader, and prints
/// the document back with XMLWriter. Given no file, it first writes one with the streaming writer.
/// </summary>
class Program
{
    static int Main(string[] args)
    {
        string path = args.Length > 0 ? args[0] : WriteSample();
        SAXReader saxReader = new SAXReader();
        saxReader.setContentHandler(new ElementPrinter());
        saxReader.setErrorHandler(new ParserErrorHandler());
        // Only SAXException is caught below; any other exception, such as a failure to open the
        // file, escapes Main.
        try
        {
            saxReader.parse(new org.xml.sax.InputSource(path));
            XMLReader reader = new XMLReader();
            reader.parse(new org.xml.sax.InputSource(path));
            new XMLWriter(java.lang.System.@out).print(reader.getDocument());
            return 0;
        }
        catch (org.xml.sax.SAXException)
        {
            return 1;
        }
    }

    static string WriteSample()
    {
        string path = System.IO.Path.GetTempFileName();
        java.util.Map options = new java.util.HashMap();
        // int.Parse throws a FormatException when the indentation setting is not a whole number,
        // before the output file is opened.
        int indentation = int.Parse(XmlUtil.ConfigurationSettings.AppSettings("indentation", "0"));
        // The option map holds objects, so the number goes in boxed as a java.lang.Integer.
        options.put(Factory.OPT_CATINDENTATION, new java.lang.Integer(indentation));
        Factory factory = new FactoryImpl();
        java.io.FileOutputStream output = new java.io.FileOutputStream(path);
        IWriter writer = factory.createWriter(factory.createOutputSource(output), options);
        writer.writeStartDocument(false);
        writer.writeStartElement("catalog");
        writer.writeAttribute("version", "1");
        writer.writeComment(" written by the example ");
        writer.writeStartElement("book");
        writer.writeAttribute("id", "b1");
        writer.writeCharacters("XML & streams");
        writer.writeEndElement();
        writer.writeStartElement("book");
        writer.writeAttribute("id", "b2");
        writer.writeEndDocument();
        // The file is closed before its path is returned, so the parses that follow read a
        // complete file.
        output.close();
        return path;
    }

    class ElementPrinter : org.xml.sax.ContentHandler
    {
        /// <summary>
        /// For &lt;book id="b1"&gt; this prints start book id="b1"; attribute values are printed as
        /// given, without escaping.
        /// </summary>
        public void startElement(string uri, string localName, string qName, org.xml.sax.Attributes atts)
        {
            string line = "start " + qName;
            for (int i = 0; i < atts.getLength(); i++)
                line += " " + atts.getQName(i) + "=\"" + atts.getValue(i) + "\"";
            Console.WriteLine(line);
        }

        /// <summary>
        /// The remaining callbacks do nothing, so text, end tags and processing instructions
        /// produce no output.
        /// </summary>
        public void setDocumentLocator(org.xml.sax.Locator locator) { }
        public void startDocument() { }
        public void endDocument() { }
        public void startPrefixMapping(string prefix, string uri) { }
        public void endPrefixMapping(string prefix) { }
        public void endElement(string uri, string localName, string qName) { }
        public void characters(char[] ch, int start, int length) { }
        public void ignorableWhitespace(char[] ch, int start, int length) { }
        public void processingInstruction(string target, string data) { }
    }
}
