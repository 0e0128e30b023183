// Stand-in for EZ GUI's UIScrollList (the UI plug-in's scrolling list): its items, the scroll position (0 first item,
// 1 last), the snapped item and the delegates registered. A scroll to an item lands at once, whatever its duration.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	public List<IUIListObject> items = new List<IUIListObject>();
	public bool controlIsEnabled = true;
	public float ScrollPosition;
	public System.Action<IUIListObject> itemSnappedDelegates;
	public System.Action beginDragDelegates;

	IUIListObject m_Snapped;

	public IUIListObject SnappedItem
	{
		get { return m_Snapped; }
	}

	protected virtual void Update()
	{
	}

	// Adds the IUIListObject component of the object, which goes under the list.
	public void AddItem(GameObject itemGO)
	{
		foreach (MonoBehaviour each in itemGO.GetComponents<MonoBehaviour>())
		{
			if (each is IUIListObject)
			{
				itemGO.transform.parent = transform;
				items.Add((IUIListObject)each);
				return;
			}
		}
		Debug.LogWarning("UIScrollList: " + itemGO.name + " has no IUIListObject");
	}

	public IUIListObject GetItem(int index)
	{
		return index >= 0 && index < items.Count ? items[index] : null;
	}

	public void ScrollToItem(IUIListObject item, float scrollTime, EZAnimation.EASING_TYPE easing)
	{
		ScrollToItem(items.IndexOf(item), scrollTime);
	}

	public void ScrollToItem(int index, float scrollTime)
	{
		if (index < 0 || index >= items.Count)
			return;
		ScrollPosition = items.Count > 1 ? (float)index / (items.Count - 1) : 0f;
		m_Snapped = items[index];
		if (itemSnappedDelegates != null)
			itemSnappedDelegates(m_Snapped);
	}

	public void AddItemSnappedDelegate(System.Action<IUIListObject> del)
	{
		itemSnappedDelegates += del;
	}

	public void AddOnBeginDragDelegate(System.Action del)
	{
		beginDragDelegates += del;
	}
}
