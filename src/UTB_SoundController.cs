/*
 * Keeps a static registry that maps a sound name to its AudioSources. UTB_SoundSourceController
 * objects add their source on enable and remove it on disable. The static methods look up the
 * Sounds enum value by its name string and act on the matching sources. Awake sets the singleton,
 * keeps it alive across scene loads, and activates its children so their sources register.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UTB_SoundController : MonoBehaviour
{

    private static UTB_SoundController instance;
    private Dictionary<string, List<AudioSource>> soundObjects;
    
	public enum Sounds 
	{ 
        GAME_MAIN_BG,
        PROXIMITY_ALERT,
		MONSTER_DEATH_1,
		MONSTER_HIT_1,
        STRONGHOLD_HIT,
        STRONGHOLD_DEATH,
        PLAYER_DEATH,
        PLAYER_HIT,
        PLAYER_HIT_FEMALE,
        ENENMY_PLAYER_DEATH,
        ENENMY_PLAYER_HIT,
        TILE_FLIP_SOUND,
        BUTTON_TAP_SOUND,
        COIN_STACK,
        FRIENDLY_LOCATIONS,
        DUNGEON,
        TILE_FLIP,
	   PLAYER_DEATH_FEMALE,
        BATTLE_HORN,
        TILE_SHUFFLE
    };

    public static UTB_SoundController Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
        // Renames the object to the class name.
        gameObject.name = GetType().Name;
        soundObjects = new Dictionary<string, List<AudioSource>>();
        DontDestroyOnLoad(gameObject);
        int childCount = this.transform.childCount;

        // Children are activated only after instance and the dictionary are set, because their
        // OnEnable registration reads both.
        for (int i = 0; i < childCount; i++) {
            transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Returns true when the name already had a list and false when a new list was created. Adding
    /// the same source twice lists it twice. The method throws if it is called before Awake has set
    /// instance.
    /// </summary>
    public static bool RegisterAudioSource(string name, AudioSource source)
    {
        if (instance.soundObjects.ContainsKey(name))
        {
            instance.soundObjects[name].Add(source);
            return true;
        }
        else {
            List<AudioSource> list = new List<AudioSource>();
            list.Add(source);
            instance.soundObjects.Add(name, list);
            return false;
        }
        
    }
    /// <summary>
    /// Removes one occurrence of the source. It returns true whenever the name is known, even if
    /// the source was not in the list. Emptied lists stay in the dictionary, which is why the play
    /// methods check Count.
    /// </summary>
    public static bool UnregisterAudioSource(string name, AudioSource source)
    {
        if (instance.soundObjects.ContainsKey(name))
        {
            instance.soundObjects[name].Remove(source);
            return true;
        }
 
        return false;
    }

    /// <summary>
    /// Stops only the sources that are playing, whereas StopAll calls Stop on each source.
    /// </summary>
    public static void StopSound(Sounds sound)
    {
        if (instance.soundObjects.ContainsKey(sound.ToString()))
        {
            foreach (AudioSource a in instance.soundObjects[sound.ToString()]) {
                if (a.isPlaying) {
                    a.Stop();
                }
            }
        }
    }
    /// <summary>
    /// Only playing sources take the new volume; paused or stopped ones keep their old volume.
    /// </summary>
    public static void SetSoundVolume(Sounds sound, float Volume)
    {
        if (instance.soundObjects.ContainsKey(sound.ToString()))
        {
            foreach (AudioSource a in instance.soundObjects[sound.ToString()]) {
                if (a.isPlaying) {
                    a.volume = Volume;
                }
            }
        }
    }
    public static void PauseSound(Sounds sound) {
        if (instance.soundObjects.ContainsKey(sound.ToString())) {
            foreach(AudioSource a in instance.soundObjects[sound.ToString()])
            {
                if (a.isPlaying) {
                    a.Pause();
                }
            }
        }
    }

    /// <summary>
    /// Starts a random source through PlaySound and sets its volume to zero. When PlaySound returns
    /// null, nothing else changes.
    /// </summary>
    public static void FadeIn(Sounds sound, Action onComplete, float time = 1, float volumne = 1.0f, float audioStartTime = -1) {
        AudioSource source = PlaySound(sound, audioStartTime);

        if (source != null) { 

            source.volume = 0;
        }
    }

    public static void FadeOut(Sounds sound, Action onComplete, float time = 1) { 
       if (instance.soundObjects.ContainsKey(sound.ToString()))
        {
            foreach (AudioSource a in instance.soundObjects[sound.ToString()])
            {
                if (a.isPlaying) {
                    AudioSource source = a;
                }
            }
        }
    }

	/// <summary>
	/// A random source from the name's list is played; time below zero keeps the current playback
	/// position. Returns null for an unregistered name or one with no sources left.
	/// </summary>
	public static AudioSource PlaySound(Sounds sound, float time = -1) {
        if (instance.soundObjects.ContainsKey(sound.ToString()) && instance.soundObjects[sound.ToString()].Count > 0)
        {
            AudioSource audio = GetRandomAudioFromList(instance.soundObjects[sound.ToString()]);
            
            if (time >= 0) { 
                audio.time = time;
            }	

            audio.Play();
            return audio;
        }
        return null;
    }
    public static void PlaySoundOneShot(Sounds sound)
    {
        if (instance.soundObjects.ContainsKey(sound.ToString()) && instance.soundObjects[sound.ToString()].Count > 0)
        {
            AudioSource audio = GetRandomAudioFromList(instance.soundObjects[sound.ToString()]);
            // PlayOneShot does not cut off clips already playing on the source and leaves its
            // playback position alone.
            audio.PlayOneShot(audio.clip);
        }
    }

    public static void StopAll(Sounds sound) {
        if (instance.soundObjects.ContainsKey(sound.ToString()))
        {
            List<AudioSource> list = instance.soundObjects[sound.ToString()];
            foreach (AudioSource audio in list)
            {
                audio.Stop();
            }
        }
        
    }

    /// <summary>
    /// Returns a new list of the playing sources, empty when none are playing, or null for a name
    /// that was never registered.
    /// </summary>
    public static List<AudioSource> IsPlaying(Sounds sound) {
        if (instance.soundObjects.ContainsKey(sound.ToString()))
        {
            return instance.soundObjects[sound.ToString()].FindAll(t => t.isPlaying);
        }
        return null;
        
    }

    /// <summary>
    /// An empty list would throw here, since Range(0, 0) returns 0, so the callers skip a name whose
    /// sources have all been unregistered.
    /// </summary>
    static AudioSource GetRandomAudioFromList(List<AudioSource> list) { 
       
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

}
