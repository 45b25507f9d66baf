/*
 * Moves the stick toward (0,-10,0) at GameManager's shared stickspeed unless MainMenu.IsStop is
 * set, and settles what happens on collisions. A "Rocket" hit, or a hit by a bullet whose tag
 * matches the stick, adds score and passes the stick to GameManager to be placed again. Sticks
 * tagged SM, DA or HS first start slow motion, destroy-all or ActiveHos. A bullet of the other
 * color spawns an arrow where it hit and reports a wrong hit. Any Yellow or Pink bullet is
 * switched off on contact.
 */
using UnityEngine;
using System.Collections;

public class StickScript : MonoBehaviour
{
    //stick script
    private Transform myTrans;
    /// <summary>
    /// A fixed point below the play area that the stick moves toward.
    /// </summary>
    private Vector3 destination = new Vector3(0, -10, 0);
    public float speed;
    public GameObject Mnote0;
    public GameObject Mnote1;
    string mytag;
    int sizecount;
    private Material myMat;

    void Start()
    {
        myTrans = GetComponent<Transform>();
        myMat = GetComponent<Renderer>().material;
        mytag = gameObject.tag;
    }
    void OnEnable()
    {
      
    }
	/// <summary>
	/// Shows Mnote0 for a left stick and Mnote1 for a right one, or neither outside piano mode. It
	/// also reads the tag again, so a tag change made before this call counts in collisions.
	/// </summary>
	public void SetMusicNote(bool ispiano,bool Isleft)
    {
        if (ispiano)
        {
            if (Isleft)
            {
                Mnote0.SetActive(true);
                Mnote1.SetActive(false);

            }
            else
            {
                Mnote0.SetActive(false);
                Mnote1.SetActive(true);

            }
        }else{

            Mnote0.SetActive(false);
            Mnote1.SetActive(false);
        }
        mytag = gameObject.tag;
    }
    IEnumerator Deactive()
    {
        yield return new WaitForSeconds(10);
        gameObject.SetActive(false);
    }
    void Update()
    {
        if (MainMenu.IsStop)
        {
            return;
        }
        myTrans.position = Vector3.MoveTowards(myTrans.position, destination,
           GameManager.Instance.stickspeed * Time.deltaTime);

    }
    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Rocket")
        {
            UIManager.Me.UpdateScore();
            GameManager.Instance.RepositionStick(gameObject);
        }
        else if (other.CompareTag("Yellow") || other.CompareTag("Pink"))
        {
            other.gameObject.SetActive(false);
            // The stick's own special tag is checked before the colors are compared, so special
            // sticks take a bullet of either color.
            if (mytag=="SM")
            {
                GameManager.Instance.StartSlowMotion();
                UIManager.Me.UpdateScore();
                GameManager.Instance.RepositionStick(gameObject);
            }
            else if (mytag == "DA")
            {
                GameManager.Instance.DestroyAllSticks(myTrans);
                UIManager.Me.UpdateScore();
                GameManager.Instance.RepositionStick(gameObject);
            }
            else if (mytag == "HS")
            {
                GameManager.Instance.ActiveHos();
                UIManager.Me.UpdateScore();
                GameManager.Instance.RepositionStick(gameObject);
            }
            else if (other.tag == mytag)
            {
                UIManager.Me.UpdateScore();

                GameManager.Instance.RepositionStick(gameObject);
              
                

            }
            else
            {
			   if(other.tag =="Yellow")
				{
                    Instantiate(GameManager.Instance.ArrowYellow, other.transform.position, Quaternion.identity);
				}else if(other.tag =="Pink")
				{
                    Instantiate(GameManager.Instance.Arrowpink, other.transform.position, Quaternion.identity);
				}
                UIManager.Me.WrongHit();
            }
        }

        // This check runs apart from the bullet branches.
        if (other.CompareTag("Finish"))
        {
            UIManager.Me.CheckConorOver();
        }
    }
}
