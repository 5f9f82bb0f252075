/*
 * Parses a JSON string into a flat list of question-and-answer nodes, plus the indices of the
 * nodes that open a conversation. Nodes refer to each other only by position in objects, so
 * rootNumbers and every node's variants are indices into that list.
 */
using UnityEngine;
using System.Collections.Generic;

public class dialogItem {
	public int[] rootNumbers;
	public List<dialogQA> objects;

	public dialogItem (string json) {
		objects = new List<dialogQA> ();
		JSONObject jsonb = new JSONObject (json);
		JSONObject array = jsonb ["array"];
		JSONObject tree = jsonb ["tree"];
		foreach (JSONObject obj in array.list) {
			dialogQA qq = new dialogQA (obj);
			objects.Add (qq);
		}
		rootNumbers = new int[tree.list.Count];
		for (var i = 0; i < tree.list.Count; i++) {
			// The cast to int truncates the parsed number, so 2.0 becomes index 2.
			rootNumbers [i] = (int)tree.list [i].n;
		}
	}

	/// <summary>
	/// Walks any JSON value recursively and logs each key and leaf value.
	/// </summary>
	private void accessData(JSONObject obj){
		switch (obj.type) {
		case JSONObject.Type.OBJECT:
			for(int i = 0; i < obj.list.Count; i++){
				string key = obj.keys[i];
				JSONObject j = obj.list[i];
				Debug.Log(key);
				accessData(j);
			}
			break;
		case JSONObject.Type.ARRAY:
			foreach(JSONObject j in obj.list){
				accessData(j);
			}
			break;
		case JSONObject.Type.STRING:
			Debug.Log(obj.str);
			break;
		case JSONObject.Type.NUMBER:
			Debug.Log(obj.n);
			break;
		case JSONObject.Type.BOOL:
			Debug.Log(obj.b);
			break;
		case JSONObject.Type.NULL:
			Debug.Log("NULL");
			break;
		}
	}

	void Start () {
	}
	
	void Update () {
	
	}
}
