// Stand-in for SoundManager Pro (AntiLunchBox Studios): plays nothing, records every request in SoundManager.requests (and logs the music asked for) and keeps (and logs) the mute states.
using System.Collections.Generic;
using UnityEngine;

public delegate void SongCallBack();

public class SoundManager : MonoBehaviour
{
    // What the game asked for, in order: "PlaySFX <clip>", "Play <clip> loop=<bool>".
    public static readonly List<string> requests = new List<string>();

    private static SoundManager instance;
    private static bool musicMuted;
    private static bool sfxMuted;

    public bool ignoreLevelLoad;

    // The live SoundManager; one is made (and kept across scene loads) when the scene has none.
    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<SoundManager>();
            if (instance == null)
            {
                GameObject go = new GameObject("SoundManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<SoundManager>();
            }
            return instance;
        }
    }

    void Awake()
    {
        if (instance == null)
            instance = this;
    }

    // The clip of a sound group; groups are set up in the inspector, so the clip only carries the group's name.
    public static AudioClip LoadFromGroup(string groupName)
    {
        AudioClip clip = new AudioClip();
        clip.name = groupName;
        return clip;
    }

    public static void PlaySFX(AudioClip clip)
    {
        requests.Add("PlaySFX " + ClipName(clip));
    }

    public static void Play(AudioClip clip, bool loop, SongCallBack runOnEndFunction)
    {
        requests.Add("Play " + ClipName(clip) + " loop=" + loop);
        Debug.Log("SoundManager: " + requests[requests.Count - 1]);
    }

    public static bool IsMusicMuted() { return musicMuted; }
    public static bool IsSFXMuted() { return sfxMuted; }

    // Toggle; answers the new state, which is logged.
    public static bool MuteMusic() { musicMuted = !musicMuted; Debug.Log("SoundManager: music " + (musicMuted ? "muted" : "on")); return musicMuted; }
    public static bool MuteSFX() { sfxMuted = !sfxMuted; Debug.Log("SoundManager: sound effects " + (sfxMuted ? "muted" : "on")); return sfxMuted; }

    private static string ClipName(AudioClip clip)
    {
        return clip == null ? "(none)" : clip.name;
    }
}
