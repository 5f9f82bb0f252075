using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A cell of the inventory bar; the item it holds is its child.
/// </summary>
public class DragAndDropCell : MonoBehaviour
{
    public bool isEmpty()
    {
        return GetItem() == null;
    }

    public DragAndDropItem GetItem()
    {
        foreach (Transform child in transform)
        {
            DragAndDropItem item = child.GetComponent<DragAndDropItem>();
            if (item != null)
            {
                return item;
            }
        }
        return null;
    }

    public void PlaceItem(DragAndDropItem item)
    {
        item.transform.SetParent(transform);
        item.transform.localPosition = Vector3.zero;
        item.gameObject.SetActive(true);
        updateSize();
    }

    /// <summary>
    /// The item leaves the cell and waits, hidden, under the inventory.
    /// </summary>
    public void deParent()
    {
        DragAndDropItem item = GetItem();
        if (item != null)
        {
            item.gameObject.SetActive(false);
            item.transform.SetParent(MYGameManager.instance.inventory.transform);
        }
    }

    /// <summary>
    /// Fits the item's icon in the cell, keeping its proportions.
    /// </summary>
    public void updateSize()
    {
        DragAndDropItem item = GetItem();
        Sprite icon = item.GetComponent<Image>().sprite;
        if (icon == null)
        {
            return;
        }
        float cellSize = GetComponent<RectTransform>().rect.width;
        float koef = cellSize / Mathf.Max(icon.textureRect.width, icon.textureRect.height);
        item.GetComponent<RectTransform>().sizeDelta = new Vector2(icon.textureRect.width * koef, icon.textureRect.height * koef);
    }

    /// <summary>
    /// The item is used up and goes back to the inventory's pool.
    /// </summary>
    public void DestroyItem()
    {
        MYGameManager.instance.inventory.ReturnDropItem(GetItem());
    }
}
