/*
 * Moves the player ball each frame. Input sets a direction only while the ball is at rest. Speed
 * then grows by a fixed acceleration, and short ray casts ahead on separate layer masks decide
 * what the ball hits. The handlers stop it on a tile centre, glide it to a tile, teleport it,
 * disarm traps, end the level or kill it. The shared fields speed, curDirection and targetTile
 * carry state between these steps, and a speed of zero is what lets input through again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class playerProp : MonoBehaviour {
		private gameInput gInput;
		private rayCasting rc;
		
		private Vector2 curDirection = new Vector2();
		private float speed;
		/// <summary>
		/// Added to speed every frame while a direction is set, so after n frames the ball moves
		/// 0.003·n units per frame.
		/// </summary>
		private float acceleration = 0.003f;
		
		private Vector2 lastPosition;
		/// <summary>
		/// Facing code written by UpdateRotation: 0 down, 1 right, 2 up, 3 left. It starts at 0 and
		/// is read by UpdateRandomAnim.
		/// </summary>
		private int lastDirection;
		
		private GameObject animObj;
		private GameObject shadowObj;
		private poolSystem pObjects;
		private Animator anim;
		private BoxCollider2D collObj;
		private cameraProp camProp;
		
		private GameObject allTeleports;
		/// <summary>
		/// Frames since the last teleport; onTeleportCollision ignores hits until it reaches 30.
		/// </summary>
		private int lockTeleportTime;
		
		/// <summary>
		/// Tile the ball glides to after breaking a wooden box. While it is non-null,
		/// targetTileCollisions runs the glide.
		/// </summary>
		private GameObject targetTile;
		/// <summary>
		/// Per-frame fraction of the remaining distance covered during the glide. Zero marks that
		/// the glide has not started yet.
		/// </summary>
		private float speedForTarget;
		
		private gameSystem gameSystem;
		
	public virtual void Start () {
	gameSystem=(gameSystem)GameObject.Find("GameSystem").transform.GetComponent("gameSystem");
		
	animObj=transform.FindChild("playerAni").gameObject;
	shadowObj=transform.FindChild("characterShadow").gameObject;
	collObj=(BoxCollider2D)transform.GetComponent("BoxCollider2D");
	gInput=(gameInput)GameObject.Find("GameInput").transform.GetComponent("gameInput");
	rc=(rayCasting)transform.GetComponent("rayCasting");
	anim=(Animator)animObj.GetComponent("Animator");
	lastPosition=transform.position;
	
	GameObject allPoolObjects=GameObject.Find("Pool");
	pObjects=(poolSystem)allPoolObjects.GetComponent("poolSystem");
	camProp=(cameraProp)GameObject.Find("Main Camera").gameObject.GetComponent("cameraProp");
	
	allTeleports=GameObject.Find("AllTeleports");
	}

	public virtual void Update () {
		// While paused, only input is cleared, so movement, collisions and the off-screen check
		// are all skipped.
		if (gameSystem.pause) {
			gInput.resetValues();
		}else {
			if (!isPlayerInGame()) {
				StartCoroutine(gameSystem.gameOver());
			}
			
	lockTeleportTime++;
	lastPosition=transform.position;
	// New input is accepted only at rest, so the ball cannot turn mid-slide.
	if(gInput.onPressAnyInput()&&speed==0){
	curDirection=TranslateInputToVector();
	}

	if(curDirection!=new Vector2(0,0)){
	speed+=acceleration;
	anim.SetBool("ballMode",true);
	}

	// Runs before the position update, so a wall or finish within one step (collider width plus
	// speed) is handled before the ball passes it.
	CheckCollisions();
	transform.position+=(Vector3)(curDirection * speed);
	
	UpdateSortingLayer();
	UpdateRotation();
	CheckDestroyerCollisions();
	CheckSpecialCollisions();
	UpdateRandomAnim();
	CheckTileCollisions();
	
	// Runs last in the frame, after onWoodenBoxCollision may have set targetTile in the same
	// frame.
	targetTileCollisions();
		}
		

	}
	
	/// <summary>
	/// Builds a box centred on the camera, using the top-right screen corner's offset from the
	/// camera as its half-size; leaving the box ends the game.
	/// </summary>
	public virtual bool isPlayerInGame () {
		// The offset of the top-right screen corner from the camera is the half-size of the
		// visible area, so the box is symmetric about the camera.
		Vector2 pos = transform.position;
		Vector2 rightCorner = Camera.main.camera.ScreenToWorldPoint (new Vector2 (Screen.width, Screen.height)) - Camera.main.camera.transform.position;
		
		Vector2 upRightBorder = new Vector2 (Camera.main.camera.transform.position.x+rightCorner.x, Camera.main.camera.transform.position.y+rightCorner.y);
		Vector2 downLeftBorder = new Vector2 (Camera.main.camera.transform.position.x-rightCorner.x, Camera.main.camera.transform.position.y-rightCorner.y);
		
		return !(pos.x < downLeftBorder.x || pos.y < downLeftBorder.y || pos.x > upRightBorder.x || pos.y > upRightBorder.y);
	}

	public virtual void OnTriggerEnter2D (Collider2D col) {
	if(col.gameObject.tag=="Star"){
	// The pooled object comes back already active; it is only repositioned and given a higher
	// sorting order.
	GameObject newPool=pObjects.getPoolObject("StarParticles");
	gameSounds.StarHit.play(false);
	newPool.particleSystem.renderer.sortingOrder=5000;
	newPool.transform.FindChild("Sparkle").gameObject.renderer.sortingOrder=6000;
	newPool.transform.position=col.gameObject.transform.position;
	col.gameObject.SetActive(false);
	gameSystem.starCount+=1;
	}else if(col.gameObject.tag=="Enemy"){
		onEnemyCollision(col);
	}
	}

	public virtual void targetTileCollisions () {
	if(targetTile==null){return;}
	if(speedForTarget==0){
		// Converts the current speed into a glide rate: speed 0.006 with acceleration 0.003 gives
		// 0.3, while speed 0.03 gives 1.5, which is clamped to 0.35.
		speedForTarget=speed*0.15f/acceleration;
		speedForTarget=Mathf.Clamp(speedForTarget,0,0.35f);
		// Shrinks speed without zeroing it, so input stays locked until the glide ends.
		speed/=10000;
	}
	curDirection=new Vector2();
	tileProperties tileProp=(tileProperties)targetTile.GetComponent("tileProperties");
	Vector2 Target=tileProp.getTileCenter();

	// Each frame covers a fixed fraction of the remaining gap, so the ball eases in and then snaps
	// once it is within 0.1.
	transform.position+=(Vector3)((Target-(Vector2)transform.position)* speedForTarget);
	float distance=Vector2.Distance(transform.position, Target);

		if(distance<0.1f){
		transform.position=Target;
		speed=0;
		anim.SetBool("ballMode",false);
		// Draws the ball two orders above the tile it stops on, with the shadow one order between
		// them.
		animObj.renderer.sortingOrder=targetTile.renderer.sortingOrder+2;
		shadowObj.renderer.sortingOrder=animObj.renderer.sortingOrder-1;
		UpdateSortingLayer();
		
		targetTile=null;
		speedForTarget=0;
		}
	}	

	public virtual Vector2 TranslateInputToVector () {
		Vector2 dir = new Vector2();
	// Checked in order: up, down, left, right. The first pressed key wins, and with none pressed
	// it returns (0,0).
	if (gInput.onPressUp()) {
		dir = Vector2.up;
	} else if (gInput.onPressDown()) {
		dir = -Vector2.up;
	} else if (gInput.onPressLeft()) {
		dir = -Vector2.right;
	} else if (gInput.onPressRight()) {
		dir = Vector2.right;
	}
	return dir;
	}

	public virtual void CheckCollisions () {
		// The ray reaches one collider width plus this frame's travel, so only obstacles hit
		// within the next step are detected.
		var RayLength=collObj.size.x+0.0f+speed;
		// Mask for walls and finish objects; the tag then picks the handler.
		LayerMask maskToHit=1536;
		
		var hitObj=rc.newRayCast(transform.position,curDirection,RayLength,maskToHit);

		if(hitObj.collider!=null){
			var objTag=hitObj.collider.gameObject.tag;
			switch (objTag) {
				case "Wall":
				onBlockCollision(hitObj);
				break;
				case "Finish":
				StartCoroutine(onFinishCollision(hitObj));
				break;
			}
		}
	}
  public virtual void CheckSpecialCollisions () {
		var RayLength=collObj.size.x+0.0f+speed;
		LayerMask maskToHit=4096; //0001 0000 0000 0000
		
		var hitObj=rc.newRayCast(transform.position,curDirection,RayLength,maskToHit);

		if(hitObj.collider!=null){
			var objTag=hitObj.collider.gameObject.tag;
			switch (objTag) {
				case "TrapButton":
				onTrapButtonCollision(hitObj);
				break;
				case "Teleport":
				onTeleportCollision(hitObj);
				break;
			}
			
			// Checked apart from the switch, but from the same hit, so a wooden box is handled
			// along with the other special objects.
			if(objTag=="WoodenBox"){
				onWoodenBoxCollision(hitObj);
			}
		}
	}
  public virtual void onWoodenBoxCollision (RaycastHit2D hitObj) {
	GameObject newPool=pObjects.getPoolObject("WoodParticles");
	// Switched off while it is moved and reordered, then switched on at the end of the method.
	newPool.gameObject.SetActive(false);
	newPool.transform.position=hitObj.collider.transform.position;
	
	newPool.gameObject.renderer.sortingOrder=30000;
	foreach(Transform part in newPool.transform){
		part.gameObject.renderer.sortingOrder=newPool.renderer.sortingOrder;
	}
	
	productInfo pInfo=(productInfo)hitObj.collider.gameObject.GetComponent("productInfo");
	// The box's productInfo gives the tile the ball will glide onto.
	targetTile=pInfo.tile;
	
	VibrateCam();
	gameSounds.WoodCrash.play(false);
	
	hitObj.collider.gameObject.SetActive(false);
	
	UpdateSortingLayer();
	
	newPool.gameObject.SetActive(true);
	}
	
  public virtual void onTeleportCollision (RaycastHit2D hitObj) {
	// Stops the ball from teleporting straight back while it still overlaps the teleport it
	// arrives on.
	if(lockTeleportTime<30){return;}
	
	// Moves the ball to each teleport child other than the one hit, so it ends on the last one in
	// the loop. With a pair of teleports, that is the partner.
	foreach(Transform part in allTeleports.transform){
	if(part.gameObject!=hitObj.collider.gameObject){

	GameObject tp1=pObjects.getPoolObject("TeleportParticles");
	GameObject tp2=pObjects.getPoolObject("TeleportParticles");
	tp1.renderer.sortingOrder=10000;
	tp2.renderer.sortingOrder=10000;
			
	tp1.transform.position=hitObj.collider.transform.position;
	tp2.transform.position=part.transform.position;
	
	transform.position=part.position;
	animObj.renderer.sortingOrder=part.renderer.sortingOrder+2;
	shadowObj.renderer.sortingOrder=animObj.renderer.sortingOrder-1;
	UpdateSortingLayer();
	
	gameSounds.Teleport.play(false);
	lockTeleportTime=0;
		
	}
	}
  }
  
  public virtual void CheckTileCollisions () {
		var RayLength=collObj.size.x+0.0f+speed;
		LayerMask maskToHit=256;

		var hitObj=rc.newRayCast(transform.position,curDirection,RayLength,maskToHit);

		if(hitObj.collider!=null){
			var objTag=hitObj.collider.gameObject.tag;
			
			switch(objTag){
			case "ExitArea":
			var arrow=hitObj.collider.transform.parent.FindChild("exitArrowUp").gameObject;
			arrow.SetActive(false);
			break;
			}
		}
	}
  
	public virtual void CheckDestroyerCollisions () {
		// A ball at rest cannot run into a trap.
		if(speed==0){return;}
		var RayLength=collObj.size.x+0.0f+speed;
		LayerMask maskToHit=2048; //0000 1000 0000 0000
		
		var hitObj=rc.newRayCast(transform.position,curDirection,RayLength,maskToHit);

		if(hitObj.collider!=null){
			var objTag=hitObj.collider.gameObject.tag;
			switch(objTag){
			case "Trap":
			VibrateCam();
			// Snaps to the contact point so the death particles appear at the trap.
			transform.position=hitObj.point;
			Die();
			break;
			}
		}
	}
  public virtual void onTrapButtonCollision (RaycastHit2D hitObj) {
		var trap=hitObj.collider.gameObject;
		var trapAnim=(Animator)trap.GetComponent("Animator");
		trapAnim.SetBool("buttonOn",false);
	
		var AllTraps=GameObject.Find("AllTraps");
		if( AllTraps == null ) {
			Debug.LogError( "'AllTraps' adlı GameObject nesnesi bulunamadı!" );
		} else {
			// Closes every trap and removes its collider, so CheckDestroyerCollisions can no
			// longer hit any of them.
			foreach(Transform part in AllTraps.transform){
				var tAnim=(Animator)part.gameObject.GetComponent("Animator");
				tAnim.SetBool("close",true);
				Destroy(part.gameObject.GetComponent("BoxCollider2D"));
			}
			// Removing the button's collider keeps it from firing again.
			Destroy(trap.gameObject.GetComponent("BoxCollider2D"));
			gameSounds.TrapOff.play(false);
		}
  }

  public virtual void onEnemyCollision (Collider2D hitObj) {
		VibrateCam();
		Die();
  }

  public virtual void onBlockCollision (RaycastHit2D blockHit) {
	BoxCollider2D coll=(BoxCollider2D)blockHit.collider.gameObject.GetComponent("BoxCollider2D");
	// Picks the wall's collider extent by comparing direction components: moving up (0,1) uses
	// size.y, and moving right (1,0) uses size.x.
	var size=(curDirection.x<=curDirection.y) ? coll.size.y : coll.size.x;
	// Steps back from the wall toward the ball and casts back along the path on the tile mask
	// (256), to find the tile just before the wall.
	var startPos=blockHit.collider.transform.position+((Vector3)(-curDirection*size));
	var hitObj=rc.newRayCast(startPos,-curDirection,size,256);

	// If no tile is found, speed and direction stay unchanged.
	if(hitObj.collider!=null){
	// Called before speed is zeroed, because the shake strength depends on speed.
	VibrateCam();
	speed=0;
	curDirection=new Vector2();
	var tileProp=(tileProperties)hitObj.collider.gameObject.GetComponent("tileProperties");
	transform.position=tileProp.getTileCenter();
	animObj.renderer.sortingOrder=hitObj.collider.gameObject.renderer.sortingOrder+2;
	shadowObj.renderer.sortingOrder=animObj.renderer.sortingOrder-1;
	SmokeHere(blockHit.point);
		
  	gameSounds.StoneCrash.play(false);
	
	anim.SetBool("ballMode",false);
	}
  }
  
  public virtual IEnumerator onFinishCollision (RaycastHit2D hitObj) {
	VibrateCam();
  	var lsc=(lockSpringScale)hitObj.collider.gameObject.GetComponent("lockSpringScale");
  	lsc.AddScale();
  	transform.position=hitObj.collider.transform.position;
	speed=0;
	curDirection=new Vector2();
	gameSounds.LevelComplete.play(false);
	gameSounds.LevelMusic.stop();
	// Pausing stops Update from moving the ball while the half-second delay runs before the popup.
	gameSystem.pause=true;
	yield return new WaitForSeconds(0.5f);
	StartCoroutine(gameSystem.OpenFinishPopup());
  }

  public virtual void UpdateSortingLayer () {
		// Only vertical movement changes the sorting order; horizontal movement or rest leaves it
		// as it is.
		if(curDirection==Vector2.right || curDirection==-Vector2.right || curDirection==new Vector2()){return;}
		var dir=new Vector2();
		
		if(curDirection==Vector2.up){
			dir=-Vector2.up;		
		}else if(curDirection==-Vector2.up){
			dir=-Vector2.up;
			}
			
	// Probes a short 0.1 ray just past the collider on the tile mask, and copies that tile's
	// sorting order plus 2.
	var dist=((BoxCollider2D)this.GetComponent("BoxCollider2D")).size.x+0.1f;
	var rayStart=(Vector2)transform.position+(dist*dir);
	var hitObj=rc.newRayCast(rayStart,dir,0.1f,256);	
	
	if(hitObj.collider!=null){
		animObj.renderer.sortingOrder=hitObj.collider.gameObject.renderer.sortingOrder+2;
		shadowObj.renderer.sortingOrder=animObj.renderer.sortingOrder-1;
	}
	}
  
  public virtual void VibrateCam () {
  // The shake pushes opposite to the motion, with half the current speed as its strength.
  camProp.AddForce((speed/2)*-curDirection);
  }
  public virtual void SmokeHere (Vector2 Pos) {
  GameObject newPool=pObjects.getPoolObject("SmokeParticles");
  newPool.transform.position=Pos;
  newPool.gameObject.renderer.sortingOrder=6000;
  }
  public virtual void Die () {
	StartCoroutine(gameSystem.gameOver());
	GameObject newPool=pObjects.getPoolObject("PlayerParticles");
	newPool.SetActive(true);
	newPool.transform.position=transform.position;
	newPool.renderer.sortingOrder=3000;
	gameSounds.Die.play(false);
	newPool.transform.FindChild("Sparkle").gameObject.renderer.sortingOrder=5000;
	// Moves the ball far off-screen and pauses, so the paused Update skips the off-screen
	// game-over check.
	gameObject.transform.position=new Vector2(3000,2000);
	gameSystem.pause=true;
  }

  public virtual void UpdateRotation () {
		// Uses this frame's displacement, since lastPosition is stored just before the move. When
		// both components are equal, as at rest, the animation stays unchanged.
		var dir=transform.position-(Vector3)lastPosition;

		if(Mathf.Abs(dir.x)<Mathf.Abs(dir.y)){
		if(dir.y<0){
		anim.SetInteger("direction",0);
		lastDirection=0;
		}else{
		anim.SetInteger("direction",2);
		lastDirection=2;
		}
		var newScale=transform.localScale;
		newScale.x=1;
		transform.localScale=newScale;
		}else if(Mathf.Abs(dir.x)>Mathf.Abs(dir.y)){
		anim.SetInteger("direction",1);
		lastDirection=(dir.x>=0) ? 1 : 3;
		var newScale=transform.localScale;
		// Mirrors the sprite for leftward motion, so a single side animation (direction 1) serves
		// both left and right.
		newScale.x=(dir.x>=0) ? 1 : -1;
		transform.localScale=newScale;
		}
	}
  
  public virtual void UpdateRandomAnim () {
	if(!gameObject.activeInHierarchy){return;}
	// Each frame gives a 1 in 200 chance of idle mode 2 (not when facing down) and a 1 in 100
	// chance of mode 1 (not when facing up); otherwise the mode is reset to 0.
	var ranChk1=Random.Range(0,100);
	var ranChk2=Random.Range(0,200);
	if(ranChk2==5){
	if(lastDirection==1 || lastDirection==3 || lastDirection==2){
	anim.SetInteger("randomMode",2);
	return;
	}
	}
	if(ranChk1==5 && lastDirection!=2){
	anim.SetInteger("randomMode",1);
	}else{
	anim.SetInteger("randomMode",0);
	}
	}

	public virtual float pixelToWorld (float pixel) {
		var Cam=Camera.main.camera;
		var camSize=Camera.main.camera.orthographicSize;
		// The orthographic size is half the view height, so size 5 with a 1000-pixel-high view
		// gives 0.01 units per pixel, and 200 pixels gives 2 units.
		var worldUnit = camSize * 2 / Cam.pixelHeight;
		return worldUnit*pixel;
	}

	public virtual void Main () {
	}
}
