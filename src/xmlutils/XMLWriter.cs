/*
 * Serializes a DOM tree to a stream as XML text, with print handing each node to printNode, which
 * calls itself for every child. Elements get name-sorted attributes with escaped values and text
 * is escaped, while CDATA and processing instructions are written raw. Node types without a case,
 * such as comments, are dropped. After the children, a second switch writes the end tag and a line
 * separator, unless the next sibling is text containing whitespace.
 */
using System;

namespace com.quavanex.xmlparser.xmlutils
{
	public class XMLWriter
	{
		private const short ELEMENT_NODE = 1;
		private const short TEXT_NODE = 3;
		private const short CDATA_SECTION_NODE = 4;
		private const short ENTITY_REFERENCE_NODE = 5;
		private const short PROCESSING_INSTRUCTION_NODE = 7;
		private const short DOCUMENT_NODE = 9;
		private const short DOCUMENT_TYPE_NODE = 10;
		
		private java.io.PrintWriter outStream;
		private string lineSeparator = null;
		
		public XMLWriter(java.io.OutputStream @out)
		{
			// Read once and appended after each end tag that gets a line break.
			lineSeparator = java.lang.System.getProperties().getProperty("line.separator");
			try
			{
				outStream = new java.io.PrintWriter(new java.io.OutputStreamWriter(@out, "UTF8"));
			}
			catch (java.io.UnsupportedEncodingException)
			{
				System.Console.Out.WriteLine("Couldn't create an outputStream writer with UTF8 encoding !!!");
				System.Console.Out.WriteLine("Revert to default encoding");
				
				// Falls back to the platform's default encoding.
				outStream = new java.io.PrintWriter(new java.io.OutputStreamWriter(@out));
			}
		}
		
		public virtual void  print(org.w3c.dom.Node node)
		{
			print(node, true);
		}
		
		/// <summary>
		/// Passing true closes the writer, so later print calls on this instance write nothing;
		/// false only flushes and leaves it open for more nodes.
		/// </summary>
		public virtual void  print(org.w3c.dom.Node node, bool closeStream)
		{
			this.printNode(node);
			if (closeStream)
				outStream.close();
			else
				outStream.flush();
		}
		
		private void  printNode(org.w3c.dom.Node node)
		{
			if (node == null)
				return ;
			short type = node.getNodeType();
			switch (type)
			{
				
				// Writes the declaration, then every top-level child in order, including any
				// doctype.
				case DOCUMENT_NODE: 
				{
					outStream.println(@"<?xml version=""1.0"" encoding=""UTF-8""?>");
					org.w3c.dom.NodeList children = node.getChildNodes();
					if (children != null)
					{
						for (int iChild = 0; iChild < children.getLength(); iChild++)
						{
							printNode(children.item(iChild));
						}
					}
					outStream.flush();
					break;
				}
				
				case DOCUMENT_TYPE_NODE: 
				{
					System.String systemId = ((org.w3c.dom.DocumentType) node).getSystemId();
					System.String publicId = ((org.w3c.dom.DocumentType) node).getPublicId();
					System.String rootName = node.getOwnerDocument().getDocumentElement().getTagName();
					// An empty public id is treated like a missing one: publicId "" with systemId
					// "a.dtd" gives <!DOCTYPE root SYSTEM "a.dtd">.
					if (publicId != null && publicId.Length > 0)
						outStream.println("<!DOCTYPE " + rootName + " PUBLIC \"" + publicId + "\" \"" + systemId + "\">");
					else
						outStream.println("<!DOCTYPE " + rootName + " SYSTEM \"" + systemId + "\">");
					break;
				}
				
				case ELEMENT_NODE: 
				{
					outStream.print('<');
					outStream.print(node.getNodeName());
					org.w3c.dom.Attr[] attrs = sortAttributes(node.getAttributes());
					for (int i = 0; i < attrs.Length; i++)
					{
						org.w3c.dom.Attr attr = attrs[i];
						outStream.print(' ');
						outStream.print(attr.getNodeName());
						outStream.print("=\"");
						outStream.print(normalize(attr.getNodeValue()));
						outStream.print('"');
					}
					// The start tag is never self-closing, so an empty element prints as a start
					// tag directly followed by its end tag.
					outStream.print('>');
					org.w3c.dom.NodeList children = node.getChildNodes();
					if (children != null)
					{
						for (int iChild = 0; iChild < children.getLength(); iChild++)
						{
							printNode(children.item(iChild));
						}
					}
					break;
				}
				
				case ENTITY_REFERENCE_NODE: 
				{
					outStream.print('&');
					outStream.print(node.getNodeName());
					outStream.print(';');
					break;
				}
				
				case CDATA_SECTION_NODE: 
				{
					outStream.print("<![CDATA[");
					// Content is written unescaped, because CDATA text is taken literally.
					outStream.print(node.getNodeValue());
					outStream.print("]]>");
					break;
				}
				
				case TEXT_NODE: 
				{
					outStream.print(normalize(node.getNodeValue()));
					break;
				}
				
				case PROCESSING_INSTRUCTION_NODE: 
				{
					outStream.print("<?");
					outStream.print(node.getNodeName());
					System.String data = node.getNodeValue();
					if (data != null && data.Length > 0)
					{
						outStream.print(' ');
						outStream.print(data);
					}
					outStream.print("?>");
					break;
				}
				}
			
			switch (type)
			{
				
				case ELEMENT_NODE: 
				{
					outStream.print("</");
					outStream.print(node.getNodeName());
					org.w3c.dom.Node nextNode = node.getNextSibling();
					// Whitespace in the following text sibling takes the place of the line break.
					// Before text holding a newline and two spaces the output is just </a>. Before
					// an element, or at the end, the separator follows </a>.
					if (nextNode != null && nextNode.getNodeType() == TEXT_NODE && containsWhitespace(nextNode.getNodeValue()))
						outStream.print('>');
					else
						outStream.print(">" + lineSeparator);
					break;
				}
				}
		}
		
		private bool containsWhitespace(System.String text)
		{
			if (text == null)
				return false;
			// Returns true as soon as any one character is whitespace, not only for text made
			// entirely of whitespace.
			for (int i = 0; i < text.Length; i++)
				if (java.lang.Character.isWhitespace(text[i]))
					return true;
			return false;
		}
		
		private System.String normalize(System.String s)
		{
			if (s == null)
				return "";
			System.Text.StringBuilder str = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				// Only <, >, & and " are escaped, so a<"b" becomes a&lt;&quot;b&quot;. Apostrophes
				// pass through because attribute values are written in double quotes.
				switch (c)
				{
					
					case '<': 
					{
						str.Append("&lt;");
						break;
					}
					
					case '>': 
					{
						str.Append("&gt;");
						break;
					}
					
					case '&': 
					{
						str.Append("&amp;");
						break;
					}
					
					case '"': 
					{
						str.Append("&quot;");
						break;
					}
					
					default: 
					{
						str.Append(c);
						break;
					}
					
				}
			}
			return str.ToString();
		}
		
		private org.w3c.dom.Attr[] sortAttributes(org.w3c.dom.NamedNodeMap attrs)
		{
			// A null map yields an empty array, so no attributes are printed.
			if (attrs == null)
				return new org.w3c.dom.Attr[0];
			
			int len = attrs.getLength();
			org.w3c.dom.Attr[] array = new org.w3c.dom.Attr[len];
			for (int i = 0; i < len; i++)
				array[i] = (org.w3c.dom.Attr) attrs.item(i);
			// Selection sort by ordinal name: each pass finds the smallest remaining name and
			// swaps it into slot i. Names b, a, c become a, b, c after one swap, and uppercase
			// names sort before lowercase ones.
			for (int i = 0; i < len - 1; i++)
			{
				System.String name = array[i].getNodeName();
				int index = i;
				for (int j = i + 1; j < len; j++)
				{
					System.String curName = array[j].getNodeName();
					if (System.String.CompareOrdinal(curName, name) < 0)
					{
						name = curName;
						index = j;
					}
				}
				if (index != i)
				{
					org.w3c.dom.Attr temp = array[i];
					array[i] = array[index];
					array[index] = temp;
				}
			}
			
			return array;
		}
	}
}
