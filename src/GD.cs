/*
 * Holds two static flags for sound and music, shared globally.
 */
using UnityEngine;

public class GD : MonoBehaviour 
{
    public static bool isSound;
    public static bool isMusic;

}
