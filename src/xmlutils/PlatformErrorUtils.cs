using System;
using System.Resources;
namespace com.quavanex.xmlparser.xmlutils
{
	/// <summary>
	/// * A series of utility methods to provide helper functions
	/// * regarding loading error messages into the context of a Java
	/// * Exception.
	/// </summary>
	public class PlatformErrorUtils
	{
		/// <summary>
		/// Prints the full stack trace, without trimming, despite the name.
		/// </summary>
		public static void  shallowPrintStackTrace(java.lang.Throwable t, java.io.PrintStream s)
		{
			t.printStackTrace(s);
		}
		
		public static void  shallowPrintStackTrace(java.lang.Throwable t, java.io.PrintWriter s)
		{
			t.printStackTrace(s);
		}
		
		/**
		* * This methods returns a newly created URL of the form
		* * "file://path".
		* 
		* @exception MalformedURLException in case of a invalid URL input/
		* @param path
		* @return URL
		*/
		public static java.net.URL toUrl(System.String path)
		{
            return new java.net.URL("file://" + path);
		}
	}
}
