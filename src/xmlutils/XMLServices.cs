/*
 * An obsolete class with no other members; getInstance creates one shared instance on first call
 * and then reuses it.
 */
using System;

namespace com.quavanex.xmlparser.xmlutils
{
	[Obsolete(null, false)]
	public class XMLServices
	{
		private static XMLServices instance = null;
		
		public static XMLServices getInstance()
		{
			if (instance == null)
				instance = new XMLServices();
			return instance;
		}
	}
}
