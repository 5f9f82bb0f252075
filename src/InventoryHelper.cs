/*
 * Serializable records shaped for Unity's JsonUtility; getItemForName scans the list in order and
 * returns the first item whose name matches, or null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class InventoryItem
{
    public string name;
    public string iconPath;
    public string discriptionKey;
    public int InteractMask;
    public string mixerKey;
}

/// <summary>
/// The items of an episode, read from Inventory/(episode)/items.
/// </summary>
[Serializable]
public class InventoryHelper
{
    public List<InventoryItem> items;

    public InventoryItem getItemForName(string name)
    {
        foreach (InventoryItem item in items)
        {
            // This is an exact, case-sensitive comparison, so with duplicate names the earliest
            // entry wins.
            if (item.name == name)
            {
                return item;
            }
        }
        return null;
    }
}
