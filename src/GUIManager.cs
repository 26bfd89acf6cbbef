/*
 * Drives the menus and the three game modes. A mode button sets the counters, shows the gameplay
 * screen and asks Controller for the first arrows. Controller then reports correct swipes through
 * UpdateScore and losses through GameOver. FixedUpdate runs the race and time-attack clocks, and
 * GameOver stores best scores and sets a PlayerPrefs flag for the mode just played. After a
 * reload, Start reads that flag to restart the same mode, and the Escape key opens quit popups
 * that pause play through timeScale.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIManager : MonoBehaviour {
	
	public static GUIManager Instance;
	
	GameObject MainMenuScreen;
	GameObject Helpsceen;
	GameObject GamePlayScreen;
	GameObject GameOverScreen;
	
	GameObject swipeStart;
	GameObject FingerGeture;
	
	public bool isPlay;
	public bool isArcade;
	public bool isRace;
	public bool isTimeTrack;

	/// <summary>
	/// Set by Controller on the first correct swipe; the race and time-attack clocks run only after
	/// that.
	/// </summary>
	public bool isSwiped=false;
	
	UILabel lblSwipe;
	UILabel lblTime;
	UILabel lblScore;
	UILabel lblBestScore;
	
	/// <summary>
	/// time counts up in race and down from 30 in time attack; swipe counts up in arcade and time
	/// attack and down from 30 in race.
	/// </summary>
	float time=0;
	float swipe=0;

	GameObject objPopUpCurrent ;
	GameObject objPopUpMain;
	
	
	string gameState="MainMenu";
	void Awake(){
		Instance=this;
		Screen.sleepTimeout=SleepTimeout.NeverSleep;
		
		AdMobAndroid.requestInterstital("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
		AdMobAndroid.createBanner("YOUR_ADMOB_BANNER_UNIT_ID",AdMobAndroidAd.smartBanner ,AdMobAdPlacement.BottomCenter );

		
		// The popups are found before they are hidden, because GameObject.Find does not return
		// inactive objects.
		objPopUpMain=GameObject.Find("PopUpQuitMain");
		objPopUpCurrent=GameObject.Find("PopUpQuitCurrent");
		objPopUpMain.SetActive(false);
		objPopUpCurrent.SetActive(false);
	}
	
	void OnGUI(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(gameState=="MainMenu"){
				objPopUpMain.SetActive(true);
			}
			if(gameState=="InGame"){
				objPopUpCurrent.SetActive(true);

				// timeScale 0 stops FixedUpdate and Controller's scaled WaitForSeconds timers
				// until a popup button sets it back to 1.
				Time.timeScale=0;
			}
		}
	}
	// Use this for initialization
	void Start () {
		gameState="MainMenu";
		isArcade=false;
		isRace=false;
		isTimeTrack=false;
		isPlay=false;
		MainMenuScreen=GameObject.Find("MainScreen");
		Helpsceen=GameObject.Find("HelpScreen");
		GamePlayScreen=GameObject.Find("GamePlayScreen");

		GameOverScreen=GameObject.Find("GameOverScreen");
		swipeStart=GameObject.Find("SwipeStart");
		
		lblTime=GameObject.Find("lblTime").GetComponent<UILabel>();
		lblSwipe=GameObject.Find("lblSwipe").GetComponent<UILabel>();
		lblScore=GameObject.Find("lblScore").GetComponent<UILabel>();
		lblBestScore=GameObject.Find("lblBestScore").GetComponent<UILabel>();
		FingerGeture=GameObject.Find("FingerGeture");
		GameOverScreen.SetActive(false);
		Helpsceen.SetActive(false);
		GamePlayScreen.SetActive(false);
		FingerGeture.SetActive(false);
		// GameOver sets these flags, so a reload through BtnPlayAgain starts the same mode without
		// the menu; the mode buttons clear them again.
		if(PlayerPrefs.GetInt("IsArcade")==1){
			BtnArcadeMode();
		}
		if(PlayerPrefs.GetInt("IsRace")==1){
			BtnRaceMode();
		}
		if(PlayerPrefs.GetInt("IsTimeTrack")==1){
			BtnTimeAttack();
		}
		
		TwitterAndroid.init("YOUR_TWITTER_CONSUMER_KEY","YOUR_TWITTER_CONSUMER_SECRET");
		
		// IsMusic flips on every scene load; a missing key reads as 0 and becomes 1.
		if(PlayerPrefs.GetInt("IsMusic")==0){
			PlayerPrefs.SetInt("IsMusic",1);
		}else{
			PlayerPrefs.SetInt("IsMusic",0);
		}
	}
	void FixedUpdate(){
		if(isPlay==false)
			return;

		if(isRace){
			if(isSwiped){
				time=time+Time.deltaTime;
				// The 00.0 format shows 7.4 as 07.4 and 12.34 as 12.3.
				lblTime.text="T: "+time.ToString("00.0")+"s";
			}
		}
		if(isTimeTrack){
			if(isSwiped){
				time=time-Time.deltaTime;
				lblTime.text="T: "+time.ToString("00.0")+"s";
			}
		}
		// GameOver clears isPlay, so the next step returns early and this fires once.
		if(time<=0 && isTimeTrack){
			GameOver();
		}
	}
	
	/// <summary>
	/// Called by Controller for each correct swipe. Race ends when swipe reaches 0, which happens
	/// on the 30th correct swipe from the starting 30.
	/// </summary>
	public void UpdateScore(){
		swipeStart.SetActive(false);
		if(isArcade ||isTimeTrack){
			if(isSwiped){
				swipe++;
				lblSwipe.text="S: "+swipe;
			}
		}
		if(isRace){
			if(isSwiped){
				swipe--;
				lblSwipe.text="S: "+swipe;	
			}
		}
		if(isRace){
			if(swipe<=0){
				GameOver();
			}
		}
	}
	
	/// <summary>
	/// Arcade has no clock: the time label is hidden and the swipe label moved to (-60, 205).
	/// </summary>
	public void BtnArcadeMode(){
		gameState="InGame";
		time=0;
		swipe=0;
		isPlay=true;
		isArcade=true;
		MainMenuScreen.SetActive(false);
		GamePlayScreen.SetActive(true);
		Controller.Instance.InitializeArrow();
		
		PlayerPrefs.SetInt("IsArcade",0);
		PlayerPrefs.SetInt("IsRace",0);
		PlayerPrefs.SetInt("IsTimeTrack",0);
		
		FingerGeture.SetActive(true);
		
		lblTime.gameObject.SetActive(false);
		lblSwipe.transform.localPosition=new Vector3(-60,205,0);
	
	}
	
	/// <summary>
	/// Race: 30 swipes to clear, timed from the first swipe.
	/// </summary>
	public void BtnRaceMode(){
		gameState="InGame";
		time=0;
		swipe=30;
		isPlay=true;
		isRace=true;
		MainMenuScreen.SetActive(false);
		GamePlayScreen.SetActive(true);
		Controller.Instance.InitializeArrow();
		
		PlayerPrefs.SetInt("IsArcade",0);
		PlayerPrefs.SetInt("IsRace",0);
		PlayerPrefs.SetInt("IsTimeTrack",0);
		
		FingerGeture.SetActive(true);
	}
	/// <summary>
	/// Time attack: swipes count up while 30 seconds run down.
	/// </summary>
	public void BtnTimeAttack(){
		gameState="InGame";
		time=30;
		swipe=0;
		isPlay=true;
		isTimeTrack=true;
		MainMenuScreen.SetActive(false);
		GamePlayScreen.SetActive(true);
		Controller.Instance.InitializeArrow();
		
		PlayerPrefs.SetInt("IsArcade",0);
		PlayerPrefs.SetInt("IsRace",0);
		PlayerPrefs.SetInt("IsTimeTrack",0);
		FingerGeture.SetActive(true);
	}
	public void BtnHowToPlay(){
		Helpsceen.SetActive(true);
		MainMenuScreen.SetActive(false);
	}
	public void BtnLetsPlay(){
		Helpsceen.SetActive(false);
		MainMenuScreen.SetActive(true);
	}
	
	/// <summary>
	/// Opens a feed dialog whose caption carries the stored best arcade score.
	/// </summary>
	public void BtnFB(){
		Dictionary<string, string> feedParams = new Dictionary<string, string> 
        {
            { "link", "https://www.facebook.com/TrickyArrows" },
			
            { "name", "Tricky Arrows" },
			
            { "picture", "http://media.example/mobile/logo/TrickyArrow128x128.jpg" },
            { "caption", @"Hi friends, this is my Tricky Arrows score " +PlayerPrefs.GetFloat("BestArcade")}     
        };
		
        FacebookAndroid.showDialog("stream.publish",feedParams);
	}
	
	/// <summary>
	/// When not logged in, this call only opens the login dialog; no status is posted.
	/// </summary>
	public void BtnTweeter(){
		if(TwitterAndroid.isLoggedIn()){
			TwitterAndroid.postStatusUpdate("Hi Friends This is my Tricky Arrows Score "+PlayerPrefs.GetFloat("BestArcade"));
		}
		else{
			TwitterAndroid.showLoginDialog();
		}
	}
	public void BtnLeaderBoard(){

	}
	public void BtnRate(){

	}
	public void BtnPause(){

	}
	/// <summary>
	/// Clears the mode flags before reloading, so Start shows the main menu instead of restarting a
	/// mode.
	/// </summary>
	public void BtnHome(){
		PlayerPrefs.SetInt("IsArcade",0);
		PlayerPrefs.SetInt("IsRace",0);
		PlayerPrefs.SetInt("IsTimeTrack",0);
		Application.LoadLevel(Application.loadedLevel);
	}
	/// <summary>
	/// Keeps the flag GameOver set, so the reloaded scene restarts the same mode.
	/// </summary>
	public void BtnPlayAgain(){
		Application.LoadLevel(Application.loadedLevel);
	}
	public void BtnResume(){
	}
	/// <summary>
	/// timeScale survives scene loads, so it is set back to 1 before the reload.
	/// </summary>
	public void BtnYesCurrent(){
		Time.timeScale=1;
		PlayerPrefs.SetInt("IsArcade",0);
		PlayerPrefs.SetInt("IsRace",0);
		PlayerPrefs.SetInt("IsTimeTrack",0);
		Application.LoadLevel(Application.loadedLevel);
	}
	/// <summary>
	/// In arcade, ResetArrow restarts the fade from full alpha, giving the current arrow a fresh
	/// two seconds.
	/// </summary>
	public void BtnNoCurrent(){
		Time.timeScale=1;
		objPopUpCurrent.SetActive(false);
		if(isArcade){
			Controller.Instance.ResetArrow();
		}
	}
	public void BtnYesMain(){
		Time.timeScale=1;
		Application.Quit();
	}
	public void BtnNoMain(){
		Time.timeScale=1;
		objPopUpMain.SetActive(false);
	}
	
	public void GameOver(){
		isPlay=false;
		GameOverScreen.SetActive(true);
		GamePlayScreen.SetActive(false);
		
		// Arcade best is the highest swipe count.
		if(isArcade){
			PlayerPrefs.SetInt("IsArcade",1);
			lblScore.text=string.Empty+swipe;
			lblBestScore.text=string.Empty+PlayerPrefs.GetFloat("BestArcade");
			if(swipe >PlayerPrefs.GetFloat("BestArcade")){
				PlayerPrefs.SetFloat("BestArcade",swipe);
				lblBestScore.text=string.Empty+PlayerPrefs.GetFloat("BestArcade");
			}
		}
		// Race best is the lowest time, recorded only when all 30 swipes were made (swipe 0). A
		// stored 0 means no best yet, so the second check stores the first finish: for 12.5 s the
		// first check fails because 12.5 < 0 is false.
		if(isRace){
			PlayerPrefs.SetInt("IsRace",1);
			lblScore.text=string.Empty+time.ToString("00.00")+"s";
			lblScore.gameObject.SetActive(false);
			lblBestScore.transform.localPosition=new Vector3(lblBestScore.transform.localPosition.x,0,0);
			lblBestScore.text=string.Empty+PlayerPrefs.GetFloat("BestRace").ToString("00.00")+"s";
			if(time <PlayerPrefs.GetFloat("BestRace") && swipe==0){
				PlayerPrefs.SetFloat("BestRace",time);
				lblBestScore.text=string.Empty+PlayerPrefs.GetFloat("BestRace").ToString("00.00")+"s";
			}
			if(PlayerPrefs.GetFloat("BestRace") ==0 && swipe==0){
				PlayerPrefs.SetFloat("BestRace",time);
				lblBestScore.text=string.Empty+PlayerPrefs.GetFloat("BestRace").ToString("00.00")+"s";
			}
		}
		// Time-attack best is recorded only when the clock ran out, not after a wrong flick with
		// time left.
		if(isTimeTrack){
			PlayerPrefs.SetInt("IsTimeTrack",1);
			lblScore.text=string.Empty+swipe;
			lblBestScore.text=string.Empty+PlayerPrefs.GetFloat("BestTimeTrack");
			if(swipe >PlayerPrefs.GetFloat("BestTimeTrack")&& time<=0){
				PlayerPrefs.SetFloat("BestTimeTrack",swipe);
				lblBestScore.text=string.Empty+PlayerPrefs.GetFloat("BestTimeTrack");
			}
			if(PlayerPrefs.GetFloat("BestTimeTrack") ==0 && time<=0){
				PlayerPrefs.SetFloat("BestTimeTrack",swipe);
				lblBestScore.text=string.Empty+PlayerPrefs.GetFloat("BestTimeTrack");
			}
			
		}
		AdMobAndroid.displayInterstital();
	}
	
	
	/// <summary>
	/// Clears the mode flags, so the next launch opens the main menu.
	/// </summary>
	void OnApplicationQuit(){
		PlayerPrefs.SetInt("IsArcade",0);
		PlayerPrefs.SetInt("IsRace",0);
		PlayerPrefs.SetInt("IsTimeTrack",0);
	}
}
