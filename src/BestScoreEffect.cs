/*
 * Turns on each best-score effect object in array order, one every 0.2 seconds, as soon as the
 * component starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BestScoreEffect : MonoBehaviour
{
    public GameObject[] Besteffect; 

    private IEnumerator Start()
    {
        for(int i=0;i< Besteffect.Length; i++)
        {
            Besteffect[i].SetActive(true);
            yield return new WaitForSeconds(0.2f);
        }
    }
}
