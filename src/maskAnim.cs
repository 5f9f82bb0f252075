/*
 * Steps the SpriteMask through sprites one frame every 0.1 seconds in LateUpdate, wrapping back to
 * the first.
 */
using UnityEngine;

public class maskAnim : MonoBehaviour
{

	int curSprite;
	float currTime;

	public Sprite[] sprites;

	SpriteMask spriteMask;

	void Start()
	{
		spriteMask = GetComponent<SpriteMask>();
	}

	void Update()
	{

	}

	void LateUpdate()
	{
		currTime += Time.deltaTime;
		if (currTime >= 0.1)
		{
			// The timer resets to zero, so any time past 0.1 is dropped.
			currTime = 0;
			curSprite++;

			if (curSprite >= sprites.Length)
			{
				curSprite = 0;
			}

			spriteMask.sprite = sprites[curSprite];
		}
	}
}
