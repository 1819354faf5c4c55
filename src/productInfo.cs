/*
 * Holds the tile linked to a wooden box; the player glides there after breaking it.
 */
using UnityEngine;

[System.Serializable]
public class productInfo : MonoBehaviour {
	public GameObject tile;
	public string originalName;

	public productInfo () {
	}
	public virtual void Start () {
	}

	public virtual void Update () {
	}

	public virtual void Main () {
	}
}
