/*
 * Turns touches on 2D button colliders into menu and game actions. buttonControl follows one press
 * across frames and returns the button only when the touch ends on the button it began on. Update
 * then dispatches on that button's name or tag to scene loads, popups, toggles and links. The
 * static level fields carry the chosen stage and level across scene loads. Each scene change
 * starts ScreenFader.FadeOut and waits before loading.
 */
using UnityEngine;
using System;

[Serializable]
public class buttonInput : MonoBehaviour
{
    /// <summary>
    /// These are static, so they survive scene loads; nextLevel builds scene names from them, such
    /// as s1l2.
    /// </summary>
    [NonSerialized]
    public static int currentLevel = 1;

    [NonSerialized]
    public static int lastLevel;

    [NonSerialized]
    public static int currentStage = 1;

    [NonSerialized]
    public static int stageLevelCount = 60;

    private GameObject beganObject;

    private GameObject movedObject;

    private GameObject endedObject;

    private GameObject downedObject;

    private GameObject gSystem;

    private gameSystem gs;

    public buttonInput()
    {
    }

    public virtual void Start()
    {
        gSystem = GameObject.Find("GameSystem");
        if (gSystem != null)
        {
            gs = (gameSystem) gSystem.GetComponent("gameSystem");
            // Entering the same level again, for example through retryGame, clears
            // firstOpeningLevel.
            if (currentLevel == lastLevel)
            {
                gs.firstOpeningLevel = false;
            }
            lastLevel = currentLevel;
        }
        else
        {
            // A scene without GameSystem resets lastLevel, so the next level entered from it
            // counts as a first opening.
            lastLevel = 0;
        }
    }

    public virtual void Update()
    {
        // This is non-null only on a frame when a touch lifts over the same button it pressed, so
        // each branch runs once per tap.
        downedObject = buttonControl();
        if (downedObject != null && downedObject.name == "PlayButton")
        {
            gameSounds.ButtonClick.play(false);
            // This runs as a coroutine so the fade can play before the load.
            StartCoroutine_Auto(GoToScene("stagemenu"));
        }
        else if (downedObject != null && downedObject.name == "followFacebook")
        {
            OpenLink("fb://profile/100000000000000");
        }
        else if (downedObject != null && downedObject.name == "followTwitter")
        {
            OpenLink("twitter://user?screen_name=ExampleStudio");
        }
        else if (downedObject != null && downedObject.name == "configButton")
        {
            gameSounds.ButtonClick.play(false);
            OpenCloseButton(downedObject);
        }
        else if (downedObject != null && downedObject.name == "soundButton")
        {
            ModeOnOffButton(downedObject);
            gameSounds.ButtonClick.play(false);
        }
        else if (downedObject != null && downedObject.name == "formatButton")
        {
            // Opens the popup whose resetGame button clears all saved preferences.
            OpenPopup("ResetGamePopup");
        }
        else if (downedObject != null && downedObject.name == "backButton")
        {
            gameSounds.ButtonClick.play(false);
            StartCoroutine_Auto(GoBackScene());
        }
        else if (downedObject != null && downedObject.tag == "stageButton")
        {
            gameSounds.ButtonClick.play(false);
            StartCoroutine_Auto(GoToScene(downedObject.name));
        }
        else if (downedObject != null && downedObject.tag == "levelButton")
        {
            levelButtonProp levelButtonProp = (levelButtonProp)
                downedObject.GetComponent("levelButtonProp");
            // A locked level ignores the tap and plays no sound.
            if (!levelButtonProp.locked)
            {
                gameSounds.ButtonClick.play(false);
                // These are stored statically so the level scene and a later nextLevel tap can
                // read them.
                currentLevel = levelButtonProp.level;
                currentStage = levelButtonProp.stage;
                stageLevelCount = levelButtonProp.stageLevelCount;
                gameSounds.MainMenuMusic.stop();
                StartCoroutine_Auto(GoToScene(downedObject.name));
            }
        }
        else if (downedObject != null && downedObject.name == "retryGame")
        {
            gameSounds.ButtonClick.play(false);
            // This reloads the current scene by name; currentLevel is unchanged, so Start then
            // clears firstOpeningLevel.
            StartCoroutine_Auto(GoToScene(Application.loadedLevelName));
        }
        else if (downedObject != null && downedObject.name == "exitMenuPopupButton")
        {
            // gs is set only when Start found GameSystem, so these branches check gSystem before
            // they use it.
            if (gSystem == null)
            {
                Debug.LogError("GameSystem Object not found this scene!");
            }
            else
            {
                gs.OpenExitPopup();
            }
        }
        else if (downedObject != null && downedObject.name == "closeExitPopup")
        {
            if (gSystem == null)
            {
                Debug.LogError("GameSystem Object not found this scene!");
            }
            else
            {
                gs.closeExitPopup();
            }
        }
        else if (downedObject != null && downedObject.name == "exitToMenu")
        {
            gameSounds.ButtonClick.play(false);
            StartCoroutine_Auto(GoToScene("mainmenu"));
        }
        else if (downedObject != null && downedObject.name == "nextLevel")
        {
            gameSounds.ButtonClick.play(false);
            // For stage 2, level 5 of 60, this loads s2l6. At level 60 the stage number advances
            // and the stage menu loads instead, and currentLevel stays at 60.
            if (currentLevel < stageLevelCount)
            {
                currentLevel++;
                StartCoroutine_Auto(GoToScene("s" + currentStage + "l" + currentLevel));
            }
            else
            {
                currentStage++;
                StartCoroutine_Auto(GoToScene("stagemenu"));
            }
        }
        else if (downedObject != null && downedObject.name == "exitGame")
        {
            Application.Quit();
        }
        else if (downedObject != null && downedObject.name == "closePopup")
        {
            // Close buttons sit directly under their popup, so the parent's name is the popup to
            // close.
            closePopup(downedObject.transform.parent.gameObject.name);
        }
        else if (downedObject != null && downedObject.name == "closePopupOpenTutorial")
        {
            closePopup(downedObject.transform.parent.gameObject.name);
            if (gSystem == null)
            {
                Debug.LogError("GameSystem Object not found this scene!");
            }
            else
            {
                gs.OpenControlsTutorial();
            }
        }
        else
        {
            if (downedObject != null && downedObject.name == "resetGame")
            {
                // Deletes every saved preference, including the toggle states kept by
                // ModeOnOffButton.
                PlayerPrefs.DeleteAll();
                closePopup(downedObject.transform.parent.gameObject.name);
            }
        }
    }

    public virtual void OpenPopup(string popupName)
    {
        // popupMode is shared with other popup code, and a second popup cannot open while it is
        // set.
        if (gameSystem.popupMode)
        {
            return;
        }
        gameSystem.popupMode = true;
        // Dims the screen behind the popup, then springLockPos moves the popup from (0,-10) to
        // (0,-2).
        screenOverBlack.FadeInTo(0.5f, 1000);
        gameSounds.PopupOpen.play(false);
        GameObject popupObject = GameObject.Find(popupName);
        springLockPos springLockPos = (springLockPos)
            popupObject.GetComponent("springLockPos");
        springLockPos.moveToTarget(new Vector2(0, -10), new Vector2(0, -2));
    }

    public virtual void closePopup(string popupName)
    {
        // Closing also clears gameSystem.pause, so closing any popup resumes a paused game.
        gameSystem.popupMode = false;
        screenOverBlack.FadeOut();
        gameSystem.pause = false;
        gameSystem.popupMode = false;
        GameObject popupObject = GameObject.Find(popupName);
        springLockPos springLockPos = (springLockPos)
            popupObject.GetComponent("springLockPos");
        springLockPos.moveToTarget(new Vector2(0, -1), new Vector2(0, -10));
    }

    public virtual void OpenCloseButton(GameObject button)
    {
        // Flips the Animator's Open bool on each tap; a button with no Animator ignores the tap.
        Animator animator = (Animator) button.GetComponent("Animator");
        if (animator != null)
        {
            if (!animator.GetBool("Open"))
            {
                animator.SetBool("Open", true);
            }
            else
            {
                if (animator.GetBool("Open"))
                {
                    animator.SetBool("Open", false);
                }
            }
        }
    }

    public virtual void ModeOnOffButton(GameObject button)
    {
        Animator animator = (Animator) button.GetComponent("Animator");
        // The state is stored under the button name plus ModeOn, for example soundButtonModeOn. A
        // key that was never saved reads as empty and is first set to on, so the first tap turns
        // the mode off.
        string modeState = PlayerPrefs.GetString(button.name + "ModeOn");
        if (modeState == string.Empty)
        {
            PlayerPrefs.SetString(button.name + "ModeOn", "on");
            modeState = PlayerPrefs.GetString(button.name + "ModeOn");
        }
        if (modeState == "on")
        {
            PlayerPrefs.SetString(button.name + "ModeOn", "off");
        }
        else
        {
            if (modeState == "off")
            {
                PlayerPrefs.SetString(button.name + "ModeOn", "on");
            }
        }
        modeState = PlayerPrefs.GetString(button.name + "ModeOn");
        // The component's currentMode and the Animator's modeOn both get the new state, so the
        // icon matches the saved value.
        bool modeBool = modeState == "on";
        modeOnOffButton mOnOffButton = (modeOnOffButton)
            button.gameObject.GetComponent("modeOnOffButton");
        mOnOffButton.currentMode = modeBool;
        while (animator.GetBool("modeOn") != modeBool)
        {
            animator.SetBool("modeOn", modeBool);
        }
    }

    public virtual System.Collections.IEnumerator GoToScene(string sceneName)
    {
        // FadeOut returns the fade speed, which is used here as seconds to wait; with the default
        // 0.8, the load starts 0.8 s after the fade begins.
        float wTime = ScreenFader.FadeOut();
        yield return new WaitForSeconds(wTime);
        Application.LoadLevel(sceneName);
    }

    public virtual System.Collections.IEnumerator GoBackScene()
    {
        float wTime = ScreenFader.FadeOut();
        yield return new WaitForSeconds(wTime);
        // Going back means loading the scene index just before the current one, so build order
        // decides where this leads.
        Application.LoadLevel(Application.loadedLevel - 1);
    }

    public virtual void OpenLink(string linkAddress)
    {
        Application.OpenURL(linkAddress);
    }

    public virtual GameObject buttonControl()
    {
        // Each ray has length 0, so it tests only the collider under the touch point on the layers
        // in this mask.
        LayerMask layerMask = 24576;
        for (int i = 0; i < Input.touchCount; i++)
        {
            Vector2 inPosition = camera.ScreenToWorldPoint(Input.GetTouch(i).position);
            RaycastHit2D raycastHit = Physics2D.Raycast(inPosition, Vector2.up, 0, layerMask.value);
            Debug.DrawRay(inPosition, Vector2.up, Color.green, 1);
            // A new touch clears all three tracked objects and records what it started on. These
            // fields keep the press alive across frames.
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                beganObject = null;
                movedObject = null;
                endedObject = null;
                if (raycastHit.collider != null)
                {
                    beganObject = raycastHit.collider.gameObject;
                }
            }
            // This returns at once, so any later touches in this frame are not examined.
            if (beganObject == null)
            {
                return null;
            }
            Animator buttonAnimator = (Animator) beganObject.GetComponent(typeof(Animator));
            if (buttonAnimator == null)
            {
                return null;
            }
            buttonAnimator.SetBool("up", true);
            // Only a Stationary phase records movedObject. A touch that never rests on the button
            // therefore has movedObject unequal to beganObject, and the press is cancelled below.
            if (Input.GetTouch(i).phase == TouchPhase.Stationary && raycastHit.collider != null)
            {
                movedObject = raycastHit.collider.gameObject;
            }
            if (movedObject != beganObject)
            {
                buttonAnimator.SetBool("up", false);
                buttonAnimator.SetBool("down", false);
                return null;
            }
            if (Input.GetTouch(i).phase == TouchPhase.Ended)
            {
                if (raycastHit.collider != null)
                {
                    endedObject = raycastHit.collider.gameObject;
                }
                // The button fires only if the finger lifts over the button it pressed. The down
                // and up bools drive its press animation.
                if (endedObject == beganObject)
                {
                    buttonAnimator.SetBool("down", true);
                    buttonAnimator.SetBool("up", false);
                    return beganObject;
                }
                buttonAnimator.SetBool("down", false);
                buttonAnimator.SetBool("up", false);
            }
        }
        return null;
    }

    public virtual void Main()
    {
    }
}
