// Stand-in for the J# runtime's javax.xml.namespace.QName (the runtime can't be had).
namespace javax.xml.@namespace
{
    public class QName
    {
        private readonly string _namespaceURI;
        private readonly string _localPart;

        public QName(string namespaceURI, string localPart)
        {
            _namespaceURI = namespaceURI;
            _localPart = localPart;
        }

        public virtual string getNamespaceURI()
        {
            return _namespaceURI;
        }

        public virtual string getLocalPart()
        {
            return _localPart;
        }
    }
}
