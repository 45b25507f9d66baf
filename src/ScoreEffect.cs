/*
 * Floating combo label: shows "+ " and the current combo score, rises one unit over a second while
 * fading, and is destroyed after 1.5 s.
 */
using UnityEngine;
using System.Collections;

public class ScoreEffect : MonoBehaviour
{
    TextMesh tmtxt;

    IEnumerator Start()
    {

        tmtxt = GetComponent<TextMesh>();
        tmtxt.text = "+ " + UIManager.Me.comboscore;
        iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y + 1, "time", 1, "easetype", iTween.EaseType.linear));
        iTween.FadeTo(gameObject, iTween.Hash("a", 0));
        yield return new WaitForSeconds(1.5f);
        Destroy(gameObject);
    }
}
