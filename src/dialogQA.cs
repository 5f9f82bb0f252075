/*
 * Holds one dialogue node: the question shown on a choice button, the reply shown after it, and
 * the indices of its follow-up nodes, read from the keys q, r and n.
 */
using UnityEngine;
using System.Collections.Generic;

public class dialogQA {
	public string quest;
	public string responce;
	public int[] variants;
	
	public dialogQA(Dictionary<string, object> param){
		quest = (string)param ["q"];
		responce = (string)param ["r"];
		variants = (int[])param ["n"];
		Debug.Log (quest);
	}

	public dialogQA (JSONObject param) {
		quest = param ["q"].str;
		responce = param ["r"].str;
		JSONObject number = param ["n"];
		variants = new int[number.list.Count];
		for (var i = 0; i < number.list.Count; i++) {
			variants[i] = (int)number.list[i].n;
		}
	}

	void Start () {
	}
	
	void Update () {
	
	}
}
