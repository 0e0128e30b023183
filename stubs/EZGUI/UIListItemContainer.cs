// Stand-in for EZ GUI's list item types (the UI plug-in): IUIListObject and the UIListItemContainer component.
using UnityEngine;

public interface IUIListObject
{
}

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
}
