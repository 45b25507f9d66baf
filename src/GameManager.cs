/*
 * Runs a round of the stick-tapping game. It picks the theme, the stick textures and the starting
 * speed from the selected mode, then stacks a pool of sticks upward at a fixed gap. Other code
 * hands passed sticks to RepositionStick, which scores each one, moves it to the top of the stack,
 * recolours it and sometimes turns it into a power-up. Speed rises slowly with score and is ramped
 * down and back up by slow motion in Update. Other scripts reach it through the static Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first GameManager to wake; later ones leave it untouched.
	/// </summary>
	public static GameManager Instance;

	public GameObject NormalTheme;
	public GameObject Pianotheme;
	public GameObject flashtheme;
    public GameObject SurvivalTheme;
    public GameObject FadeFlash;
    public GameObject SurMenu;
    public GameObject surgame;

    public GameObject sticks;
	public Texture PinkTexture;
	public Texture YellowTexture;
	public Texture BlackTexture;
	public Texture WhiteTexture;
	public Texture [] PowerupTexture;

	public Texture Pinkl1tex;
	public Texture Pinkl2tex;
	public Texture yellowl1tex;
	public Texture yellowl2tex;

    /// <summary>
    /// Textures for the left (Pink-tagged) and right (Yellow-tagged) sticks, set per mode in Start.
    /// </summary>
    Texture leftSideTex;
    Texture RightSideTex;

    public List<GameObject> StickList = new List<GameObject>();
    /// <summary>
    /// Height of the last stick placed by ResetSticks or CreateSticks; ResetSticks restarts it at
    /// 5.
    /// </summary>
    Vector3 laspos = new Vector3(0,5,0);
	/// <summary>
	/// Top stick of the stack; RepositionStick places a recycled stick one gap above it.
	/// </summary>
	Transform laststick;
	float ypos=5;
	float stickgap=0.8f;
	public float stickspeed;
	public int Score;
	public TextMesh tmLevel ;
    public TextMesh tmSeconds;
    public GameMode gameMode;
	public bool IsPiano;
	public GameObject NormalPink;
	public GameObject NormalYellow;
	public GameObject NoramlWhite;
	public GameObject NormalBlack;
    public GameObject Arrowpink;
    public GameObject ArrowYellow;
    public ParticlePlayground.PlaygroundParticlesC StartParticle;

    public bool IsPowerOn;
    public GameObject DestroyArrow;
    public GameObject WaveSlow;
    public GameObject HeartShield;
    public GameObject WhiteFlash;

    /// <summary>
    /// Slow-motion state read by Update: issm marks the effect as running, and it passes through a
    /// down, wait and up phase in that order, each with its own flag; tempsmtime paces the speed
    /// steps and waitsmtime times the hold.
    /// </summary>
    float tempsmtime;
    float waitsmtime;
    bool isdownsm;
    bool isupsm;
    bool iswaitsm;
    bool issm;

    public Material BG;
    public Color bgpower0;

    float tempspeed;
    public GameObject Rocket;
    public bool isDestroyall;
    /// <summary>
    /// Counts destroy-arrow pickups between full destroy-all triggers.
    /// </summary>
    int destroyallpowercount;
    /// <summary>
    /// Set by Reset so that a pending ChangeColor leaves IsPowerOn alone.
    /// </summary>
    bool isReset;

    /// <summary>
    /// Tell PauseBack whether each flash loop is mid-cycle, so it does not start a second copy.
    /// </summary>
    bool isflashactive;
    bool iswhiteactive;
    public GameObject ComboEffect;

    /// <summary>
    /// Shot mode run state: shotno is the run length, tempsn counts the sticks placed in it, and
    /// isshotyellow picks the run's colour.
    /// </summary>
    int shotno;
    int tempsn;
    bool isshotyellow;
    bool isshotpink;
    
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        // Applied on every wake, even by an instance that does not become Instance.
        Application.targetFrameRate=60;

    }

    // Use this for initialization
    void Start()
    {
        Score = 0;
        // playmode is cast straight to GameMode, so its integer must match the enum order.
        gameMode = (GameMode)MainMenu.playmode;
        if (gameMode == GameMode.Normal || gameMode == GameMode.Mirror)
        {
            stickspeed = 2f;
            NormalTheme.SetActive(true);
            leftSideTex = PinkTexture;
            RightSideTex = YellowTexture;
        }
        else if (gameMode == GameMode.Piano)
        {
            stickspeed = 2f;
            Pianotheme.SetActive(true);
            IsPiano = true;
            leftSideTex = BlackTexture;
            RightSideTex = WhiteTexture;
        }
        else if (gameMode == GameMode.Flash)
        {
            stickspeed = 2f;
            flashtheme.SetActive(true);
            leftSideTex = PinkTexture;
            RightSideTex = YellowTexture;
        }
        else if (gameMode == GameMode.Survival)
        {
            stickspeed = 3f;
            SurvivalTheme.SetActive(true);
            // The stored level is zero based: a saved 2 shows level 3 and a target of 15 seconds.
            int level = PlayerPrefs.GetInt("Surlevel") + 1;
            tmLevel.text = "Level   " + level;
            tmSeconds.text = "survive for " + level * 5 + " seconds";
            leftSideTex = PinkTexture;
            RightSideTex = YellowTexture;
        }
        else if(gameMode==GameMode.Shot)
        {
             stickspeed = 3f;
            NormalTheme.SetActive(true);
            // Shot mode starts with a run of 4 to 7 sticks of one colour; later runs are 7 to 12
            // long.
            shotno = Random.Range(4, 8);
            leftSideTex = PinkTexture;
            RightSideTex = YellowTexture;
        }

        // Recorded before a continued game replaces the speed below.
        tempspeed = stickspeed;
        StartCoroutine(StartGameByMode());
        // A positive MainMenu.conscore makes the speed saved in MainMenu.laststickspeed replace
        // the mode's base speed.
        if(MainMenu.conscore>0)
        {
            stickspeed = MainMenu.laststickspeed;
        }
    }

    /// <summary>
    /// Clears the power-up markers, then after a short intro (longer in Survival, where the level
    /// banner scales open and shut) sets the bullets, fires the start particles and calls StartGame
    /// one second later.
    /// </summary>
    IEnumerator StartGameByMode()
    {
        IsPowerOn = false;
        DestroyArrow.SetActive(false);
        WaveSlow.SetActive(false);
        if (gameMode == GameMode.Normal || gameMode==GameMode.Flash || gameMode==GameMode.Mirror || gameMode==GameMode.Piano || gameMode==GameMode.Shot)
        {
            UIManager.Me.SetBullets();
            StartParticle.Emit(true);
            yield return new WaitForSeconds(1);
            StartGame();
        }
        else if (gameMode == GameMode.Survival)
        {
            yield return new WaitForSeconds(0.5f);
            iTween.ScaleTo(SurMenu, iTween.Hash("y", 2, "easetype", iTween.EaseType.linear, "time", 0.5f));
            yield return new WaitForSeconds(1);
            iTween.ScaleTo(SurMenu, iTween.Hash("y", 0, "easetype", iTween.EaseType.linear, "time", 0.5f));
            yield return new WaitForSeconds(1);
            UIManager.Me.SetBullets();
            surgame.SetActive(true);
            StartParticle.Emit(true);
            yield return new WaitForSeconds(1);
            StartGame();
        }

    }

    public void ResetSticks()
    {
        // Restarts the stack at height 5, so the first stick lands at 5.8 and the next at 6.6,
        // each one stickgap above the one before.
        laspos = new Vector3(0,5,0);
        for (int i = 0; i < StickList.Count; i++)
        {
            StickList[i].transform.localPosition = new Vector3(0, laspos.y + stickgap, 0);
            laspos = StickList[i].transform.localPosition;
            // After the loop this holds the highest stick, the anchor that RepositionStick builds
            // on.
            laststick = StickList[i].transform;

            // True means the right side: Yellow tag and right texture, with false as the second
            // SetMusicNote argument; the left side passes true.
            if (getsticknumber())
            {
                StickList[i].GetComponent<MeshRenderer>().material.mainTexture = RightSideTex;
                StickList[i].tag = "Yellow";
                StickList[i].GetComponent<StickScript>().SetMusicNote(IsPiano,false);

            }
            else
            {
                StickList[i].GetComponent<MeshRenderer>().material.mainTexture = leftSideTex;
                StickList[i].tag = "Pink";
                StickList[i].GetComponent<StickScript>().SetMusicNote(IsPiano, true);
            }
            StickList[i].SetActive(true);
        }
    }

    public void StartGame()
    {
        UIManager.Me.NormalStickEffect.SetActive(true);
        DestroyArrow.SetActive(false);
        WaveSlow.SetActive(false);
        SoundManager.Instance.SoundStartEffect();
        ResetSticks();
       // Taps are allowed only once the sticks are in place.
       UIManager.Me.iscantap=true;
        isReset = false;
        IsPowerOn = false;
        if (gameMode == GameMode.Flash)
        {
           StartCoroutine(FlashFadeEffect());
           StartCoroutine(WhiteFlashEffect());
        }
    }


    void Update()
    {
        // The S key starts slow motion directly, like StartSlowMotion but without hiding the wave
        // marker.
        if (Input.GetKeyDown(KeyCode.S))
        {
            StartCoroutine(SlowMotion());
        }
        if (issm)
        {
            // Returning here freezes the slow-motion timers while the game is stopped.
            if (MainMenu.IsStop)
                return;

            if (isdownsm)
            {
                // Lowers speed by 0.1 every 0.2 seconds until it is 1 or less; from 2 that is
                // about ten steps, roughly two seconds.
                if (stickspeed > 1)
                {
                    tempsmtime += Time.deltaTime;
                    if (tempsmtime > 0.2f)
                    {
                        tempsmtime = 0;
                        stickspeed -= .1f;
                    }
                }
                else
                {
                    isdownsm = false;
                    iswaitsm = true;
                }
            }

            if(iswaitsm)
            {
                waitsmtime += Time.deltaTime;
                // Holds the low speed for five seconds before ramping back up.
                if(waitsmtime>5)
                {
                    waitsmtime = 0;
                    isupsm = true;
                    iswaitsm = false;
                }
            }

            if(isupsm)
            {
                // Raises speed by 0.1 every 0.4 seconds back to tempspeed, so recovery runs at
                // half the pace of the drop; reaching it ends slow motion and clears IsPowerOn, so
                // a new power-up can appear.
                if (stickspeed < tempspeed) {
                    tempsmtime += Time.deltaTime;
                    if (tempsmtime > 0.4f)
                    {
                        tempsmtime = 0;
                        stickspeed += .1f;
                    }
                }
                else
                {
                    IsPowerOn = false;
                    isupsm = false;
                    issm = false;
                }
            }

        }
    }

    /// <summary>
    /// Only sets the flags; Update makes the speed changes frame by frame.
    /// </summary>
    IEnumerator SlowMotion()
    {
        // Captures the current speed as the target that the ramp-up returns to, unless a slow
        // motion already under way holds it.
        if (!issm)
            tempspeed = stickspeed;
        issm = true;
        isdownsm = true;
        yield return new WaitForSeconds(.1f);
    }

    public void StartSlowMotion()
    {
        WaveSlow.SetActive(false);
        StartCoroutine(SlowMotion());
    }

    public void DestroyAllSticks(Transform trans)
    {
        // The first call only counts; the next call outside piano mode slows time to 0.07 and
        // resets the count, so every second destroy-arrow pickup triggers it.
        if (destroyallpowercount == 1 && !IsPiano)
        {
            isDestroyall= true;
            Time.timeScale = 0.07f;
            SoundManager.Instance.SoundDestroyAll();
            destroyallpowercount = 0;
        }
        else
            destroyallpowercount++;
        DestroyArrow.SetActive(false);
        // IsPowerOn clears after five seconds unless Reset or a stop comes first.
        StartCoroutine(ChangeColor(5));
        // The rocket spawns at the stick's height, centred horizontally.
        Instantiate(Rocket, new Vector3(0, trans.position.y, 0), Quaternion.identity);
    }

    /// <summary>
    /// Waits the given seconds, and leaves the power flag alone if a reset happened or the game is
    /// stopped.
    /// </summary>
    IEnumerator ChangeColor(float time)
    {
       yield return new WaitForSeconds(time);
        if(!isReset && !MainMenu.IsStop)
        IsPowerOn = false;
    }

    public void ActiveHos()
    {
        UIManager.Me.DoHeartLock();
        HeartShield.SetActive(false);
    }

    public void Reset()
    {
         isReset = true;
         IsPowerOn =false;
    }

    public void UpdateScore()
    {
        // Speed grows by 0.05 on every fifth point while it is below 3.5; starting from 2, that
        // takes about 30 steps, reached near score 150.
        Score++;

        if(Score%5==0 && stickspeed <3.5f)
        {
            stickspeed+=0.05f;
        }
    }

    IEnumerator SlowMotionEffect()
    {
        Time.timeScale=0.1f;
        yield return new WaitForSeconds(1);
        Time.timeScale=1;
    }

    IEnumerator WhiteFlashEffect()
    {
        iswhiteactive = true;
        // Integer Random.Range excludes the top, so each wait is 1 or 2 seconds and each burst has
        // 3 or 4 flashes, each 0.05 s on and 0.05 s off.
        yield return new WaitForSeconds( Random.Range(1,3));
        int rn = Random.Range(3,5);
        for(int i=0;i<rn;i++)
        {
        WhiteFlash.SetActive(true);
       yield return new WaitForSeconds(.05f);
        WhiteFlash.SetActive(false);
        yield return new WaitForSeconds(.05f);
        }

        yield return new WaitForSeconds( Random.Range(1,3));
        iswhiteactive = false;
        // Restarts itself until the game stops; PauseBack starts it again later.
        if(!MainMenu.IsStop)
         StartCoroutine(WhiteFlashEffect());
    }


    IEnumerator FlashFadeEffect()
    {
        isflashactive = true;
        yield return new WaitForSeconds(3);
        // The fade uses unscaled time, so it keeps full pace when Time.timeScale is lowered.
        iTween.FadeTo(FadeFlash, iTween.Hash("a", 1, "time", .3f,"ignoretimescale" , true));
        yield return new WaitForSeconds(.6f);
        iTween.FadeTo(FadeFlash, iTween.Hash("a", 0, "time", .3f, "ignoretimescale", true));
        yield return new WaitForSeconds(3);
        isflashactive = false;
        if(!MainMenu.IsStop)
        StartCoroutine(FlashFadeEffect());
    }

    /// <summary>
    /// Called on resume: restarts any flash loop that ended while stopped, and uses the active
    /// flags so that a loop still mid-cycle is not doubled.
    /// </summary>
    public void PauseBack()
    {
        if (gameMode == GameMode.Flash)
        {
            if (!isflashactive)
            {
                StartCoroutine(FlashFadeEffect());
            }

            if (!iswhiteactive)
            {
                StartCoroutine(WhiteFlashEffect());
            }
        }
       
    }

    /// <summary>
    /// Turns a stick into one of three power-ups by tagging it and parenting a marker object to it;
    /// skipped in Survival mode and while another power-up is live, since each marker is a single
    /// shared object.
    /// </summary>
    void MakePowerUp(GameObject stick)
    {
        if (gameMode == GameMode.Survival)
            return;

        if (IsPowerOn)
            return;

        IsPowerOn = true;

        // Picks 0 to 2: DA gets the destroy arrow, SM the slow wave and HS the heart shield.
        int rn = Random.Range(0,3);
        if (rn==0)
        {
            stick.GetComponent<MeshRenderer>().material.mainTexture = PowerupTexture[Random.Range(0, PowerupTexture.Length)];
            stick.tag = "DA";
            // Power-up sticks pass false, false to SetMusicNote whatever the theme.
            stick.GetComponent<StickScript>().SetMusicNote(false, false);
            DestroyArrow.transform.parent = stick.transform;
            DestroyArrow.transform.localPosition = new Vector3(0, 0, -.5f);
            DestroyArrow.SetActive(true);

        }
        else if(rn==1)
        {
            stick.GetComponent<MeshRenderer>().material.mainTexture = PowerupTexture[Random.Range(0, PowerupTexture.Length)];
            stick.tag = "SM";
            stick.GetComponent<StickScript>().SetMusicNote(false, false);
            WaveSlow.transform.parent = stick.transform;
            WaveSlow.transform.localPosition = new Vector3(0, -.08f, -.5f);

            WaveSlow.SetActive(true);
        }
        else if (rn == 2)
        {
            stick.GetComponent<MeshRenderer>().material.mainTexture = PowerupTexture[Random.Range(0, PowerupTexture.Length)];
            stick.tag = "HS";
            stick.GetComponent<StickScript>().SetMusicNote(false, false);
            HeartShield.transform.parent = stick.transform;
            HeartShield.transform.localPosition = new Vector3(0, 0, -.5f);
            HeartShield.SetActive(true);
        }
    }

    /// <summary>
    /// Recycles a passed stick. It spawns the matching break effect at the stick's old spot
    /// (shifted one unit back on z in piano mode), scores, moves the stick one gap above the
    /// current top stick and recolours it. Passing the top stick itself, matched by name, does
    /// nothing.
    /// </summary>
    public void RepositionStick(GameObject stick)
    {
        if (stick.name == laststick.name)
            return;

        // Power-up tags (DA, SM, HS) match neither branch, so no break effect spawns for them.
        if (stick.tag == "Pink")
        {
            if (!IsPiano)
            Instantiate(NormalPink, stick.transform.position, Quaternion.Euler(0, 0, 90));
            else
                Instantiate(NormalBlack, stick.transform.position + Vector3.back, Quaternion.Euler(0, 0, 90));
        }
        else if (stick.tag == "Yellow")
        {
            if (!IsPiano)
            Instantiate(NormalYellow, stick.transform.position, Quaternion.Euler(0, 0, 90));
            else
                Instantiate(NoramlWhite, stick.transform.position + Vector3.back, Quaternion.Euler(0, 0, 90));

        }

        UpdateScore();
        // Builds on the current top stick, so spacing stays even whatever the pool size.
        stick.transform.localPosition = new Vector3(0, laststick.localPosition.y + stickgap, 0);
        laststick = stick.transform;
        if (getsticknumber())
        {
            stick.GetComponent<MeshRenderer>().material.mainTexture = RightSideTex;
            stick.tag = "Yellow";
            stick.GetComponent<StickScript>().SetMusicNote(IsPiano,false);

        }
        else
        {
            stick.GetComponent<MeshRenderer>().material.mainTexture = leftSideTex;
            stick.tag = "Pink";
            stick.GetComponent<StickScript>().SetMusicNote(IsPiano,true);
        }

         // Uses the combo count kept in UIManager: every multiple of five, zero included, offers a
         // power-up, which MakePowerUp may still refuse.
         if (UIManager.Me.comboscore % 5 == 0)
            MakePowerUp(stick);
    }

    /// <summary>
    /// Picks the colour of the next stick, with true meaning right (Yellow); outside Shot mode it
    /// is a coin flip, and Shot mode deals runs of one colour, beginning with Pink because
    /// isshotyellow starts false.
    /// </summary>
    bool getsticknumber()
    {
        bool isRight= true;
        if (gameMode == GameMode.Shot)
        {
            // When a run ends, the call that ends it draws a new length of 6 to 11 and returns the
            // new colour. For example, a Yellow run with shotno 4 returns four Yellows, then the
            // fifth call starts the Pink run and returns false.
            if (isshotyellow)
            {
                if (tempsn < shotno)
                {
                    tempsn++;
                    isRight = true;
                }
                else
                {
                    tempsn= 0;
                    shotno = Random.Range(6,12);
                    isshotyellow = false;
                    isRight = false;
                }
            }
            else
            {
               if (tempsn < shotno)
                {
                    tempsn++;
                    isRight = false;
                }
                else
                {
                    tempsn = 0;
                    shotno = Random.Range(6,12);
                    isshotyellow = true;
                }
            }
        }
        else
        {
            // The integer range gives 0 or 1, so each colour has even odds.
            if (Random.Range(0, 2) >= 1)
            {
                isRight = true;
            }
            else
            {
                isRight = false;
            }
        }

        return isRight;
    }

    /// <summary>
    /// Activates the first inactive pooled stick 1.5 above laspos with a random colour, then
    /// returns; if every stick is active, it adds a fresh copy of the stick prefab to the pool
    /// instead.
    /// </summary>
    void CreateSticks()
    {
        for (int i = 0; i < StickList.Count; i++)
        {
            if (!StickList[i].activeInHierarchy)
            {
                StickList[i].transform.position = new Vector3(0,  laspos.y + 1.5f, 0);
                laspos = StickList[i].transform.position;
                if (Random.Range(0, 2) < 1)
                {
                    StickList[i].GetComponent<MeshRenderer>().material.mainTexture = RightSideTex;
                    StickList[i].tag = "Yellow";
                }
                else
                {
                    StickList[i].GetComponent<MeshRenderer>().material.mainTexture = leftSideTex;
                    StickList[i].tag = "Pink";
                }
                StickList[i].transform.localScale = new Vector3(10.24f, .7f, 1);
                StickList[i].SetActive(true);
                return;
            }
        }
         AddStick();
    }

    void AddStick()
    {
        StickList.Add(Instantiate(sticks));
    }
}
