/*
 * Answers each position query by reading the given line-info object at call time rather than
 * keeping a snapshot, so line and column reflect its current state; public and system identifiers
 * come from the stored input source.
 */
namespace com.quavanex.xmlparser.xmlutils
{
	using System;
	using IXmlLineInfo = System.Xml.IXmlLineInfo;
	
	public class LocatorImpl : org.xml.sax.Locator
	{
		private System.Xml.IXmlLineInfo _lineInfo;
		private org.xml.sax.InputSource _source;
		
		public LocatorImpl(IXmlLineInfo lineInfo, org.xml.sax.InputSource source)
		{
			_lineInfo = lineInfo;
			_source = source;
		}
		
		public virtual System.Int32 getColumnNumber()
		{
			return _lineInfo.LinePosition;
		}
		
		public virtual System.Int32 getLineNumber()
		{
			return _lineInfo.LineNumber;
		}
		
		public virtual System.String getPublicId()
		{
			return _source.getPublicId();
		}
		
		public virtual System.String getSystemId()
		{
			return _source.getSystemId();
		}
	}
}
