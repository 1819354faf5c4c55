/*
 * Draws a full-screen black texture through IMGUI and moves its alpha toward 0 or 1 on each OnGUI
 * call, which fades a scene in or out. The static fadeDir, set by FadeIn or FadeOut, picks the
 * direction for whichever instance is drawing. Both methods return speed, and callers wait that
 * many seconds before loading a scene.
 */
using System;
using UnityEngine;

[Serializable]
public class ScreenFader : MonoBehaviour
{
    private Texture2D fadeOutTexture;

    [NonSerialized]
    public static float speed;

    private float alpha;

    [NonSerialized]
    public static int fadeDir;

    private int drawDepth;

    public ScreenFader()
    {
        alpha = 1f;
        drawDepth = -1000;
    }

    public virtual void Start()
    {
        fadeDir = -1;
        // A 1x1 black pixel is stretched over the whole screen; Apply uploads the pixel so
        // DrawTexture can use it.
        fadeOutTexture = new Texture2D(1, 1);
        fadeOutTexture.SetPixel(0, 0, Color.black);
        fadeOutTexture.Apply();
        FadeIn();
    }

    public virtual void OnGUI()
    {
        if (!(alpha == 0 && fadeDir == -1))
        {
            if (alpha < 0.0001f && fadeDir == -1)
            {
                alpha = 0f;
            }
            // With speed 0.8 at 60 fps (deltaTime about 0.0167), alpha changes by about 0.0133 per
            // call, so a full fade takes about 1.25 s.
            alpha += fadeDir * speed * Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
            GUI.depth = drawDepth;
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), fadeOutTexture);
        }
    }

    public virtual void Update()
    {
    }

    public static float FadeIn()
    {
        fadeDir = -1;
        return speed;
    }

    public static float FadeOut()
    {
        fadeDir = +1;
        return speed;
    }

    public virtual void Main()
    {
    }

    static ScreenFader()
    {
        speed = 0.8f;
        fadeDir = -1;
    }
}
