/*
 * Runs the arrow-swipe round. It keeps a short queue of arrow objects under ArrowPack and compares
 * each flick with the tag of the current arrow. A match advances the queue with a note and a score
 * update; a mismatch turns the arrow red and ends the game. Flicks arrive from FlickControl every
 * frame, or as strings through FlickDirection. Both paths share tagName, which is cleared after
 * each flick, so one arrow takes one answer. GUIManager starts a round through InitializeArrow and
 * receives UpdateScore and GameOver calls; in arcade mode a fade coroutine also ends the game when
 * the player is too slow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Controller : MonoBehaviour 
{	

	public static Controller Instance;
	GameObject arrowsPack;
	public Camera mycamera;

	FlickControl objFlick;
	bool isFlick=false;


	AudioSource error;


	/// <summary>
	/// Next clip index in each sound list; each wraps back to 0 at the end of its list, so the
	/// notes replay in order.
	/// </summary>
	int twinkleCount=0;
	int saregamapaCount=0;
	public List<AudioSource> audioTwinkle=new List<AudioSource>();
	public List<AudioSource> audioSAREGAMAPA=new List<AudioSource>();
	
	
	GameObject objCurrent;
	GameObject objGray;
	int temp=0;
	
	
	/// <summary>
	/// Eight prefabs loaded in Awake; a random index picks one for each new arrow.
	/// </summary>
	List<GameObject> arrows=new List<GameObject>();
	/// <summary>
	/// Arrows on screen, oldest first. It holds three after InitializeArrow and four after each
	/// CreatArrow, and the arrow in the large -60 slot is the one the player must match.
	/// </summary>
	List<GameObject> arrowsInGame=new List<GameObject>();
	static Dictionary<string, int> av;
	
	/// <summary>
	/// Tag the current arrow expects. It is empty from a flick until CreatArrow names the next
	/// arrow, and while empty every flick does nothing.
	/// </summary>
	string tagName=string.Empty;
	
	/// <summary>
	/// Instance, the arrow pack and the arrow prefabs are set in Awake so GUIManager can call
	/// InitializeArrow from its own Start without depending on Start order.
	/// </summary>
	void Awake () 
	{
		Instance=this;	
		arrowsPack=GameObject.Find("ArrowPack");
		arrows.Add(Resources.Load("Arrows/BlackSADown") as GameObject);
		arrows.Add(Resources.Load("Arrows/BlackSALeft") as GameObject);
		arrows.Add(Resources.Load("Arrows/BlackSARight") as GameObject);
		arrows.Add(Resources.Load("Arrows/BlackSAUp") as GameObject);
		arrows.Add(Resources.Load("Arrows/WhiteSADown") as GameObject);
		arrows.Add(Resources.Load("Arrows/WhiteSALeft") as GameObject);
		arrows.Add(Resources.Load("Arrows/WhiteSARight") as GameObject);
		arrows.Add(Resources.Load("Arrows/WhiteSAUp") as GameObject);
	}
	// Use this for initialization
	void Start () 
	{
		
		objFlick=new FlickControl(false);
		error=GameObject.Find("Error").GetComponent<AudioSource>();
		// IsTwinkle flips on every scene load, so reloads alternate between the two sound lists; a
		// missing key reads as 0 and becomes 1, so the first run plays audioSAREGAMAPA.
		if(PlayerPrefs.GetInt("IsTwinkle")==0){
			PlayerPrefs.SetInt("IsTwinkle",1);
		}else{
			PlayerPrefs.SetInt("IsTwinkle",0);
		}
	}
	
	// Reads the flick each frame.
	void Update () 
	{
		Flick();
	}
	
	/// <summary>
	/// Advances the queue after a correct flick: plays the next note, counts the swipe, slides the
	/// arrows down one slot, then after the tween adds a fresh arrow at the top and makes the arrow
	/// now in the large slot current.
	/// </summary>
	IEnumerator CreatArrow(){
		if(PlayerPrefs.GetInt("IsTwinkle")==0){
			// Needs at least one clip in the active list; with three clips the index runs 0, 1, 2,
			// 0.
			audioTwinkle[twinkleCount].Play();
			twinkleCount++;
			if(twinkleCount>=audioTwinkle.Count){
				twinkleCount=0;
			}
		}else{
			audioSAREGAMAPA[saregamapaCount].Play();
			saregamapaCount++;
			if(saregamapaCount>=audioSAREGAMAPA.Count){
				saregamapaCount=0;
			}
		}


		GUIManager.Instance.isSwiped=true;
		GUIManager.Instance.UpdateScore();
		
		
		// Keeps at most four arrows. On the first call there are three, so nothing is removed;
		// later calls destroy the arrow that has left the board, and the old [1], [2], [3] shift
		// to [0], [1], [2].
		if(arrowsInGame.Count>=4){
			Destroy(arrowsInGame[0]);
			arrowsInGame.Remove(arrowsInGame[0]);
		}
		// Slots: -190 below the board, -60 the large current slot, 75 and 135 for upcoming arrows;
		// the arrow at index 1 grows to 3.25 while the old current shrinks back to 1.
		TweenPosition.Begin(arrowsInGame[0],0.1f,new Vector3(0,-190,0));
		TweenPosition.Begin(arrowsInGame[1],0.1f,new Vector3(0,-60,0));
		TweenPosition.Begin(arrowsInGame[2],0.1f,new Vector3(0,75,0));
		TweenScale.Begin(arrowsInGame[1],0.15f,new Vector3(3.25f,3.25f,1));
		TweenScale.Begin(arrowsInGame[0],0.1f,new Vector3(1,1,1));
		
		// The wait matches the 0.15 s scale tween; tagName stays empty meanwhile, so flicks in
		// this gap are ignored.
		yield return new WaitForSeconds(0.15f);
		
		int arrowType=Random.Range(0,arrows.Count);
		arrowsInGame.Add(Instantiate(arrows[arrowType],new Vector3(0,0,0),Quaternion.Euler(arrows[arrowType].transform.localEulerAngles)) as GameObject);
		
		
		// localPosition is set after reparenting, so 135 is measured inside ArrowPack.
		arrowsInGame[3].transform.parent=arrowsPack.transform;
		arrowsInGame[3].transform.localPosition=new Vector3(0,135,0);
		arrowsInGame[3].transform.localScale=new Vector3(1,1,1);
		
		
		if(GUIManager.Instance.isArcade){
			// StopCoroutine by name stops only coroutines started by that name, hence the string
			// form; this restarts the two-second arcade timer for each new arrow.
			StopCoroutine("ChangeGray");
			StartCoroutine("ChangeGray");
		}
		
		tagName=arrowsInGame[1].tag;
		objCurrent=arrowsInGame[1].gameObject;
		
		
	}
	
	/// <summary>
	/// Touchd and None leave tagName as it is, and any direction clears it. A direction equal to
	/// the current tag advances the queue, any other of the eight arrow tags calls ChangeRed, and
	/// an empty tagName matches neither branch.
	/// </summary>
	void Flick(){
		switch (objFlick.GetFlick())
		{
		case FlickControl.FlickType.None:
			break;
		case FlickControl.FlickType.Touchd:
			break;
		case FlickControl.FlickType.Up:
			if(tagName.Equals("BlackUp") ||tagName.Equals("WhiteUp")){
				StartCoroutine(CreatArrow());
			}else if(tagName.Equals("BlackDown")||tagName.Equals("WhiteDown")||tagName.Equals("BlackLeft")||tagName.Equals("WhiteLeft")||tagName.Equals("BlackLeft") ||tagName.Equals("WhiteLeft") ||tagName.Equals("BlackRight")||tagName.Equals("WhiteRight")){
				ChangeRed();
			}
			tagName=string.Empty;
			isFlick=false;
			break;
		case FlickControl.FlickType.Down:
			if(tagName.Equals("BlackDown")||tagName.Equals("WhiteDown")){
				StartCoroutine(CreatArrow());
			}else if(tagName.Equals("BlackUp")||tagName.Equals("WhiteUp") ||tagName.Equals("BlackLeft") ||tagName.Equals("WhiteLeft") ||tagName.Equals("BlackLeft") ||tagName.Equals("WhiteLeft") ||tagName.Equals("BlackRight") ||tagName.Equals("WhiteRight")){
				ChangeRed();
			}
			tagName=string.Empty;
			isFlick=false;
			break;
		case FlickControl.FlickType.Left:
			if(tagName.Equals("BlackLeft")||tagName.Equals("WhiteLeft")){
				StartCoroutine(CreatArrow());
			}else if(tagName.Equals("BlackDown")||tagName.Equals("WhiteDown")||tagName.Equals("BlackUp")||tagName.Equals("WhiteUp")||tagName.Equals("BlackLeft")||tagName.Equals("WhiteLeft")||tagName.Equals("BlackRight")||tagName.Equals("WhiteRight")){
				ChangeRed();
			}
			tagName=string.Empty;
			isFlick=false;
			break;
		case FlickControl.FlickType.Right:
			if(tagName.Equals("BlackRight")|| tagName.Equals("WhiteRight")){
				StartCoroutine(CreatArrow());
			}else if(tagName.Equals("BlackDown")||tagName.Equals("WhiteDown")||tagName.Equals("BlackUp")||tagName.Equals("WhiteUp")||tagName.Equals("BlackLeft")||tagName.Equals("WhiteLeft")||tagName.Equals("BlackLeft") ||tagName.Equals("WhiteLeft")){
				ChangeRed();
			}
			tagName=string.Empty;
			isFlick=false;
			break;
		}
	}
	/// <summary>
	/// Builds the first three arrows at -60, 75 and 135 inside ArrowPack and makes the bottom one
	/// current at scale 3.25; indices 0 to 2 assume arrowsInGame starts empty.
	/// </summary>
	public void InitializeArrow(){
		
		int arrowType=Random.Range(0,arrows.Count);
		// Each arrow takes its prefab's rotation; the position passed here is replaced by
		// localPosition once the arrow is parented.
		arrowsInGame.Add(Instantiate(arrows[arrowType],new Vector3(0,0,0),Quaternion.Euler(arrows[arrowType].transform.localEulerAngles)) as GameObject);
		arrowsInGame[0].transform.parent=arrowsPack.transform;
		arrowsInGame[0].transform.localPosition=new Vector3(0,-60,0);
		arrowsInGame[0].transform.localScale=new Vector3(1,1,1);
		
		
		arrowType=Random.Range(0,arrows.Count);
		arrowsInGame.Add(Instantiate(arrows[arrowType],new Vector3(0,0,0),Quaternion.Euler(arrows[arrowType].transform.localEulerAngles)) as GameObject);
		arrowsInGame[1].transform.parent=arrowsPack.transform;
		arrowsInGame[1].transform.localPosition=new Vector3(0,75,0);
		arrowsInGame[1].transform.localScale=new Vector3(1,1,1);
		
		
		
		arrowType=Random.Range(0,arrows.Count);
		arrowsInGame.Add(Instantiate(arrows[arrowType],new Vector3(0,0,0),Quaternion.Euler(arrows[arrowType].transform.localEulerAngles)) as GameObject);
		arrowsInGame[2].transform.parent=arrowsPack.transform;
		arrowsInGame[2].transform.localPosition=new Vector3(0,135,0);
		arrowsInGame[2].transform.localScale=new Vector3(1,1,1);
		
		arrowsInGame[0].transform.localScale=new Vector3(3.25f,3.25f,1);
		tagName=arrowsInGame[0].tag;
		objCurrent=arrowsInGame[0].gameObject;
	}
	
	/// <summary>
	/// Turns obj to one of four angles at random and sets its tag. arrowType 0 gets the Black tag
	/// for that angle; any other value gets the White tag for the opposite direction, so 90 degrees
	/// gives BlackUp or WhiteDown. It then refreshes tagName from arrowsInGame[0].
	/// </summary>
	void RotetArrow(GameObject obj,int arrowType){
		switch(Random.Range(0,4))
		{
		case 0:
			obj.transform.localEulerAngles=new Vector3(0,0,0);
			if(arrowType==0){
				obj.tag="BlackRight";
			}else{
				obj.tag="WhiteLeft";
			}
			break;
		case 1:
			obj.transform.localEulerAngles=new Vector3(0,0,90);
			if(arrowType==0){
				obj.tag="BlackUp";
			}else{
				obj.tag="WhiteDown";
			}
			break;
		case 2:
			obj.transform.localEulerAngles=new Vector3(0,0,180);
			if(arrowType==0){
				obj.tag="BlackLeft";
			}else{
				obj.tag="WhiteRight";
			}
			break;
		case 3:
			obj.transform.localEulerAngles=new Vector3(0,0,270);
			if(arrowType==0){
				obj.tag="BlackDown";
			}else{
				obj.tag="WhiteUp";
			}
			break;
		}
		tagName=arrowsInGame[0].tag;
		objCurrent=arrowsInGame[0].gameObject;
	}
	
	/// <summary>
	/// Arcade timer: fades the current arrow to gray and transparent over 1.8 s and ends the game
	/// at 2 s unless a correct flick restarts it. WaitForSeconds uses scaled time, so a timeScale
	/// of 0 during the pause popup holds it.
	/// </summary>
	IEnumerator ChangeGray(){
		TweenColor.Begin(arrowsInGame[1],1.8f,Color.gray);
		TweenAlpha.Begin(arrowsInGame[1],1.8f,0);
		yield return new WaitForSeconds(2);
		GUIManager.Instance.GameOver();
	}
	
	
	/// <summary>
	/// Called after the quit popup is dismissed; it restores full alpha and the colour taken from
	/// the arrow at index 2 before restarting the fade. Before the first fade has begun on that
	/// arrow there is nothing to restore, and CreatArrow starts the fade.
	/// </summary>
	public void ResetArrow(){
		StopCoroutine("ChangeGray");
		if(arrowsInGame[1].GetComponent<TweenAlpha>()==null){
			return;
		}
		arrowsInGame[1].GetComponent<TweenAlpha>().value=1;
		// ChangeGray begins both tweens together, so the TweenAlpha check above also covers
		// TweenColor.
		arrowsInGame[1].GetComponent<TweenColor>().value=arrowsInGame[2].GetComponent<UI2DSprite>().color;
		StartCoroutine("ChangeGray");
	}
	
	/// <summary>
	/// On a wrong flick, disables the current arrow's collider, plays the error sound, tints the
	/// arrow red, shakes it, vibrates the device and ends the game half a second later.
	/// </summary>
	void ChangeRed(){
		
		objCurrent.GetComponent<BoxCollider>().enabled=false;
		error.Play();
		TweenColor.Begin(objCurrent,0.5f,Color.red);
		iTweenForTurn.ShakePosition(objCurrent,new Vector3(0.02f,0.02f,0),0.3f);
		Handheld.Vibrate();
		StartCoroutine(GameOver());
	}
	/// <summary>
	/// Returns the current arrow to black with a 0.5 s tween after a 1.5 s wait.
	/// </summary>
	IEnumerator ChangeBlack(){
		yield return new WaitForSeconds(1.5f);
		TweenColor.Begin(objCurrent,0.5f,Color.black);
	}
	
	/// <summary>
	/// The 0.5 s delay lets the 0.5 s red tween finish before GUIManager hides the gameplay screen.
	/// </summary>
	IEnumerator GameOver(){
		yield return new WaitForSeconds(0.5f);
		GUIManager.Instance.GameOver();
	}
	
	/// <summary>
	/// Same rules as Flick, driven by a name; strings other than Up, Down, Left and Right do
	/// nothing and leave tagName unchanged.
	/// </summary>
	public void FlickDirection(string strType){
		switch (strType)
		{
		case "Up":
			if(tagName.Equals("BlackUp") ||tagName.Equals("WhiteUp")){
				StartCoroutine(CreatArrow());
			}else if(tagName.Equals("BlackDown")||tagName.Equals("WhiteDown")||tagName.Equals("BlackLeft")||tagName.Equals("WhiteLeft")||tagName.Equals("BlackLeft") ||tagName.Equals("WhiteLeft") ||tagName.Equals("BlackRight")||tagName.Equals("WhiteRight")){
				ChangeRed();
			}
			tagName=string.Empty;
			isFlick=false;
			break;
		case "Down":
			if(tagName.Equals("BlackDown")||tagName.Equals("WhiteDown")){
				StartCoroutine(CreatArrow());
			}else if(tagName.Equals("BlackUp")||tagName.Equals("WhiteUp") ||tagName.Equals("BlackLeft") ||tagName.Equals("WhiteLeft") ||tagName.Equals("BlackLeft") ||tagName.Equals("WhiteLeft") ||tagName.Equals("BlackRight") ||tagName.Equals("WhiteRight")){
				ChangeRed();
			}
			tagName=string.Empty;
			isFlick=false;
			break;
		case "Left":
			if(tagName.Equals("BlackLeft")||tagName.Equals("WhiteLeft")){
				StartCoroutine(CreatArrow());
			}else if(tagName.Equals("BlackDown")||tagName.Equals("WhiteDown")||tagName.Equals("BlackUp")||tagName.Equals("WhiteUp")||tagName.Equals("BlackLeft")||tagName.Equals("WhiteLeft")||tagName.Equals("BlackRight")||tagName.Equals("WhiteRight")){
				ChangeRed();
			}
			tagName=string.Empty;
			isFlick=false;
			break;
		case "Right":
			if(tagName.Equals("BlackRight")|| tagName.Equals("WhiteRight")){
				StartCoroutine(CreatArrow());
			}else if(tagName.Equals("BlackDown")||tagName.Equals("WhiteDown")||tagName.Equals("BlackUp")||tagName.Equals("WhiteUp")||tagName.Equals("BlackLeft")||tagName.Equals("WhiteLeft")||tagName.Equals("BlackLeft") ||tagName.Equals("WhiteLeft")){
				ChangeRed();
			}
			tagName=string.Empty;
			isFlick=false;
			break;
		}
	}
}
