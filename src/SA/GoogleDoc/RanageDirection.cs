/*
 * Two-member enum for a range direction, where Row is zero and Collumn is one.
 */
namespace SA.GoogleDoc
{
	public enum RanageDirection
	{
		Row,
		Collumn
	}
}
