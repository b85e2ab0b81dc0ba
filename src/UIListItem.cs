/*
 * Base for list rows. UpdateData stores the row index exposed as Index, and Refresh and CheckNew
 * do nothing unless a subclass overrides them.
 */
using UnityEngine;

public abstract class UIListItem : MonoBehaviour
{
    public int Index { get; private set; }

    public virtual void UpdateData(int index)
    {
        Index = index;
    }

    public virtual void Refresh()
    {
    }

    public virtual bool CheckNew()
    {
        return false;
    }
}
