/*
 * Four-member enum with implicit values from Value as zero to HashMap as three.
 */
namespace SA.GoogleDoc
{
	public enum DataType
	{
		Value,
		Array,
		Range,
		HashMap
	}
}
