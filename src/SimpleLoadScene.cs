/*
 * Scene-exit object: activating it plays an optional sound and an optional door animation, then
 * asks the game manager to load sceneName; items used on it only show the mix error.
 */
using UnityEngine;

public class SimpleLoadScene : InteractionItemBase
{
    public bool simpleAnimated;
    public string sceneName;
    public bool AudioSeted;
    private AudioSource audioSource;

    private simpleAnim simpleAnimDoor;
    public override bool InteractWithItem(DragAndDropItem item)
    {
        MYGameManager.instance.textManager.ShowErrorMixMessage();
        return false;
    }
    public override bool Activate()
    {
        if (AudioSeted)
        {
            audioSource.Play();
        }
        if (simpleAnimated)
        {
            simpleAnimDoor.startAnimation();
        }
        MYGameManager.instance.loadLevelName(sceneName);
        // Returns true, so the base Interact does not go on to LookAt.
        return true;
    }

    private void Start()
    {
        if (AudioSeted)
        {
            audioSource = GetComponent<AudioSource>();
        }
        if (simpleAnimated)
        {
            simpleAnimDoor = GetComponent<simpleAnim>();
        }
    }
}
