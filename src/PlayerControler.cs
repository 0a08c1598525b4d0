/*
 * Drives the player: joystick events from EasyJoystick move it one axis at a time, and trigger and
 * collision callbacks react to tagged objects. On_JoystickMove maps the stick angle to a
 * direction. A short raycast on layerBomb can block that direction. A change of direction first
 * snaps the player onto the cell's centre line, and later events translate it by
 * GameContext.speedPlayer. Most state is shared through GameContext statics, such as speed, bomb
 * count and the shield, death and pause flags. A respawned player reads these back in Start, so
 * PlayerDie2 writes this player's values to them before the next instance starts.
 */
using UnityEngine;
using System.Collections;

public class PlayerControler : MonoBehaviour {

	private const int DIRECTION_UP = 0;
	private const int DIRECTION_DOWN = 1;
	private const int DIRECTION_LEFT = 2;
	private const int DIRECTION_RIGHT = 3;
	
	private Animator animPlayer;
	/// <summary>
	/// Copied once from GameContext.speedPlayer in Start; curSpeed keeps the value to restore after
	/// collisions set the shared speed to 0.
	/// </summary>
	private float speed;

	private static PlayerControler mInstance;
	/// <summary>
	/// Looks up the first PlayerControler in the scene when needed; a destroyed instance compares
	/// equal to null in Unity, so the next access searches again.
	/// </summary>
	public static PlayerControler Instance {

		get {
			
			if (mInstance == null)
			{
				
				mInstance = FindObjectOfType(typeof(PlayerControler)) as PlayerControler;
				
			}
			return mInstance;

		}

	}

	void Start () {
		
		objJoy = GameObject.Find (EncryptManager.getInstance().decode("CAAU"));
		
		animPlayer = GetComponent <Animator> ();
		
		// Joystick moves are ignored until needMove sets _move, 1.5 seconds after Start.
		StartCoroutine (needMove ());
		
		speed = GameContext.speedPlayer;

		curSpeed = speed;
		// Each spawn begins with a 3-second shield.
		StartCoroutine(ProtectPlayer(3f));
		
		
		curNumberBoom = GameContext.numberInitBom;
		
		posBoom.i = 1;
	}
	
	void Update () {

		curPos = transform.position;

	}	

	public GameObject boom;
	public PosBoom posBoom;
	public int key;

	public GameObject shield;
	public AudioClip clipTriggerItemBonus;
	public AudioClip soundPutBomb;
	public AudioClip soundDie;

	public float curSpeed;
	public int curNumberBoom;

	public Vector3 curPos;

	/// <summary>
	/// Shows the shield and sets GameContext.isShield for the given seconds; if the game is paused
	/// when that time ends, the whole period repeats, so 3 seconds ending in a pause gives another
	/// 3.
	/// </summary>
	public IEnumerator ProtectPlayer(float second)
	{
		do {
			GameContext.isShield = true;
			shield.SetActive (true);
		
			// One above the player's own sortingOrder, which OnTriggerEnter sets to posBoom.i, so
			// the shield draws over the player.
			shield.GetComponent<SpriteRenderer>().sortingOrder = posBoom.i + 1;
		
			yield return new WaitForSeconds (second);
		
			GameContext.isShield = false;
			shield.SetActive (false);

		} while(GameContext.isPause);
		
	}

	public void StartProtectPlayer()
	{
		// A coroutine started by its name string, here with a 20-second argument, can be stopped
		// by StopCoroutine with the same string, which StopProtectPlayer relies on.
		StartCoroutine (EncryptManager.getInstance().decode("Mh0CFgARGTECAxYIEA=="), 20f);
	}

	public void StopProtectPlayer()
	{
		StopCoroutine (EncryptManager.getInstance().decode("Mh0CFgARGTECAxYIEA=="));
	}
	
	IEnumerator needMove(){
		yield return new WaitForSeconds (1.5f);
		_move = true;
	}
	
	GameObject objJoy;
	bool _move;
	
	/// <summary>
	/// Exactly one flag is set by the last Move call; On_JoystickMoveEnd reads it to pick the clip
	/// to play when movement stops.
	/// </summary>
	bool up=false;	//  Kiểm tra nguoi choi di chuyển lên forward
	bool down=false; //  Di chuyển xuống phía sau back
	bool left=false; //  Di chuyen sang trai
	bool right=false; //  Di chuyen sang phai


	/// <summary>
	/// Starts at 0, which equals DIRECTION_UP, so a first upward input moves at once without the
	/// snap step.
	/// </summary>
	private int currentDirection;

	public LayerMask layerBomb;
	private bool bombAhead;
	
	private const float distance = 0.3f;
	
	private GameObject objTrigger;
	private GameObject objColl;
	
	void OnEnable(){
		EasyJoystick.On_JoystickTouchUp += On_JoystickTouchUp;
		EasyJoystick.On_JoystickMove += On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd += On_JoystickMoveEnd;
	}
	
	void OnDisable(){
		EasyJoystick.On_JoystickTouchUp -= On_JoystickTouchUp;
		EasyJoystick.On_JoystickMove -= On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
	}
	
	/// <summary>
	/// Removing a handler that is not subscribed has no effect, so unsubscribing here after
	/// OnDisable is harmless.
	/// </summary>
	void OnDestroy(){
		EasyJoystick.On_JoystickTouchUp -= On_JoystickTouchUp;
		EasyJoystick.On_JoystickMove -= On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
	}
	
	void On_JoystickTouchUp(MovingJoystick move){
		
		// objJoy is hidden while the stick moves and shown again on release.
		objJoy.SetActive (true);
		
	}
	
	
	void On_JoystickMove(MovingJoystick move){
		
		objJoy.SetActive (false);
		
		if (_move && !GameContext.playerDie) {

			// Angle ranges: up between -45 and 45, right between 45 and 130, down beyond 130 or
			// -130, left between -130 and -45. The ranges do not overlap, so at most one branch
			// runs. For example, 90 moves right, and an angle of exactly 45 matches no branch.
			float angle = move.Axis2Angle (true);
			
			if (-45 < angle && angle < 45) {	//Up

				bombAhead = Physics.Raycast (transform.position, Vector3.up, distance, layerBomb);		//bomb
				// A layerBomb hit within 0.3 units stops the move unless either GameContext
				// bomb-trigger flag is set.
				if (bombAhead && !GameContext.powerUpTriggerBomb && !GameContext.boomTriggerPlayer){
					return;
				}
				
				// The first event in a new direction does not move the player. It aligns x with
				// the cell centre from GameScreenControl and restores the speed, and movement
				// starts on the next event.
				if(currentDirection != DIRECTION_UP)
				{
					currentDirection = DIRECTION_UP;

					GameObject objPos = GameScreenControl.Instance.GetObjectBG(posBoom.i,posBoom.j);
					transform.position = new Vector3(objPos.transform.position.x, transform.position.y, 0);

					// Undoes a speed of 0 left by OnCollisionEnter.
					GameContext.speedPlayer = curSpeed;
				}
				else
				{
					MoveUp();
				}
			}
			if (45 < angle && angle < 130) {	//Right

				bombAhead = Physics.Raycast (transform.position, Vector3.right, distance, layerBomb);		//bomb
				if (bombAhead && !GameContext.powerUpTriggerBomb&& !GameContext.boomTriggerPlayer){
					return;
				}

				if(currentDirection != DIRECTION_RIGHT )
				{
					currentDirection = DIRECTION_RIGHT;

					GameObject objPos = GameScreenControl.Instance.GetObjectBG(posBoom.i,posBoom.j);
					// Horizontal motion aligns y instead of x, keeping the player on the row's
					// centre line.
					transform.position = new Vector3(transform.position.x, objPos.transform.position.y, 0);

					GameContext.speedPlayer = curSpeed;
				}
				else
				{
					MoveRight();
				}
			}
			if (130 < angle || angle < -130) {	//Down
				
				bombAhead = Physics.Raycast (transform.position, Vector3.down, distance, layerBomb);		//bomb
				if (bombAhead && !GameContext.powerUpTriggerBomb&& !GameContext.boomTriggerPlayer){
					return;
				}

				if(currentDirection != DIRECTION_DOWN )
				{
					currentDirection = DIRECTION_DOWN;
					
					GameObject objPos = GameScreenControl.Instance.GetObjectBG(posBoom.i,posBoom.j);
					transform.position = new Vector3(objPos.transform.position.x, transform.position.y, 0);

					GameContext.speedPlayer = curSpeed;
					
				}
				else
				{
					MoveDown();
				}
			}
			if (-130 < angle && angle < -45) {	//Left
				bombAhead = Physics.Raycast (transform.position, Vector3.left, distance, layerBomb);		//bomb
				if (bombAhead && !GameContext.powerUpTriggerBomb&& !GameContext.boomTriggerPlayer){
					return;
				}

				if(currentDirection != DIRECTION_LEFT)
				{
					currentDirection = DIRECTION_LEFT;

					GameObject objPos = GameScreenControl.Instance.GetObjectBG(posBoom.i,posBoom.j);
					transform.position = new Vector3(transform.position.x, objPos.transform.position.y, 0);

					GameContext.speedPlayer = curSpeed;
				}
				else
				{
					MoveLeft();
				}
			}

		}
	}
	
	void MoveUp(){			//Di chuyen len

		// Each move event advances speed × deltaTime units along the local axis.
		gameObject.transform.Translate (Vector3.up * Time.deltaTime * GameContext.speedPlayer);

		animPlayer.Play(Animator.StringToHash(EncryptManager.getInstance().decode("Fx8=")));
		up = true;
		left = false;
		right = false;
		down = false;
	}
	
	void MoveDown(){		//Di chuyen xuong

		up = false;
		left = false;
		right = false;
		down = true;

		gameObject.transform.Translate(Vector3.down * Time.deltaTime * GameContext.speedPlayer);

		animPlayer.Play(Animator.StringToHash(EncryptManager.getInstance().decode("BgAaDA==")));
	}
	
	void MoveLeft(){		//Di chuyen sang trai

		up = false;
		left = true;
		right = false;
		down = false;

		gameObject.transform.Translate (Vector3.left * Time.deltaTime * GameContext.speedPlayer);

		animPlayer.Play(Animator.StringToHash(EncryptManager.getInstance().decode("DgoLFg==")));
	}
	
	void MoveRight(){		//Di chuyen ben phai

		up = false;
		left = false;
		right = true;
		down = false;

		gameObject.transform.Translate(Vector3.right * Time.deltaTime * GameContext.speedPlayer);

		animPlayer.Play(Animator.StringToHash(EncryptManager.getInstance().decode("EAYKChE=")));
	}
	
	void On_JoystickMoveEnd(MovingJoystick move){
		GameContext.isPlayerMoving = false;
		
		if (up) {

			up = false;

			animPlayer.Play(Animator.StringToHash(EncryptManager.getInstance().decode("CwsBBzoHHQ==")));

		} else if (down) {

			down = false;

			animPlayer.Play(Animator.StringToHash(EncryptManager.getInstance().decode("CwsBBzoWAhYA")));

		} else if (right) {

			right = false;

			animPlayer.Play(Animator.StringToHash(EncryptManager.getInstance().decode("CwsBBzoABAYGFg==")));

		} else if (left) {

			left = false;

			animPlayer.Play(Animator.StringToHash(EncryptManager.getInstance().decode("CwsBBzoeCAca")));

		}
		
	}
	
	
	int itemBonusType;
	
	void OnTriggerEnter(Collider other){

		if (other.gameObject.tag == EncryptManager.getInstance().decode("AA4OCQIAAhQABg==")) {

			// Draw order follows row index i, so the player on a larger row renders over objects
			// ordered by a smaller one.
			gameObject.GetComponent<Renderer>().sortingOrder = posBoom.i;

		}

		if (other.gameObject.tag == EncryptManager.getInstance().decode("DAcMDA0QAgw=")) {

			// Requires boomNo and then clears it, so this tag kills at most once until boomNo is
			// set again elsewhere; the shield, game over and an ongoing death also prevent it.
			if(GameContext.boomNo && !GameContext.isShield && !GameContext.gameOver && !GameContext.playerDie){

				StartCoroutine (PlayerDie2 ());

				GameContext.boomNo = false;
			
			}
		} 
		else if (other.gameObject.tag == EncryptManager.getInstance().decode("JwEIDxw=")) {

			if(!GameContext.isShield && !GameContext.gameOver && !GameContext.playerDie)

				StartCoroutine (PlayerDie2 ());
		} 
		else if (other.tag == EncryptManager.getInstance().decode("CxsIDwcdAxQd")) {

			// The bonus index is read before the item is destroyed.
			itemBonusType = other.gameObject.GetComponent<ItemBonus>().index;

			SoundGameManager.Instance.PlaySound(clipTriggerItemBonus);

			Destroy(other.gameObject);

			switch(itemBonusType){
			case 1:		// +1 bomb number
				// Bomb count and bomb size are both capped at 5.
				if(GameContext.numberInitBom < 5){
					GameContext.numberInitBom ++;
					// Kept in curNumberBoom so PlayerDie2 can carry it to the respawned player.
					curNumberBoom = GameContext.numberInitBom;
				}
				break;
			case 2:		// +1 size bom
				if(GameContext.typeBomPlayer < 5){
					GameContext.typeBomPlayer ++;
				}
				break;
			case 4:		// +1 speed
				// Speed grows in 0.42 steps only while below the maximum, so it can end up to 0.42
				// over it: with a maximum of 3.0 and speed 2.8, the result is 3.22.
				if(GameContext.speedPlayer < GameContext.maxSpeedPlayer){
					GameContext.speedPlayer += 0.42f;
					curSpeed = GameContext.speedPlayer;	// update speed after take an item
				}
				break;
			case 3:		// bom phao remoteBomb
				if(!GameContext.isRemoteBomb)
					ShopManager.Instance.ActiveRemoteBomb();

				break;
			case 5:		// power up trigger bomb
				GameContext.powerUpTriggerBomb = true;
				print (EncryptManager.getInstance().decode("Fh0EBQIXH0EMDQIPQg==")+GameContext.powerUpTriggerBomb);
				break;
			case 6:
				GameContext.powerUpTriggerItem = true;
				ItemMapClassic[] arrWall = FindObjectsOfType<ItemMapClassic>();
				foreach(ItemMapClassic wall in arrWall){
					// Walls whose index is 2 are moved to a named layer.
					if(wall.index == 2){
						wall.gameObject.layer = LayerMask.NameToLayer(EncryptManager.getInstance().decode("IB0EAQ4="));
					}
				}
				break;
			}
			
		} 
		else if (other.gameObject.tag == EncryptManager.getInstance().decode("JgACEA==")) {

			// The level ends only when no MoveEnemy remains; touching this tag earlier does
			// nothing.
			MoveEnemy[] arrMove = FindObjectsOfType<MoveEnemy>();
			if(arrMove.Length == 0){

				GameContext.gameWin = true;
				Application.LoadLevel(EncryptManager.getInstance().decode("MRsMBQA="));
				GameContext.isNextLevel = true;

			}
			
		}
		
		
	}
	
	
	private bool isCollItem = false;
	private GameObject bom;
	void OnCollisionEnter(Collision coll) {
		
		// Either tag zeroes the shared speed. OnCollisionExit restores it only for the first tag
		// and only while it is still 0.
		if ((coll.gameObject.tag == EncryptManager.getInstance().decode("CxsIDwgTHQ==")) || (coll.gameObject.tag == EncryptManager.getInstance().decode("FwEJBxYGHw4X"))) {

			if(GameContext.speedPlayer != 0)
				isCollItem = true;

			if(isCollItem){
				GameContext.speedPlayer = 0;
			}
		}
	}

	void OnCollisionExit(Collision coll) {
		
		if (coll.gameObject.tag == EncryptManager.getInstance().decode("CxsIDwgTHQ==")) {
			
				if(GameContext.speedPlayer == 0){
				
				isCollItem = false;
				GameContext.speedPlayer = curSpeed;
				print(GameContext.speedPlayer);
				
				}
		} 
	}

	/// <summary>
	/// The loop only tests whether the value at posBoom's cell appears in arrItemBG and stops at
	/// the first match. A bomb is placed only then and only while the bomb count is not 0. The bomb
	/// is named after its cell, the map cell is marked, and the count drops by one.
	/// </summary>
	public void InitBoom()
	{
		
		foreach(var item in GameContext.arrItemBG){
			
			int val = GameContext.map[posBoom.i, posBoom.j];
			
			if(val == item){
				
				if(GameContext.numberInitBom != 0){
					
					SoundGameManager.Instance.PlaySound(soundPutBomb);
					
					// Placed at the cell object posBoom last entered; this needs posBoom to have
					// met a cell first.
					bom = Instantiate(boom, posBoom.BoomPosition().transform.position, Quaternion.identity) as GameObject;
					
					GameContext.boomNo = false;
					
					bom.name = EncryptManager.getInstance().decode("IAACDzUeDBgLEE8=") + posBoom.i + EncryptManager.getInstance().decode("Qg==") + posBoom.j; // Gan ten bom, dua vao vi tri bom de phai huy
					GameContext.setValueMatrixMap (posBoom.i, posBoom.j, 36);		// 36 la bom
					
					GameContext.numberInitBom -= 1;
					
				}
				
				break;
				
			}
		}
	}
	
	/// <summary>
	/// Setting playerDie first blocks joystick moves and further deaths. After half the death
	/// sound, the object is destroyed. Destroy is deferred to the end of the frame, so the rest of
	/// this method still runs. The lives count is only compared here, not changed.
	/// </summary>
	public IEnumerator PlayerDie2(){

		GameContext.playerDie = true; // tat di chuyen player
		
		animPlayer.Play(Animator.StringToHash(EncryptManager.getInstance().decode("BgYI")));
		
		SoundGameManager.Instance.PlaySound(soundDie);
		yield return new WaitForSeconds(soundDie.length/2);

		Destroy(gameObject);

		if(GameContext.NUMBER_LIVES_PLAYER > 0){

			if(!GameContext.gameOver){
				Map.Instance.RebornPlayer();
				// RebornPlayer runs first, but the new instance's Start comes later, so it reads
				// these restored speed and bomb values.
				GameContext.speedPlayer = curSpeed;
				GameContext.numberInitBom = curNumberBoom;
			}
			
		}else{
			GameContext.gameOver = true;
			Application.LoadLevel (EncryptManager.getInstance().decode("MRsMBQA="));
		}
	}
	
	/// <summary>
	/// getI and getJ split the name on spaces and parse the second and third parts; a name with
	/// fewer parts or non-numeric parts throws.
	/// </summary>
	int getI (GameObject obj){
		
		string[] arr = obj.name.Split (' ');
		return int.Parse (arr [1]);
	}
	
	int getJ (GameObject obj){
		
		string[] arr = obj.name.Split (' ');
		return int.Parse (arr [2]);
	}
}
