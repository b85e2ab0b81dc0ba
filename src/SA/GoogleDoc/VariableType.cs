/*
 * Four variable kinds with implicit values: Int is 0, Long 1, Float 2 and String 3.
 */
namespace SA.GoogleDoc
{
	public enum VariableType
	{
		Int,
		Long,
		Float,
		String
	}
}
