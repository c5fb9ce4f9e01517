namespace com.quavanex.xmlparser.stream
{
	/// <summary>
	/// Where a writer sends the encoded bytes of each fragment.
	/// </summary>
	public interface IOutputSource
	{
		void write(sbyte[] array, int offset, int length);
	}
}
