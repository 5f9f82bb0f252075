using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The inventory's items: an inactive one is handed out again, else a new one is made.
/// </summary>
public class Pooler : MonoBehaviour
{
    private List<GameObject> pooledObjects = new List<GameObject>();

    public GameObject GetPooledObject()
    {
        foreach (GameObject obj in pooledObjects)
        {
            if (!obj.activeSelf)
            {
                return obj;
            }
        }

        GameObject created = new GameObject("item");
        created.transform.SetParent(transform);
        created.SetActive(false);
        created.AddComponent<Image>();
        created.AddComponent<DragAndDropItem>();
        pooledObjects.Add(created);
        return created;
    }

    public void ReturnPooledObject(GameObject obj)
    {
        obj.SetActive(false);
        obj.transform.SetParent(transform);
    }
}
