namespace com.quavanex.xmlparser.stream
{
	/// <summary>
	/// Writes a document call by call; each call is checked for well-formedness and throws
	/// NotWellFormedException when it would break it.
	/// </summary>
	public interface IWriter
	{
		void writeStartDocument(bool standalone);

		void writeStartElement(string localName);

		void writeStartElement(string localName, string uri);

		void writeStartElement(string localName, string uri, string prefix);

		void writeAttribute(string localName, string value);

		void writeAttribute(string localName, string value, string uri);

		void writeAttribute(string localName, string value, string uri, string prefix);

		void writeProcessingInstruction(string target, string data);

		void writeComment(string value);

		void writeDocumentType(string name, string publicId, string systemId, string internalSubset);

		void writeCData(string characters);

		void writeCharacters(string characters);

		void writeEntityReference(string entityName);

		void writeCharacterEntity(int value);

		void writeEndElement();

		void writeEndDocument();

		void writeRawXml(string xml);
	}
}
