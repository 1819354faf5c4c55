/*
 * Wraps a masked 2D physics ray cast and also draws the ray in the scene view. The drawn line
 * takes its length from the direction vector, not from distance.
 */
using UnityEngine;

[System.Serializable]
public class rayCasting : MonoBehaviour {
	public virtual void Start () {
	}

	public virtual void Update () {
	}

	public virtual RaycastHit2D newRayCast (Vector2 startPos, Vector2 direction, float distance, LayerMask mask) {
		var hit=Physics2D.Raycast(startPos, direction, distance, mask);
		
		Debug.DrawRay(startPos, direction, Color.blue);
			return hit;
	}

	public rayCasting () {
	}
	public virtual void Main () {
	}
}
