/*
 * Streams an XML document to an IOutputSource as bytes, checking well-formedness rules as each
 * piece is written and throwing NotWellFormedException when one is broken. The constructor reads
 * optional settings from a map: indent size, indent character, attribute sorting, encoding and
 * line separator. A bit set in _state tracks which steps are still allowed: the declaration before
 * anything else, the doctype after the declaration and before the first element, and nothing after
 * writeEndDocument. Open elements sit on _stack with their prefix maps. A new start tag is held
 * back until the next write call, so writeAttribute can collect attributes and an element with no
 * content can close as "/>". Every piece of output goes through _write, which encodes it with the
 * configured encoding or with UTF-8.
 */
namespace com.quavanex.xmlparser.stream.impl
{
	using System;

	public class WriterImpl : IWriter
	{
		/// <summary>
		/// Reads each option separately, and a missing key keeps its default. A value of the wrong
		/// type fails its cast, and that or a rejected value is wrapped in a ConfigurationException
		/// naming the option. The defaults are "\n", no indentation, unsorted attributes and no
		/// encoding, which gives UTF-8 output.
		/// </summary>
		public WriterImpl(IOutputSource outputSource, java.util.Map options)
		{
			_lineSeparator = "\n";
			_indentation = "";
			if (options != null)
			{
				char c = ' ';
				int indentation = 0;
				java.lang.Integer integer;
				try
				{
					// A value that is not an Integer fails this cast and reaches the catch below,
					// just as a negative count does.
					integer = ((java.lang.Integer) options.get(Factory.OPT_CATINDENTATION));
					if (integer != null)
					{
						indentation = integer.intValue();
						if (indentation < 0)
						{
							throw new java.lang.IllegalArgumentException("Negative indentation not allowed.");
						}
					}
				}
				catch (System.Exception exception)
				{
					// The caught exception becomes the cause, and the message names the failing
					// key, e.g. "Invalid value for option " followed by the key and a full stop.
					java.lang.Throwable throwable = com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(exception);
					throw new ConfigurationException(new java.lang.StringBuffer().append(ERR_INVALID_VALUE).append(Factory.OPT_CATINDENTATION).append(".").ToString(), throwable);
				}
				try
				{
					java.lang.Character character = (java.lang.Character) options.get(Factory.OPT_INDENTATIONCHAR);
					if (character != null)
					{
						c = character.charValue();
					}
				}
				catch (System.Exception exception)
				{
					java.lang.Throwable throwable = com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(exception);
					throw new ConfigurationException(new java.lang.StringBuffer().append(ERR_INVALID_VALUE).append(Factory.OPT_INDENTATIONCHAR).append(".").ToString(), throwable);
				}
				try
				{
					java.lang.Boolean boolean = (java.lang.Boolean) options.get(Factory.OPT_SORTATTRIBUTES);
					if (boolean != null)
					{
						_sortAttributes = boolean.booleanValue();
					}
				}
				catch (System.Exception exception)
				{
					java.lang.Throwable throwable = com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(exception);
					throw new ConfigurationException(new java.lang.StringBuffer().append(ERR_INVALID_VALUE).append(Factory.OPT_SORTATTRIBUTES).append(".").ToString(), throwable);
				}
				try
				{
					// Stored as given, even when null. A null or empty encoding means no encoding
					// attribute in the declaration and UTF-8 bytes in _write.
					_encoding = (string) options.get(Factory.OPT_ENCODING);
				}
				catch (System.Exception exception)
				{
					java.lang.Throwable throwable = com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(exception);
					throw new ConfigurationException(new java.lang.StringBuffer().append(ERR_INVALID_VALUE).append(Factory.OPT_ENCODING).append(".").ToString(), throwable);
				}
				try
				{
					string s = (string) options.get(Factory.OPT_LINESEPARATOR);
					if (s != null)
					{
						// Only "\n" and "\r\n" are accepted. Anything else, such as "\r", throws
						// here and is reported as an invalid option.
						if (com.ms.vjsharp.lang.StringImpl.equals("\n", s) || com.ms.vjsharp.lang.StringImpl.equals("\r\n", s))
						{
							_lineSeparator = s;
						}
						else
						{
							throw new java.lang.IllegalArgumentException("Invalid line separator.");
						}
					}
				}
				catch (System.Exception exception)
				{
					java.lang.Throwable throwable = com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(exception);
					throw new ConfigurationException(new java.lang.StringBuffer().append(ERR_INVALID_VALUE).append(Factory.OPT_LINESEPARATOR).append(".").ToString(), throwable);
				}
				// The indent unit is the chosen character repeated; for example 2 with ' ' gives
				// "  ". With 0, or with no options at all, _indentation stays empty and
				// pretty-printing is off.
				char[] chararray = new char[indentation];
				for (int j = 0; j < indentation; j++)
				{
					chararray[j] = c;
				}
				_indentation = com.ms.vjsharp.lang.StringImpl.createString(chararray);
			}
			_outputSource = outputSource;
			_stack = new java.util.Stack();
			// The TreeSet orders attributes by qualified name through Attribute.compareTo, so
			// start tags list them sorted. The HashSet gives no fixed order. The TreeSet detects
			// duplicates through compareTo, the HashSet through Equals and GetHashCode.
			if (_sortAttributes)
			{
				_attributes = new java.util.TreeSet();
			}
			else
			{
				_attributes = new java.util.HashSet();
			}
			// Only the declaration flag starts set. DOCUMENT_OPEN stays clear until
			// writeStartDocument runs, so writeEndDocument throws on a writer that never wrote a
			// declaration.
			_setTrue(CAN_WRITE_DECLARATION);
		}

		/// <summary>
		/// Writes a line such as &lt;?xml version="1.0" encoding="ISO-8859-1" standalone="yes"
		/// ?&gt; with no line break after it. It then clears the declaration flag so a second call
		/// throws, and opens the window for writeDocumentType.
		/// </summary>
		public virtual void writeStartDocument(bool standalone)
		{
			if (_isTrue(DOCUMENT_CLOSED))
			{
				throw new NotWellFormedException(ERR_DOCUMENT_CLOSED);
			}
			if (_isFalse(CAN_WRITE_DECLARATION))
			{
				throw new NotWellFormedException(ERR_DECLARATION);
			}
			java.lang.StringBuffer stringbuffer = new java.lang.StringBuffer();
			stringbuffer.append("<?xml version=\"1.0\"");
			if (_encoding != null && com.ms.vjsharp.lang.StringImpl.length(_encoding) > 0)
			{
				stringbuffer.append(" encoding=\"");
				stringbuffer.append(_encoding);
				stringbuffer.append("\"");
			}
			if (standalone)
			{
				stringbuffer.append(" standalone=\"yes\"");
			}
			stringbuffer.append(" ?>");
			_write(stringbuffer.ToString());
			_setFalse(CAN_WRITE_DECLARATION);
			_setTrue(CAN_WRITE_DOCTYPE);
			_setTrue(DOCUMENT_OPEN);
		}

		public virtual void writeStartElement(string localName)
		{
			writeStartElement(localName, null);
		}

		/// <summary>
		/// Takes the prefix from the innermost open element's map. It throws when no element is
		/// open or the URI has no mapping, so a namespaced root element needs the three-argument
		/// overload with an explicit prefix.
		/// </summary>
		public virtual void writeStartElement(string localName, string uri)
		{
			string prefix = null;
			if (uri != null)
			{
				java.util.Map map = _getCurrentPrefixes();
				if (map == null || (prefix = (string) map.get(uri)) == null)
				{
					throw new NotWellFormedException(ERR_NO_PREFIX_DEFINED);
				}
			}
			writeStartElement(localName, uri, prefix);
		}

		/// <summary>
		/// Validates the names, marks the parent as holding markup and writes out any pending
		/// parent start tag. It then pushes the new element. This element's own start tag stays
		/// pending until the next write call.
		/// </summary>
		public virtual void writeStartElement(string localName, string uri, string prefix)
		{
			if (_isTrue(DOCUMENT_CLOSED))
			{
				throw new NotWellFormedException(ERR_DOCUMENT_CLOSED);
			}
			_ensureValidName(localName);
			_ensureValidNCName(prefix);
			if (_stack.size() > 0)
			{
				WriterImpl.StackElement stackelement = (WriterImpl.StackElement) _stack.peek();
				// The parent can no longer close as "/>", and its end tag will go on its own
				// indented line.
				stackelement.setEmpty(false);
				stackelement.setContainsJustText(false);
			}
			// This must run before the push, because _flushStartTag reads the top of the stack and
			// the collected attributes of the parent.
			_flushStartTag();
			// A child shares its parent's map unless it brings a new or different mapping. In that
			// case it gets a copy, so the parent's map stays unchanged and the mapping goes out of
			// scope when the child is popped.
			java.util.Map map = _getCurrentPrefixes();
			if (map == null)
			{
				map = new java.util.HashMap();
				// This branch runs only for the root element, since the map is null only when the
				// stack is empty. A map is created even without a URI, so every stacked element
				// holds one.
				if (uri != null)
				{
					map.put(uri, prefix);
				}
			}
			else
			{
				// A null prefix, or one equal to the existing mapping, leaves the map untouched.
				// getQualifiedName then uses whatever prefix the map already holds for the URI.
				if (uri != null && prefix != null && !com.ms.vjsharp.lang.StringImpl.equals(prefix, (string) map.get(uri)))
				{
					map = copyMap(map);
					map.put(uri, prefix);
				}
			}
			WriterImpl.StackElement element = new WriterImpl.StackElement(localName, uri, map);
			_stack.push(element);
			_setTrue(ELEMENT_START_ONSTACK);
			_setFalse(CAN_WRITE_DECLARATION);
			_setFalse(CAN_WRITE_DOCTYPE);
		}

		public virtual void writeAttribute(string localName, string value)
		{
			writeAttribute(localName, value, null);
		}

		/// <summary>
		/// The namespace-declaration URI and the xml URI map straight to their reserved prefixes
		/// without a lookup. Any other URI needs a mapping on the current element.
		/// </summary>
		public virtual void writeAttribute(string localName, string value, string uri)
		{
			string prefix = null;
			if (uri != null)
			{
				if (com.ms.vjsharp.lang.StringImpl.equals(NS_URI, uri))
				{
					prefix = "xmlns";
				}
				else if (com.ms.vjsharp.lang.StringImpl.equals(XML_URI, uri))
				{
					prefix = "xml";
				}
				else
				{
					java.util.Map map = _getCurrentPrefixes();
					if (map == null || (prefix = (string) map.get(uri)) == null)
					{
						throw new NotWellFormedException(ERR_NO_PREFIX_DEFINED);
					}
				}
			}
			writeAttribute(localName, value, uri, prefix);
		}

		/// <summary>
		/// Valid only while a start tag is pending, that is, after writeStartElement and before any
		/// other write. The attribute is only collected here, and _flushStartTag writes it out.
		/// </summary>
		public virtual void writeAttribute(string localName, string value, string uri, string prefix)
		{
			if (_isTrue(DOCUMENT_CLOSED))
			{
				throw new NotWellFormedException(ERR_DOCUMENT_CLOSED);
			}
			if (_isFalse(ELEMENT_START_ONSTACK))
			{
				throw new NotWellFormedException(ERR_NO_CURRENT_ELEMENT);
			}
			if (com.ms.vjsharp.lang.StringImpl.equals("xmlns", prefix) && !com.ms.vjsharp.lang.StringImpl.equals(NS_URI, uri))
			{
				throw new NotWellFormedException(ERR_XMLNS_PREFIX);
			}
			if (com.ms.vjsharp.lang.StringImpl.equals("xml", prefix) && !com.ms.vjsharp.lang.StringImpl.equals(XML_URI, uri))
			{
				throw new NotWellFormedException(ERR_XML_PREFIX);
			}
			WriterImpl.Attribute attribute = new WriterImpl.Attribute(localName, uri, prefix, value);
			// xml:space accepts only "preserve" or "default". The comparison uses the qualified
			// name, so this check applies only when the prefix is "xml".
			if (com.ms.vjsharp.lang.StringImpl.equals(attribute.getQualifiedName(), "xml:space") && !com.ms.vjsharp.lang.StringImpl.equals("preserve", value) && !com.ms.vjsharp.lang.StringImpl.equals("default", value))
			{
				throw new NotWellFormedException(ERR_XMLSPACE_VALUE);
			}
			// Duplicates are matched on local name and prefix, not URI. This check runs before
			// name validation, so a repeated invalid name reports a duplicate.
			if (_attributes.contains(attribute))
			{
				throw new NotWellFormedException(ERR_ATTRIBUTE_DEFINED);
			}
			_ensureValidName(localName);
			_ensureValidNCName(prefix);
			_ensureValidChars(value);
			_attributes.add(attribute);
		}

		/// <summary>
		/// Rejects the target "xml" in any letter case, and rejects data containing "?&gt;", which
		/// would end the instruction early. Output is "&lt;?target data ?&gt;".
		/// </summary>
		public virtual void writeProcessingInstruction(string target, string data)
		{
			if (_isTrue(DOCUMENT_CLOSED))
			{
				throw new NotWellFormedException(ERR_DOCUMENT_CLOSED);
			}
			_ensureValidName(target);
			if (com.ms.vjsharp.lang.StringImpl.equalsIgnoreCase(target, "xml"))
			{
				throw new NotWellFormedException(ERR_PI_XML);
			}
			if (com.ms.vjsharp.lang.StringImpl.indexOf(data, "?>") != -1)
			{
				throw new NotWellFormedException(ERR_PI_INVALID_DATA);
			}
			if (_stack.size() > 0)
			{
				WriterImpl.StackElement stackelement = (WriterImpl.StackElement) _stack.peek();
				stackelement.setEmpty(false);
				stackelement.setContainsJustText(false);
			}
			_ensureValidChars(data);
			_flushStartTag();
			java.lang.StringBuffer stringbuffer = new java.lang.StringBuffer();
			// The indent depth equals the stack size, so the instruction sits one level deeper
			// than the open element. At the top level it sits at depth zero.
			stringbuffer.append(_indent(_stack.size()));
			stringbuffer.append("<?");
			stringbuffer.append(target);
			stringbuffer.append(" ");
			stringbuffer.append(data);
			stringbuffer.append(" ?>");
			_write(stringbuffer.ToString());
		}

		public virtual void writeComment(string value)
		{
			if (_isTrue(DOCUMENT_CLOSED))
			{
				throw new NotWellFormedException(ERR_DOCUMENT_CLOSED);
			}
			// "--" is not allowed inside an XML comment, so a value like "a--b" is rejected before
			// anything is written.
			if (com.ms.vjsharp.lang.StringImpl.indexOf(value, "--") != -1)
			{
				throw new NotWellFormedException(ERR_INVALID_COMMENT);
			}
			if (_stack.size() > 0)
			{
				WriterImpl.StackElement stackelement = (WriterImpl.StackElement) _stack.peek();
				stackelement.setEmpty(false);
				stackelement.setContainsJustText(false);
			}
			_ensureValidChars(value);
			_flushStartTag();
			java.lang.StringBuffer stringbuffer = new java.lang.StringBuffer();
			stringbuffer.append(_indent(_stack.size()));
			stringbuffer.append("<!--");
			stringbuffer.append(value);
			stringbuffer.append("-->");
			_write(stringbuffer.ToString());
		}

		/// <summary>
		/// Allowed once, between writeStartDocument and the first element. A public id requires a
		/// system id, and the system id is rejected if it contains the searched character, because
		/// it is written between double quotes.
		/// </summary>
		public virtual void writeDocumentType(string name, string publicId, string systemId, string internalSubset)
		{
			if (_isTrue(DOCUMENT_CLOSED))
			{
				throw new NotWellFormedException(ERR_DOCUMENT_CLOSED);
			}
			if (_isFalse(CAN_WRITE_DOCTYPE))
			{
				throw new NotWellFormedException(ERR_DOCTYPE);
			}
			if (publicId != null)
			{
				if (systemId == null || com.ms.vjsharp.lang.StringImpl.indexOf(systemId, 34) != -1)
				{
					throw new NotWellFormedException(ERR_INVALID_SYSTEMID);
				}
			}
			// Applies the same character check when only a system id is given.
			if (systemId != null && com.ms.vjsharp.lang.StringImpl.indexOf(systemId, 34) != -1)
			{
				throw new NotWellFormedException(ERR_INVALID_SYSTEMID);
			}
			_ensureValidName(name);
			java.lang.StringBuffer stringbuffer = new java.lang.StringBuffer();
			// The doctype starts on a new line after the declaration whether or not indentation is
			// on.
			stringbuffer.append(_lineSeparator);
			stringbuffer.append("<!DOCTYPE ");
			stringbuffer.append(name);
			if (publicId != null)
			{
				stringbuffer.append(" PUBLIC \"");
				// The public id is validated only on this path, after the name has been checked.
				_ensureValidPubid(publicId);
				stringbuffer.append(publicId);
				stringbuffer.append("\" \"");
				stringbuffer.append(systemId);
				stringbuffer.append("\"");
			}
			else if (systemId != null)
			{
				stringbuffer.append(" SYSTEM \"");
				stringbuffer.append(systemId);
				stringbuffer.append("\"");
			}
			if (internalSubset != null)
			{
				stringbuffer.append(" [");
				stringbuffer.append(internalSubset);
				stringbuffer.append("]");
			}
			stringbuffer.append(">");
			_write(stringbuffer.ToString());
			_setFalse(CAN_WRITE_DOCTYPE);
		}

		/// <summary>
		/// Requires an open element. "]]&gt;" is rejected because it would end the section early.
		/// When indentation is on, the section starts on its own indented line.
		/// </summary>
		public virtual void writeCData(string characters)
		{
			if (_isTrue(DOCUMENT_CLOSED))
			{
				throw new NotWellFormedException(ERR_DOCUMENT_CLOSED);
			}
			if (com.ms.vjsharp.lang.StringImpl.indexOf(characters, "]]>") != -1)
			{
				throw new NotWellFormedException(ERR_CDATA_INVALID);
			}
			if (_stack.size() > 0)
			{
				WriterImpl.StackElement stackelement = (WriterImpl.StackElement) _stack.peek();
				stackelement.setEmpty(false);
				stackelement.setContainsJustText(false);
			}
			else
			{
				throw new NotWellFormedException(ERR_NO_CURRENT_ELEMENT);
			}
			_ensureValidChars(characters);
			_flushStartTag();
			java.lang.StringBuffer stringbuffer = new java.lang.StringBuffer();
			stringbuffer.append(_indent(_stack.size()));
			stringbuffer.append("<![CDATA[");
			stringbuffer.append(characters);
			stringbuffer.append("]]>");
			_write(stringbuffer.ToString());
		}

		/// <summary>
		/// Unlike the other content methods, this leaves containsJustText set, so an element
		/// holding only text keeps its end tag on the same line, e.g. &lt;a&gt;text&lt;/a&gt;.
		/// </summary>
		public virtual void writeCharacters(string characters)
		{
			if (_isTrue(DOCUMENT_CLOSED))
			{
				throw new NotWellFormedException(ERR_DOCUMENT_CLOSED);
			}
			if (com.ms.vjsharp.lang.StringImpl.indexOf(characters, "]]>") != -1)
			{
				throw new NotWellFormedException(ERR_CHARACTER_INVALID);
			}
			if (_stack.size() > 0)
			{
				((WriterImpl.StackElement) _stack.peek()).setEmpty(false);
			}
			else
			{
				throw new NotWellFormedException(ERR_NO_CURRENT_ELEMENT);
			}
			_ensureValidChars(characters);
			_flushStartTag();
			// With indentation on, whitespace-only text is dropped so the pretty-printer controls
			// layout, yet the element still counts as non-empty. Only & and < are escaped, with &
			// first so the ampersand in "&lt;" is not escaped again. For example, "a<b & c"
			// becomes "a&lt;b &amp; c".
			if (com.ms.vjsharp.lang.StringImpl.length(_indentation) == 0 || !_isWhiteSpace(characters))
			{
				characters = _replaceAll(characters, "&", "&amp;");
				characters = _replaceAll(characters, "<", "&lt;");
				_write(characters);
			}
		}

		/// <summary>
		/// Written inline as "&amp;name;" with no indent. It clears containsJustText, so the
		/// enclosing end tag moves to its own line.
		/// </summary>
		public virtual void writeEntityReference(string entityName)
		{
			if (_isTrue(DOCUMENT_CLOSED))
			{
				throw new NotWellFormedException(ERR_DOCUMENT_CLOSED);
			}
			_ensureValidName(entityName);
			if (_stack.size() > 0)
			{
				WriterImpl.StackElement stackelement = (WriterImpl.StackElement) _stack.peek();
				stackelement.setEmpty(false);
				stackelement.setContainsJustText(false);
			}
			_flushStartTag();
			java.lang.StringBuffer stringbuffer = new java.lang.StringBuffer();
			stringbuffer.append("&");
			stringbuffer.append(entityName);
			stringbuffer.append(";");
			_write(stringbuffer.ToString());
		}

		/// <summary>
		/// Written inline like text, but it clears containsJustText, so the enclosing end tag is
		/// indented on its own line.
		/// </summary>
		public virtual void writeCharacterEntity(int value)
		{
			if (_isTrue(DOCUMENT_CLOSED))
			{
				throw new NotWellFormedException(ERR_DOCUMENT_CLOSED);
			}
			// 1114111 is 0x10FFFF, the highest Unicode code point. The value is written in hex,
			// for example 65 becomes "&#x41;".
			if (value < 0 || value > 1114111)
			{
				throw new NotWellFormedException(ERR_INVALID_CHARACTER_ENTITY);
			}
			if (_stack.size() > 0)
			{
				WriterImpl.StackElement stackelement = (WriterImpl.StackElement) _stack.peek();
				stackelement.setEmpty(false);
				stackelement.setContainsJustText(false);
			}
			_flushStartTag();
			java.lang.StringBuffer stringbuffer = new java.lang.StringBuffer();
			stringbuffer.append("&#x");
			stringbuffer.append(java.lang.Integer.toHexString(value));
			stringbuffer.append(";");
			_write(stringbuffer.ToString());
		}

		/// <summary>
		/// Requires writeStartDocument. Closes open elements from the innermost outward, ends with
		/// a line separator and sets DOCUMENT_CLOSED, after which every write method throws.
		/// </summary>
		public virtual void writeEndDocument()
		{
			if (_isTrue(DOCUMENT_CLOSED))
			{
				throw new NotWellFormedException(ERR_DOCUMENT_CLOSED);
			}
			if (_isFalse(DOCUMENT_OPEN))
			{
				throw new NotWellFormedException(ERR_NO_DOCUMENT);
			}
			while (_stack.size() > 0)
			{
				writeEndElement();
			}
			_write(_lineSeparator);
			_setTrue(DOCUMENT_CLOSED);
		}

		/// <summary>
		/// A pending start tag is flushed first. If the element received no content, that flush
		/// wrote "/&gt;" and no end tag follows. Otherwise the end tag is indented to the element's
		/// own depth, unless the element held only text.
		/// </summary>
		public virtual void writeEndElement()
		{
			if (_isTrue(DOCUMENT_CLOSED))
			{
				throw new NotWellFormedException(ERR_DOCUMENT_CLOSED);
			}
			if (_stack.empty())
			{
				throw new NotWellFormedException(ERR_NO_CURRENT_ELEMENT);
			}
			_flushStartTag();
			// The pop must follow the flush, because _flushStartTag reads the element from the top
			// of the stack.
			WriterImpl.StackElement stackelement = (WriterImpl.StackElement) _stack.pop();
			if (!stackelement.isEmpty())
			{
				java.lang.StringBuffer stringbuffer = new java.lang.StringBuffer();
				if (!stackelement.containsJustText())
				{
					// After the pop, the stack size equals the depth of the element being closed,
					// which matches the depth its start tag used.
					stringbuffer.append(_indent(_stack.size()));
				}
				stringbuffer.append("</");
				stringbuffer.append(stackelement.getQualifiedName());
				stringbuffer.append(">");
				_write(stringbuffer.ToString());
			}
		}

		/// <summary>
		/// Writes the text unescaped, checking only that its characters are valid XML characters.
		/// It marks the element non-empty but leaves containsJustText as it is.
		/// </summary>
		public virtual void writeRawXml(string xml)
		{
			if (_isTrue(DOCUMENT_CLOSED))
			{
				throw new NotWellFormedException(ERR_DOCUMENT_CLOSED);
			}
			if (_stack.size() > 0)
			{
				((WriterImpl.StackElement) _stack.peek()).setEmpty(false);
			}
			_ensureValidChars(xml);
			_flushStartTag();
			_write(xml);
		}

		/// <summary>
		/// Returns null when no element is open, and callers treat that as having no prefixes.
		/// </summary>
		private java.util.Map _getCurrentPrefixes()
		{
			return _stack.empty() ? null : ((WriterImpl.StackElement) _stack.peek()).getPrefixes();
		}

		/// <summary>
		/// Writes the pending start tag of the top element with its collected attributes, then
		/// clears the flag so further calls do nothing until the next writeStartElement. The depth
		/// is the stack size minus one because the element is already on the stack.
		/// </summary>
		private void _flushStartTag()
		{
			if (_isTrue(ELEMENT_START_ONSTACK))
			{
				java.lang.StringBuffer stringbuffer = new java.lang.StringBuffer();
				stringbuffer.append(_indent(_stack.size() - 1));
				stringbuffer.append("<");
				WriterImpl.StackElement stackelement = (WriterImpl.StackElement) _stack.peek();
				stringbuffer.append(stackelement.getQualifiedName());
				if (_attributes.size() > 0)
				{
					java.util.Iterator iterator = _attributes.iterator();
					while (iterator.hasNext())
					{
						stringbuffer.append(" ");
						WriterImpl.Attribute attribute = (WriterImpl.Attribute) iterator.next();
						// An attribute in the element's own namespace is written without its
						// prefix. A null URI and an empty URI count as the same here.
						if (_equals(stackelement.getUri(), attribute.getUri()))
						{
							stringbuffer.append(attribute.getLocalName());
						}
						else
						{
							stringbuffer.append(attribute.getQualifiedName());
						}
						stringbuffer.append("=\"");
						// Quotes are escaped because the value sits in double quotes. CR, LF and
						// tab become character references so a parser's attribute normalization
						// keeps them rather than turning them into spaces. For example, a"b
						// followed by a newline becomes a&quot;b&#xA;.
						string s = _replaceAll(attribute.getValue(), "&", "&amp;");
						s = _replaceAll(s, "\"", "&quot;");
						s = _replaceAll(s, "<", "&lt;");
						s = _replaceAll(s, "\r", "&#xD;");
						s = _replaceAll(s, "\n", "&#xA;");
						s = _replaceAll(s, "\t", "&#x9;");
						stringbuffer.append(s);
						stringbuffer.append("\"");
					}
					// The set is cleared so the next element's attributes start fresh.
					_attributes.clear();
				}
				// Still empty here means writeEndElement caused this flush with nothing written in
				// between, so the element closes itself.
				if (stackelement.isEmpty())
				{
					stringbuffer.append("/>");
				}
				else
				{
					stringbuffer.append(">");
				}
				_write(stringbuffer.ToString());
				_setFalse(ELEMENT_START_ONSTACK);
			}
		}

		/// <summary>
		/// With no indentation this returns "", keeping all output on one line. Otherwise it
		/// returns a line separator followed by count copies of the unit, e.g. count 2 with unit "
		/// " gives "\n" plus four spaces.
		/// </summary>
		private string _indent(int count)
		{
			java.lang.StringBuffer stringbuffer = new java.lang.StringBuffer();
			if (com.ms.vjsharp.lang.StringImpl.length(_indentation) > 0)
			{
				stringbuffer.append(_lineSeparator);
				for (int j = 0; j < count; j++)
				{
					stringbuffer.append(_indentation);
				}
			}
			return stringbuffer.ToString();
		}

		/// <summary>
		/// Each condition is a single-bit constant, so any set bit means true.
		/// </summary>
		private bool _isTrue(int condition)
		{
			return (_state & condition) != 0;
		}

		private bool _isFalse(int condition)
		{
			return !_isTrue(condition);
		}

		private void _setTrue(int condition)
		{
			_state |= condition;
		}

		/// <summary>
		/// Clears only the given bits and leaves the other flags as they are.
		/// </summary>
		private void _setFalse(int condition)
		{
			_state = _state & ~condition;
		}

		/// <summary>
		/// Scans left to right and replaces non-overlapping matches, copying the text between them.
		/// For example, "a&amp;b&amp;" with "&amp;" to "&amp;amp;" gives "a&amp;amp;b&amp;amp;".
		/// </summary>
		private static string _replaceAll(string str, string toReplace, string replacement)
		{
			java.lang.StringBuffer stringbuffer = new java.lang.StringBuffer();
			int i = 0;
			int j;
			while ((j = com.ms.vjsharp.lang.StringImpl.indexOf(str, toReplace, i)) != -1)
			{
				if (i != j)
				{
					stringbuffer.append(com.ms.vjsharp.lang.StringImpl.substring(str, i, j));
				}
				stringbuffer.append(replacement);
				i = j + com.ms.vjsharp.lang.StringImpl.length(toReplace);
			}
			if (i < com.ms.vjsharp.lang.StringImpl.length(str))
			{
				stringbuffer.append(com.ms.vjsharp.lang.StringImpl.substring(str, i));
			}
			return stringbuffer.ToString();
		}

		/// <summary>
		/// An empty string counts as whitespace, so with indentation on, writeCharacters("") writes
		/// nothing but still marks the element non-empty.
		/// </summary>
		public static bool _isWhiteSpace(string s)
		{
			int i = 0;
			for (int j = com.ms.vjsharp.lang.StringImpl.length(s); i < j; i++)
			{
				if (!java.lang.Character.isWhitespace(com.ms.vjsharp.lang.StringImpl.charAt(s, i)))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Each _ensure helper delegates to XMLTokens and throws NotWellFormedException with its
		/// own message.
		/// </summary>
		private void _ensureValidName(string name)
		{
			if (!XMLTokens.isValidName(name))
			{
				throw new NotWellFormedException(ERR_INVALID_NAME);
			}
		}

		private void _ensureValidNCName(string ncName)
		{
			if (!XMLTokens.isValidNCName(ncName))
			{
				throw new NotWellFormedException(ERR_INVALID_NCNAME);
			}
		}

		private void _ensureValidPubid(string pubid)
		{
			if (!XMLTokens.isValidPubid(pubid))
			{
				throw new NotWellFormedException(ERR_INVALID_PUBID);
			}
		}

		private void _ensureValidChars(string chars)
		{
			if (!XMLTokens.isValidXmlValue(chars))
			{
				throw new NotWellFormedException(ERR_INVALID_CHARS);
			}
		}

		/// <summary>
		/// Uses _encoding unless it is null, empty or exactly "UTF-8", and falls back to UTF-8
		/// otherwise. The comparison is case-sensitive, so "utf-8" takes the named-encoding branch.
		/// </summary>
		private void _write(string s)
		{
			sbyte[] sByteArray = (_encoding != null && com.ms.vjsharp.lang.StringImpl.length(_encoding) != 0 && !com.ms.vjsharp.lang.StringImpl.equals(_encoding, "UTF-8")) ? com.ms.vjsharp.lang.StringImpl.getBytes(s, _encoding) : com.ms.vjsharp.lang.StringImpl.getBytes(s, "UTF8");
			_outputSource.write(sByteArray, 0, sByteArray.Length);
		}

		/// <summary>
		/// A child gets its own copy so adding a mapping never alters the map its parent still
		/// uses.
		/// </summary>
		private static java.util.Map copyMap(java.util.Map map)
		{
			return new java.util.HashMap(map);
		}

		/// <summary>
		/// Treats null and "" as equal, so an element without a URI and an attribute with an empty
		/// URI match.
		/// </summary>
		private static bool _equals(string s1, string s2)
		{
			if (s1 == null)
			{
				return s2 == null || com.ms.vjsharp.lang.StringImpl.length(s2) == 0;
			}
			if (s2 == null)
			{
				return com.ms.vjsharp.lang.StringImpl.length(s1) == 0;
			}
			return com.ms.vjsharp.lang.StringImpl.equals(s1, s2);
		}

		public virtual object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}

		public override string ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}

		/// <summary>
		/// The destination that receives every encoded byte from _write.
		/// </summary>
		private IOutputSource _outputSource;

		/// <summary>
		/// One indent step. Empty means pretty-printing is off.
		/// </summary>
		private string _indentation;

		private string _lineSeparator;

		private bool _sortAttributes;

		private string _encoding;

		/// <summary>
		/// Holds one StackElement per open element, with the innermost element on top.
		/// </summary>
		private java.util.Stack _stack;

		/// <summary>
		/// The bit set formed from the constants below.
		/// </summary>
		private int _state;

		/// <summary>
		/// Attributes collected for the pending start tag. They are emptied each time a start tag
		/// is flushed.
		/// </summary>
		private java.util.Set _attributes;

		/// <summary>
		/// The flags use distinct bits so they can be combined in _state.
		/// </summary>
		private const int CAN_WRITE_DECLARATION = 1;

		private const int ELEMENT_START_ONSTACK = 2;

		private const int DOCUMENT_CLOSED = 4;

		private const int CAN_WRITE_DOCTYPE = 8;

		private const int DOCUMENT_OPEN = 16;

		private const string NS_URI = "http://www.w3.org/2000/xmlns/";

		private const string XML_URI = "http://www.w3.org/XML/1998/namespace";

		private const string ERR_CHARACTER_INVALID = "Illegal sequence ']]>' in character data.";

		private const string ERR_CDATA_INVALID = "Illegal sequence ']]>' in CDATA section.";

		private const string ERR_PI_INVALID_DATA = "Invalid characters in processing instruction data.";

		private const string ERR_PI_XML = "Illegal processing instruction target.";

		private const string ERR_INVALID_COMMENT = "Illegal sequence '--' in comment.";

		private const string ERR_ATTRIBUTE_DEFINED = "Attribute already defined.";

		private const string ERR_XMLSPACE_VALUE = "Invalid value for attribute xml:space.";

		private const string ERR_XMLNS_PREFIX = "xmlns prefix is reserved for xml namespaces.";

		private const string ERR_XML_PREFIX = "the xml prefix is reserved.";

		private const string ERR_INVALID_VALUE = "Invalid value for option ";

		private const string ERR_DECLARATION = "Cannot write the XML declaration.";

		private const string ERR_DOCTYPE = "Cannot write the document type.";

		private const string ERR_NO_PREFIX_DEFINED = "No defined prefix for uri.";

		private const string ERR_DOCUMENT_CLOSED = "The document has already been closed.";

		private const string ERR_NO_CURRENT_ELEMENT = "No current element.";

		private const string ERR_NO_DOCUMENT = "No open document.";

		private const string ERR_INVALID_NAME = "Invalid name.";

		private const string ERR_INVALID_NCNAME = "Invalid ncname.";

		private const string ERR_INVALID_PUBID = "Invalid public id.";

		private const string ERR_INVALID_CHARS = "Invalid XML characters.";

		private const string ERR_INVALID_SYSTEMID = "Invalid system id.";

		private const string ERR_INVALID_CHARACTER_ENTITY = "Invalid character entity.";

		/// <summary>
		/// Represents one open element. Both flags start true and are cleared as content arrives.
		/// isEmpty chooses between "/&gt;" and an end tag, and containsJustText chooses whether the
		/// end tag is indented.
		/// </summary>
		private class StackElement
		{
			public StackElement(string localName, string uri, java.util.Map uriToPrefixMap)
			{
				_localName = localName;
				_uri = uri;
				_uriToPrefixMap = uriToPrefixMap;
				_isEmpty = true;
				_containsJustText = true;
			}

			public virtual string getLocalName()
			{
				return _localName;
			}

			public virtual string getUri()
			{
				return _uri;
			}

			public virtual java.util.Map getPrefixes()
			{
				return _uriToPrefixMap;
			}

			public virtual bool isEmpty()
			{
				return _isEmpty;
			}

			public virtual void setEmpty(bool isEmpty)
			{
				_isEmpty = isEmpty;
			}

			public virtual bool containsJustText()
			{
				return _containsJustText;
			}

			public virtual void setContainsJustText(bool containsJustText)
			{
				_containsJustText = containsJustText;
			}

			/// <summary>
			/// Looks up the prefix for the element's URI in its map at the time of writing. Without
			/// a URI, only the local name is returned.
			/// </summary>
			public virtual string getQualifiedName()
			{
				java.lang.StringBuffer stringbuffer = new java.lang.StringBuffer();
				if (_uriToPrefixMap != null && _uri != null)
				{
					stringbuffer.append(_uriToPrefixMap.get(_uri));
					stringbuffer.append(":");
				}
				stringbuffer.append(_localName);
				return stringbuffer.ToString();
			}

			/// <summary>
			/// Shows the URI and qualified name only when a URI is set. The map is printed
			/// directly, and writeStartElement gives every stacked element a map.
			/// </summary>
			public override string ToString()
			{
				java.lang.StringBuffer stringbuffer = new java.lang.StringBuffer();
				stringbuffer.append("[");
				if (_uri != null)
				{
					stringbuffer.append("{");
					stringbuffer.append(_uri);
					stringbuffer.append("}");
					stringbuffer.append(getQualifiedName());
				}
				stringbuffer.append(" ");
				stringbuffer.append(_uriToPrefixMap.ToString());
				stringbuffer.append("]");
				return stringbuffer.ToString();
			}

			public virtual object MemberwiseClone()
			{
				com.ms.vjsharp.lang.ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}

			private string _localName;

			private string _uri;

			private java.util.Map _uriToPrefixMap;

			private bool _isEmpty;

			private bool _containsJustText;
		}

		/// <summary>
		/// Represents one collected attribute. Equals and GetHashCode use the local name and
		/// prefix, and compareTo uses the qualified name, which together drive duplicate detection
		/// and sorted output.
		/// </summary>
		private class Attribute : java.lang.Comparable
		{
			public Attribute(string localName, string uri, string prefix, string value)
			{
				_localName = localName;
				_uri = uri;
				_prefix = prefix;
				_value = value;
			}

			public virtual string getLocalName()
			{
				return _localName;
			}

			public virtual string getUri()
			{
				return _uri;
			}

			public virtual string getPrefix()
			{
				return _prefix;
			}

			public virtual string getValue()
			{
				return _value;
			}

			public virtual string getQualifiedName()
			{
				java.lang.StringBuffer stringbuffer = new java.lang.StringBuffer();
				if (_prefix != null)
				{
					stringbuffer.append(_prefix);
					stringbuffer.append(":");
				}
				stringbuffer.append(_localName);
				return stringbuffer.ToString();
			}

			public override bool Equals(object o)
			{
				if (o is WriterImpl.Attribute)
				{
					WriterImpl.Attribute other = (WriterImpl.Attribute) o;
					if (com.ms.vjsharp.lang.StringImpl.equals(_localName, other._localName) && ((_prefix == null) ? (other._prefix == null) : com.ms.vjsharp.lang.StringImpl.equals(_prefix, other._prefix)))
					{
						return true;
					}
					return false;
				}
				return false;
			}

			public override int GetHashCode()
			{
				// A null prefix contributes 1, so equal attributes without a prefix still hash
				// alike, as Equals requires.
				return com.ms.vjsharp.lang.StringImpl.hashCode(_localName) ^ ((_prefix == null) ? 1 : com.ms.vjsharp.lang.StringImpl.hashCode(_prefix));
			}

			public virtual int compareTo(object o)
			{
				// Compares qualified names character by character, so "id" sorts before "xml:lang"
				// and "a:c" before "b".
				return com.ms.vjsharp.lang.StringImpl.compareTo(getQualifiedName(), ((WriterImpl.Attribute) o).getQualifiedName());
			}

			public virtual object MemberwiseClone()
			{
				com.ms.vjsharp.lang.ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}

			public override string ToString()
			{
				return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			}

			private string _localName;

			private string _uri;

			private string _prefix;

			private string _value;
		}
	}
}
