/*
 * Serializable per-episode save record: loaded scene name, boolean and integer state maps, state
 * keys and inventory item names.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using TMPro;

[Serializable]
public class episodeData
{
	public string loadedScene;
	
	[SerializeField]
	public Dictionary<string, bool> stateObjects;
	[SerializeField]
	public Dictionary<string, int> intStateObjects;

	[SerializeField]
	public Dictionary<string, bool> stateKeys;
	[SerializeField]
	public List<string> inventoryNames;
}
