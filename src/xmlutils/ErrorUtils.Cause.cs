namespace com.quavanex.xmlparser.xmlutils
{
	public partial class ErrorUtils
	{
		/// <summary>
		/// The cause that e carries, or null. The library's own exceptions keep theirs behind
		/// getCause().
		/// </summary>
		private static java.lang.Throwable getCause(java.lang.Throwable e)
		{
			if (e is stream.ConfigurationException)
				return ((stream.ConfigurationException) e).getCause();
			if (e is stream.NotWellFormedException)
				return ((stream.NotWellFormedException) e).getCause();
			return null;
		}
	}
}
