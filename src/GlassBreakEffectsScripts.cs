/*
 * Plays a broken-glass effect: each listed sprite gets a random upward push, then fades, spins and
 * is destroyed after half a second, and the whole effect object is destroyed after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GlassBreakEffectsScripts : MonoBehaviour {
	public List<SpriteRenderer> AllSprites= new List<SpriteRenderer>();

	// Use this for initialization
	void Start () 
	{
		for (int  i = 0; i < AllSprites.Count; i++)
		{
			// Integer Random.Range excludes the top, so the push is a force of 0 to 199.
			AllSprites[i].transform.GetComponent<Rigidbody2D>().AddForce( Vector2.up* Random.Range(0,200));

            iTween.FadeTo(AllSprites[i].gameObject, iTween.Hash("a", 0, "time", .5f, "easetype", iTween.EaseType.easeInExpo));
            iTween.RotateAdd(AllSprites[i].gameObject, iTween.Hash("z", Random.Range(-180,180), "time", .5f, "easetype", iTween.EaseType.linear));
            StartCoroutine(DestoryObjsFunc(AllSprites[i].gameObject));

		}
        StartCoroutine(DestoryMainObjsFunc());

       
    }

    IEnumerator DestoryObjsFunc(GameObject AllObjs)
    {
        yield return new WaitForSeconds(.5f);
        Destroy(AllObjs);
    }

    IEnumerator DestoryMainObjsFunc()
    {
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }


}
