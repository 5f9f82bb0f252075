using UnityEngine;

public class AngleRotation : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		// The angle is taken from the pointer position in world space relative to this object.
		Vector3 difference = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
		difference.Normalize();

		// Subtracting 90 degrees makes the object's local up axis face the pointer; a pointer
		// straight to the right gives -90.
		float rotZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg - 90f;
		transform.rotation = Quaternion.Euler(0f, 0f, rotZ);
	}
}
