/*
 * At start, puts rusSprite on the attached Image when the system language is Russian.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedImage : MonoBehaviour
{
	public Sprite rusSprite;

	void Start()
	{
		if (Application.systemLanguage == SystemLanguage.Russian)
		{
			GetComponent<Image>().sprite = rusSprite;
		}
	}

	void Update()
	{

	}
}
