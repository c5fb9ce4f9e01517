// Plain stand-in for the tracing service com.quavanex.v5jsystem.v5jsymonitor.CATIMonitor, which
// can't be had: the environment variable CATIMONITOR_LEVEL sets the trace level, and traces go to
// standard error.
namespace com.quavanex.v5jsystem.v5jsymonitor
{
    public class CATIMonitor
    {
        private static readonly CATIMonitor _monitor = new CATIMonitor();

        public static CATIMonitor getMonitor()
        {
            return _monitor;
        }

        /// <summary>True when CATIMONITOR_LEVEL is a number at least level.</summary>
        public virtual bool isTracing(int level)
        {
            int set;
            return int.TryParse(System.Environment.GetEnvironmentVariable("CATIMONITOR_LEVEL"), out set) && set >= level;
        }

        public virtual void traceText(string text)
        {
            System.Console.Error.WriteLine(text);
        }
    }
}
