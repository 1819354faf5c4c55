/*
 * Each frame closes a fifth of the gap to scale 1, so AddScale's 0.2 bump decays 1.2, 1.16, 1.128.
 */
using UnityEngine;

[System.Serializable]public class lockSpringScale : MonoBehaviour {

	public void Start () {

	}

	public void Update () {
		transform.localScale += (Vector3)((new Vector2(1.0f, 1.0f) - (Vector2)transform.localScale) / 5.0f);
	}

	public void AddScale () {
		transform.localScale += (Vector3)new Vector2(0.2f, 0.2f);
	}
}
