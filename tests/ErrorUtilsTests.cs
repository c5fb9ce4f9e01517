/*
 * Checks how ErrorUtils reports chains of throwables and how the small XmlUtil helpers read
 * attributes and settings. toString is expected to print each throwable of a chain, outermost
 * first, separated by a "-- caused by --" marker, and printStackTrace to a PrintStream must write
 * exactly that text. getRootErrorMessage must return the deepest message. The attribute readers
 * give the value, a default or an exception, and AppSettings gives a trimmed value or the default.
 */
using System;
using System.Xml;
using ConfigurationException = com.quavanex.xmlparser.stream.ConfigurationException;
using NotWellFormedException = com.quavanex.xmlparser.stream.NotWellFormedException;
using com.quavanex.xmlparser.xmlutils;
using Xunit;

public class ErrorUtilsTests
{
    /// <summary>
    /// Marker that toString puts between links of a chain; splitting on it turns a chain of N
    /// throwables into N parts.
    /// </summary>
    private const string CausedBy = "-- caused by --";

    /// <summary>
    /// Three levels deep, and the SAXException constructor gives the IOException only to its own
    /// wrapped-exception field, not to the base constructor; reaching "disk gone" as the root
    /// therefore means following getException as well as plain causes.
    /// </summary>
    private static java.lang.Throwable Chain()
    {
        return new ConfigurationException("config failed",
            new org.xml.sax.SAXException("bad xml", new java.io.IOException("disk gone")));
    }

    private static string[] Parts(string text)
    {
        return text.Split(new[] { CausedBy }, StringSplitOptions.None);
    }

    private static XmlElement Element(string xml)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        return doc.DocumentElement;
    }

    [Fact]
    public void ToStringPrintsEachCauseDeepestLast()
    {
        string[] parts = Parts(ErrorUtils.toString(Chain()));

        Assert.Equal(3, parts.Length);
        Assert.Contains("com.quavanex.xmlparser.stream.ConfigurationException: config failed", parts[0]);
        // Parts after the first are trimmed because text can sit between the marker and the next
        // class name; the first is only checked with Contains.
        Assert.StartsWith("org.xml.sax.SAXException: bad xml", parts[1].TrimStart());
        Assert.StartsWith("java.io.IOException: disk gone", parts[2].TrimStart());
        Assert.Equal("disk gone", ErrorUtils.getRootErrorMessage(Chain()));
    }

    [Fact]
    public void PrintStackTraceToPrintStreamWritesTheSameChain()
    {
        java.lang.Throwable e = new NotWellFormedException("not well formed",
            new org.xml.sax.SAXException("bad xml", new java.lang.Exception("root")));
        java.io.ByteArrayOutputStream bytes = new java.io.ByteArrayOutputStream();

        // The PrintStream writes into a byte buffer; TestData.Text decodes it so it can be
        // compared character for character with toString.
        ErrorUtils.printStackTrace(e, new java.io.PrintStream(bytes));

        string text = TestData.Text(bytes);
        Assert.Equal(3, Parts(text).Length);
        Assert.Equal(ErrorUtils.toString(e), text);
    }

    [Fact]
    public void RootErrorMessageFollowsCausesAndWrappedExceptions()
    {
        // A throwable with nothing beneath it gives its own message, whether it is a plain
        // exception or one of the library's exception types.
        Assert.Equal("own", ErrorUtils.getRootErrorMessage(new java.lang.Exception("own")));
        Assert.Equal("alone", ErrorUtils.getRootErrorMessage(new ConfigurationException("alone")));
        Assert.Equal("sax", ErrorUtils.getRootErrorMessage(
            new NotWellFormedException("outer", new org.xml.sax.SAXException("sax"))));
        // Three levels mixing SAXException's wrapped exception with the library's exceptions; the
        // innermost message "root" must come out.
        Assert.Equal("root", ErrorUtils.getRootErrorMessage(
            new org.xml.sax.SAXException("outer",
                new ConfigurationException("middle", new NotWellFormedException("root")))));
        // A lone throwable gives no marker at all, so the marker appears only between links.
        Assert.DoesNotContain(CausedBy, ErrorUtils.toString(new java.lang.Exception("own")));
    }

    [Fact]
    public void ToUrlPrefixesFileScheme()
    {
        Assert.Equal("file:///tmp/data/a.xml", PlatformErrorUtils.toUrl("/tmp/data/a.xml").toExternalForm());
    }

    [Fact]
    public void IntAndStringAttributesGiveValueOrDefault()
    {
        // "4x" is not a number and 99999999999 is larger than Int32.MaxValue (2147483647), so each
        // exercises a different failure.
        XmlElement e = Element("<e n=\"42\" bad=\"4x\" big=\"99999999999\" s=\"text\" empty=\"\"/>");

        Assert.Equal(42, XmlUtil.Xml.GetInt32Attribute(e, "n", -1));
        Assert.Equal(-1, XmlUtil.Xml.GetInt32Attribute(e, "missing", -1));
        // Only a missing attribute falls back to the default; a present but malformed or too large
        // value throws.
        Assert.Throws<FormatException>(() => XmlUtil.Xml.GetInt32Attribute(e, "bad", -1));
        Assert.Throws<OverflowException>(() => XmlUtil.Xml.GetInt32Attribute(e, "big", -1));
        Assert.Equal("text", XmlUtil.Xml.GetStringAttribute(e, "s"));
        // A missing attribute and an empty one both give "", so callers cannot tell them apart.
        Assert.Equal("", XmlUtil.Xml.GetStringAttribute(e, "missing"));
        Assert.Equal("", XmlUtil.Xml.GetStringAttribute(e, "empty"));
    }

    [Fact]
    public void BooleanAttributeReadsTrueOrFalseInAnyCaseElseFalse()
    {
        XmlElement e = Element("<e t=\"true\" f=\"false\" one=\"1\" yes=\"yes\" upper=\"True\" lower=\"FALSE\"/>");

        Assert.True(XmlUtil.Xml.GetBooleanAttribute(e, "t"));
        Assert.False(XmlUtil.Xml.GetBooleanAttribute(e, "f"));
        Assert.False(XmlUtil.Xml.GetBooleanAttribute(e, "missing"));
        // Only the word true counts: "1" and "yes" read as false, as does a missing attribute.
        Assert.False(XmlUtil.Xml.GetBooleanAttribute(e, "one"));
        Assert.False(XmlUtil.Xml.GetBooleanAttribute(e, "yes"));
        // "True" in mixed case reads as true, and "FALSE" reads as false like any other value that
        // is not true.
        Assert.True(XmlUtil.Xml.GetBooleanAttribute(e, "upper"));
        Assert.False(XmlUtil.Xml.GetBooleanAttribute(e, "lower"));
    }

    [Fact]
    public void AppSettingsGivesTrimmedValueOrDefault()
    {
        // The "padded" setting is expected back as "value" with its surrounding whitespace
        // trimmed; a setting that is empty or absent gives the default.
        Assert.Equal("value", XmlUtil.ConfigurationSettings.AppSettings("padded", "default"));
        Assert.Equal("default", XmlUtil.ConfigurationSettings.AppSettings("empty", "default"));
        Assert.Equal("default", XmlUtil.ConfigurationSettings.AppSettings("missing", "default"));
    }
}
