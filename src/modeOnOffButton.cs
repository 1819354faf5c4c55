/*
 * Reads the saved sound on/off setting on start and again on every enable, storing it in
 * currentMode and the animator's modeOn flag.
 */
using UnityEngine;

[System.Serializable]public class modeOnOffButton : MonoBehaviour {

	public bool currentMode = true;

	public void Start () 
	{
		updateModeOn();		
	}
	
	public void OnEnable()
	{
		updateModeOn();
	}
	
	public void Update () {
	
	}
	
	public void updateModeOn () {
		Animator anim = (Animator)gameObject.GetComponent("Animator");
		var soundMode = PlayerPrefs.GetString("soundButtonModeOn");
		// With nothing saved, "on" is stored and currentMode set, but the animator flag is left as
		// it is.
		if(soundMode == string.Empty) //Init
		{
			PlayerPrefs.SetString("soundButtonModeOn", "on");
			currentMode = true;
		}
		else
		{
			soundMode = PlayerPrefs.GetString("soundButtonModeOn");
			Debug.Log(soundMode);
			var modeOn = soundMode == "on";
			currentMode = modeOn;
			anim.SetBool("modeOn", modeOn);
		}
	}
}
