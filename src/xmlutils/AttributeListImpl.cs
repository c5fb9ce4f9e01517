/*
 * Copies the attributes of the XmlReader's current node into a list of Attribute records at
 * construction and serves them through the SAX1 AttributeList lookups by position or qualified
 * name. The constructor moves the reader across each attribute and leaves it on the last one
 * visited. With no attributes the list stays null, so getLength returns 0 and every other lookup
 * returns null.
 */
namespace com.quavanex.xmlparser.xmlutils
{
	using IList = System.Collections.IList;
	using AttributeList = org.xml.sax.AttributeList;
	using XmlReader = System.Xml.XmlReader;
	
	public class AttributeListImpl : AttributeList
	{
		private const System.String NS_XMLNS = "http://www.w3.org/2000/xmlns/";
		
		private System.Collections.IList _attributes;
		
		public AttributeListImpl(XmlReader reader, bool namespaces, bool namespacePrefixes)
		{
			int count = reader.AttributeCount;
			if (count > 0)
			{
				_attributes = new System.Collections.ArrayList();
				for (int i = 0; i < count; i++)
				{
					reader.MoveToAttribute(i);
					System.String uri = reader.NamespaceURI;
					// With namespace processing on and prefix reporting off, namespace
					// declarations (which XmlReader reports under the xmlns namespace URI) are
					// dropped, so indices count only kept attributes: for p:x plus an xmlns:p
					// declaration, AttributeCount is 2 but getLength is 1.
					if (namespaces && !namespacePrefixes && System.String.Equals(NS_XMLNS, uri))
						continue;
					Attribute attr = new Attribute();
					attr.qname = reader.Name;
					attr.value = reader.Value;
					// The type is the CLR name of the reader's value type, e.g. System.String for
					// untyped text.
					attr.type = reader.ValueType.ToString();
					if (namespaces)
					{
						attr.localName = reader.LocalName;
						attr.uri = reader.NamespaceURI;
					}
					_attributes.Add(attr);
				}
			}
		}
		
		private static bool equals(System.String s1, System.String s2)
		{
			// Null matches only null; otherwise the comparison is ordinal and case-sensitive.
			return (s1 == null)?s2 == null:System.String.Equals(s1, s2);
		}
		
		public virtual int getLength()
		{
			return (_attributes == null)?0:_attributes.Count;
		}
		
		public virtual System.String getName(int index)
		{
			return ((_attributes != null) && (index >= 0) && (index < _attributes.Count))?((Attribute) _attributes[index]).qname:null;
		}
		
		public virtual System.String getType(int index)
		{
			return ((_attributes != null) && (index >= 0) && (index < _attributes.Count))?((Attribute) _attributes[index]).type:null;
		}
		
		public virtual System.String getType(System.String name)
		{
			if (_attributes != null)
			{
				int i = 0, n = _attributes.Count;
				while (i < n)
				{
					Attribute attr = (Attribute) _attributes[i];
					// Linear scan; with duplicate qualified names the first match wins.
					if (equals(attr.qname, name))
						return attr.type;
					i++;
				}
			}
			return null;
		}
		
		public virtual System.String getValue(int index)
		{
			return ((_attributes != null) && (index >= 0) && (index < _attributes.Count))?((Attribute) _attributes[index]).value:null;
		}
		
		public virtual System.String getValue(System.String name)
		{
			if (_attributes != null)
			{
				int i = 0, n = _attributes.Count;
				while (i < n)
				{
					Attribute attr = (Attribute) _attributes[i];
					if (equals(attr.qname, name))
						return attr.value;
					i++;
				}
			}
			return null;
		}
	}
}
