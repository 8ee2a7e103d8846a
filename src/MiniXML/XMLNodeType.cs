/*
 * Two node kinds with explicit values, Text zero and Element one.
 */
namespace MiniXML
{
	public enum XMLNodeType
	{
		Text = 0,
		Element = 1
	}
}
