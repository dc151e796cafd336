/*
 * Moves the player block and ties a color and background cycle to its score. Each tap while moving
 * flips the heading between +X and +Z and scores a point, which also feeds colorChange's counters.
 * The block advances only while it touches at least one collider; with none, the game ends once
 * and the block is parked off the map. Teleport triggers relocate the block and disable this
 * component until a TeleportBall trigger.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class colorChange{
	public int howManyColor;
	public int howManyBackground;
	public Material Material;
	private int CounterColor;
	private int CounterBackground;
	private bool LerpColor;
	private int currentIdColor;
	private int nextIdColor;
	private float LerpTime;
	
	public List<Color>ListColor = new List<Color>();
	public List<Sprite>ListBackground = new List<Sprite>();
	public SpriteRenderer Background_1;
	public SpriteRenderer Background_2;
	private Color BackgroundColor = Color.white;
	private bool LerpBackground;
	private int currentIdBackground;
	public void reset(){
		LerpColor = true;
		nextIdColor = 0;
		CounterColor = 0;
		CounterBackground = 0;
	}
	public void CounterUpdate(int up){
		CounterColor+=up;
		CounterBackground+=up;
		if (CounterColor >= howManyColor) {
			CounterColor = 0;
			LerpColor = true;
			// Rerolls until the pick differs from the current color; the count check avoids an
			// endless loop when there is only one color.
			do {
				nextIdColor = Random.Range(0,ListColor.Count);
			}while(nextIdColor == currentIdColor && ListColor.Count > 1);
		}
		if (CounterBackground >= howManyBackground) {
			CounterBackground = 0;
			LerpBackground = true;
			// Background_1 shows the outgoing sprite and fades out, revealing Background_2 with a
			// new random sprite, which may repeat.
			Background_1.color = BackgroundColor;
			Background_1.sprite = ListBackground[currentIdBackground];
			currentIdBackground = Random.Range(0,ListBackground.Count);
			Background_2.sprite = ListBackground[currentIdBackground];
		}
	}
	
	public void UpdateColorChange(){
		if (LerpColor) {
			// At 0.5 per second a color blend, like the background fade below, takes two seconds.
			LerpTime+=0.5f*Time.deltaTime;
			Material.color = Color.Lerp(ListColor[currentIdColor],ListColor[nextIdColor],LerpTime);
			if(LerpTime >= 1){
				currentIdColor = nextIdColor;
				LerpTime = 0;
				LerpColor = false;
			}
		}
		if(LerpBackground){
			BackgroundColor.a-=0.5f*Time.deltaTime;
			Background_1.color = BackgroundColor;
			if(BackgroundColor.a <= 0){
				LerpBackground = false;
				BackgroundColor.a = 1;
			}
		}
	}
}

public class PlayerController : MonoBehaviour {
	Rigidbody rigidBody;
	bool Move;
	int countGround;
	public float Speed = 5;
	Transform myTransform;
	[HideInInspector]
	public int Score;
	[HideInInspector]
	public int Money;
	Vector3 Dir = Vector3.right;
	public colorChange ColorChangeMap = new colorChange ();

	/// <summary>
	/// Average of X and Z: a block at (4, y, 6) gives 5.
	/// </summary>
	public float GetDistOfZero{
		get{ return (myTransform.position.x+myTransform.position.z)/2;}
		set{ }
	}
	void Awake(){
		rigidBody = GetComponent<Rigidbody> ();
		myTransform = GetComponent<Transform> ();
		cameraController = Camera.main.GetComponent<CameraController> ();
	}
	void Start () {
	}

	void Update () {
		ColorChangeMap.UpdateColorChange ();
		if(Move && Input.GetMouseButtonDown(0)){
			if(Dir == Vector3.forward){
				Dir = Vector3.right;
			}else{
				Dir = Vector3.forward;
			}
			UpScore();
		}
	}
	public void StartGame(){
		// Invoke finds startGame by name, so renaming that method breaks this.
		Invoke ("startGame",0.1f);
	}
	public void RestartGame(){
		// Cancels a pending park from a previous fall so it cannot move the block after the reset.
		CancelInvoke ("Depose");
		rigidBody.velocity = Vector3.zero;
		Move = false;
		Camera.main.SendMessage ("Restart");
		Score = 0;
		Money = 0;
		myTransform.position = new Vector3 (0, 0.49f, 0);
		Dir = Vector3.right;
		ColorChangeMap.reset ();
	}

	public void startGame(){
		if (!ObjectFace.activeSelf) {
			this.enabled = true;
			ObjectFace.SetActive (true);
		}
		Move = true;
	}
	void FixedUpdate () {
		if (Move) {
			// The collision callbacks keep countGround; zero means no contacts.
			if(countGround != 0){
				myTransform.position += Dir * Speed * Time.deltaTime;
			}else if(CoreGame.curSTGame != CoreGame.StatusGame.GamesOver){
				AudioCore.myAddress.PlaySound(AudioCore.TypeSound.GameOver);
				rigidBody.AddForce(Dir * 250);
				
				Move = false;
				CoreGame.myAddress.GamesOver ();
				Invoke ("Depose",1.5f);
			}
		}
	}

	void Depose(){
		myTransform.position = new Vector3 (-20, 0, -20);
	}
	CameraController cameraController;

	void OnCollisionEnter(){
		countGround++;
	}
	void OnCollisionExit(Collision collisionInfo){
		countGround--;
	}
	public GameObject ObjectFace;
	public void AmendPlayer(GameObject obj){
		if (ObjectFace != null) {
			Destroy (ObjectFace);
		}

		ObjectFace = Instantiate (obj);
		ObjectFace.transform.parent = myTransform;
		ObjectFace.transform.localPosition = Vector3.zero;
	}

	void OnTriggerEnter (Collider other) {
		if (other.transform.tag == "Bonus") {
			// Only money bonuses score, but every bonus plays the sound.
			if(other.GetComponent<InfoBonus>().GetTypeBonus() == InfoBonus.TypeBonus.Money){
				UpScore();
				Money ++;
			}
			AudioCore.myAddress.PlaySound(AudioCore.TypeSound.CrystalUp);
		} else if (other.transform.tag == "Teleport") {
			Vector3 endPos = other.GetComponent<TeleportCore>().EndTeleport.position;
			// Keeps the block's height so only X and Z jump; the camera gets the jump length
			// before the move.
			endPos.y = myTransform.position.y;
			cameraController.Teleported(Vector3.Distance(myTransform.position,endPos));
			myTransform.position = endPos;
			other.SendMessage("startTeleportation");
			if(other.GetComponent<TeleportCore>().Dir == 1){
				Dir = Vector3.right;
			}else{
				Dir = Vector3.forward;
			}
			ObjectFace.SetActive(false);
			// Unity still delivers trigger events to a disabled MonoBehaviour, so the TeleportBall
			// branch can re-enable it.
			this.enabled = false;
		} else if (other.transform.tag == "TeleportBall") {
			ObjectFace.SetActive(true);
			Destroy(other.gameObject);
			this.enabled = true;
		}
	}
	void UpScore(int howMuch=1){
		Score += howMuch;
		ColorChangeMap.CounterUpdate (howMuch);
		CoreGame.myAddress.UpdateScore ();
	}
}
