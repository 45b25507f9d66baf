/*
 * Waits one second after the scene starts, then loads the "Menu" scene.
 */
using UnityEngine;
using System.Collections;

public class SplashScene : MonoBehaviour {
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1);
        Application.LoadLevel("Menu");
    }
}
