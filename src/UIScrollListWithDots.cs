/*
 * Lights one dot sprite per frame by playing animation 1 on it and 0 on the rest. The lit dot is
 * picked from the scroll position split into equal slices, or from the snapped item's index.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("EZ GUI/Controls/Scroll List With Dots")]
public class UIScrollListWithDots : UIScrollList
{
	private List<PackedSprite> m_Dots;
		
	/// <summary>
	/// When true, the lit dot follows the snapped item's index instead of the scroll position.
	/// </summary>
	public bool m_Work_With_Snap_Item;
    public UIScrollListWithDots()
    {
    }
    /// <summary>
    /// Adds the dot.
    /// </summary>
	public void AddDot(PackedSprite ps)
	{
		if(m_Dots == null)
			m_Dots = new List<PackedSprite>();
		m_Dots.Add(ps);
	}
	
	protected override void Update ()
	{	
		base.Update();
		if(m_Dots != null)
		{
			if(!m_Work_With_Snap_Item)
			{
				if(ScrollPosition >= 1)
				{
					for(int cpt = 0; cpt < m_Dots.Count-1; cpt++)
						m_Dots[cpt].PlayAnim(0);
					m_Dots[m_Dots.Count-1].PlayAnim(1);
				}
				else if(ScrollPosition < 0)
				{
					for(int cpt = 1; cpt < m_Dots.Count; cpt++)
						m_Dots[cpt].PlayAnim(0);
					m_Dots[0].PlayAnim(1);
				}
				else
				{
					// With 4 dots each slice is 0.25, so a scroll position of 0.6 falls in the
					// third slice and lights dot 2.
					float slice = 1.0f / m_Dots.Count;
					for(int cpt = 0; cpt < m_Dots.Count; cpt++)
					{
						if(ScrollPosition >= (slice * cpt) && ScrollPosition < (slice * (cpt+1)))
						{
							m_Dots[cpt].PlayAnim(1);
						}
						else
						{
							m_Dots[cpt].PlayAnim(0);
						}
					}
				}
			}
			else
			{
				for(int ii = 0; ii < m_Dots.Count; ii++)
    			{
					if(ii == GetIdSnappedItem())
					{
						m_Dots[ii].PlayAnim(1);
					}
					else
					{
						m_Dots[ii].PlayAnim(0);
					}
				}
			}
		}
	}
	
	protected int GetIdSnappedItem()
	{
		for(int i = 0; i < items.Count; i++)
		{
			if(items[i] == SnappedItem)
			{
				return i;
			}
		}
		// If SnappedItem is not in items, this returns 0, so the first dot lights.
		return 0;
	}
}
