namespace com.quavanex.xmlparser.stream.impl
{
	using System.Xml;

	/// <summary>
	/// The XML 1.0 token checks that WriterImpl makes, handed on to XmlConvert.
	/// </summary>
	public class XMLTokens
	{
		/// <summary>
		/// An XML Name; null or empty is not one.
		/// </summary>
		public static bool isValidName(string name)
		{
			return !string.IsNullOrEmpty(name) && passes(() => XmlConvert.VerifyName(name));
		}

		/// <summary>
		/// An NCName; null is accepted, as WriterImpl passes a missing prefix as null.
		/// </summary>
		public static bool isValidNCName(string ncName)
		{
			return ncName == null || passes(() => XmlConvert.VerifyNCName(ncName));
		}

		/// <summary>
		/// Public-id characters only.
		/// </summary>
		public static bool isValidPubid(string pubid)
		{
			return passes(() => XmlConvert.VerifyPublicId(pubid));
		}

		/// <summary>
		/// XML 1.0 characters only.
		/// </summary>
		public static bool isValidXmlValue(string value)
		{
			return passes(() => XmlConvert.VerifyXmlChars(value));
		}

		private static bool passes(System.Action check)
		{
			try
			{
				check();
				return true;
			}
			catch (XmlException)
			{
				return false;
			}
			catch (System.ArgumentNullException)
			{
				return false;
			}
		}
	}
}
