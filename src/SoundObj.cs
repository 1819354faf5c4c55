/*
 * Wraps one AudioClip, loaded from Resources by path, in its own AudioSource. The AudioSource is
 * added to a shared GameObject named SoundLibrary, which the first instance creates. Setting
 * defaultVolume changes only the stored current value. Setting currentVolume pushes the value to
 * the AudioSource, so resetVolume is what reapplies the default.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundObj
{
    public AudioClip audioFile;

    private GameObject sLibrary;

    public AudioSource audioComp;

    public float CurrentVolume;

    public float DefaultVolume;

    public SoundObj(string soundPath)
    {
        CurrentVolume = 1f;
        DefaultVolume = 1f;
        sLibrary = GameObject.Find("SoundLibrary");
        if (sLibrary == null)
        {
            sLibrary = new GameObject();
            sLibrary.name = "SoundLibrary";
            sLibrary.AddComponent("soundLibrary");
        }
        audioFile = (AudioClip) Resources.Load(soundPath);
        audioComp = (AudioSource) sLibrary.AddComponent("AudioSource");
        audioComp.clip = audioFile;
    }

    public virtual float defaultVolume
    {
        get
        {
            return DefaultVolume;
        }
        set
        {
            DefaultVolume = value;
            CurrentVolume = DefaultVolume;
        }
    }

    public virtual float currentVolume
    {
        get
        {
            return CurrentVolume;
        }
        set
        {
            CurrentVolume = value;
            volume(CurrentVolume);
        }
    }

    public virtual void play(bool loop)
    {
        // A call made while the clip is playing is dropped, so the loop flag cannot change
        // mid-play.
        if (!audioComp.isPlaying)
        {
            audioComp.loop = loop;
            audioComp.Play();
        }
    }

    public virtual void stop()
    {
        audioComp.Stop();
    }

    public virtual void volume(float v)
    {
        audioComp.volume = v;
    }

    public virtual void resetVolume()
    {
        currentVolume = defaultVolume;
    }
}
