using UnityEngine;

public class RotateMe : MonoBehaviour
{
    public float speed;

    // Update is called once per frame
    void Update()
    {
        // speed is in degrees per second. Unscaled time keeps it turning when timeScale is 0 or
        // slowed.
        transform.Rotate(0, 0, speed * Time.unscaledDeltaTime);
    }
}
