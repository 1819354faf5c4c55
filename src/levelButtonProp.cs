/*
 * Sets a level button's star display and lock state once on start from a PlayerPrefs entry keyed
 * by stage and level, and always unlocks level 1 of a stage.
 */
using UnityEngine;

[System.Serializable]public class levelButtonProp : MonoBehaviour {

	public int stage;
	public int level;
	public int stageLevelCount = 60;
	public Animator spriteAnim; //We need to set up these object
	public GameObject numText;
	public bool locked = true;
	
	private Animator anim;
	
	public void Start () {
		numText = transform.FindChild("levelNum").gameObject;
		spriteAnim = (Animator)transform.FindChild("levelButtonSprite").GetComponent("Animator");
		anim = (Animator)gameObject.GetComponent("Animator");
		
		// Stage 2, level 5 gives the key "s2l5"; its stored int becomes the sprite animator's star
		// mode.
		string levelKey = "s"+stage+"l"+level;
		bool hasKey = PlayerPrefs.HasKey(levelKey);
		if(hasKey) //make lock sytem
		{
			Debug.Log(hasKey);
			int star = PlayerPrefs.GetInt(levelKey);
			spriteAnim.SetInteger("mode", star);
			locked = false;
		}
		else
		{
			if(level == 1)
			{
				// Writing 0 here means later runs take the saved-key branch instead.
				PlayerPrefs.SetInt(levelKey, 0);
				spriteAnim.SetInteger("mode", 0);
				locked = false;
			}
			else
			{
				numText.SetActive(false);
				anim.SetBool("locked", true);
			}
		}
	}

	public void Update()
	{
	
	}
}
