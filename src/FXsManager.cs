using System;
using UnityEngine;

/// <summary>
/// Plays the sound effects by clip name on one source, beside the music.
/// </summary>
public class FXsManager : MonoBehaviour
{
    [SerializeField] private AudioSource bgm;
    [SerializeField] private AudioSource fxs;
    [SerializeField] private AudioClip[] clips;

    public void Play(string name)
    {
        Play(name, 1f, false);
    }

    public void Play(string name, float volume, bool loop)
    {
        fxs.clip = Array.Find(clips, c => c.name == name);
        fxs.volume = volume;
        fxs.loop = loop;
        fxs.Play();
    }

    public void PauseBGM()
    {
        bgm.Pause();
    }

    public bool IsPlaying()
    {
        return fxs.isPlaying;
    }
}
