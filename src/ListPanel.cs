using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Panel holding a list of cells cloned from prefab under content. Cell GameObjects are named by
/// their index ("0", "1", ...).
/// </summary>
public abstract class ListPanel<T> : BasePanel where T : UIListItem
{
	public T prefab;
	public Transform content;

	public List<T> cells = new List<T>();

	public abstract int NumberOfCells();

	/// <summary>
	/// Makes the missing cells up to count (existing ones are reused) and binds them through the
	/// virtual Create(), so a panel's own refresh (SpecPanel's price and count) runs as well.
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
		Create();
	}

	public virtual void Create()
	{
		for (int i = 0; i < cells.Count; i++)
		{
			cells[i].UpdateData(i);
		}
	}

	public void UpdateCell(int index)
	{
		if (index >= 0 && index < cells.Count)
			cells[index].UpdateData(index);
	}
}
