// Stand-in for the J# runtime's SAX 2 extension interface org.xml.sax.ext.LexicalHandler (the
// runtime can't be had): the events that SAXReader fires.
namespace org.xml.sax.ext
{
    public interface LexicalHandler
    {
        void startCDATA();

        void endCDATA();

        void comment(char[] ch, int start, int length);

        void startEntity(string name);

        void endEntity(string name);
    }
}
