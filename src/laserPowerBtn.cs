/*
 * A MonoBehaviour with empty Start and Update callbacks and no state.
 */
using UnityEngine;

[System.Serializable]public class laserPowerBtn : MonoBehaviour {

	public void Start () {
	
	}
	
	public void Update () {
	
	}
}
