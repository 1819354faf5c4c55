using UnityEngine;

/// <summary>
/// Swipe-driven page scroller for the level buttons; pages are one screen width apart and need
/// totalPage from the editor.
/// </summary>
[System.Serializable]public class pageSystem : MonoBehaviour {

	public Vector2 originalPos;
	private float maxDistance = 0.4f; //page area:
	
	//InfoParams
	private int currentPage = 1;
	private int totalPage = 3;
	
	//ResultInfoTx
	private TextMesh rInfo;
	
	//Arrows
	private GameObject aLeft;
	private GameObject aRight;
	//stage datas
	private levelPageEditor levelEditor;
	private int pageLevelCount;
	private int totalLevel;

	public void Start () {
		originalPos = transform.position;

		//Load Page Info
		var infoObj = GameObject.Find("PageInfo");
		rInfo = (TextMesh)infoObj.transform.FindChild("resultInfo").gameObject.GetComponent("TextMesh");
		aLeft = infoObj.transform.FindChild("ArrowLeft").gameObject;
		aRight = infoObj.transform.FindChild("ArrowRight").gameObject;
		
		//Load Page Datas
		levelEditor = (levelPageEditor)GameObject.Find("LevelPageEditor").transform.GetComponent("levelPageEditor");
		pageLevelCount = levelEditor.pageCountLimit;
		totalLevel = levelEditor.levelCount;
		// Paging stops at this count, so levels on a partly filled page can't be reached.
		totalPage = levelEditor.totalPage; //This is very important we can scroll over page
		
		//Update Page Info
		rInfo.text = currentPage*pageLevelCount+"/"+totalLevel;
		
		//Find Max Level And Move the start page
		var maxLevelNum = PlayerPrefs.GetInt("maxCompleteLevel", 0);
		float levelsPerPage = levelEditor.pageCountLimit;
		// Float division: 45 completed levels at 30 per page gives 1.5, opening page 2; exactly 30
		// gives 1 and stays on page 1.
		float maxPage = maxLevelNum / levelsPerPage;
		maxPage = Mathf.Clamp(maxPage, 0, totalPage);
		Debug.Log("Max Level "+maxLevelNum);
		
		//If Max page is over 1, go to last page. if not, you will don't know last page was completed.
		if(maxPage > 1) {
			currentPage = Mathf.Min(Mathf.FloorToInt(maxPage)+1, totalPage);
        	rInfo.text = currentPage*pageLevelCount+"/"+totalLevel;
		}
	}

	public void Update () {
	
		var aLSR = (SpriteRenderer)aLeft.GetComponent("SpriteRenderer");
		var aRSR = (SpriteRenderer)aRight.GetComponent("SpriteRenderer");
		Color arrowColor;
		if(currentPage < 2) {
			arrowColor = aLSR.color;
			arrowColor.a = 0.2f;
			aLSR.color = arrowColor;
		} else {
			arrowColor = aLSR.color;
			arrowColor.a = 1.0f;
			aLSR.color = arrowColor;
		}
		if(currentPage == levelEditor.totalPage) {
			arrowColor = aRSR.color;
			arrowColor.a = 0.2f;
			aRSR.color = arrowColor;
		}else {
			arrowColor = aRSR.color;
			arrowColor.a = 1.0f;
			aRSR.color = arrowColor;
        }

		var camera = Camera.main.camera;

		Vector2 convP = pixelToUnit(new Vector2(camera.pixelWidth, camera.pixelHeight));
		Vector2 targetPos = new Vector2(originalPos.x - ((currentPage-1)*convP.x), originalPos.y);
		
		if(Input.touchCount > 0) 
		{
			//Move rep to move one page
			if(Input.GetTouch(0).phase == TouchPhase.Moved) { //It's better when touchspeed : 100pixel/10frame
				Vector2 touch = Input.GetTouch(0).deltaPosition; //absolute pixel / frame
				// Dividing the pixel delta by 200 sets the drag speed in world units.
				transform.Translate(touch.x/200, 0, 0);
			} else if(Input.GetTouch(0).phase == TouchPhase.Ended) {
			
				var d = Vector2.Distance(targetPos, transform.position);
				// Moves only one page per release, and only after dragging more than 0.4 units
				// away from the page position.
				if(d>maxDistance){ //Must move to page area
					//Calulate dir
					var distance = transform.position.x - targetPos.x;
					Debug.Log(currentPage);
					if(distance > 0) {
						if(currentPage > 1)
						currentPage--; //show previous page
					} else if(distance <0) {
						if(currentPage < totalPage)
						currentPage++; //show next page
					}
					
					//ResultInfo Txs
					rInfo.text = currentPage*pageLevelCount+"/"+totalLevel;
				}
			}
		} else
		transform.position += (Vector3)((targetPos - (Vector2)transform.position)/5); //Moving inertia effects
	}

	public Vector2 pixelToUnit (Vector2 point) { //convert point to unit

		var camera = Camera.main.camera;
		float pointZ = 0;
		Vector2 convP = Camera.main.camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth/2+point.x, camera.pixelHeight/2+point.y, pointZ));
		return convP;
	}
}
