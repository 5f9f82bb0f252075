/*
 * Shop screen tied to the IAP manager. While enabled, it registers as the manager's
 * interfaceManager and listens to its outcome events. It shows a loader during a buy or restore,
 * hides it on success or failure, and displays the episode 2 price.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;


public class iapmanager : MonoBehaviour {

    public GameObject loader;
    public Text ep2price;
    void Start () {
        MYGameManager.instance.inapManager.interfaceManager = this;
        MYGameManager.instance.inapManager.ProcessCompleted.AddListener(Completed);
        MYGameManager.instance.inapManager.ProcessFailed.AddListener(Failed);
        updateInterface();
    }
    void Completed()
    {
        hide();
    }
    void Failed()
    {
        hide();
    }
    /// <summary>
    /// Clears the registration and listeners added in Start, so the manager stops calling this
    /// screen.
    /// </summary>
    void OnDisable()
    {
        MYGameManager.instance.inapManager.interfaceManager = null;
        MYGameManager.instance.inapManager.ProcessCompleted.RemoveListener(Completed);
        MYGameManager.instance.inapManager.ProcessFailed.RemoveListener(Failed);
    }
    public void BuyProductID(string productId)
    {
        startProgress();
        MYGameManager.instance.inapManager.BuyProductID(productId);
    }

    public void restore()
    {
        startProgress();
        MYGameManager.instance.inapManager.RestorePurchases();
    }
    void startProgress()
    {
        loader.SetActive(true);
    }
    void hide()
    {
        loader.SetActive(false);
    }

    public void updateInterface()
    {
        ep2price.text = MYGameManager.instance.inapManager.priceForItemWithId(MyIAPManager.episode2);
    }

    public string priseForEpisodeName(string episodeName)
    {
        // Maps an episode name to its product id: "ep3" loses every "ep" and becomes "episode3".
        string productId = episodeName.Replace("ep", string.Empty);
        productId = "episode" + productId;
        return MYGameManager.instance.inapManager.priceForItemWithId(productId);
    }
}
