using UnityEngine;

public class CollideComponent : MonoBehaviour
{
    public string tagObject;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
   

  

    /// <summary>
    /// Any trigger whose tag differs from tagObject deactivates the other object and destroys this
    /// one.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag != tagObject)
        {
            float f = Random.Range(0f, 10f);

            other.gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }
}
