/*
 * Runs the in-game HUD and session flow. It fires pooled bullets from the left and right inputs,
 * counts score and combo streaks, and removes hearts on wrong hits. It also runs the survival
 * countdown and the 12-second heart shield, and shows the pause, continue and game-over screens.
 * Start restores the carried-over score and coins, then SetPlayerObj picks the mode's background
 * material and paddle objects after half a second; SetBullets is a separate public call that picks
 * bullet materials and mode flags. MainMenu.IsStop is the shared stop flag read and written
 * throughout, and losing the last heart goes through CheckConorOver to the continue screen or
 * GameOver.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so the most recently awakened instance wins.
	/// </summary>
	public static UIManager Me;
	/// <summary>
	/// Combo text objects spawned by UpdateScore; BtnPause and CheckConorOver destroy them.
	/// </summary>
	List<GameObject> txteffect = new List<GameObject>();
	public GameObject GameOverScreen, othermodescore, CountinueScreen, PauseScreen, survivalgameover, 
			survivallevelcom;
	public Text tmScore, tmGOScore, tmCombo, tmBestscore, tmBestcombo, tmCoins, tmSur, tmPausetxt;
	public GameObject Bullet;
	private MeshRenderer BulletMesh;
	public Material PinkMaterial, YellowMaterial, BlackMaterial, WhiteMaterial;
	private Material LeftMaterial, RightMaterial;
	public Transform yellowobj, pinkobj;
	/// <summary>
	/// coins is a local copy of the stored "Coins" value read in Start; score starts from
	/// MainMenu.conscore so a continued run keeps its score; combocount counts completed runs of
	/// ten hits.
	/// </summary>
	int coins, score, combocount;
	float timer;
	/// <summary>
	/// Consecutive correct hits since the last wrong hit.
	/// </summary>
	public int comboscore;
	bool ismirror, isSurvival;
	public List<GameObject> BulletsList = new List<GameObject> ();
	public GameObject[] LifeHeart;
	/// <summary>
	/// Hearts left, also used as an index: LifeHeart[totallife - 1] is the last visible heart, so
	/// LifeHeart needs at least five entries.
	/// </summary>
	int totallife = 5;
	/// <summary>
	/// True while the heart shield from DoHeartLock lasts; wrong hits then cost no heart.
	/// </summary>
	bool ishos;
	/// <summary>
	/// Best streak of this run, saved before each streak reset and checked again in GameOver.
	/// </summary>
	int tempcombo;
	public GameObject gamecam;
	/// <summary>
	/// Seconds since the last scoring hit; Update snaps the font back to 50 once it passes 0.5.
	/// </summary>
	float scoretimer;
	public Text tmConcoins, tmcongamecoin;
	public ParticlePlayground.PlaygroundParticlesC heartparticle;
	public GameObject Goplayeffect, GameoverEffect, playbgeffect, ConBgeffect, Bestscoreparticle,
					BestScoreTxt, ConscreenBGEffect, ComboEffect, NormalStickEffect, PowerStickEffect;

	public Sprite heartlock, heart;
	Color bgcolor;
	Material bgmaterial;
	GameObject yellowCurobj, pinkCurobj;
	/// <summary>
	/// Gates BtnLeft and BtnRight; in this class only the resume countdown sets it true.
	/// </summary>
	public bool iscantap;

	public GameObject Classicyellow, Classicpink, FlashYellow, Flashpink, 
					Survivalyellow, Survivalpink, Pianoyellow, pianopink;

	public GameObject ButtonEffect;
	float inscale = 0.1f;

	void Awake()
	{
		Me = this;
	}
	void Start(){
		// Clears the stop flag because ContinueGameScreen sets it before ContinueMyGame reloads
		// the scene.
		MainMenu.IsStop = false;
		Time.timeScale = 1;
		score = MainMenu.conscore;
		tmScore.text = score.ToString ();
		coins = PlayerPrefs.GetInt("Coins");
		StartCoroutine(SetPlayerObj());
	}
	IEnumerator SetPlayerObj()
	{
		// Until this wait ends, bgmaterial and the two paddle objects are unset, so the paddle
		// handlers and DoHeartLock must not run earlier.
		yield return new WaitForSeconds(0.5f);
		if (GameManager.Instance.gameMode == GameMode.Classic || GameManager.Instance.gameMode == GameMode.Shot) {
			bgmaterial = GameManager.Instance.NormalTheme.transform.Find ("Bg").GetComponent<Renderer> ().material;
			bgcolor = bgmaterial.GetColor ("_TintColor");
			yellowCurobj = Classicyellow;
			pinkCurobj = Classicpink;
		} else if (GameManager.Instance.gameMode == GameMode.Flash) {
			bgmaterial = GameManager.Instance.flashtheme.transform.Find ("Bg").GetComponent<Renderer> ().material;
			bgcolor = bgmaterial.GetColor ("_TintColor");
			yellowCurobj = FlashYellow;
			pinkCurobj = Flashpink;
		} else if (GameManager.Instance.gameMode == GameMode.Piano) {
			bgmaterial = GameManager.Instance.Pianotheme.transform.Find ("Bg").GetComponent<Renderer> ().material;
			bgcolor = bgmaterial.GetColor ("_TintColor");
			yellowCurobj = Pianoyellow;
			pinkCurobj = pianopink;
		} else if (GameManager.Instance.gameMode == GameMode.Survival) {
			bgmaterial = GameManager.Instance.SurvivalTheme.transform.Find ("Bg").GetComponent<Renderer> ().material;
			bgcolor = bgmaterial.GetColor ("_TintColor");
			yellowCurobj = Survivalyellow;
			pinkCurobj = Survivalpink;
		} else if (GameManager.Instance.gameMode == GameMode.Mirror) {
			bgmaterial = GameManager.Instance.NormalTheme.transform.Find ("Bg").GetComponent<Renderer> ().material;
			bgcolor = bgmaterial.GetColor ("_TintColor");
			// Mirror mode swaps the paddles to match the swapped inputs in BtnLeft and BtnRight.
			yellowCurobj = Classicpink;
			pinkCurobj = Classicyellow;
		}
	}
	public void SetBullets(){
		if (GameManager.Instance.gameMode == GameMode.Classic || 
			GameManager.Instance.gameMode == GameMode.Flash || GameManager.Instance.gameMode == GameMode.Shot) {
			tmScore.gameObject.SetActive (true);
			LeftMaterial = PinkMaterial;
			RightMaterial = YellowMaterial;
		} else if (GameManager.Instance.gameMode == GameMode.Piano) {
			tmScore.gameObject.SetActive(true);
			LeftMaterial = BlackMaterial;
			RightMaterial = WhiteMaterial;
		} else if (GameManager.Instance.gameMode == GameMode.Mirror) {
			tmScore.gameObject.SetActive(true);
			ismirror = true;
			LeftMaterial = PinkMaterial;
			RightMaterial = YellowMaterial;
		} else if (GameManager.Instance.gameMode == GameMode.Survival) {
			// Survival time grows by five seconds per level, e.g. Surlevel 2 gives (2 + 1) * 5 =
			// 15 seconds, shown as "15.00".
			timer = (PlayerPrefs.GetInt ("Surlevel") + 1) * 5;
			tmScore.text = timer.ToString ("f2");
			tmScore.gameObject.SetActive(true);
			isSurvival = true;
			LeftMaterial = PinkMaterial;
			RightMaterial = YellowMaterial;
		}
	}
	public void BtnLeft()
	{
		
		if (!iscantap)
			return;
		// Mirror mode sends the left button to the right side; BtnRight does the reverse.
		if (!ismirror)
			FireBullet (true);
		else
			FireBullet (false);
	}
	public void BtnRight()
	{
		if (!iscantap)
			return;
		if (!ismirror)
			FireBullet (false);
		else
			FireBullet (true);
	}
	/// <summary>
	/// Does nothing if play is already stopped. Time.timeScale is left at 1, so pausing relies on
	/// IsStop.
	/// </summary>
	public void BtnPause(){
		if (MainMenu.IsStop)
			return;
		NormalStickEffect.SetActive(false);
		foreach (GameObject item in txteffect) {
			Destroy (item);
		}
		iscantap = false;
		SoundManager.Instance.SoundCon ();
		if (ishos)
			SoundManager.Instance.PauseHeartShieldBg ();
		MainMenu.IsStop = true;
		GameoverEffect.SetActive(true);
		iTween.ScaleTo(PauseScreen,iTween.Hash("x",1,"y",1,"time",0.5f));
	}
	public void BtnPauseBack(){
		iTween.ScaleTo(PauseScreen,iTween.Hash("x",0,"y",0,"time",0.5f));
		StartCoroutine (PauseBack ());
	}
	/// <summary>
	/// Waits for the 0.5 s shrink, then counts 3-2-1 at one second each; only then are IsStop
	/// cleared and taps re-enabled, about 3.5 s after the button.
	/// </summary>
	IEnumerator PauseBack(){
		SoundManager.Instance.SoundConOff();
		GameoverEffect.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		NormalStickEffect.SetActive(true);
		tmPausetxt.gameObject.SetActive (true);
		tmPausetxt.text = "3";
		yield return new WaitForSeconds (1);
		tmPausetxt.text = "2";
		yield return new WaitForSeconds (1);
		tmPausetxt.text = "1";
		yield return new WaitForSeconds (1);
		tmPausetxt.gameObject.SetActive (false);
		MainMenu.IsStop = false;
		iscantap = true;
		GameManager.Instance.PauseBack ();
		if (ishos)
			SoundManager.Instance.ResumeHeartShieldBg ();
	}
	public void btnYellowDown(){
		// Press lowers the paddle to y -4.4; the matching Up handler returns it to -4.5.
		yellowCurobj.transform.localPosition = new Vector3(yellowCurobj.transform.position.x, -4.4f,9.88f);
	}
	public void BtnYellowUp(){
		yellowCurobj.transform.localPosition = new Vector3(yellowCurobj.transform.position.x, -4.5f,9.88f);
	}
	public void BtnPinkDown(){
		pinkCurobj.transform.localPosition= new Vector3(pinkCurobj.transform.position.x, -4.4f,9.88f);
	}
	public void BtnPinkUp(){
		pinkCurobj.transform.localPosition = new Vector3(pinkCurobj.transform.position.x, -4.5f,9.88f);
	}
	/// <summary>
	/// Auto-pauses when the app goes to the background, unless play is already stopped.
	/// </summary>
	void OnApplicationPause(bool ispause){
		if (ispause && !MainMenu.IsStop) {
			BtnPause ();
		}
	}
	public void UpdateScore(){
		// The hit sound is skipped while GameManager reports isDestroyall.
		if (!GameManager.Instance.isDestroyall) {
			SoundManager.Instance.SoundRightHit ();
		}
		score++;
		comboscore++;
		tmScore.text = score.ToString ();
		// Every tenth consecutive hit raises combocount, e.g. streak 10 shows combo 1 and streak
		// 20 shows combo 2.
		if (comboscore % 10 == 0) {
			combocount++;
			GameObject combott = Instantiate(ComboEffect);
			combott.GetComponent<ComboEffect>().ComboEffectStart(combocount);
			txteffect.Add(combott);
		}
		tmScore.color = new Color (UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, 1);
		iTween.ShakeRotation (tmScore.gameObject, iTween.Hash ("z", 20, "time", 0.3f));
		scoretimer = 0;
		// Grows 3 points per hit from 50 and stops once at or over 150: 50 + 33 * 3 = 149 still
		// passes, so the largest size is 152.
		if (tmScore.fontSize < 150)
			tmScore.fontSize += 3;
	}
	public void WrongHit(){
		SoundManager.Instance.SoundWrongHit ();
		// Keeps the best streak before resetting it.
		if (comboscore > tempcombo)
			tempcombo = comboscore;
		comboscore = 0;
		combocount = 0;
		iTween.Stop (tmScore.gameObject);
		tmScore.transform.localEulerAngles = Vector3.zero;
		// With the shield on, the last heart only shakes and no life is lost.
		if (ishos) {
			iTween.ShakeScale(LifeHeart[totallife - 1],iTween.Hash("x",2f,"y",2f,"time",1));
			return;
		}

		iTween.ShakeRotation (gamecam, iTween.Hash ("z", 5, "time", 0.2f));
		// Decremented before indexing, so with 5 lives LifeHeart[4] is hidden first; reaching 0
		// ends the run through CheckConorOver.
		totallife--;
		LifeHeart [totallife].SetActive (false);
		heartparticle.Emit(true);
		if (totallife == 0) {
			iTween.Stop (gamecam);
			tmScore.transform.localEulerAngles = Vector3.zero;
			CheckConorOver ();
		}
	}
	IEnumerator ScoreFontSize(){
		while (tmScore.fontSize > 50) {
			tmScore.fontSize -= 2;
			yield return new WaitForSeconds (0.1f);
		}
	}
	void Update(){
		// Shift keys fire directly and skip both the iscantap gate and the mirror swap.
		if (Input.GetKeyDown (KeyCode.LeftShift)) {
			FireBullet (true);
		} else if (Input.GetKeyDown (KeyCode.RightShift)) {
			FireBullet (false);
		}
		if (isSurvival) {
			// Returning here also skips the shield and font-size code below for this frame.
			if (MainMenu.IsStop)
				return;
			timer -= Time.deltaTime;
			tmScore.text = timer.ToString ("f2");
			if (timer < 0) {
				tmScore.text = "0.00";
				// Clearing isSurvival before GameOver marks the level as completed there.
				isSurvival = false;
				GameOver ();
			}
		}
		if (ishos) {
			if (MainMenu.IsStop)
				return;
			hostimer += Time.deltaTime;
			// The shield lasts 12 s of unstopped time, then the background tint saved in
			// SetPlayerObj and the normal heart sprites come back.
			if (hostimer >= 12) {
				ishos = false;
				hostimer = 0;
				GameManager.Instance.IsPowerOn = false;
				bgmaterial.SetColor ("_TintColor", bgcolor);
				for (int i = 0; i < LifeHeart.Length; i++) {
					LifeHeart [i].GetComponent<Image> ().sprite = heart;
				}
				SoundManager.Instance.StopHeartShieldBg ();
				PowerStickEffect.SetActive(false);
				NormalStickEffect.SetActive(true);
			}
		}
		if (score > 0 && !MainMenu.IsStop) {
			scoretimer += Time.deltaTime;
			if (scoretimer > 0.5f) {
				tmScore.fontSize = 50;
			}
		}
	}
	float hostimer;
	bool lasttap;
	/// <summary>
	/// hostimer is not reset here, so calling this again during a shield does not extend it.
	/// </summary>
	public void DoHeartLock(){
	
		ishos = true;
		SoundManager.Instance.SoundHeartShieldBg ();
		bgmaterial.SetColor ("_TintColor",new Color32(150,0,0,255));
		for (int i = 0; i < LifeHeart.Length; i++) {
			LifeHeart [i].GetComponent<Image> ().sprite = heartlock;
		}
	}
	void FireBullet(bool IsLeft){
		lasttap = IsLeft;
		// Reuses the first inactive pooled bullet, placed at x -1.5 at the pink paddle's height or
		// x 1.5 at the yellow paddle's height. Its tag names the side.
		for (int i = 0; i < BulletsList.Count; i++) {
			if (!BulletsList [i].activeInHierarchy) {
				if (IsLeft) {
					BulletsList [i].transform.position = new Vector3 (-1.5f, pinkobj.position.y, 0f);
					BulletsList [i].GetComponent<Renderer> ().material = LeftMaterial;
					BulletsList [i].tag = "Pink";
					BulletsList [i].SetActive (true);
				} else {
					BulletsList [i].transform.position = new Vector3 (1.5f, yellowobj.position.y, 0f);
					BulletsList [i].GetComponent<Renderer> ().material = RightMaterial;
					BulletsList [i].tag = "Yellow";
					BulletsList [i].SetActive (true);
				}
				return;
			}
		}
		// With no free bullet, AddBullet grows the pool and retries with lasttap, so the retry
		// fires on the same side.
		AddBullet ();
	}
	void AddBullet(){
		BulletsList.Add (Instantiate (Bullet));
		FireBullet (lasttap);
	}
	public void ContinueGameScreen(){
		for (int i = 0; i < BulletsList.Count; i++) {
			BulletsList [i].SetActive(false);
		}
		ConscreenBGEffect.SetActive(true);
		SoundManager.Instance.SoundCon ();
		MainMenu.IsStop = true;
		tmConcoins.text = coins.ToString ();
		// Shows the current price, then raises MainMenu.concoins by 40 for the next offer.
		// ContinueMyGame charges concoins - 40, the price shown: price 10 shown, stored 50, charge
		// 10.
		tmcongamecoin.text = MainMenu.concoins.ToString ();
		MainMenu.concoins += 40;
		iTween.ScaleTo (CountinueScreen, iTween.Hash ("x", 1, "y", 1,"ignoretimescale",true,"easetype",iTween.EaseType.easeOutBack, "time", 0.5f));
		ButtonEffect.SetActive (true);

		GameoverEffect.SetActive(true);
		playbgeffect.transform.position = new Vector3(0,-0.5f,-1);
		playbgeffect.SetActive(true);
	}
	public void BtnCancelConGame(){
		// Declining goes through the ad check, then GameOver.
		AdsManager.instance.CheckAds ();
		SoundManager.Instance.SoundConOff ();
		playbgeffect.SetActive(false);
		GameoverEffect.SetActive(false);
		iTween.ScaleTo (CountinueScreen,iTween.Hash("x",0,"y",0,"ignoretimescale",true,"easetype",iTween.EaseType.easeOutBack,"time",0.1f));
		GameOver ();
	}
	public void ContinueMyGame(){
		SoundManager.Instance.SoundConOff ();
		coins -= (MainMenu.concoins - 40);
		PlayerPrefs.SetInt ("Coins", coins);
		tmConcoins.text = coins.ToString ();
		// The score and stick speed are kept in MainMenu statics across the reload, and Start
		// reads the score back.
		MainMenu.conscore = score;
		MainMenu.laststickspeed = GameManager.Instance.stickspeed;
		Application.LoadLevel (Application.loadedLevel);
	}
	public void BtnShare(){
	}
	public void CheckConorOver(){
		NormalStickEffect.SetActive(false);
		SoundManager.Instance.StopHeartShieldBg ();
		foreach (GameObject item in txteffect) {
			Destroy (item);
		}
		gamecam.transform.eulerAngles = Vector3.zero;
		// A continue is offered only if the coins cover the price, and never in Survival; the
		// sticks are reset either way.
		if (MainMenu.concoins <= coins && GameManager.Instance.gameMode != GameMode.Survival)
			ContinueGameScreen ();
		else
			GameOver ();
		GameManager.Instance.ResetSticks ();
		GameManager.Instance.Reset ();
	}
	void GameOver(){
		NormalStickEffect.SetActive(false);
		// Ends the continue chain: the carried score returns to 0 and the continue price to 10.
		MainMenu.conscore = 0;
		MainMenu.concoins = 10;
		for (int i = 0; i < BulletsList.Count; i++) {
			BulletsList [i].SetActive(false);
		}
		ConscreenBGEffect.SetActive(true);
		SoundManager.Instance.SoundGameover ();
		MainMenu.IsStop = true;
		ButtonEffect.SetActive (false);
		Goplayeffect.SetActive(true);
		// Each mode except Survival keeps its own best-score key; a new best triggers the delayed
		// particle and label.
		if (GameManager.Instance.gameMode == GameMode.Classic) {
			
			if (score > PlayerPrefs.GetInt ("Bestclassic")) {
				PlayerPrefs.SetInt ("Bestclassic", score);
				StartCoroutine (BestScoreEffect ());
				BestScoreTxt.SetActive (true);
			}
			tmBestscore.text = PlayerPrefs.GetInt ("Bestclassic").ToString ();
		} else if (GameManager.Instance.gameMode == GameMode.Flash) {
			if (score > PlayerPrefs.GetInt ("Bestflash")) {
				PlayerPrefs.SetInt ("Bestflash", score);
				StartCoroutine (BestScoreEffect ());
				BestScoreTxt.SetActive (true);
			}
			tmBestscore.text = PlayerPrefs.GetInt ("Bestflash").ToString ();
		} else if (GameManager.Instance.gameMode == GameMode.Piano) {
			if (score > PlayerPrefs.GetInt ("Bestpiano")) {
				PlayerPrefs.SetInt ("Bestpiano", score);
				StartCoroutine (BestScoreEffect ());
				BestScoreTxt.SetActive (true);
			}
			tmBestscore.text = PlayerPrefs.GetInt ("Bestpiano").ToString ();
		} else if (GameManager.Instance.gameMode == GameMode.Mirror) {
			if (score > PlayerPrefs.GetInt ("Bestmirror")) {
				PlayerPrefs.SetInt ("Bestmirror", score);
				StartCoroutine (BestScoreEffect ());
				BestScoreTxt.SetActive (true);
			}
			tmBestscore.text = PlayerPrefs.GetInt ("Bestmirror").ToString ();
		}
		else if(GameManager.Instance.gameMode == GameMode.Shot)
		{
			if (score > PlayerPrefs.GetInt ("Bestshot")) {
				PlayerPrefs.SetInt ("Bestshot", score);
				StartCoroutine (BestScoreEffect ());
				BestScoreTxt.SetActive (true);
			}
			tmBestscore.text = PlayerPrefs.GetInt ("Bestshot").ToString ();

		}
		// The coin reward uses integer division, e.g. score 23 adds 4. It goes to the stored
		// value, not the local coins field.
		PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + score / 5);
		PlayerPrefs.SetInt ("Stickyshots", PlayerPrefs.GetInt ("Stickyshots") + score);
		tmCoins.text = PlayerPrefs.GetInt ("Coins").ToString ();
		tmGOScore.text = score.ToString ();
		if (comboscore > tempcombo)
			tempcombo = comboscore;
		tmCombo.text = tempcombo.ToString ();
		if (tempcombo > PlayerPrefs.GetInt ("Bestcombo"))
			PlayerPrefs.SetInt ("Bestcombo", tempcombo);
		tmBestcombo.text = PlayerPrefs.GetInt ("Bestcombo").ToString ();
		// In Survival a false isSurvival means the timer ran out, so the level is completed; true
		// means the hearts ran out first.
		if (GameManager.Instance.gameMode == GameMode.Survival) {
			if (!isSurvival)
				SurvivalComplete (true);
			else {
				isSurvival = false;
				SurvivalComplete (false);
			}
			othermodescore.SetActive(false);
		} else {
			survivalgameover.SetActive (true);
			othermodescore.SetActive(true);
		}
		GameoverEffect.SetActive(true);
		playbgeffect.transform.position = new Vector3(-0.08f,-2.71f,-1f);
		playbgeffect.SetActive(true);
		iTween.ScaleTo (GameOverScreen, iTween.Hash ("x", 1, "y", 1,"ignoretimescale",true,"easetype",iTween.EaseType.easeOutBack, "time", 0.5f));
	}
	IEnumerator BestScoreEffect(){
		yield return new WaitForSeconds (0.5f);
		Instantiate (Bestscoreparticle);
	}
	/// <summary>
	/// Success raises Surlevel, so the next SetBullets gives five more seconds; failure shows the
	/// time left.
	/// </summary>
	void SurvivalComplete(bool iscom){
		MainMenu.IsStop = true;
		tmSur.gameObject.SetActive (true);
		if (iscom) {
			survivallevelcom.SetActive (true);
			PlayerPrefs.SetInt ("Surlevel", PlayerPrefs.GetInt ("Surlevel") + 1);
			tmSur.text = "LEVEL\n"+PlayerPrefs.GetInt ("Surlevel").ToString ();
		} else {
			survivalgameover.SetActive (true);
			tmSur.text = timer.ToString ("f2") + " sec left";
		}
	}
	public void BtnPlay(){
		SoundManager.Instance.SoundBtn ();
		SceneManager.LoadScene ("Game");
	}
	/// <summary>
	/// Clears the carried score and the piano-mode flags before returning to the menu scene.
	/// </summary>
	public void BtnHome(){
		AdsManager.instance.CheckAds ();
		if (GameManager.Instance.IsPiano) {
			SoundManager.Instance.PianoModeOFF ();
		}
		MainMenu.conscore = 0;
		SoundManager.Instance.ispianomode = false;
		GameManager.Instance.IsPiano = false;
		SoundManager.Instance.SoundConOff ();
		SoundManager.Instance.SoundBtn ();
		SceneManager.LoadScene ("Menu");
	}
}
