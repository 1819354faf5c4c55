using UnityEngine;
using System.Collections.Generic;

//This script is used for creating levels by controlling 'LevelButton'.
//There are some property to be able to set levels on inspector.
[System.Serializable]public class levelPageEditor : MonoBehaviour {

	/// <summary>
	/// Written into each button and decides its save key, while button names use stageNum; the two
	/// should match.
	/// </summary>
	public int stage = 1; //Stage number. It sets LevelButton's property.
	public Vector2 resolution = new Vector2(600, 1024); //Display resolution.
	public Vector2 pageArea = new Vector2(600, 1024);
	public int stageNum = 1; //Stage number. It is just variable in game.
	public int levelCount = 60; //It totals leve count.
	public int pageCountLimit = 30; //Page limit number.
	public Vector2 rowColumnCounts = new Vector2(5, 6);

	[HideInInspector]
	public int totalPage;
	private Rect currentArea;

	public void Start () 
	{
		
	}

	public void Update () {

	}

	/// <summary>
	/// Editor-only layout: rebuilds every button under "AllLevelButtons", filling rows left to
	/// right, rowColumnCounts.y rows per page, and each page one screen width further right.
	/// </summary>
	public void generateLevels () {
		
		//NOTE::: Must have 'LevelButton' on Resources file first!
		var camera = Camera.main.camera;
		if(Application.isPlaying) {
			Debug.Log("You are not create levels on playing mode!");
			return;
		}
		
		clearLevels(); //Clear levels
		
		//make LevelsParents
		GameObject levelsParent = GameObject.Find("AllLevelButtons");
		
		if (levelsParent == null) 
		{
			levelsParent = new GameObject();
			levelsParent.name = "AllLevelButtons";
			if(levelsParent.GetComponent("pageSystem") == null) {//We would better to add 'pageSystem component to make actions.
				levelsParent.AddComponent("pageSystem");
			}
		}
		
		//Calculate actual display area
		var display = pixelToUnit(new Vector2(camera.pixelWidth, camera.pixelHeight)); //Convert to Unity world point
		// pageArea is given in the virtual resolution; scaling by the real width keeps a 600-wide
		// area full width on any screen.
		var area = actualPixel(pageArea);
		area = pixelToUnit(area);//converted level button area from (600x1024 pixel)
		Debug.Log("area:" + area);
		
		//properties on loop
		var count = 0;
		var pageCount = 0;
		int yLineNum = 1;
		var levelButtonPos = new Vector2(0,0);
		var totalPos = new Vector2(0,0);
		GameObject levelButton; //Level clone
		GameObject levelButtonRes = (GameObject)Resources.Load("gui/LevelButton"); //Utilized object
		GameObject buttonSpriteObj = levelButtonRes.transform.FindChild("levelButtonSprite").gameObject;
		float singleButtonWidth = buttonSpriteObj.renderer.bounds.size.x; //I use 'levelButtonSprite' objs size
		
		//Calculate button size
		Vector2 buttonSize = new Vector2(singleButtonWidth, buttonSpriteObj.renderer.bounds.size.y);
		// Side margin; the same value is reused as the top and bottom margin.
		float startEndPos = (display.x - area.x) / 2; //The start and end point of buttons
		Vector2 buttonArea = new Vector2();
		
		//calculate the area of level buttons
		buttonArea.x = area.x - buttonSize.x*rowColumnCounts.x;
		buttonArea.y = area.y - (startEndPos*2 + buttonSize.y*rowColumnCounts.y);
		
		levelsParent.transform.position = new Vector2(0, display.y/2 - startEndPos);
		
		Vector2 blockWidthHeight = new Vector2();
		// Gaps between buttons; rowColumnCounts must exceed 1 on each axis or this divides by
		// zero.
		blockWidthHeight.x = buttonArea.x / (rowColumnCounts.x - 1); //set a empty space
		blockWidthHeight.y = buttonArea.y / (rowColumnCounts.y - 1);
		
		//Show level editor area
		currentArea = new Rect(-display.x/2, display.y/2, area.x+startEndPos*2, area.y);

		// Whole rows are always made, so a levelCount that isn't a multiple of the column count
		// adds extra buttons.
		while(count < levelCount) 
		{
			for(var i=0; i<rowColumnCounts.x; i++) 
			{
				var areaPos = display.x * pageCount;
				levelButtonPos = new Vector2 (-area.x/2+buttonSize.x/2+areaPos, -buttonSize.y/2); //default start point
				
				totalPos = new Vector2(i*(blockWidthHeight.x+buttonSize.x), -(yLineNum-1)*(blockWidthHeight.y+buttonSize.y));
				
				levelButton = (GameObject)Instantiate(levelButtonRes, new Vector2(0,0), Quaternion.identity);
				levelButton.transform.parent = levelsParent.transform;
				levelButton.transform.localPosition = levelButtonPos + totalPos;
				levelButtonProp levelButtonProp = (levelButtonProp)levelButton.GetComponent("levelButtonProp");
				levelButtonProp.stage = this.stage;
				levelButtonProp.level = count+1; //set levels num from 1
				levelButtonProp.stageLevelCount = levelCount; //pass level count
				levelButton.name = "s"+stageNum+"l"+(count+1); //set a name of object
				
				var levelNumObj = levelButton.transform.FindChild("levelNum").gameObject; //set level text
				TextMesh levelNumTx = (TextMesh)levelNumObj.GetComponent(typeof(TextMesh));
				levelNumTx.text = ""+(count+1)+"";

				count++;
			}
			yLineNum++;
			if(yLineNum > rowColumnCounts.y) {//if Y block reach to limited point
				yLineNum = 1;//initialize
				pageCount++; //next page
			}
		}
		// A partly filled last page counts too, so 45 levels at 5x6 give totalPage 2.
		totalPage = yLineNum > 1 ? pageCount+1 : pageCount; //set total page for page system
	}

	/// <summary>
	/// With resolution.x 600 and a 1200-pixel camera, sizes double.
	/// </summary>
	public Vector2 actualPixel (Vector2 size) { //make a virtual screen resolution
			var camera = Camera.main.camera;
			float actualResolution = camera.pixelWidth / resolution.x;
			return size * actualResolution;
	}

	public void clearLevels()
	{ //we can delete all levels by clearing script
		if(Application.isPlaying) {
			Debug.Log("You are not delete levels on playing mode!");
			return;
		}
		
		List<GameObject> allObjs = new List<GameObject>();
		GameObject levelsParent = GameObject.Find("AllLevelButtons");
		if(levelsParent == null)
		return; //if no object
		
		// Children are copied to a list first because destroying them while walking the transform
		// changes its child list.
		foreach(Transform obj in levelsParent.transform)
		{
			allObjs.Add(obj.gameObject);
		}
		for(var i=0; i<allObjs.Count; i++)
		{
			GameObject obj = allObjs[i];
			DestroyImmediate(obj);
		}
	}

	/// <summary>
	/// Offsets from screen centre, so passing the screen size in pixels gives a world point at the
	/// right edge, not a width.
	/// </summary>
	public Vector2 pixelToUnit (Vector2 point) { //convert point to unit

		var camera = Camera.main.camera;
		float pointZ = 0;
		Vector3 convP = Camera.main.camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth/2+point.x, camera.pixelHeight/2+point.y, pointZ));
		
		return convP;
	}

	public void OnDrawGizmos() {
			DrawRectWithGizmos(currentArea);
	}

	public void DrawRectWithGizmos (Rect rect) {
		Gizmos.color = Color.green;
		Vector2 pos0 = new Vector2(rect.x, rect.y);
		Vector2 pos1 = new Vector2(rect.x + rect.width, rect.y);
		Vector2 pos2 = new Vector2(rect.x + rect.width, rect.y - rect.height);
		Vector2 pos3 = new Vector2(rect.x, rect.y - rect.height);
		
		Gizmos.DrawLine(pos0,pos1);
		Gizmos.DrawLine(pos1,pos2);
		Gizmos.DrawLine(pos2,pos3);
		Gizmos.DrawLine(pos3,pos0);
	}
}
