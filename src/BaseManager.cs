using UnityEngine;

/// <summary>
/// Base of the game's managers. Awake and OnDestroy are overridden by each manager, which calls
/// the base first.
/// </summary>
public class BaseManager : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    protected virtual void OnDestroy()
    {
    }
}
