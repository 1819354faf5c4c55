/*
 * On start, stops the level music and plays the main menu music.
 */
using UnityEngine;

[System.Serializable]public class menuSettings : MonoBehaviour {

	public void Start () {
		//Ogg Setting
		gameSounds.LevelMusic.stop();
		gameSounds.MainMenuMusic.play(true);
	}
	
	public void Update () {
	
	}
}
