/*
 * Eases the object back toward its Start position by a third of the remaining gap each frame, so
 * an offset of 0.9 becomes 0.6, then 0.4. A push from AddForce therefore decays.
 */
using UnityEngine;
using System;

[Serializable]
public class cameraProp : MonoBehaviour
{
    private Vector2 lockPosition;

    public virtual void Start()
    {
        lockPosition = transform.position;
    }

    public virtual void Update()
    {
        transform.position = transform.position +
            (Vector3) ((lockPosition - (Vector2) transform.position) / 3);
    }

    public virtual void AddForce(Vector2 force)
    {
        transform.position = transform.position + (Vector3) force;
    }

    public virtual void Main()
    {
    }
}
