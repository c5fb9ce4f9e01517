/*
 * A SAX exception subtype with an empty message, recognizable only by its type.
 */
namespace com.quavanex.xmlparser.xmlutils
{
	public class SAXStoppingException : org.xml.sax.SAXException
	{
		public SAXStoppingException() : base("")
		{
		}
	}
}
