/*
 * UI cell holding a fill priority, a state and an address. clear resets both numbers to 0 and
 * hides the background and icon, while SetMaster stores a state and makes the icon opaque white.
 */
using UnityEngine;
using UnityEngine.UI;

public class xMasGameCell : MonoBehaviour {
    public int priority; // приоритет заливки
    public int state;
    public cellAdres adres;
    public Image myIcon;
    public GameObject backGr;

    void Start () {
        clear();	
	}
    
    public void clear()
    {
        state = 0;
        priority = 0;
        SetColored(false);
        myIcon.sprite = null;
        myIcon.color = new Color(0, 1, 1, 0);
    }
    public void SetColored(bool color)
    {
        backGr.SetActive(color);
    }
    public void SetMaster(int master)
    {
        state = master;
        myIcon.color = new Color(1, 1, 1, 1);
    }
}
