// Stands in for the SA.GoogleDoc package: the key range and where each value sits relative to its key.
namespace SA.GoogleDoc
{
	public class CellDictionaryRange
	{
		internal readonly CellRange range;
		internal readonly int colShift;
		internal readonly int rowShift;

		public CellDictionaryRange(CellRange range, int colShiftValue, int rowShiftValue)
		{
			this.range = range;
			colShift = colShiftValue;
			rowShift = rowShiftValue;
		}
	}
}
