using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the story state of the episode being played (state keys, int states, object states and
/// the inventory), saves it in PlayerPrefs under "save_" plus the episode name and puts it back
/// when the game starts again. Lives across scenes.
/// </summary>
public class MYGameManager : MonoBehaviour
{
    public static MYGameManager instance;

    public TextManager textManager;
    public InventarManager inventory;
    public AudioManager audioManager;
    public Replicas replicas;
    public MyIAPManager inapManager;

    public Dictionary<string, bool> stateKeys = new Dictionary<string, bool>();
    public Dictionary<string, int> intStateObjects = new Dictionary<string, int>();
    private Dictionary<string, bool> stateObjects = new Dictionary<string, bool>();

    public bool flagToExecute;

    // The scene the boot loader opens, which is also the main menu.
    private const string menuScene = "ep1sc3_final";
    private const float captionTime = 2f;

    private string currentEpisode = string.Empty;
    private string currentScene = string.Empty;

    private bool screenFree = true;
    private bool screenFreed;

    /// <summary>
    /// False while a dialogue, message or animation holds the screen. When it turns true, what
    /// TextManager held back is shown in the next frame, after the listeners of the dialogue that
    /// just ended have run.
    /// </summary>
    public bool screenIsFree
    {
        get { return screenFree; }
        set
        {
            if (value != screenFree)
            {
                screenFreed = value;
            }
            screenFree = value;
        }
    }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        SceneManager.sceneLoaded += sceneWasLoaded;

        // Music and effects are on until the player turns them off.
        if (!PlayerPrefs.HasKey("sound"))
        {
            PlayerPrefs.SetInt("sound", 1);
            PlayerPrefs.SetInt("FX", 1);
            PlayerPrefs.Save();
        }
        inapManager = new MyIAPManager();
    }

    void Start()
    {
        StartCoroutine(restoreGame());
    }

    void Update()
    {
        if (screenFreed && screenFree)
        {
            screenFreed = false;
            textManager.screenWasFree();
        }
    }

    public bool chekStateForKey(string key)
    {
        bool value;
        return stateKeys.TryGetValue(key, out value) && value;
    }

    public void setStateForKey(string key, bool value)
    {
        stateKeys[key] = value;
    }

    public int intStateForKey(string key)
    {
        int value;
        return intStateObjects.TryGetValue(key, out value) ? value : 0;
    }

    public void setIntStateForKey(string key, int value)
    {
        intStateObjects[key] = value;
    }

    /// <summary>
    /// Object states are kept per scene and put back on the objects of that name after each load.
    /// </summary>
    public void setStateObjectForKey(string key, bool value)
    {
        stateObjects[loadedSceneName() + "/" + key] = value;
    }

    public void setStateObjectForKey(GameObject obj, bool value)
    {
        obj.SetActive(value);
        setStateObjectForKey(obj.name, value);
    }

    /// <summary>
    /// An item used on an object: the key reaches the scene the same way as a dialogue trigger.
    /// </summary>
    public void mixobjectWithKey(string key)
    {
        textManager.eventWithStringKey(key);
    }

    public void vibrate()
    {
        Handheld.Vibrate();
    }

    /// <summary>
    /// Marks a mission of the episode, or with inActiveState its active state, and says whether the
    /// mark was already there.
    /// </summary>
    public bool chekMissionState(int mission, bool inActiveState = false)
    {
        string key = currentEpisode + "_mission_" + mission + (inActiveState ? "_active" : string.Empty);
        bool wasSet = chekStateForKey(key);
        setStateForKey(key, true);
        return wasSet;
    }

    public string loadedSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }

    public void loadLevelName(string name, string text_descript = "")
    {
        currentScene = name;
        SaveGameData();
        if (text_descript.Length > 0)
        {
            StartCoroutine(showTextAndFade(text_descript));
        }
        SceneManager.LoadScene(name);
    }

    public void startNewGameForEpisodeWithName(string ep)
    {
        currentEpisode = ep;
        currentScene = string.Empty;
        stateKeys.Clear();
        intStateObjects.Clear();
        stateObjects.Clear();

        textManager.prepareForEpispde(ep);
        inventory.updateInventoryForEpisode(ep);
        inventory.clearAll();
        // AudioManager calls afterMusicLoad when the episode music is ready.
        audioManager.prepareForEpispde(ep);
    }

    /// <summary>
    /// Plays the episode music and loads the scene play goes on in: the saved one, else the first
    /// scene of the episode.
    /// </summary>
    public void afterMusicLoad()
    {
        audioManager.playEpisodeMusic();
        loadLevelName(currentScene.Length > 0 ? currentScene : currentEpisode + "sc1");
    }

    public void backToMain()
    {
        SaveGameData();
        audioManager.PlayMenu();
        SceneManager.LoadScene(menuScene);
    }

    public void SaveGameData()
    {
        episodeData data = new episodeData();
        data.loadedScene = currentScene;
        data.stateObjects = stateObjects;
        data.intStateObjects = intStateObjects;
        data.stateKeys = stateKeys;
        data.inventoryNames = new List<string>(inventory.itemNames);

        PlayerPrefs.SetString("episode", currentEpisode);
        PlayerPrefs.SetString("save_" + currentEpisode, JsonUtility.ToJson(data));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Waits one frame, so that the inventory has found its cells, then puts back the last saved
    /// episode, or with no save gets ep1 ready.
    /// </summary>
    private IEnumerator restoreGame()
    {
        yield return null;
        string ep = PlayerPrefs.GetString("episode");
        if (ep.Length == 0)
        {
            // Nothing saved: a new player opens the tutorial, which plays with ep1's speakers and
            // items.
            textManager.prepareForEpispde("ep1");
            inventory.updateInventoryForEpisode("ep1");
            yield break;
        }
        episodeData data = JsonUtility.FromJson<episodeData>(PlayerPrefs.GetString("save_" + ep));
        currentEpisode = ep;
        currentScene = data.loadedScene;
        stateKeys = data.stateKeys;
        intStateObjects = data.intStateObjects;
        stateObjects = data.stateObjects;

        textManager.prepareForEpispde(ep);
        inventory.updateInventoryForEpisode(ep);
        inventory.updateInventarFromListNames(data.inventoryNames);
    }

    private void sceneWasLoaded(Scene scene, LoadSceneMode mode)
    {
        foreach (GameObject root in scene.GetRootGameObjects())
        {
            restoreObjectStates(root.transform, scene.name);
        }
    }

    private void restoreObjectStates(Transform obj, string sceneName)
    {
        bool active;
        if (stateObjects.TryGetValue(sceneName + "/" + obj.name, out active))
        {
            obj.gameObject.SetActive(active);
        }
        foreach (Transform child in obj)
        {
            restoreObjectStates(child, sceneName);
        }
    }

    /// <summary>
    /// Shows a centred caption and fades it out after a while.
    /// </summary>
    public IEnumerator showTextAndFade(string text)
    {
        GameObject caption = textManager.textInterfaceManager.centeredTextparent;
        CanvasGroup group = caption.GetComponent<CanvasGroup>();
        textManager.ShowCenteredText(text);
        yield return new WaitForSeconds(captionTime);
        yield return FadeEffect.FadeCanvas(group, 1f, 0f, 1f);
        caption.SetActive(false);
        group.alpha = 1f;
    }
}
