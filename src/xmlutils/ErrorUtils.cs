/*
 * Walks an exception's cause chain, writing each link's stack trace under a "-- caused by --"
 * header or returning the deepest message. When getCause yields nothing for a SAX exception, the
 * chain continues through that exception's getException. toString sends the PrintWriter overload
 * into an in-memory buffer.
 */
namespace com.quavanex.xmlparser.xmlutils
{
	public partial class ErrorUtils
	{
		
		public static void printStackTrace(java.lang.Throwable e, java.io.PrintStream s)
		{
			PlatformErrorUtils.shallowPrintStackTrace(e, s);
			java.lang.Throwable cause;
			while (true)
			{
				cause = getCause(e);
				// A SAX exception can hold its nested exception here instead of as a cause, so
				// this is tried only when getCause returned null.
				if (cause == null && e is org.xml.sax.SAXException)
					cause = ((org.xml.sax.SAXException) e).getException();
				if (cause == null)
					break;
				s.println("-- caused by --");
				PlatformErrorUtils.shallowPrintStackTrace(cause, s);
				e = cause;
			}
		}
		
		public static void  printStackTrace(java.lang.Throwable e, java.io.PrintWriter s)
		{
			PlatformErrorUtils.shallowPrintStackTrace(e, s);
			java.lang.Throwable cause;
			while (true)
			{
				cause = getCause(e);
				if (cause == null && e is org.xml.sax.SAXException)
					cause = ((org.xml.sax.SAXException) e).getException();
				if (cause == null)
					break;
				s.println("-- caused by --");
				PlatformErrorUtils.shallowPrintStackTrace(cause, s);
				e = cause;
			}
		}
		
		public static string getRootErrorMessage(java.lang.Throwable e)
		{
			string message = e.getMessage();
			java.lang.Throwable cause;
			while (true)
			{
				cause = getCause(e);
				if (cause == null && e is org.xml.sax.SAXException)
					cause = ((org.xml.sax.SAXException) e).getException();
				if (cause == null)
					break;
				// Each step overwrites the message, so the last link's message is returned, even
				// if it is null.
				message = cause.getMessage();
				e = cause;
			}
			return message;
		}
		
		public static string toString(java.lang.Throwable e)
		{
			java.io.StringWriter sw = new java.io.StringWriter();
			java.io.PrintWriter pw = new java.io.PrintWriter(sw);
			printStackTrace(e, pw);
			// Flushing first makes sure all buffered text reaches the StringWriter before it is
			// read.
			pw.flush();
			return sw.getBuffer().ToString();
		}
	}
}
