/*
 * Saves each letter's position, lifts every letter 300 units, and after 0.1 s drops them back one
 * by one with iTween. Each drop takes 1 s at a steady rate and starts 0.1 s after the one before.
 */
using UnityEngine;
using System.Collections;

public class TitleTextEffect : MonoBehaviour
{

    public GameObject[] textletter;
    /// <summary>
    /// Needs at least as many entries as textletter; Start fills it.
    /// </summary>
    public Vector3[] letterstartpos;
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < textletter.Length; i++)
        {
            letterstartpos[i] = textletter[i].transform.position;
        }
        foreach (GameObject item in textletter)
        {
            item.transform.position = new Vector3(item.transform.position.x, item.transform.position.y + 300, item.transform.position.z);
        }
        StartCoroutine(StartEffect()); 
			}
    IEnumerator StartEffect()
    {
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < textletter.Length; i++)
        {
            iTween.MoveTo(textletter[i], iTween.Hash("y", letterstartpos[i].y, "time", 1, "easetype", iTween.EaseType.linear));
            yield return new WaitForSeconds(0.1f);
        }
    }
}
