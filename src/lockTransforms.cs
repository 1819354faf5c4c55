/*
 * In edit mode, while lockAllTransforms is set, pins the object every frame to lockPos with unit
 * scale and no rotation; in play mode it does nothing.
 */
using UnityEngine;

[System.Serializable][ExecuteInEditMode]
public class lockTransforms : MonoBehaviour {

	public Vector2 lockPos;
	public bool lockAllTransforms = true;
	
	public void Start () {
	}
	
	public void Update () {
		if(lockAllTransforms)
		{
			if(Application.isPlaying) //will not working, because it is in Editor
			{
				return;
			}
			else
			{
				transform.position = lockPos;
				transform.localScale = new Vector2(1,1);
				transform.eulerAngles = new Vector3(0,0,0);
			}
		}
	}
}
