// Stand-in for SoundManager Pro (AntiLunchBox Studios).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// ---- SoundManager Pro (AntiLunchBox Studios), global namespace ----
public delegate void SongCallBack();
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    public bool ignoreLevelLoad;
    public static AudioClip LoadFromGroup(string groupName) => throw new System.NotImplementedException();
    public static void PlaySFX(AudioClip clip) => throw new System.NotImplementedException();
    public static void Play(AudioClip clip, bool loop, SongCallBack runOnEndFunction) => throw new System.NotImplementedException();
    public static bool IsMusicMuted() => throw new System.NotImplementedException();
    public static bool IsSFXMuted() => throw new System.NotImplementedException();
    public static bool MuteMusic() => throw new System.NotImplementedException();
    public static bool MuteSFX() => throw new System.NotImplementedException();
}

