/*
 * Tracks a shot cooldown: a left click while ready clears canShoot, and Update then counts
 * timeBetweenShots down before making it ready again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FireOnClick : MonoBehaviour {

    public string tagObject;
    public float timeBetweenShots = 1f;
    
    private bool canShoot;
    private float timeBetweenShotsCounter;

    void Start () {
		
	}
	
	void Update () {
        if (Input.GetMouseButtonDown (0) && canShoot == true)
        {
            canShoot = false;
        }
        // canShoot starts false with the counter at 0, so the first frame already makes it ready.
        if (canShoot == false)
        {
            timeBetweenShotsCounter -= Time.deltaTime;
            if (timeBetweenShotsCounter <= 0)
            {
                canShoot = true;
                timeBetweenShotsCounter = timeBetweenShots;
            }
        }
	}
}
