/*
 * Plays looped background music on this object's own AudioSource and short effects through a pool
 * of extra sources, with on/off settings kept in PlayerPrefs under "Sound" and "Music", where 0
 * means on and 1 means off. Start reads those settings, sets every volume and starts the music,
 * and the two button handlers flip a flag and store it again. Each effect call starts a PlayAudio
 * coroutine that claims a free pool source for the length of its clip. The continue, destroy-all
 * and heart-shield sounds lower the music volume while they play and raise it again on stop, and
 * that ducking happens only while isMusic is true.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later instance leaves it unchanged.
    /// </summary>
    public static SoundManager Instance;

    public AudioClip MusicClips;
    private AudioSource myaudio;
    /// <summary>
    /// Pool for one-shot effects; a source whose clip is null counts as free.
    /// </summary>
    public AudioSource[] sfxas;
    public AudioSource conloopsound;
    public AudioSource sndHeartshieldloop;
    public AudioSource sndheartpianoloop;

    public AudioClip PianoMusic;
    public AudioClip sndBtn;
    public AudioClip sndSwipe;
    public AudioClip sndGift;
    public AudioClip sndCont;
    public AudioClip sndGameover;
    public AudioClip sndWronghit;
    public AudioClip sndStarteffect;
    public AudioClip sndrighthit;
    public AudioClip sndToucheffect;
    public AudioClip sndDestroyall;
    public AudioClip sndgift50;

    public AudioClip[] sndMsgpopup;
    public AudioClip[] PianoTunes;

    private int startnum;

    private float musictime;
    public bool ispianomode;

    public bool isMusic;
    public bool isSfx;
    int msgpopup;
    /// <summary>
    /// Index of the next piano tune played on a correct hit in piano mode.
    /// </summary>
    int pianotc;
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        } 
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
    void Start()
    {
        myaudio = GetComponent<AudioSource>();
        // Keeps the manager alive across scene loads, so the music keeps playing.
        DontDestroyOnLoad(transform);
        // A missing key is written as 0, which the checks below read as enabled.
        if (!PlayerPrefs.HasKey("Sound"))
        {
            PlayerPrefs.SetInt("Sound", 0);
        }
        if (!PlayerPrefs.HasKey("Music"))
        {
            PlayerPrefs.SetInt("Music", 0);
        }

        if (PlayerPrefs.GetInt("Sound") == 0 )
        {
            isSfx = true;
        }
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            isMusic = true;
        }

        if (!isSfx)
        {
            for (int i = 0; i < sfxas.Length; i++)
            {
                sfxas[i].volume = 0;
            }
        }
        else{
            for (int i = 0; i < sfxas.Length; i++)
            {
                sfxas[i].volume = 1;
            }
        }
        if (!isMusic)
        {
            myaudio.volume = 0;
        }
        else
        {
            myaudio.volume = 1;
        }
        ResuffleAndPlay();
    }

    /// <summary>
    /// Plays the single MusicClips clip on a loop; it is called from Start and again when piano
    /// mode ends.
    /// </summary>
    public void ResuffleAndPlay() { 
        myaudio.loop = true;
        myaudio.clip = MusicClips;
        myaudio.Play ();
    }

    public void PianoMode()
    {
        ispianomode = true;
        myaudio.loop = true;
        myaudio.clip = PianoMusic;
        myaudio.Play();
    }

    public void PianoModeOFF()
    {
        ispianomode = false;
        ResuffleAndPlay();
    }
	
	/// <summary>
	/// Returns at once when effects are off. Otherwise it plays the clip on the first source with
	/// no clip, at the given volume, waits clip.length seconds and then clears the clip to free the
	/// source. If every source is busy, the sound is dropped.
	/// </summary>
	IEnumerator PlayAudio(AudioClip clip,float volume)
	{
        if (!isSfx ) 
        {
            yield break;
        }
		for(int i=0; i<sfxas.Length; i++)
		{
			if(!sfxas[i].clip)
			{
				sfxas[i].clip = clip;
                sfxas[i].volume = volume;
				sfxas[i].Play();
				// While this wait runs, the source still holds a clip, so other calls skip it.
				yield return new WaitForSeconds(clip.length);
				sfxas[i].clip = null;
				break;
			}
		}
	}

    public void BtnMusic()
    {

        if (isMusic)
        {
            isMusic = false;
            myaudio.volume = 0;

            // Stores 1 for off, matching how Start reads the key.
            PlayerPrefs.SetInt("Music", 1);
        }
        else
        {
            isMusic = true;
            myaudio.volume = 1;
            PlayerPrefs.SetInt("Music", 0);
        }
    }
    public void BtnSfx()
    {
        if (isSfx)
        {
            isSfx = false;
            for (int i = 0; i < sfxas.Length; i++)
            {
                sfxas[i].volume = 0;

            }
            PlayerPrefs.SetInt("Sound", 1);
        }
        else
        {
            isSfx = true;
            for (int i = 0; i < sfxas.Length; i++)
            {
                sfxas[i].volume = 1;

            }
            PlayerPrefs.SetInt("Sound", 0);
        }
    }
	
	public void SoundBtn()
	{
        StartCoroutine(PlayAudio(sndBtn, 1));
	}
    public void SoundGift()
    {
        StartCoroutine(PlayAudio(sndGift, 1));
    }
	public void SoundSwipe()
	{
        StartCoroutine(PlayAudio(sndSwipe, 1));
	    
	}
	
	public void SoundGameover()
	{
        StartCoroutine(PlayAudio(sndGameover, 1));
	}
	
	public void SoundWrongHit()
	{
        StartCoroutine(PlayAudio(sndWronghit, 1));
	}
	
	public void SoundMsgpopup()
	{
        // Always plays the first entry of sndMsgpopup.
        StartCoroutine(PlayAudio(sndMsgpopup[0], 1));
		
	}
    public void SoundGift50()
	{
        StartCoroutine(PlayAudio(sndgift50, 1));
		
	}
	
	public void SoundRightHit()
	{
        // In piano mode, each correct hit plays the next tune in turn; with three tunes, hits play
        // 0, 1, 2, 0 and so on.
        if (!GameManager.Instance.IsPiano)
        {
            StartCoroutine(PlayAudio(sndrighthit, 1));
        }else{
            StartCoroutine(PlayAudio(PianoTunes[pianotc], 1));
            pianotc++;
            if (pianotc == PianoTunes.Length )
            {
                pianotc = 0;
            }
        }
	}

    public void SoundTutStick()
    {
        StartCoroutine(PlayAudio(sndrighthit, 1));
    }
	
	public void SoundTouchEffect()
	{
        StartCoroutine(PlayAudio(sndToucheffect, 0.3f));
	}
	
	public void SoundCon()
	{
        if (!isMusic)
        {
            return;
        }
        // The music drops to 0.1 while the continue loop plays; SoundConOff puts it back to 1 only
        // if music is on.
        myaudio.volume = .1f;
		conloopsound.Play();
	}
	public void SoundConOff()
	{
        if (isMusic)
        {
            myaudio.volume = 1f;
        }
		conloopsound.Stop();
	}
	
	public void SoundStartEffect()
	{
        StartCoroutine(PlayAudio(sndStarteffect, 1));
	}
	
    public void SoundDestroyAll()
    {
        if (isMusic)
        {
            // The music drops to 0.3 during the destroy-all effect, and StopDestroyAllsound
            // restores it.
            myaudio.volume = 0.3f;
        }
        StartCoroutine(PlayAudio(sndDestroyall, 1));
    }

    public void StopDestroyAllsound()
    {
        if (isMusic)
        {
            myaudio.volume = 1f;
        }
    }

    public void SoundHeartShieldBg()
    {
        if (!isMusic)
        {
            return;
        }
        myaudio.volume = 0.1f;   
        // Stop, Pause and Resume choose their source with the same IsPiano flag, so they reach the
        // loop started here only if that flag has not changed in between.
        if (!GameManager.Instance.IsPiano)
        {
            sndHeartshieldloop.Play();
        }
        else
        {
            sndheartpianoloop.Play();
        }
    }
    public void StopHeartShieldBg()
    {
        if (isMusic)
        {
            myaudio.volume = 1f;
        }
        if (!GameManager.Instance.IsPiano)
        {
            sndHeartshieldloop.Stop();
        }
        else
        {
            sndheartpianoloop.Stop();
        }
    }

    /// <summary>
    /// Leaves the music volume as it is; ResumeHeartShieldBg lowers it to 0.1 again, and when music
    /// is off it returns without unpausing.
    /// </summary>
    public void PauseHeartShieldBg()
    {
        if (!GameManager.Instance.IsPiano)
        {
            sndHeartshieldloop.Pause();
        }
        else
        {
            sndheartpianoloop.Pause();
        }
    }

    public void ResumeHeartShieldBg()
    {
        if (!isMusic)
        {
            return;
        }
        myaudio.volume = 0.1f;
        if (!GameManager.Instance.IsPiano)
        {
            sndHeartshieldloop.UnPause();
        }
        else
        {
            sndheartpianoloop.UnPause();
        }
    }
}
