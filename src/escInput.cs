/*
 * Opens the popup named in popupName while Escape is held, dims the screen and moves the popup
 * between y -10 and yPos. It shares gameSystem.popupMode with other popup code, so nothing opens
 * while any popup is already open; Start clears that flag when the scene begins.
 */
using UnityEngine;
using System;

[Serializable]
public class escInput : MonoBehaviour
{
    public string popupName;

    public float yPos;

    public escInput()
    {
        popupName = string.Empty;
        yPos = -2;
    }

    public virtual void Start()
    {
        gameSystem.popupMode = false;
    }

    public virtual void Update()
    {
        if (onPressEsc())
        {
            OpenPopup(popupName);
        }
    }

    public virtual bool onPressEsc()
    {
        // GetKey stays true on every frame while the key is held, so popupMode is what stops the
        // popup reopening.
        return Input.GetKey(KeyCode.Escape);
    }

    public virtual void OpenPopup(string popupName)
    {
        if (gameSystem.popupMode)
        {
            return;
        }
        gameSounds.PopupOpen.play(false);
        GameObject popupObject = GameObject.Find(popupName);
        // An unknown name returns after the open sound but before popupMode is set, so holding
        // Escape keeps trying.
        if (popupObject == null)
        {
            return;
        }
        gameSystem.popupMode = true;
        screenOverBlack.FadeInTo(0.5f, 1000);
        springLockPos springLockPos = (springLockPos)
            popupObject.GetComponent("springLockPos");
        springLockPos.moveToTarget(new Vector2(0, -10), new Vector2(0, yPos));
    }

    public virtual void closePopup(string popupName)
    {
        // The flag is cleared even when no popup with that name is found.
        gameSystem.popupMode = false;
        GameObject popupObject = GameObject.Find(popupName);
        if (popupObject == null)
        {
            return;
        }
        screenOverBlack.FadeOut();
        springLockPos springLockPos = (springLockPos)
            popupObject.GetComponent("springLockPos");
        springLockPos.moveToTarget(new Vector2(0, yPos), new Vector2(0, -10));
    }

    public virtual void Main()
    {
    }
}
