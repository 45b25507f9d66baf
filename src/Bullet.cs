/*
 * Moves a bullet upward every physics step and deactivates it when it hits the top limit; while
 * active it shows one of four trail objects, chosen by its tag and by whether the game runs the
 * piano theme.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    Transform myTrans;
    public float Speed;
    string mytag;
    public GameObject YellowT;
    public GameObject PinkT;
    public GameObject WhiteT;
    public GameObject BlackT;
    bool ispiano;

    void Awake()
    {
        // Cached once here, so OnEnable and OnDisable choose between the same pair of trails every
        // time.
        ispiano = GameManager.Instance.IsPiano;
    }

    // Use this for initialization
    void Start()
    {
        myTrans = GetComponent<Transform>();
    }

    void OnEnable()
    {
        mytag = gameObject.tag;

        // Any tag other than Yellow takes the pink trail, or the black one in piano mode.
        if (mytag == "Yellow")
        {
            if(!ispiano)
            YellowT.SetActive(true);
            else
            WhiteT.SetActive(true);
        }
        else
        {
            if (!ispiano)
                PinkT.SetActive(true);
            else
                BlackT.SetActive(true);
        }
    }

    void OnDisable()
    {
        mytag = gameObject.tag;

        if (mytag == "Yellow")
        {
            if (!ispiano)
            YellowT.SetActive(false);
            else
            WhiteT.SetActive(false);
        }
        else
        {
            if (!ispiano)
            PinkT.SetActive(false);
            else
                BlackT.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        // Skipped while the game is stopped, so bullets freeze in place.
        if (MainMenu.IsStop)
            return;
        myTrans.Translate(Vector3.up * Speed * Time.deltaTime);

    }


    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Toplimit")
        {
            gameObject.SetActive(false);
        }
    }

}
