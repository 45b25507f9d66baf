/*
 * Moves a tutorial bullet along its local up axis at Speed per second on each physics step, unless
 * MainMenu.IsStop is set. It turns on the trail that matches its tag when enabled and turns it off
 * when disabled.
 */
using UnityEngine;

public class TutBullet : MonoBehaviour {
	
	private Transform myTrans;
	public float Speed;
	string mytag;

    public GameObject YellowT;
    public GameObject PinkT;    
	void Awake()
	{

	}
	// Use this for initialization
	void Start () {
		myTrans= GetComponent<Transform>();
	}
    void OnEnable()
    {
        mytag = gameObject.tag;
        // Any tag other than Yellow turns on the pink trail.
        if (mytag == "Yellow")
        {
            YellowT.SetActive(true);

        }
        else
        {
            PinkT.SetActive(true);
        }
    }
    void OnDisable()
    {
        // The tag is read again, so the trail switched off is the one for the current tag.
        mytag = gameObject.tag;
        if (mytag == "Yellow")
        {
            YellowT.SetActive(false);

        }
        else
        {
            PinkT.SetActive(false);
        }
    }
	void FixedUpdate()
	{

        if (MainMenu.IsStop)
        {
            return;
        }
		// In FixedUpdate, Time.deltaTime gives the fixed step, so speed stays in units per second.
		myTrans.Translate(Vector3.up * Speed * Time.deltaTime);
		
	}
}
