/*
 * Lets code written against the org.w3c.dom interfaces walk a System.Xml tree. Utils.ToJavaNode
 * picks a wrapper class by node type. Every navigation call (children, attributes, next sibling,
 * owner document, document element, list item) wraps its result afresh through ToJavaNode, so a
 * wrapper holds nothing but its node, and two wrappers of one node are distinct objects.
 * DomNodeList serves both as a child list and as an attribute map.
 */
namespace com.quavanex.xmlutils
{
	using System.Collections;
	using System.Xml;

	/// <summary>
	/// Gives System.Xml nodes through the org.w3c.dom interfaces.
	/// </summary>
	public class Utils
	{
		/// <summary>
		/// The org.w3c.dom view of a node, or null for null.
		/// </summary>
		public static org.w3c.dom.Node ToJavaNode(XmlNode node)
		{
			// Null passes through, so getNextSibling on a last child and getDocumentElement on an
			// empty document both give null.
			if (node == null)
				return null;
			switch (node.NodeType)
			{
				case XmlNodeType.Document:
					return new DomDocument((XmlDocument) node);
				case XmlNodeType.Element:
					return new DomElement(node);
				case XmlNodeType.Attribute:
					return new DomAttr(node);
				case XmlNodeType.DocumentType:
					return new DomDocumentType((XmlDocumentType) node);
				// Text, comments, CDATA and other types get the plain DomNode, which implements no
				// narrower DOM interface.
				default:
					return new DomNode(node);
			}
		}
	}

	public class DomNode : org.w3c.dom.Node
	{
		protected XmlNode _node;

		public DomNode(XmlNode node)
		{
			_node = node;
		}

		/// <summary>
		/// The DOM node type code; whitespace nodes are text.
		/// </summary>
		public virtual short getNodeType()
		{
			switch (_node.NodeType)
			{
				case XmlNodeType.Whitespace:
				case XmlNodeType.SignificantWhitespace:
					// System.Xml codes 1 to 12 match the DOM codes and pass through the cast, but
					// whitespace (13 and 14) has no DOM code, so it reports 3, the text code.
					return 3;
				default:
					return (short) _node.NodeType;
			}
		}

		public virtual string getNodeName()
		{
			// Keeps the name in step with the type, since a whitespace node's own Name is not
			// "#text".
			return getNodeType() == 3 ? "#text" : _node.Name;
		}

		public virtual string getNodeValue()
		{
			return _node.Value;
		}

		public virtual org.w3c.dom.NodeList getChildNodes()
		{
			return new DomNodeList(_node.ChildNodes);
		}

		/// <summary>
		/// The attributes of an element, or null for a node that is no element.
		/// </summary>
		public virtual org.w3c.dom.NamedNodeMap getAttributes()
		{
			return _node.NodeType == XmlNodeType.Element ? new DomNodeList(_node.Attributes) : null;
		}

		public virtual org.w3c.dom.Node getNextSibling()
		{
			return Utils.ToJavaNode(_node.NextSibling);
		}

		public virtual org.w3c.dom.Document getOwnerDocument()
		{
			// A Document has no OwnerDocument, so this gives null for one.
			return (org.w3c.dom.Document) Utils.ToJavaNode(_node.OwnerDocument);
		}
	}

	public class DomDocument : DomNode, org.w3c.dom.Document
	{
		public DomDocument(XmlDocument document) : base(document)
		{
		}

		public virtual org.w3c.dom.Element getDocumentElement()
		{
			return (org.w3c.dom.Element) Utils.ToJavaNode(((XmlDocument) _node).DocumentElement);
		}

		public virtual org.w3c.dom.DOMImplementation getImplementation()
		{
			return new DomImplementation();
		}
	}

	public class DomElement : DomNode, org.w3c.dom.Element
	{
		public DomElement(XmlNode element) : base(element)
		{
		}

		public virtual string getTagName()
		{
			return _node.Name;
		}
	}

	public class DomAttr : DomNode, org.w3c.dom.Attr
	{
		public DomAttr(XmlNode attribute) : base(attribute)
		{
		}
	}

	public class DomDocumentType : DomNode, org.w3c.dom.DocumentType
	{
		public DomDocumentType(XmlDocumentType documentType) : base(documentType)
		{
		}

		public virtual string getPublicId()
		{
			return ((XmlDocumentType) _node).PublicId;
		}

		public virtual string getSystemId()
		{
			return ((XmlDocumentType) _node).SystemId;
		}
	}

	public class DomImplementation : org.w3c.dom.DOMImplementation
	{
	}

	/// <summary>
	/// Child nodes or attributes. The XML declaration, which the DOM has no node for, is left out.
	/// </summary>
	public class DomNodeList : org.w3c.dom.NodeList, org.w3c.dom.NamedNodeMap
	{
		private ArrayList _nodes = new ArrayList();

		public DomNodeList(IEnumerable nodes)
		{
			// Copies the nodes now, so later changes to the System.Xml tree do not show in this
			// list.
			foreach (XmlNode node in nodes)
				if (node.NodeType != XmlNodeType.XmlDeclaration)
					_nodes.Add(node);
		}

		public virtual int getLength()
		{
			return _nodes.Count;
		}

		public virtual org.w3c.dom.Node item(int index)
		{
			// Out of range gives null rather than throwing: with 2 nodes, item(2) and item(-1) are
			// both null.
			return index < 0 || index >= _nodes.Count ? null : Utils.ToJavaNode((XmlNode) _nodes[index]);
		}
	}
}
