/*
 * Moves the object along its own up axis at 15 units per second; on entering the trigger named
 * Toplimit it restores normal time scale, clears the destroy-all flag, stops its sound and
 * destroys itself.
 */
using UnityEngine;

public class RocketScript : MonoBehaviour
{
    Transform myTrans;

    // Use this for initialization
    void Start()
    {
        gameObject.name = "Rocket";
        myTrans = GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        myTrans.Translate(Vector3.up * 15 * Time.deltaTime);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Toplimit")
        {
            Time.timeScale = 1;
            GameManager.Instance.isDestroyall = false;
            SoundManager.Instance.StopDestroyAllsound();
            Destroy(gameObject);
        }
    }
}
