/*
 * Implements the SAX error callbacks by printing each error, warning or fatal error to standard
 * output, followed by its line and column. No callback rethrows its exception, so reporting alone
 * never stops the parse.
 */
using System;

namespace com.quavanex.xmlparser.xmlutils
{
	
	
	public class ParserErrorHandler : org.xml.sax.ErrorHandler
	{
		
		public virtual void  error(org.xml.sax.SAXParseException exception)
		{
			System.Console.Out.WriteLine("Received a parsing error: " + exception.ToString());
			System.Console.Out.WriteLine("Line: " + exception.getLineNumber() + " Column: " + exception.getColumnNumber());
		}
		
		public virtual void  warning(org.xml.sax.SAXParseException exception)
		{
			System.Console.Out.WriteLine("Received a warning: " + exception.ToString());
			System.Console.Out.WriteLine("Line: " + exception.getLineNumber() + " Column: " + exception.getColumnNumber());
		}
		
		public virtual void  fatalError(org.xml.sax.SAXParseException exception)
		{
			System.Console.Out.WriteLine("Received a fatal error: " + exception.ToString());
			System.Console.Out.WriteLine("Line: " + exception.getLineNumber() + " Column: " + exception.getColumnNumber());
		}
	}
}
