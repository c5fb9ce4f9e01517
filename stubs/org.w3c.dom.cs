// Stand-in for the J# runtime's DOM interfaces in org.w3c.dom (the runtime can't be had): the
// members that the library calls. com.quavanex.xmlutils.Utils gives System.Xml nodes through them.
namespace org.w3c.dom
{
    public interface Node
    {
        short getNodeType();

        string getNodeName();

        string getNodeValue();

        NodeList getChildNodes();

        NamedNodeMap getAttributes();

        Node getNextSibling();

        Document getOwnerDocument();
    }

    public interface Document : Node
    {
        Element getDocumentElement();

        DOMImplementation getImplementation();
    }

    public interface Element : Node
    {
        string getTagName();
    }

    public interface Attr : Node
    {
    }

    public interface DocumentType : Node
    {
        string getPublicId();

        string getSystemId();
    }

    public interface NodeList
    {
        int getLength();

        Node item(int index);
    }

    public interface NamedNodeMap
    {
        int getLength();

        Node item(int index);
    }

    public interface DOMImplementation
    {
    }
}
