using UnityEngine;

/// <summary>
/// Holds its own transform and a destination point but does not move the camera.
/// </summary>
public class CameraMove : MonoBehaviour
{
    Transform myTrans;
    Vector3 destination = new Vector3(0, 100, -10);

    // Use this for initialization
    void Start()
    {
        myTrans = GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
