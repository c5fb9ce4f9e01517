/*
 * Mutable record of one attribute's qualified and local names, namespace URI, type and value.
 */
namespace com.quavanex.xmlparser.xmlutils
{
	using System;
	
	public class Attribute
	{
		public Attribute()
		{
		}
		
		public System.String localName;
		
		public System.String uri;
		
		public System.String qname;
		
		public System.String type;
		
		public System.String value;
	}
}
