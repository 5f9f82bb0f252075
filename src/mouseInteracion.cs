/*
 * Sends a left click, or on iPhone the first touch's start, to the 2D collider under the pointer,
 * only while the game manager reports the screen free.
 */
using UnityEngine;

public class mouseInteracion : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer)
		{
			if (Input.GetMouseButtonDown(0) && MYGameManager.instance.screenIsFree)
			{
				CastRay(Input.mousePosition);
			}
		}
		else if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began && MYGameManager.instance.screenIsFree)
		{
			CastRay(Input.touches[0].position);
		}
	}
	void CastRay(Vector3 mousePosition)
	{
		Ray ray = Camera.main.ScreenPointToRay(mousePosition);
		// The 2D ray starts at the camera point and is cast only 0.1 units.
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 0.1f);

		if (hit)
		{
			GameObject target = hit.collider.gameObject;

			var itemBase = target.GetComponent<InteractionItemBase>();

			// When Activate returns false, LookAt is tried; if that also returns false, the empty
			// defaultMessage runs.
			if (itemBase && !itemBase.Activate())
			{
				if (itemBase.LookAt()) return;

				defaultMessage();

			}
		}

		return;
	}
	void defaultMessage()
	{
	}

}
