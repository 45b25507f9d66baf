/*
 * A tutorial stick that slides toward (0,-10,0) at 1.25 units per second while MainMenu.IsStop is
 * false. When a Pink or Yellow bullet enters, it spawns the matching normal stick at its own
 * position, turned 90 degrees about z. It then plays the tutorial hit sound and switches off both
 * itself and the bullet, so either color counts as a hit here.
 */
using UnityEngine;

public class TutStick : MonoBehaviour
{
    //stick script
    private Transform myTrans;
    private Vector3 destination = new Vector3(0, -10, 0);
    private float speed = 1.25f;

    public GameObject NormalPink;
    public GameObject NormalYellow;

    void Start()
    {
        myTrans = GetComponent<Transform>();
    }
    void OnEnable()
    {

    }
    // Update is called once per frame
    void Update()
    {
        if (MainMenu.IsStop)
        {
            return;
        }
        myTrans.position = Vector3.MoveTowards(myTrans.position, destination, speed * Time.deltaTime);

    }
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Yellow") || other.CompareTag("Pink"))
        {
 
            if (other.CompareTag("Pink"))
            {
                Instantiate(NormalPink, this.transform.position, Quaternion.Euler(0, 0, 90));
            }
            else if(other.CompareTag("Yellow"))
            {
                Instantiate(NormalYellow, this.transform.position, Quaternion.Euler(0, 0, 90));
            }
            SoundManager.Instance.SoundTutStick();
            other.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
    }
}
