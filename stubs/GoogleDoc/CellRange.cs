// Stands in for the SA.GoogleDoc package: a start cell such as "A2" (column letters, then row number) and a direction.
namespace SA.GoogleDoc
{
	public class CellRange
	{
		internal readonly int col;
		internal readonly int row;
		internal readonly RanageDirection direction;

		public CellRange(string StartCellKey, RanageDirection rangeDirection)
		{
			int i = 0;
			for (; i < StartCellKey.Length && char.IsLetter(StartCellKey[i]); i++)
				col = col * 26 + (char.ToUpperInvariant(StartCellKey[i]) - 'A' + 1);
			row = int.Parse(StartCellKey.Substring(i));
			direction = rangeDirection;
		}
	}
}
