/*
 * Keeps one static SoundObj per game sound, created once and shared by every scene. On each frame
 * it sets the volume of all eleven from the saved sound setting: resetVolume while the setting is
 * on, zero while it is off. Playing is done elsewhere through these shared objects, as gameSystem
 * does with LevelMusic.
 */
using UnityEngine;
using System;

/// <summary>
/// The game's sounds, each on its own clip from Resources/sounds. Every scene holds this
/// component, which keeps their volume in line with the sound button: 0 while
/// "soundButtonModeOn" is "off", the default otherwise.
/// </summary>
[Serializable]
public class gameSounds : MonoBehaviour
{
    [NonSerialized]
    public static SoundObj ButtonClick = new SoundObj("sounds/ButtonClick");

    [NonSerialized]
    public static SoundObj PopupOpen = new SoundObj("sounds/PopupOpen");

    [NonSerialized]
    public static SoundObj MainMenuMusic = new SoundObj("sounds/MainMenuMusic");

    [NonSerialized]
    public static SoundObj LevelMusic = new SoundObj("sounds/LevelMusic");

    [NonSerialized]
    public static SoundObj StarHit = new SoundObj("sounds/StarHit");

    [NonSerialized]
    public static SoundObj WoodCrash = new SoundObj("sounds/WoodCrash");

    [NonSerialized]
    public static SoundObj StoneCrash = new SoundObj("sounds/StoneCrash");

    [NonSerialized]
    public static SoundObj TrapOff = new SoundObj("sounds/TrapOff");

    [NonSerialized]
    public static SoundObj Teleport = new SoundObj("sounds/Teleport");

    [NonSerialized]
    public static SoundObj LevelComplete = new SoundObj("sounds/LevelComplete");

    [NonSerialized]
    public static SoundObj Die = new SoundObj("sounds/Die");

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // Only the exact string "off" mutes; a missing key reads as "" and counts as on.
        bool soundOn = PlayerPrefs.GetString("soundButtonModeOn") != "off";
        SoundObj[] sounds = new SoundObj[] { ButtonClick, PopupOpen, MainMenuMusic, LevelMusic,
            StarHit, WoodCrash, StoneCrash, TrapOff, Teleport, LevelComplete, Die };
        foreach (SoundObj sound in sounds)
        {
            if (soundOn)
            {
                sound.resetVolume();
            }
            else
            {
                sound.currentVolume = 0;
            }
        }
    }

    public virtual void Main()
    {
    }
}
