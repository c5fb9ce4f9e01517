// Stand-in for the J# runtime's java.net.URL (the runtime can't be had): it keeps the text it is
// given.
namespace java.net
{
    public class URL
    {
        private readonly string _spec;

        public URL(string spec)
        {
            _spec = spec;
        }

        public virtual string toExternalForm()
        {
            return _spec;
        }
    }
}
