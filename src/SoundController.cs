/*
 * Keeps one persistent controller that, on Awake, gives every assigned clip a pool of eight child
 * AudioSources and indexes each pool by the lower-cased clip name in static dictionaries, one for
 * music and one for sound. All play and stop calls are static and go through those dictionaries,
 * so they only find clips after an instance has run Awake. Sound effects take the first idle
 * source in their pool. Music only ever uses the first source of each pool and remembers the
 * current track name, so switching music back on can resume it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundController : BaseObject
{

    public enum musicName
    {
        mainTheme, win, loose, menuTheme,
    }

    public enum soundName
    {
        ach, buttonclick,
    }

    /// <summary>
    /// Pool size per clip; it caps how many copies of one sound can overlap, since SoundPlay fails
    /// once all of them are playing.
    /// </summary>
    public const int maxSourcesPerSound = 8;
    /// <summary>
    /// The single live instance; the switch setters only touch sources while it is set.
    /// </summary>
    public static SoundController runtime;
    static bool isSoundOn;                                                    // включены ли звуковые эффекты
    static bool isMusicOn;                                                    // включена ли музыка
    static string curMusicName;                                                // название текущей музыки

    public AudioClip[] music;
    public AudioClip[] sound;

    /// <summary>
    /// Keys are lower-cased clip names, so two clips differing only in case share a key and the
    /// later pool replaces the earlier one in the lookup. Being static, both dictionaries outlive
    /// scene loads.
    /// </summary>
    static Dictionary<string, List<AudioSource>> soundDict = new Dictionary<string, List<AudioSource>>();
    static Dictionary<string, List<AudioSource>> musicDict = new Dictionary<string, List<AudioSource>>();

    void Awake()
    {
        // A second controller, for example from reloading a scene that contains one, destroys
        // itself so the existing pools and flags stay in use.
        if (runtime != null)
        {
            GameObject.DestroyImmediate(this.gameObject);
            return;
        }
        runtime = this;
        GameObject.DontDestroyOnLoad(this.gameObject);

        GameObject soundsMusic = new GameObject("Music");
        GameObject soundsSound = new GameObject("Sound");
        soundsMusic.transform.parent = transform;
        soundsSound.transform.parent = transform;

        // The static dictionaries can still hold entries from an earlier instance, so they are
        // emptied before refilling.
        soundDict.Clear();
        musicDict.Clear();

        foreach (AudioClip clip in this.music)
        {
            AddNewClip(clip, soundsMusic.transform, musicDict);
        }
        foreach (AudioClip clip in this.sound)
        {
            AddNewClip(clip, soundsSound.transform, soundDict);
        }

        // Both categories always start on here, whatever the switches were set to before Awake.
        curMusicName = string.Empty;
        SoundController.isSoundOn = true;
        SoundController.isMusicOn = true;
    }

    /// <summary>
    /// Names each child after the clip plus an index, e.g. "ach_0" to "ach_7". Looping starts on,
    /// and each play call sets it afterwards.
    /// </summary>
    void AddNewClip(AudioClip clip, Transform parent, Dictionary<string, List<AudioSource>> container)
    {
        List<AudioSource> list = new List<AudioSource>();
        for (int i = 0; i < maxSourcesPerSound; i++)
        {
            GameObject newObj = new GameObject(clip.name + "_" + i);
            newObj.transform.parent = parent;
            AudioSource aSource = newObj.AddComponent<AudioSource>();
            aSource.clip = clip;
            aSource.playOnAwake = false;
            aSource.volume = 1f;
            aSource.loop = true;
            list.Add(aSource);
        }
        container[clip.name.ToLower()] = list;
    }

    public static bool SoundPlay(soundName sName)
    {
        // The enum name is lower-cased at lookup, so "buttonclick" also matches a clip named
        // "ButtonClick".
        return SoundPlay(sName.ToString());
    }

    /// <summary>
    /// Returns false when sound is off, the name is unknown, all pooled sources for it are busy, or
    /// withoutEqual is set and the same sound is still playing.
    /// </summary>
    public static bool SoundPlay(string sName, bool isLooped = false, bool withoutEqual = false)
    {
        if (!isSoundOn) return false;
        if (!soundDict.ContainsKey(sName.ToLower())) return false;
        // A source of the same sound that is still playing blocks the new play.
        if (withoutEqual)
        {
            foreach (AudioSource src in soundDict[sName.ToLower()])
            {
                if (src != null && src.isPlaying)
                {
                    return false;
                }
            }
        }

        // The first idle source in pool order wins; with sources 0 to 2 busy, source 3 plays.
        foreach (AudioSource source in soundDict[sName.ToLower()])
        {
            if (!source.isPlaying)
            {
                source.Play();
                // Every pooled source was created looping, so this assignment is what lets a
                // one-shot play end with its clip.
                source.loop = isLooped;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Stops only the first playing source and returns true; other copies of the same sound keep
    /// playing, so silencing all of them takes repeated calls.
    /// </summary>
    public static bool SoundStop(string sName)
    {
        if (!isSoundOn) return false;
        if (!soundDict.ContainsKey(sName.ToLower())) return false;

        foreach (AudioSource source in soundDict[sName.ToLower()])
        {
            if (source.isPlaying)
            {
                source.Stop();
                return true;
            }
        }
        return false;
    }

    public static void MusicPlay(musicName mName)
    {
        MusicPlay(mName.ToString());
    }

    public static void MusicPlay(string mName, bool mustStopPrev=true)
    {

        // While music is off, the name is still remembered so switching music back on starts it;
        // an overlay is not remembered.
        if (!isMusicOn)
        {
            if (mustStopPrev)
                curMusicName = mName.ToLower();
            return;
        }
        
        // The requested track is already current and playing, so returning avoids restarting it
        // from the beginning.
        if (curMusicName == mName.ToLower() && musicDict.ContainsKey(mName.ToLower()) && musicDict[mName.ToLower()][0].isPlaying)
        {
            return;
        }

        // An overlay (mustStopPrev false) leaves the current track running. The stop happens
        // before the name is checked, so an unknown name still silences the current track while
        // curMusicName keeps the old value.
        if (curMusicName != string.Empty && mustStopPrev)
        {
            MusicStop(curMusicName);
        }

        if (!musicDict.ContainsKey(mName.ToLower())) return;
        // A main track loops at full volume and becomes current; an overlay plays once at half
        // volume on the same first source and is not remembered.
        if(mustStopPrev){
            curMusicName = mName.ToLower();
            musicDict[mName.ToLower()][0].loop = true;
            musicDict[mName.ToLower()][0].volume = 1f;
        }
        if(!mustStopPrev){
            musicDict[mName.ToLower()][0].loop =false;
            musicDict[mName.ToLower()][0].volume =0.5f;
        }
        musicDict[mName.ToLower()][0].Play();
       
    }

    /// <summary>
    /// Picks a track by level number in bands of two packs. If CountLevelsInPack were 20, levels up
    /// to 40 would play forest, 41–80 cave, 81–120 ice, 121–160 water and 161–200 mystical; above
    /// ten packs nothing is started.
    /// </summary>
    public static void PlayLevelMusic()
    {
       if(GlobalDataKeeper.runtime.selectedLevel.num <= 2* OverallConsts.CountLevelsInPack)
       {
           MusicPlay("forest",true);
       }
       else if(GlobalDataKeeper.runtime.selectedLevel.num <= 4* OverallConsts.CountLevelsInPack)
       {
           MusicPlay("cave",true);
       }
       else if(GlobalDataKeeper.runtime.selectedLevel.num <= 6* OverallConsts.CountLevelsInPack)
       {
           MusicPlay("ice",true);
       }
       else if(GlobalDataKeeper.runtime.selectedLevel.num <= 8* OverallConsts.CountLevelsInPack)
       {
           MusicPlay("water",true);
       }
       else if(GlobalDataKeeper.runtime.selectedLevel.num <= 10* OverallConsts.CountLevelsInPack)
       {
           MusicPlay("mystical",true);
       }
    }

    public static void MusicStop(musicName mName)
    {
        if (!isMusicOn)
        {
            return;
        }
        MusicStop(mName.ToString());
    }

    public static void MusicStop(string mName)
    {

        if (!isMusicOn || !musicDict.ContainsKey(mName.ToLower())) return;
        // curMusicName is not cleared, so switching music back on restarts this track if it was
        // current.
        musicDict[mName.ToLower()][0].Stop();
    }

    public static void MusicStop()
    {

        // After Awake curMusicName is empty and has no key, so this returns without stopping
        // anything.
        if (!isMusicOn || !musicDict.ContainsKey(curMusicName) || musicDict[curMusicName].Count == 0 || musicDict[curMusicName][0]==null) return;
        musicDict[curMusicName][0].Stop();
    }

    public static bool SoundSwitch
    {
        get
        {
            return isSoundOn;
        }
        set
        {
            isSoundOn = value;
            // Without an instance only the flag changes, and Awake later overwrites it.
            if (runtime == null) return;

            if (!isSoundOn)
            {
                // Switching sound off stops every pooled source; switching it on starts nothing.
                foreach (List<AudioSource> s in soundDict.Values)
                {
                    foreach (AudioSource source in s)
                    {
                        if(source!=null)
                            source.Stop();
                    }
                }
            }
        }
    }

    public static bool MusicSwitch
    {
        get
        {
            return isMusicOn;
        }
        set
        {
            isMusicOn = value;
            if (runtime == null) return;

            if (!isMusicOn)
            {
                foreach (List<AudioSource> mls in musicDict.Values)
                {
                    foreach (AudioSource source in mls)
                    {
                        if (source != null && source.isPlaying)
                        {
                            source.Stop();
                        }
                    }
                }
            }
            else
            {
                // With an empty remembered name nothing matches, so nothing plays.
                MusicPlay(curMusicName);                                        // если музыка включается, то играем последний музон
            }
        }
    }

}
