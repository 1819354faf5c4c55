/*
 * Sets this star's animator to filled once the game's static star count reaches starNum, and stays
 * idle if no GameSystem object was found.
 */
using UnityEngine;

[System.Serializable]public class topBarStarProp : MonoBehaviour {
		public int starNum; //It is a current star number.
		
		private gameSystem gSystem;
		private Animator anim;
		
		public void Start () 
		{
			anim = (Animator)transform.GetComponent("Animator");
			var objSystem = GameObject.Find("GameSystem");
			if(objSystem != null)
				gSystem = (gameSystem)objSystem.transform.GetComponent("gameSystem");
			else
				Debug.Log("Can not found 'GameSystem' object on Scene!");
		}
		
		public void Update () {
			if(gSystem == null)return;
			var currentStarCount = gameSystem.starCount;
			
			// The filled check makes this set the flag only once; nothing here clears it if the
			// count drops.
			if(starNum <= currentStarCount && !anim.GetBool("filled"))
			{
				anim.SetBool("filled", true);
			}
		}
	}
