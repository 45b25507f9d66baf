/*
 * Makes a button pulse by scaling it to newvalue and back forever over etime seconds, ignoring
 * time scale so it keeps moving when time scale is zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HighlightBtnEffect : MonoBehaviour
{
    public float newvalue;
    public float etime=1;

    // Use this for initialization
    void Start()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("x", newvalue, "y", newvalue, "time", etime, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong,"ignoretimescale",true));
    }

    IEnumerator ShakeEffect()
    {
        yield return new WaitForSeconds(4);
        StartCoroutine(ShakeEffect());
    }

}
