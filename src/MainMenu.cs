/*
 * Runs the main menu: it seeds missing saved settings, lets the player step through six game modes
 * (indices 0 to 5), shows each mode's best score or level, and either starts the chosen mode or
 * sells it for coins. All lasting state lives in PlayerPrefs: coins, per-mode best keys, lock
 * flags where 0 means unlocked, Sound and Music flags where 0 means on, and the last played mode.
 * Awake seeds the keys before Start reads them. The arrow buttons change cmode, and GetUnlockCash
 * both prices a mode and toggles the Play or Unlock label, so it is called after every mode
 * change.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Facebook.Unity;

public class MainMenu : MonoBehaviour
{
	public static int concoins=10;
	public GameObject ShopMenu;
	public static bool IsStop = false;
	public static bool iscon= false;
	public static int conscore =0;
	public static float laststickspeed;
	public Text tmMode,tmBestScore,tmBestCombo,tmStickyshots,tmCoins;
	public Image imgNextmode,imgPrevmode;
	public Text txtBest;
	/// <summary>
	/// Index of the last mode, not a count: modes run 0 to 5, and the next arrow stops once cmode
	/// equals this.
	/// </summary>
	int totalmode = 5;
	/// <summary>
	/// Mode currently shown in the menu; BtnPlay writes it back to the Cmode key only on the path
	/// that loads the game scene, not the tutorial path.
	/// </summary>
	int cmode;
	/// <summary>
	/// Static, so the chosen mode outlives the scene load done by BtnPlay; it is set on both the
	/// tutorial and the game path.
	/// </summary>
	public static int playmode;
	public Sprite SoundOn,SoundOff;
	public Sprite MusicOn,MusicOff;
	public Image sound,Music;
	public GameObject TouchParticle;
	public GameObject PlaygroundParticle;
	public GameObject txtPlay,txtUnlock;
	public Text tmunlockcash;
	public GameObject ModeEffect;
	public GameObject shopeffect;
	public RectTransform gifttxt;
	/// <summary>
	/// Seeding defaults here makes the keys exist before Start and SetText read them.
	/// </summary>
	void Awake ()
	{
		SetPlayerPref ();
	}
	// Use this for initialization
	void Start ()
	{
		Time.timeScale = 1;
		// Restores the mode last started from this menu, so the carousel opens on it.
		cmode = PlayerPrefs.GetInt ("Cmode");
		SetText ();
		GetUnlockCash (cmode);


		// Sound and Music store 0 for on and 1 for off; BtnSound and BtnMusic flip them.
		if (PlayerPrefs.GetInt ("Sound") == 0) {
			sound.sprite = SoundOn;
		} else {
			sound.sprite = SoundOff;		
		}
		if (PlayerPrefs.GetInt ("Music") == 0) {
			Music.sprite = MusicOn;
		} else {
			Music.sprite = MusicOff;		
		}

	}

	void SetText ()
	{
		tmBestCombo.text = PlayerPrefs.GetInt ("Bestcombo").ToString();
		tmBestScore.text = GetBestScore (cmode).ToString();
		tmStickyshots.text = PlayerPrefs.GetInt ("Stickyshots").ToString();
		tmCoins.text = PlayerPrefs.GetInt ("Coins").ToString();
		tmMode.text = getMode (PlayerPrefs.GetInt ("Cmode"));
		setNextPrevColor ();
	}

	/// <summary>
	/// Any index outside 0 to 5 falls through the switch and yields an empty label.
	/// </summary>
	string getMode (int mode)
	{
		string temp = string.Empty;
		switch (mode) {
		case 0:
			temp = "CLASSIC";
			break;
		case 1:
			temp = "FLASH";
			break;
		case 2:
			temp = "MIRROR";	
			break;
		case 3:
			temp = "SURVIVAL";
			break;
		case 4:
			temp="SHOT";
			break;
		case 5:
			temp="PIANO";
			break;
		}
		return temp;
	}
	/// <summary>
	/// ModeMovement clears this while the label slides, so arrow taps during the animation are
	/// ignored.
	/// </summary>
	private bool isTouchonMode=true;
	/// <summary>
	/// Seconds for each half of the slide, so one mode change animates for about 0.1 s.
	/// </summary>
	float movetime = 0.051f;
	public void btnnextmode ()
	{
		if (!isTouchonMode)
			return;
		if (cmode == totalmode) {
			return;
		}
		cmode++;
		GetUnlockCash (cmode);
		// Survival (mode 3) records a reached level rather than a score, so the caption switches
		// with it.
		if (cmode != 3)
			txtBest.text = "BEST";
		else
			txtBest.text = "LEVEL";
		StartCoroutine (ModeMovement (true));
		tmBestScore.text = GetBestScore (cmode).ToString ();
		setNextPrevColor ();
		SoundManager.Instance.SoundSwipe ();
	}

	public void BtnprevMode ()
	{
		if (!isTouchonMode)
			return;
		if (cmode == 0) {
			return;
		}
		cmode--;
		GetUnlockCash (cmode);
		if (cmode != 3)
			txtBest.text = "BEST";
		else
			txtBest.text = "LEVEL";
		tmBestScore.text = GetBestScore (cmode).ToString ();
		StartCoroutine (ModeMovement (false));
		setNextPrevColor ();
		SoundManager.Instance.SoundSwipe ();
	}

	/// <summary>
	/// Slides the mode label off one side, jumps it to the opposite side at x = 500 or -500 with y
	/// fixed at -22, swaps in the new name and slides it back to x = 0. Next exits left and enters
	/// from the right; previous does the reverse. The input gate reopens as soon as the return
	/// tween is started, not when it finishes.
	/// </summary>
	IEnumerator ModeMovement (bool isnext)
	{
		isTouchonMode = false;
		if (isnext) {
			iTween.MoveTo (tmMode.gameObject, iTween.Hash ("x", -500, "time", movetime, "islocal", true));
			yield return new WaitForSeconds (movetime);
			tmMode.transform.localPosition = new Vector3 (500, -22, 0);
			tmMode.text = getMode (cmode);
			iTween.MoveTo (tmMode.gameObject, iTween.Hash ("x", 0, "time", movetime, "islocal", true));
		} else {
			iTween.MoveTo (tmMode.gameObject, iTween.Hash ("x", 500, "time", movetime, "islocal", true));
			yield return new WaitForSeconds (movetime);
			tmMode.transform.localPosition = new Vector3 (-500, -22, 0);
			tmMode.text = getMode (cmode);
			iTween.MoveTo (tmMode.gameObject, iTween.Hash ("x", 0, "time", movetime, "islocal", true));
		}
		isTouchonMode = true;
	}

	/// <summary>
	/// Charges the price of the shown mode. Example: with 150 coins, Mirror (100) leaves 50 and
	/// returns true; with 80 coins nothing is deducted, the shop opens and false is returned.
	/// Callers clear the lock flag only on true.
	/// </summary>
	bool UnlockMode ()
	{
		bool isunlockmode = false;
		int unlockcash = GetUnlockCash(cmode);
		if (PlayerPrefs.GetInt ("Coins") >= unlockcash) {
			PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") - unlockcash);
			tmCoins.text = PlayerPrefs.GetInt ("Coins").ToString ();
			isunlockmode = true;
		} else {
			BtnShop();
		}
		return isunlockmode;
	}

	/// <summary>
	/// Every mode follows one pattern: if its lock flag is 0, set playmode and load the tutorial
	/// scene while Tutorial is still 0, otherwise save Cmode and load the game scene; if locked,
	/// try to buy it. Classic has no lock flag and can always be played.
	/// </summary>
	public void BtnPlay ()
	{
		SoundManager.Instance.SoundBtn ();
		if (cmode == 0) {
			playmode = cmode;
			if (PlayerPrefs.GetInt ("Tutorial") == 0)
				Application.LoadLevel ("Tutorial");
			else {
			    SoundManager.Instance.ispianomode = false;
				PlayerPrefs.SetInt ("Cmode", cmode);
				Application.LoadLevel ("Game");
			}
		} else if (cmode == 1) {
			if (PlayerPrefs.GetInt ("FlashLock") == 0) {
				playmode = cmode;
				if (PlayerPrefs.GetInt ("Tutorial") == 0)
					Application.LoadLevel ("Tutorial");
				else {
				    SoundManager.Instance.ispianomode = false;
					PlayerPrefs.SetInt ("Cmode", cmode);
					Application.LoadLevel ("Game");
				}
			} else {
				// Calling GetUnlockCash again after clearing the flag swaps the Unlock label for
				// Play; the player must press Play again to start.
				if (UnlockMode ()) {					
					PlayerPrefs.SetInt ("FlashLock", 0);
					GetUnlockCash (cmode);
				}
			}
		} else if (cmode == 2) {
			if (PlayerPrefs.GetInt ("MirrorLock") == 0) {
				playmode = cmode;
				if (PlayerPrefs.GetInt ("Tutorial") == 0)
					Application.LoadLevel ("Tutorial");
				else {
				    SoundManager.Instance.ispianomode = false;
					PlayerPrefs.SetInt ("Cmode", cmode);
					Application.LoadLevel ("Game");
				}
			} else {
				if (UnlockMode ()) {
				
					PlayerPrefs.SetInt ("MirrorLock", 0);
					GetUnlockCash (cmode);
				}
			}

		} else if (cmode == 3) {
			if (PlayerPrefs.GetInt ("SurLock") == 0) {
				playmode = cmode;
				if (PlayerPrefs.GetInt ("Tutorial") == 0)
					Application.LoadLevel ("Tutorial");
				else {
				    SoundManager.Instance.ispianomode = false;
					PlayerPrefs.SetInt ("Cmode", cmode);
					Application.LoadLevel ("Game");
				}
			} else {
				if (UnlockMode ()) {
				
					PlayerPrefs.SetInt ("SurLock", 0);
					GetUnlockCash (cmode);
				}
			}
		} else if (cmode == 4) {
			if (PlayerPrefs.GetInt ("ShotLock") == 0) {
				playmode = cmode;
				if (PlayerPrefs.GetInt ("Tutorial") == 0)
					Application.LoadLevel ("Tutorial");
				else {
				    SoundManager.Instance.ispianomode = false;
					PlayerPrefs.SetInt ("Cmode", cmode);
					Application.LoadLevel ("Game");
				}
			} else {
				if (UnlockMode ()) {
				
					PlayerPrefs.SetInt ("ShotLock", 0);
					GetUnlockCash (cmode);
				}
			}
		}
		else if(cmode ==5){
			if(PlayerPrefs.GetInt("PianoLock")==0){
				playmode =cmode ;
				// PianoMode runs before the tutorial check, so both paths get it, while
				// ispianomode is set true only on the game path; the other modes set it false
				// there.
				SoundManager.Instance.PianoMode();
				if (PlayerPrefs.GetInt ("Tutorial") == 0)
					Application.LoadLevel ("Tutorial");
				else {
				    SoundManager.Instance.ispianomode = true;
					PlayerPrefs.SetInt ("Cmode", cmode);
					Application.LoadLevel ("Game");
				}


			}else{
				if (UnlockMode ()) {
					
					PlayerPrefs.SetInt ("PianoLock", 0);
					GetUnlockCash (cmode);
				}
			}
		}
	}

	public void BtnLeaderboard ()
	{
	}
	public void BtnRate ()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.fentador.stickyshots");
	}

	/// <summary>
	/// Survival's record comes from its level key; an unknown mode returns 0.
	/// </summary>
	int GetBestScore (int mode)
	{
		int bscore = 0;

		if (mode == 0) {
			bscore = PlayerPrefs.GetInt ("Bestclassic");
		} else if (mode == 1) {
			bscore = PlayerPrefs.GetInt ("Bestflash");
		} else if (mode == 2) {
			bscore = PlayerPrefs.GetInt ("Bestmirror");
		} else if (mode == 3) {
			bscore = PlayerPrefs.GetInt ("Surlevel");
		} else if (mode == 4) {
			bscore = PlayerPrefs.GetInt ("Bestshot");
		} else if(mode == 5){
			bscore = PlayerPrefs.GetInt("Bestpiano");
		}
		return  bscore;
	}

	/// <summary>
	/// Prices a mode and, as a side effect, shows either the Play or the Unlock label and writes
	/// the price text. Returns 0 for classic and for any unlocked mode; locked prices are 10, 100,
	/// 200, 500 and 1000 for modes 1 to 5. Indices outside 0 to 5 change no label and return 0.
	/// </summary>
	int GetUnlockCash (int mode)
	{
		int unlockcash = 0;
		if (mode == 0) {
			txtPlay.SetActive (true);
			txtUnlock.SetActive (false);
		} else if (mode == 1) {
			if (PlayerPrefs.GetInt ("FlashLock") == 0) {
				txtPlay.SetActive (true);
				txtUnlock.SetActive (false);

			} else {
				txtPlay.SetActive (false);
				txtUnlock.SetActive (true);
				unlockcash = 10;
				tmunlockcash.text = unlockcash.ToString ();
			}
		} else if (mode == 2) {
			if (PlayerPrefs.GetInt ("MirrorLock") == 0) {
				txtPlay.SetActive (true);
				txtUnlock.SetActive (false);
			} else {
				txtPlay.SetActive (false);
				txtUnlock.SetActive (true);
				unlockcash = 100;
				tmunlockcash.text = unlockcash.ToString ();
			}

		} else if (mode == 3) {
			if (PlayerPrefs.GetInt ("SurLock") == 0) {
				txtPlay.SetActive (true);
				txtUnlock.SetActive (false);
			} else {
				txtPlay.SetActive (false);
				txtUnlock.SetActive (true);
				unlockcash = 200;
				tmunlockcash.text = unlockcash.ToString ();
			}
		} else if (mode == 4) {
			if (PlayerPrefs.GetInt ("ShotLock") == 0) {
				txtPlay.SetActive (true);
				txtUnlock.SetActive (false);
			} else {
				txtPlay.SetActive (false);
				txtUnlock.SetActive (true);
				unlockcash = 500;
				tmunlockcash.text = unlockcash.ToString ();
			}
		}
		else if(mode == 5){
			if (PlayerPrefs.GetInt ("PianoLock") == 0) {
				txtPlay.SetActive (true);
				txtUnlock.SetActive (false);
				
			} else {
				txtPlay.SetActive (false);
				txtUnlock.SetActive (true);
				unlockcash = 1000;
				tmunlockcash.text = unlockcash.ToString ();
			}
		}
		return  unlockcash;
	}

	/// <summary>
	/// Dims an arrow to alpha 60 of 255 when no mode lies in its direction, and restores full
	/// opacity otherwise.
	/// </summary>
	void setNextPrevColor ()
	{
		if (cmode == totalmode) {
			imgNextmode.color = new Color32 (255, 255, 255, 60);
		} else {
			imgNextmode.color = new Color32 (255, 255, 255, 255);
		}

		if (cmode == 0) {
			imgPrevmode.color = new Color32 (255, 255, 255, 60);
		} else {
			imgPrevmode.color = new Color32 (255, 255, 255, 255);
		}
	}

	/// <summary>
	/// Hides the playground particles and mode effect while the shop panel and its effect are
	/// shown.
	/// </summary>
	public void BtnShop ()
	{
		PlaygroundParticle.SetActive (false);
		SoundManager.Instance.SoundBtn ();
		ShopMenu.SetActive (true);
		ModeEffect.SetActive (false);
		shopeffect.SetActive (true);
	}

	/// <summary>
	/// Reverses BtnShop, asking AdsManager to check ads first.
	/// </summary>
	public void BtnBackShop ()
	{
		AdsManager.instance.CheckAds();
		SoundManager.Instance.SoundBtn ();
		PlaygroundParticle.SetActive (true);
		ShopMenu.SetActive (false);
		ModeEffect.SetActive (true);
		shopeffect.SetActive (false);
	}

	/// <summary>
	/// Hides the mode effect for half a second, then moves it to the given world position and shows
	/// it again.
	/// </summary>
	IEnumerator modeeffectienu (Vector3 vec)
	{
		ModeEffect.SetActive (false);
		yield return new WaitForSeconds (.5f);
		ModeEffect.transform.position = vec;
		ModeEffect.SetActive (true);
	}

	public void BtnSound ()
	{
		if (PlayerPrefs.GetInt ("Sound") == 0) {
			PlayerPrefs.SetInt ("Sound", 1);
			sound.sprite = SoundOff;
		} else {
			PlayerPrefs.SetInt ("Sound", 0);
			sound.sprite = SoundOn;
		}
		SoundManager.Instance.BtnSfx ();
	}

	public void BtnMusic ()
	{
		if (PlayerPrefs.GetInt ("Music") == 0) {
			PlayerPrefs.SetInt ("Music", 1);
			Music.sprite = MusicOff;
		} else {
			PlayerPrefs.SetInt ("Music", 0);
			Music.sprite = MusicOn;
		}
		SoundManager.Instance.BtnMusic ();
	}

	/// <summary>
	/// The 25 coins are saved at once; the coroutine only animates the label toward the new total.
	/// </summary>
	public void GetGift ()
	{
		SoundManager.Instance.SoundGift ();
		PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + 25);
		StartCoroutine(GiftTxtEffect(PlayerPrefs.GetInt("Coins")));
	}

	/// <summary>
	/// Counts the label up by 1 every 0.01 s, starting from the number currently shown, so a gift
	/// taken at 40 steps through 41 to 65. It then grows the gift text from scale 0 to 1 over 0.5
	/// s, shrinks it back over 0.5 s and hides it.
	/// </summary>
	IEnumerator GiftTxtEffect( int newcoins){
		for(int i= int.Parse(tmCoins.text);i<newcoins;i++){
			tmCoins.text=(i+1)+"";
			yield return new WaitForSeconds(.01f);
		}
		//  Gift txt effect code
		gifttxt.localScale= new Vector3(0,0,0);
		gifttxt.gameObject.SetActive(true);
		iTween.ScaleTo(gifttxt.gameObject,iTween.Hash("x",1,"y",1,"z",1,"time",.5f,"islocal",true,"easetype",iTween.EaseType.easeOutBack));
		SoundManager.Instance.SoundGift50();
		yield return new WaitForSeconds(.5f);
		iTween.ScaleTo(gifttxt.gameObject,iTween.Hash("x",0,"y",0,"z",1,"time",.5f,"islocal",true,"easetype",iTween.EaseType.easeOutBack));
		yield return new WaitForSeconds(.5f);
		gifttxt.localScale= new Vector3(0,0,0);
		gifttxt.gameObject.SetActive(false);
	}
	/// <summary>
	/// Credits purchased coins and refreshes the label directly, without the count-up animation.
	/// </summary>
	public void AddPurchaseCoin(int coins){
		PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + coins);
		tmCoins.text = PlayerPrefs.GetInt ("Coins").ToString();
	}

	/// <summary>
	/// Each key is written only when absent, so saved progress survives later launches. Scores,
	/// coins and Cmode start at 0. Flash starts unlocked (0) while Mirror, Survival, Piano and Shot
	/// start locked (1). Tutorial 0 sends the first play to the tutorial scene.
	/// </summary>
	void SetPlayerPref ()
	{
		if (!PlayerPrefs.HasKey ("Bestclassic")) {
			PlayerPrefs.SetInt ("Bestclassic", 0);
		}
		if (!PlayerPrefs.HasKey ("Bestflash")) {
			PlayerPrefs.SetInt ("Bestflash", 0);
		}
		if (!PlayerPrefs.HasKey ("Bestmirror")) {
			PlayerPrefs.SetInt ("Bestmirror", 0);
		}
		if(!PlayerPrefs.HasKey ("Bestpiano")){
			PlayerPrefs.SetInt ("Bestpiano",0);
		}
		if (!PlayerPrefs.HasKey ("Bestshot")) {
			PlayerPrefs.SetInt ("Bestshot", 0);
		}
		if (!PlayerPrefs.HasKey ("Surlevel")) {
			PlayerPrefs.SetInt ("Surlevel", 0);
		}
		if (!PlayerPrefs.HasKey ("Stickyshots")) {
			PlayerPrefs.SetInt ("Stickyshots", 0);
		}
		if (!PlayerPrefs.HasKey ("Bestcombo")) {
			PlayerPrefs.SetInt ("Bestcombo", 0);
		}
		if (!PlayerPrefs.HasKey ("Coins")) {
			PlayerPrefs.SetInt ("Coins", 0);
		}
		if (!PlayerPrefs.HasKey ("Cmode")) {
			PlayerPrefs.SetInt ("Cmode", 0);
		}

		if (!PlayerPrefs.HasKey ("FlashLock")) {
			PlayerPrefs.SetInt ("FlashLock", 0);
		}
		if (!PlayerPrefs.HasKey ("MirrorLock")) {
			PlayerPrefs.SetInt ("MirrorLock", 1);
		}
		if (!PlayerPrefs.HasKey ("SurLock")) {
			PlayerPrefs.SetInt ("SurLock", 1);
		}
		if(!PlayerPrefs.HasKey("PianoLock")){
			PlayerPrefs.SetInt("PianoLock",1);
		}
		if (!PlayerPrefs.HasKey ("ShotLock")) {
			PlayerPrefs.SetInt ("ShotLock", 1);
		}		
		if (!PlayerPrefs.HasKey ("Tutorial")) {
			PlayerPrefs.SetInt ("Tutorial", 0);
		}
		if (!PlayerPrefs.HasKey ("FBDone")) {
			PlayerPrefs.SetInt ("FBDone", 0);
		}
		if(!PlayerPrefs.HasKey("AskRate")){
			PlayerPrefs.SetInt("AskRate",0);
		}
		if(!PlayerPrefs.HasKey("removead")){
			PlayerPrefs.SetInt("removead",0);
		}
	}
}
