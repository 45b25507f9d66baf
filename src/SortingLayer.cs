/*
 * Applies layerno as sorting order to the renderer and to any trail renderer.
 */
using UnityEngine;

public class SortingLayer : MonoBehaviour {
	public int layerno;
	// Use this for initialization
	void Start () {
	GetComponent<Renderer>().sortingOrder=layerno;
		if(GetComponent<TrailRenderer>()){
			GetComponent<TrailRenderer>().sortingOrder=layerno;
		}
	}
}
