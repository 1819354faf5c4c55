using UnityEngine;
using System;

/// <summary>
/// The level's rules: pause and popup state, the star count, the level's popups and the progress
/// saved on finishing.
/// </summary>
[Serializable]
public class gameSystem : MonoBehaviour
{
    [NonSerialized]
    public static bool pause;

    [NonSerialized]
    public static bool popupMode;

    [NonSerialized]
    public static int starCount;

    public bool firstOpeningLevel;

    private buttonInput bInput;

    public gameSystem()
    {
        firstOpeningLevel = true;
    }

    public virtual void Start()
    {
        pause = false;
        popupMode = false;
        starCount = 0;
        bInput = (buttonInput) GameObject.Find("Main Camera").GetComponent("buttonInput");
        gameSounds.LevelMusic.play(true);
        StartCoroutine_Auto(OpenTutorialOnFirstOpening());
    }

    public virtual System.Collections.IEnumerator OpenTutorialOnFirstOpening()
    {
        // Waits a frame so that buttonInput.Start has told a retry apart from a first opening.
        yield return null;
        if (firstOpeningLevel && buttonInput.currentLevel == 1)
        {
            OpenControlsTutorial();
        }
    }

    public virtual void Update()
    {
    }

    public virtual void OpenExitPopup()
    {
        bInput.OpenPopup("ExitPopup");
        pause = true;
    }

    public virtual void closeExitPopup()
    {
        bInput.closePopup("ExitPopup");
    }

    public virtual void OpenControlsTutorial()
    {
        bInput.OpenPopup("ControlsTutorial");
        pause = true;
    }

    public virtual System.Collections.IEnumerator gameOver()
    {
        pause = true;
        // Leaves time for the ball's burst before the popup covers it.
        yield return new WaitForSeconds(1);
        bInput.OpenPopup("GameOverPopup");
    }

    /// <summary>
    /// Saves the best star count under "s{stage}l{level}", unlocks the next level of the stage
    /// with a zero-star entry and keeps the highest completed level, then shows the finish popup.
    /// </summary>
    public virtual System.Collections.IEnumerator OpenFinishPopup()
    {
        string levelKey = LevelKey(buttonInput.currentLevel);
        if (!PlayerPrefs.HasKey(levelKey) || PlayerPrefs.GetInt(levelKey) < starCount)
        {
            PlayerPrefs.SetInt(levelKey, starCount);
        }
        if (buttonInput.currentLevel < buttonInput.stageLevelCount)
        {
            string nextKey = LevelKey(buttonInput.currentLevel + 1);
            if (!PlayerPrefs.HasKey(nextKey))
            {
                PlayerPrefs.SetInt(nextKey, 0);
            }
        }
        if (PlayerPrefs.GetInt("maxCompleteLevel", 0) < buttonInput.currentLevel)
        {
            PlayerPrefs.SetInt("maxCompleteLevel", buttonInput.currentLevel);
        }
        bInput.OpenPopup("FinishPopup");
        yield break;
    }

    /// <summary>
    /// The saved entry of a level of the current stage, as levelButtonProp reads it.
    /// </summary>
    public virtual string LevelKey(int level)
    {
        return "s" + buttonInput.currentStage + "l" + level;
    }

    public virtual void Main()
    {
    }
}
