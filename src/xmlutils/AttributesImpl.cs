/*
 * Builds a SAX2 Attributes view of the XmlReader's current node by copying each attribute into an
 * Attribute record at construction, then answers lookups by position, qualified name, or namespace
 * URI plus local name. Name lookups run one of the two getIndex scans and then the index
 * accessors, so a miss and an out-of-range index both yield null. The reader is left on the last
 * attribute visited; with no attributes the list stays null and getLength returns 0.
 */
namespace com.quavanex.xmlparser.xmlutils
{
	using IList = System.Collections.IList;
	using Attributes = org.xml.sax.Attributes;
	using XmlReader = System.Xml.XmlReader;
	
	public class AttributesImpl : Attributes
	{
		private const System.String NS_XMLNS = "http://www.w3.org/2000/xmlns/";
		
		private System.Collections.IList _attributes;
		
		public AttributesImpl(XmlReader reader, bool namespaces, bool namespacePrefixes)
		{
			int count = reader.AttributeCount;
			if (count > 0)
			{
				_attributes = new System.Collections.ArrayList();
				for (int i = 0; i < count; i++)
				{
					reader.MoveToAttribute(i);
					System.String uri = reader.NamespaceURI;
					// Namespace declarations are left out when namespaces are on but prefixes are
					// not requested, so positions count only the kept attributes.
					if (namespaces && !namespacePrefixes && System.String.Equals(NS_XMLNS, uri))
						continue;
					Attribute attr = new Attribute();
					attr.qname = reader.Name;
					attr.value = reader.Value;
					// The CLR name of the reader's value type, e.g. System.String for untyped
					// text.
					attr.type = reader.ValueType.ToString();
					if (namespaces)
					{
						attr.localName = reader.LocalName;
						attr.uri = reader.NamespaceURI;
					}
					else
					{
						// Without namespace processing both fields are empty strings rather than
						// null, so getIndex("", "") matches the first stored attribute and returns
						// 0 whenever any exist.
						attr.localName = "";
						attr.uri = "";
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
		
		public virtual int getIndex(System.String qName)
		{
			if (_attributes != null)
			{
				int i = 0, n = _attributes.Count;
				while (i < n)
				{
					Attribute attr = (Attribute) _attributes[i];
					// The first match wins on duplicate qualified names; -1 signals a miss, and
					// the type and value lookups map it to null.
					if (equals(attr.qname, qName))
						return i;
					i++;
				}
			}
			return - 1;
		}
		
		public virtual int getIndex(System.String uri, System.String localName)
		{
			if (_attributes != null)
			{
				int i = 0, n = _attributes.Count;
				while (i < n)
				{
					Attribute attr = (Attribute) _attributes[i];
					// Both the URI and the local name must match; a null argument matches only a
					// null field.
					if (equals(attr.uri, uri) && equals(attr.localName, localName))
						return i;
					i++;
				}
			}
			return - 1;
		}
		
		public virtual int getLength()
		{
			return (_attributes == null)?0:_attributes.Count;
		}
		
		public virtual System.String getLocalName(int index)
		{
			return ((_attributes != null) && (index >= 0) && (index < _attributes.Count))?((Attribute) _attributes[index]).localName:null;
		}
		
		public virtual System.String getQName(int index)
		{
			return ((_attributes != null) && (index >= 0) && (index < _attributes.Count))?((Attribute) _attributes[index]).qname:null;
		}
		
		public virtual System.String getType(int index)
		{
			return ((_attributes != null) && (index >= 0) && (index < _attributes.Count))?((Attribute) _attributes[index]).type:null;
		}
		
		public virtual System.String getType(System.String qName)
		{
			int index = getIndex(qName);
			// Goes through getIndex, so a missing name gives null, the same as an out-of-range
			// index does.
			return (index == - 1)?null: getType(index);
		}
		
		public virtual System.String getType(System.String uri, System.String localName)
		{
			int index = getIndex(uri, localName);
			return (index == - 1)?null: getType(index);
		}
		
		public virtual System.String getURI(int index)
		{
			return ((_attributes != null) && (index >= 0) && (index < _attributes.Count))?((Attribute) _attributes[index]).uri:null;
		}
		
		public virtual System.String getValue(int index)
		{
			return ((_attributes != null) && (index >= 0) && (index < _attributes.Count))?((Attribute) _attributes[index]).value:null;
		}
		
		public virtual System.String getValue(System.String qName)
		{
			int index = getIndex(qName);
			return (index == - 1)?null: getValue(index);
		}
		
		public virtual System.String getValue(System.String uri, System.String localName)
		{
			int index = getIndex(uri, localName);
			return (index == - 1)?null: getValue(index);
		}
	}
}
