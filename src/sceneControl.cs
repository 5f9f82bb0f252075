using UnityEngine;

/// <summary>
/// Base of the scene controllers. While enabled, the scene hears every key that TextManager raises:
/// dialogue triggers, "pick_" plus an item name, and the mix keys of items used on objects.
/// </summary>
public class sceneControl : MonoBehaviour
{
    public virtual void eventInvoked(string eventName)
    {
    }

    public void OnEnable()
    {
        MYGameManager.instance.textManager.trigeredEvent.AddListener(eventInvoked);
    }

    public void OnDisable()
    {
        MYGameManager.instance.textManager.trigeredEvent.RemoveListener(eventInvoked);
    }
}
