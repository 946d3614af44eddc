/*
 * Keeps two lists of instantiated sound objects, scene-bound "standard" ones and scene-surviving
 * "persistent" ones, behind a lazily created shared instance. PlaySound checks the music or sound
 * flag and then finds or creates an object named after the sound id. Objects are created from
 * resources under "Sounds/" and reused by that name. Pause, Restart and the cleanup methods walk
 * both lists, and ToggleMusic uses Pause and Restart to stop or resume music.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager
{
    private static SoundManager _instance;

    List<GameObject> _standardSounds;
    List<GameObject> _persistentSounds;

    public bool musicOn = true;
    public bool soundOn = true;

    public SoundManager()
    {
        _standardSounds = new List<GameObject>();
        _persistentSounds = new List<GameObject>();
    }

    /// <summary>
    /// Created on first access; every later call returns the same object.
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SoundManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The MonoBehaviour argument is ignored.
    /// </summary>
    public static SoundManager GetInstance(MonoBehaviour p)
    {
        return SoundManager.Instance;
    }

    /// <summary>
    /// Only flips the flag, which PlaySound checks on later calls; sounds already playing keep
    /// playing.
    /// </summary>
    public void ToggleSound()
    {
        soundOn = !soundOn;
    }

    public void ToggleMusic()
    {
        musicOn = !musicOn;

        if (!musicOn)
        {
            Pause();
        }
        else
        {
            Restart();
        }
    }

    public void CleanUp()
    {
        CleanUpGameObjects(_standardSounds);
    }

    public void CleanUpAll()
    {
        CleanUpGameObjects(_standardSounds);
        CleanUpGameObjects(_persistentSounds);
        Debug.Log("Cleaned up Sound Manager, counts of sounds are: Standard: " + _standardSounds.Count + ", Persistent: " + _persistentSounds.Count);
    }

    /// <summary>
    /// Removes the object from the list before destroying it, so later lookups cannot return it.
    /// </summary>
    public void CleanUpPersistentSound(string soundId)
    {
        GameObject persistentSound = FindPersistentSound(soundId);
        if (persistentSound != null)
        {
            _persistentSounds.Remove(persistentSound);
            UnityEngine.Object.Destroy(persistentSound);
        }
    }

    /// <summary>
    /// Stops and destroys each object's audio component and then the object, then empties the list
    /// and releases its spare capacity.
    /// </summary>
    private void CleanUpGameObjects(List<GameObject> gameObjects)
    {
        for (int i = 0; i < gameObjects.Count; ++i)
        {
            if (gameObjects[i].audio != null)
            {
                gameObjects[i].audio.Stop();
                Object.Destroy(gameObjects[i].audio);
            }

            Object.Destroy(gameObjects[i]);
        }
        gameObjects.Clear();
        gameObjects.TrimExcess();
    }

    public void PlaySound(string soundID, bool persistent, bool loop, bool isMusic, bool allowOverlap)
    {
        // Music needs musicOn and any other sound needs soundOn; a null or empty id plays nothing.
        if (((isMusic && musicOn) || (!isMusic && soundOn)) && (soundID != null) && (soundID != string.Empty))
        {
            if (persistent)
            {
                PlayPersistentSound(soundID, loop, allowOverlap);
            }
            else
            {
                PlayStandardSound(soundID, loop, allowOverlap);
            }
        }
    }

    private void PlayStandardSound(string soundID, bool loop, bool allowOverlap)
    {
        GameObject gameObject = FindStandardSound(soundID);
        if (gameObject == null)
        {
            gameObject = CreateStandardSound(soundID);
        }
        Play(gameObject, loop, allowOverlap);
    }


    private void PlayPersistentSound(string soundID, bool loop, bool allowOverlap)
    {
        GameObject gameObject = FindPersistentSound(soundID);
        if (gameObject == null)
        {
            gameObject = CreatePersistentSound(soundID);
        }
        Play(gameObject, loop, allowOverlap);
    }

    private void Play(GameObject soundObj, bool loop, bool allowOverlap)
    {
        // The loop flag is set even when the sound is already playing and allowOverlap is false,
        // so the next stop or restart sees the new value.
        soundObj.audio.loop = loop;
        if (!soundObj.audio.isPlaying || allowOverlap)
        {
            soundObj.audio.Play();
        }
    }

    public  void Pause()
    {
        Pause(_standardSounds);
        Pause(_persistentSounds);
    }

    /// <summary>
    /// Uses Stop rather than a pause, so Restart plays looping clips from the start.
    /// </summary>
    private void Pause(List<GameObject> soundsObjects)
    {
        foreach (GameObject child in soundsObjects)
        {
            if (child != null)
            {
                child.audio.Stop();
            }
        }
    }

    public  void Restart()
    {
        Restart(_standardSounds);
        Restart(_persistentSounds);
    }

    /// <summary>
    /// Runs once per list. If no looping child in this list was replayed, it asks for the main
    /// music as persistent, looping and without overlap, so an already playing music object is left
    /// alone.
    /// </summary>
    private void Restart(List<GameObject> soundsObjects)
    {
        bool replayMusic = false;
        foreach (GameObject child in soundsObjects)
        {
            if ((child != null) && child.audio.loop && musicOn)
            {
                replayMusic = true;
                child.audio.Play();
            }
        }

        if (!replayMusic)
        {
            PlaySound("Music/MainMusicGO", true, true, true, false);
        }
    }

    #region Clip functions
    private GameObject FindStandardSound(string soundID)
    {
        return FindGameObject(_standardSounds, soundID);
    }

    private GameObject FindPersistentSound(string soundID)
    {
        return FindGameObject(_persistentSounds, soundID);
    }

    /// <summary>
    /// Walks backwards so RemoveAt keeps unvisited indices valid, dropping entries whose objects
    /// were destroyed (for example by a scene load). The lowest-index match wins: for [A "x", null,
    /// B "x"] it matches B at 2, removes 1, then matches A at 0 and returns A.
    /// </summary>
    private GameObject FindGameObject(List<GameObject> objects, string name)
    {
        GameObject returnValue = null;
        for (int i = objects.Count - 1; i >= 0; --i)
        {
            if (objects[i] == null)
            {
                objects.RemoveAt(i);
            }
            else if (objects[i].name == name)
            {
                returnValue = objects[i];
            }
        }
        return returnValue;
    }
    #endregion

    #region Load functions
    private GameObject CreateStandardSound(string soundID)
    {
        GameObject clonedSound = GameObject.Instantiate(Resources.Load("Sounds/" + soundID)) as GameObject;
        _standardSounds.Add(clonedSound);
        // The object is renamed to the bare id so FindGameObject can match it by name.
        clonedSound.name = soundID;
        return clonedSound;
    }

    private GameObject CreatePersistentSound(string soundID)
    {
        GameObject clonedSound = GameObject.Instantiate(Resources.Load("Sounds/" + soundID)) as GameObject;
        _persistentSounds.Add(clonedSound);
        clonedSound.name = soundID;
        // Keeps the object alive across scene loads, unlike standard sounds.
        GameObject.DontDestroyOnLoad(clonedSound);
        return clonedSound;
    }
    #endregion

}
