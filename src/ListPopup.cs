using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pop-up holding a list of cells cloned from prefab under content. Cell GameObjects are named by
/// their index ("0", "1", ...).
/// </summary>
public abstract class ListPopup<T> : BasePopup where T : UIListItem
{
	public T prefab;
	public Transform content;

	public List<T> cells = new List<T>();

	public abstract int NumberOfCells();

	/// <summary>
	/// Makes the missing cells up to count (existing ones are reused) and binds the first count.
	/// </summary>
	public void Create(int count)
	{
		for (int i = cells.Count; i < count; i++)
		{
			T cell = Instantiate(prefab);
			cell.transform.SetParent(content);
			cell.transform.localScale = Vector3.one;
			cell.gameObject.name = i.ToString();
			cells.Add(cell);
		}
		for (int i = 0; i < count; i++)
		{
			cells[i].UpdateData(i);
		}
	}
}
