/*
 * Pressing Escape fades the screen out and, after the fade speed's worth of seconds, loads the
 * previous scene in build order.
 */
using UnityEngine;
using System;

[Serializable]
public class escToBack : MonoBehaviour
{
    public escToBack()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        if (onPressEsc())
        {
            StartCoroutine_Auto(GoBackScene());
        }
    }

    public virtual bool onPressEsc()
    {
        // GetKeyDown is true only on the frame of the press, so one press starts one coroutine.
        return Input.GetKeyDown(KeyCode.Escape);
    }

    public virtual System.Collections.IEnumerator GoBackScene()
    {
        float wTime = ScreenFader.FadeOut();
        yield return new WaitForSeconds(wTime);
        Application.LoadLevel(Application.loadedLevel - 1);
    }

    public virtual void Main()
    {
    }
}
