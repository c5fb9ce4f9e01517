/*
 * A fixed set of three validation modes held as static instances. The private constructor allows
 * no others, so values can be compared by reference.
 */
namespace com.quavanex.xmlparser.xmlutils
{
	public class ValidationType
	{
		public static readonly ValidationType NONE = new ValidationType("NONE");
		public static readonly ValidationType DTD = new ValidationType("DTD");
		public static readonly ValidationType XSD = new ValidationType("XSD");
		private string _value;
		
		private ValidationType(string value)
		{
			this._value = value;
		}
		
		public override string ToString()
		{
			return "ValidationType{" + this._value + "}";
		}
	}
}
