using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// An item in the inventory bar. Dragged and let go over a scene object, it is used on that object;
/// tapped, it shows its description.
/// </summary>
public class DragAndDropItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
    public int InteractMask;
    public string mixerKey;
    public string discriptionKey;

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // The item goes back into its cell whatever it was dropped on.
        transform.localPosition = Vector3.zero;

        // The same ray as a tap on the scene (mouseInteracion).
        Ray ray = Camera.main.ScreenPointToRay(eventData.position);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 0.1f);
        if (hit)
        {
            InteractionItemBase target = hit.collider.gameObject.GetComponent<InteractionItemBase>();
            if (target)
            {
                target.InteractWithItem(this);
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        MYGameManager.instance.textManager.showWithtextParametrs(Polyglot.Localization.Get(name), Polyglot.Localization.Get(discriptionKey), GetComponent<Image>().sprite);
    }
}
