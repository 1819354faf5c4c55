/*
 * Shows a semi-transparent arrow next to the player, pointing along the current touch vector from
 * gameInput, and hides it when that vector is zero. On each visible frame it sets the arrow a
 * quarter of the vector away from the player and rotates it to the vector's signed angle. It then
 * clears gInput.currentPoint.
 */
using UnityEngine;
using System;

[Serializable]
public class controlArrowProp : MonoBehaviour
{
    private gameInput gInput;

    private int speed;

    private float alpha;

    private int fadeDir;

    private SpriteRenderer sr;

    private float maxLimit;

    private GameObject pObj;

    public controlArrowProp()
    {
        speed = 5;
        fadeDir = -1;
        maxLimit = 0.8f;
    }

    public virtual void Start()
    {
        gInput = (gameInput)
            GameObject.Find("GameInput").transform.GetComponent("gameInput");
        sr = (SpriteRenderer) gameObject.GetComponent("SpriteRenderer");
        pObj = GameObject.Find("Player");
    }

    public virtual void Update()
    {
        Vector2 currentTouch = gInput.getCurrentTouch();
        if (currentTouch == Vector2.zero)
        {
            alpha = 0;
        }
        else
        {
            alpha = maxLimit;
            transform.position =
                pObj.transform.position + (Vector3) (currentTouch * 0.25f);
            // Vector2.Angle returns only 0 to 180, so the sign comes from y; for example, (0,-1)
            // gives 90, which becomes -90.
            float angle = Vector2.Angle(Vector2.right, currentTouch);
            angle = currentTouch.y >= 0 ? angle : -angle;
            Debug.Log(angle);
            Quaternion rotation = transform.rotation;
            Vector3 eulerAngles = rotation.eulerAngles;
            eulerAngles.z = angle;
            rotation.eulerAngles = eulerAngles;
            transform.rotation = rotation;
            gInput.currentPoint = Vector2.zero;
        }
        Color color = sr.color;
        color.a = alpha;
        sr.color = color;
    }

    public virtual void Main()
    {
    }
}
