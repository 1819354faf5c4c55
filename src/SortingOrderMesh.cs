/*
 * Copies order (250 unless set in the inspector) into the renderer's sortingOrder at Start, in
 * edit mode as well.
 */
using UnityEngine;
using System;

[Serializable]
[ExecuteInEditMode]
public class SortingOrderMesh : MonoBehaviour
{
    public int order;

    public SortingOrderMesh()
    {
        order = 250;
    }

    public virtual void Start()
    {
        renderer.sortingOrder = order;
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
