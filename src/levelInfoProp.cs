/*
 * On start, writes "Level stage-level" into the child TextMesh from buttonInput's static current
 * stage and level.
 */
using UnityEngine;

[System.Serializable]public class levelInfoProp : MonoBehaviour {

	private GameObject txObj;
	private TextMesh tx;

	public void Start () {
		txObj = transform.FindChild("levelInfoTx").gameObject;
		tx = (TextMesh)txObj.GetComponent("TextMesh");
		tx.text = "Level " + buttonInput.currentStage + "-" + buttonInput.currentLevel;
	}

	public void Update () {
	
	}
}
