/*
 * An obsolete, empty subclass that inherits all its behavior from XMLReader.
 */
using System;

namespace com.quavanex.xmlparser.xmlutils
{
	[Obsolete(null, false)]
	public class XMLValidatingReader : XMLReader
	{
	}
}
