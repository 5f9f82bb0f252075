/*
 * Routes game audio through an AudioMixer. Saved PlayerPrefs flags for music ("sound") and effects
 * ("FX") decide which mixer groups are faded up or silenced, and they gate the playback calls.
 * Preparing an episode loads its music from Resources in the background and reports back through
 * MYGameManager.instance.afterMusicLoad; episode one also preloads named effect clips into a
 * dictionary. Effects play one-shot on the first idle AudioSource from a pool gathered from child
 * objects in Start. Volume changes run as coroutines that step a mixer parameter to its target in
 * five steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;


using UnityEngine.SceneManagement;
using TMPro;




public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Must expose the parameters FXVol, musicVol, menuVol and episodVol, which every volume change
    /// here writes by name.
    /// </summary>
    public UnityEngine.Audio.AudioMixer mixer;
    /// <summary>
    /// Name of the episode last passed to prepareForEpispde; Start sets it empty so the first call
    /// with a real name loads.
    /// </summary>
    private string ep_path;
    public AudioClip episodMusic;
    public AudioSource episodeSource;
    public AudioSource pickUp;
    public AudioSource observeSound;


    /// <summary>
    /// Effect clips keyed by the name they were loaded under; AsyncLoadKeyed fills it and
    /// prepareWithArray clears it whenever a new set is prepared.
    /// </summary>
    private Dictionary<string, AudioClip> dictClips = new Dictionary<string, AudioClip>();
    private bool soundOn;
    private bool FXOn;

    /// <summary>
    /// Becomes true once the episode clip has finished loading, or at once when music is off, so a
    /// repeat prepare call can report readiness. With music off no clip is fetched, so episodMusic
    /// is cleared and a repeat call with music on loads it.
    /// </summary>
    private bool epMusicLoaded;

    /// <summary>
    /// Set when playEpisodeMusic runs before any clip exists; cleared by PlayMenu and at the start
    /// of playEpisodeMusic.
    /// </summary>
    private bool needToPlay;
    /// <summary>
    /// Pool for one-shot effects; Start appends each child's AudioSource after any assigned in the
    /// Inspector, and getFreeAudioSource scans it in that order.
    /// </summary>
    public List<AudioSource> sources;
    private enum AudioGroups { Music, SFX };
    private void SetSound(float soundLevel)
    {
        SetSound(soundLevel, true);
    }
    /// <summary>
    /// Fades the effects parameter FXVol to soundLevel through changeLevelVol's five steps.
    /// </summary>
    private void SetSound(float soundLevel,bool animated)
    {
        StartCoroutine(changeLevelVol("FXVol", soundLevel));
    }

    /// <summary>
    /// Fades the named mixer parameter when animated, otherwise writes it at once.
    /// </summary>
    private void setLevelVolForKey(string key,float soundLevel,bool animated)
    {
        if (animated)
        {
            StartCoroutine(changeLevelVol(key, soundLevel));
        }
        else
        {
            mixer.SetFloat(key, soundLevel);
        }
    }
    private void SetMusic(float soundLevel)
    {
        SetMusic(soundLevel, true);
    }
    /// <summary>
    /// Fades the music parameter musicVol to soundLevel through changeLevelVol.
    /// </summary>
    private void SetMusic(float soundLevel,bool animated)
    {
        StartCoroutine(changeLevelVol("musicVol", soundLevel));
    }


    /// <summary>
    /// Steps a mixer parameter linearly from its current value to soundLevel in five increments 0.2
    /// s apart, about one second in all. Example: from -80 to 0 the step is 16, giving -64, -48,
    /// -32, -16 and finally 0. Two fades on one key can overlap, each working from the value it
    /// read.
    /// </summary>
    IEnumerator changeLevelVol(string key,float soundLevel)
    {
        int i = 0;
        float curVAl;
        mixer.GetFloat(key, out curVAl);
        float delta = (soundLevel - curVAl) / 5f;
        while (i<5)
        {
            i++;

            mixer.SetFloat(key, curVAl + delta * i);
            yield return new WaitForSeconds(0.2f);
        }
        yield return null;
    }

    public void playObserve()
    {
        if (FXOn)
            observeSound.Play();
    }
    public void playPickUp()
    {
        if (FXOn)
            pickUp.Play();
    }

    public void updateStatus()
    {
        updateStatus(true);
    }
    /// <summary>
    /// Rereads the "sound" and "FX" flags; only 1 counts as on, and a missing key reads as 0, so
    /// both start off. Each group then goes to 0 when on or -80 when off.
    /// </summary>
    public void updateStatus(bool animated)
    {

        if (PlayerPrefs.GetInt("sound") == 1)
            soundOn = true;
        else
          soundOn = false;

        if (PlayerPrefs.GetInt("FX") == 1)
            FXOn = true;
        else
            FXOn = false;


        float musVal = soundOn ? 0 : -80;
        float soundVal = FXOn ? 0 : -80;


        SetMusic(musVal,animated);
        SetSound(soundVal,animated);
    }


    /// <summary>
    /// Puts one AudioSource per child transform into the pool, then applies the saved flags to the
    /// mixer; the playback methods rely on soundOn and FXOn being set here.
    /// </summary>
    void Start()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
            soundOn = true;
        else
            soundOn = false;

        ep_path = string.Empty;
        foreach (Transform s in transform)
        {
            sources.Add(s.GetComponent<AudioSource>());
        }
        updateStatus(false);
    }

    /// <summary>
    /// Crossfades to the menu group: menuVol rises to 0 while episodVol falls to -80.
    /// </summary>
    public void PlayMenu()
    {

        setLevelVolForKey("menuVol", 0f, true);
        setLevelVolForKey("episodVol", -80, true);
        needToPlay = false;
    }


    public void MuteAll()
    {
        SnapshotMusic2();
    }


    /// <summary>
    /// Does nothing with music off. With no clip yet, it only crossfades to the episode group and
    /// sets needToPlay. With a new clip, it swaps the source's clip, starts it looping and
    /// crossfades. When the clip is already on the source, it changes nothing.
    /// </summary>
    public void playEpisodeMusic()
    {

        if (!soundOn) return;
        needToPlay = false;
        if(episodMusic== null)
        {
            Debug.Log("episodMusic == null");
            setLevelVolForKey("menuVol", -80, true);
            setLevelVolForKey("episodVol", 0f, true);
            needToPlay = true;
            return;
        }
        if(episodeSource.clip != episodMusic)
        {
            episodeSource.clip = episodMusic;
            episodeSource.Play();
            episodeSource.loop = true;
            setLevelVolForKey("menuVol", -80, true);
            setLevelVolForKey("episodVol", 0f, true);

        }
    }


    /// <summary>
    /// Reports readiness through afterMusicLoad, either now or when loading ends. A repeat call for
    /// the same episode skips loading and reports at once. If music is on and the clip is still
    /// loading, it stays silent and the pending load reports. If music is on and a finished load
    /// left no clip, it loads again.
    /// </summary>
    public void prepareForEpispde(string epName)
    {
        if (ep_path == epName && !(soundOn && epMusicLoaded && episodMusic == null))
        {
            if (soundOn)
            {
                if (epMusicLoaded)
                    MYGameManager.instance.afterMusicLoad();
            }
            else
            {
                MYGameManager.instance.afterMusicLoad();
            }
            return;
        }
        ep_path = epName;

        
        if (soundOn)
        {
            epMusicLoaded = false;
            // AsyncLoad writes the clip to episodMusic and reports readiness only after the load
            // finishes.
            StartCoroutine(AsyncLoad(episodMusic, "Audio/" + epName));
        }
        else
        {
            episodMusic = null;
            epMusicLoaded = true;
            MYGameManager.instance.afterMusicLoad();
        }




        // Only "ep1" has effect clips to preload.
        if (epName == "ep1")
        {
            prepareForEp1();
        }
    }


    private void prepareForEp2()
    {
        
    }

    private void prepareForEp1()
    {
        if (FXOn)
        {
            // Each name serves both as the dictionary key used by playSoundWithName and as the
            // Resources path under Audio/.
            string[] strArr = new string[] { "Door", "Taxi drive", "Click" };
            prepareWithArray(strArr);
        }
    }

    /// <summary>
    /// Waits for the Resources request, then stores the asset in episodMusic, which is null if the
    /// asset is absent or not an AudioClip. Only then does it mark loading done and notify
    /// MYGameManager.
    /// </summary>
    IEnumerator AsyncLoad(AudioClip audio, string path)
    {

        // this code will be executed when the corutine is started.

        ResourceRequest RuntimeLoadedPrefabCRequest = Resources.LoadAsync(path);
        // after Line will wait RuntimeLoadePrefabCRequest to be completed

        yield return RuntimeLoadedPrefabCRequest;
        episodMusic = RuntimeLoadedPrefabCRequest.asset as AudioClip;
        Debug.Log("audioReady");
        epMusicLoaded = true;
        MYGameManager.instance.afterMusicLoad();

    }


    /// <summary>
    /// Clears the dictionary first, since Add throws on a key already present, then starts one load
    /// per name; the loads may finish in any order.
    /// </summary>
    private void prepareWithArray(string[] strArr)
    {
        dictClips.Clear();
        foreach (string str in strArr)
        {
            StartCoroutine(AsyncLoadKeyed(str, "Audio/" + str));
        }
    }
    IEnumerator AsyncLoadKeyed(string key,string path)
    {
        ResourceRequest RuntimeLoadedPrefabCRequest = Resources.LoadAsync(path);
        // after Line will wait RuntimeLoadePrefabCRequest to be completed

        yield return RuntimeLoadedPrefabCRequest;
        // A missing or non-clip asset is stored as null under its key.
        AudioClip _audio = RuntimeLoadedPrefabCRequest.asset as AudioClip;
        dictClips.Add(key, _audio);
    }


    public void playAudioClip(AudioClip clip)
    {
        // The sound is dropped when every pool source is busy.
        AudioSource sourc = getFreeAudioSource();
        if (sourc == null) return;
        sourc.PlayOneShot(clip);
    }

    /// <summary>
    /// Names not yet loaded, or never prepared, are skipped without error.
    /// </summary>
    public void playSoundWithName(string name)
    {
        if (!FXOn) return;
        Debug.Log("PLAY SOUND " + name);
        if(dictClips.ContainsKey(name))
        {
            AudioClip _clip = dictClips[name];
            playAudioClip(_clip);
        }
    }

    /// <summary>
    /// Returns the first source in pool order that is not playing, or null when all are playing or
    /// the pool is empty.
    /// </summary>
    private AudioSource getFreeAudioSource()
    {
        AudioSource retorn= null;
        foreach(AudioSource sc in sources)
        {
            if (!sc.isPlaying)
            {
                retorn = sc;
                break;
            }
        }

        return retorn;
    }





    public void SnapshotStarting()
    {
        if (!soundOn) return;
    }
    public void SnapshotMusic()
    {

        if (!soundOn) return;
    }
    public void SnapshotMusic2()
    {
        if (!soundOn) return;
    }
    public void SnapshotMusic3()
    {
        if (!soundOn) return;
    }
}
