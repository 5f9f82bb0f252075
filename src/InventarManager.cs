/*
 * Keeps the player's inventory as a list of item names plus pooled drag-and-drop item objects
 * placed into UI cells. updateInventoryForEpisode must run before any pick: it loads the episode's
 * item definitions from JSON and its icons into a sprite dictionary. A pick looks up the
 * definition, fills a pooled item from it and puts it in the first empty cell. Returning an item
 * sends it back to the pool and re-lays the rest out in list order. A single shared counter text
 * shows "count/max" from game state keys ending in "_cnt" and "_max".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;


public class InventarManager : MonoBehaviour
{
	public Text counterText;

	string nameForCount;

	Pooler poolItems;

	public GameObject InventarPanel;

	public List<DragAndDropCell> cells;
	public List<DragAndDropItem> items;
	public List<InteractionItem> itemsIteract;
	public List<string> itemNames;
	private string currentEp;

	private InventoryHelper inventoryItems;
	private Dictionary<string, Sprite> dictSprites;

	void Start()
	{
		poolItems = GetComponent<Pooler>();

		// Every direct child of the panel is taken as a cell, and the panel's child order is the
		// order in which cells are filled.
		foreach (Transform child in InventarPanel.transform)
		{
			cells.Add(child.GetComponent<DragAndDropCell>());
		}
		StartCoroutine(startStarting());
	}
	IEnumerator startStarting()
	{
		// Waits half a second, then resizes only the occupied cells.
		yield return new WaitForSeconds(0.5f);

		foreach (DragAndDropCell cell in cells)
		{
			if (!cell.isEmpty())
			{
				cell.updateSize();
			}
		}
		yield return null;
	}


	void Update()
	{

	}


	public bool itemsContains(string name)
	{
		bool cont = itemNames.Contains(name);
		return cont;
	}
	public void ReturnDropItem(DragAndDropItem item)
    {
		item.InteractMask = 0;

		// List.Remove drops only the first matching name, so two items with the same name leave
		// one entry behind.
		itemNames.Remove(item.name);
		items.Remove(item);
		poolItems.ReturnPooledObject(item.gameObject);

		updateCellsItems();
	}

	public DragAndDropItem GetFreeItem()
	{

		DragAndDropItem item =
			poolItems.GetPooledObject().GetComponent<DragAndDropItem>(); ;

		return item;
	}


	public void placeNewItem(DragAndDropItem item)
	{
		if (item == null)
		{
			return;
		}
		item.gameObject.SetActive(true);
		items.Add(item);
		string cntKey = item.name + "_cnt";

		string maxKey = item.name + "_max";


		// The counter shows only when "<name>_max" is positive; for item "key" with key_cnt 2 and
		// key_max 5, the one shared counterText moves onto this item and reads "2/5".
		if (MYGameManager.instance.intStateForKey(maxKey) > 0)
		{
			counterText.gameObject.SetActive(true);
			counterText.transform.parent = item.transform;
			counterText.text = MYGameManager.instance.intStateForKey(cntKey) + "/" +
				MYGameManager.instance.intStateForKey(maxKey);
			counterText.transform.localPosition = new Vector3(0, 0, 0);
		}

		// If no cell is empty, the item stays active and in items but sits in no cell.
		foreach (DragAndDropCell cell in cells)
		{
			if (cell.isEmpty())
			{
				cell.PlaceItem(item);
				break;
			}
		}
	}

	public void updateInventarCountForName(string nameIt)
	{
		string cntKey = nameIt + "_cnt";

		string maxKey = nameIt + "_max";
		if (MYGameManager.instance.intStateForKey(maxKey) > 0)
		{
			counterText.text = MYGameManager.instance.intStateForKey(cntKey) + "/" +
				MYGameManager.instance.intStateForKey(maxKey);
		}
	}

	public void updateInventoryForEpisode(string epName)
	{
		currentEp = epName;
		TextAsset txtAsset = Resources.Load("Inventory/" + epName + "/items") as TextAsset;
		string jsonStr = txtAsset.text;

		inventoryItems = JsonUtility.FromJson<InventoryHelper>(jsonStr);

		dictSprites = new Dictionary<string, Sprite>();

		Sprite[] icons = Resources.LoadAll<Sprite>("Inventory/" + epName + "/icons");

		foreach (Sprite sprite in icons)
		{
			// Definitions find their icons through iconPath, so each iconPath must equal one of
			// these sprite names.
			dictSprites.Add(sprite.name, sprite);
		}

	}

	public bool pickInventoryItemSilence(string nameItem, bool isSilence = false)
	{
		// Full means one name per cell; with 8 cells and 8 names the pick is refused and the error
		// message shown.
		if (itemNames.Count == cells.Count)
		{
			Debug.Log("inventoryFull");
			MYGameManager.instance.textManager.ShowErrorInventoryMessage();
			return false;
		}
		else
		{
			pickInventoryItem(nameItem, isSilence);
			return true;
		}
	}
	void pickInventoryItem(string nameItem, bool isSilence)
	{
		if (string.IsNullOrEmpty(nameItem))
		{
			Debug.LogWarning("Try to pick empty item");
			return;
		}

		InventoryItem item = inventoryItems.getItemForName(nameItem);

		if (item == null)
		{
			Debug.LogWarning("Try to pick item, that not presented in invemtoru item editor.");
			Debug.Log("Episode:" + currentEp + " itemName:" + nameItem);
			return;
		}

		// Silent picks skip the pick event and popup; the rebuild from a name list uses them.
		if (!isSilence)
		{
			MYGameManager.instance.textManager.eventWithStringKey("pick_" + item.name);

			string name = Polyglot.Localization.Get(item.name);
			MYGameManager.instance.textManager.showWithtextParametrs(Polyglot.Localization.Get("youGetItem"), name, dictSprites[item.iconPath]);
		}

		itemNames.Add(nameItem);
		placeNewInventoryItem(item);
	}
	public void updateInventarFromListNames(List<string> names)
    {
		// The inventory is cleared before the null check, so null input leaves it empty.
		clearAll();

		if(names == null)
        {
			Debug.LogError("updateInventarFromListNames names is empty");
			return;
        }

		foreach(string nameItem in names)
        {
			pickInventoryItemSilence(nameItem, true);
        }
	}
	public void placeNewInventoryItem(InventoryItem item)
	{
		var dragItem = GetFreeItem();
		dragItem.discriptionKey = item.discriptionKey;
		dragItem.GetComponent<Image>().sprite = dictSprites[item.iconPath];
		dragItem.InteractMask = item.InteractMask;
		dragItem.mixerKey = item.mixerKey;
		dragItem.name = item.name;
		placeNewItem(dragItem);
	}
	public void clearAll()
	{
		clearCells();

		items.Clear();
		itemsIteract.Clear();

		itemNames.Clear();
	}

	public void clearCells()
	{
		foreach (DragAndDropCell cell in cells)
		{
			// Only the cells are emptied; the items and itemNames lists are kept.
			cell.deParent();
		}
	}

	public void updateCellsItems()
	{

		clearCells();

		// Items go into the first empty cells in list order, which closes gaps left by removed
		// items.
		foreach (var item in items)
		{
			foreach (DragAndDropCell cell in cells)
			{
				if (cell.isEmpty())
				{
					cell.PlaceItem(item);
					break;
				}
			}
		}


	}
	public void removeItemForName(string remName)
	{
		foreach (DragAndDropCell cell in cells)
		{
			if (!cell.isEmpty())
			{
				DragAndDropItem item = cell.GetItem();
				// Only the first cell holding that name is destroyed; items and itemNames are not
				// changed here.
				if (item.name == remName)
				{
					cell.DestroyItem();
					return;
				}
			}
		}

	}
}
