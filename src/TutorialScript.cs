/*
 * Runs a two-step tutorial. StartTutorial lets the scene move for 2 s, then pauses it through
 * MainMenu.IsStop and shows the yellow button. BtnYellow fires a yellow bullet on the right and
 * resumes; after 2 s PinkTut pauses again and shows the pink button. Btnpink fires a pink bullet
 * on the left, then TutorialCom fades out, stores "Tutorial" = 1 in PlayerPrefs and loads the
 * "Game" scene. Bullets come from a pool that grows when none is free.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TutorialScript : MonoBehaviour
{

    public GameObject Bullets;
    public List<GameObject> BulletsList = new List<GameObject>();
    public GameObject Yellowbtn;
    public GameObject pinkbtn;
    public Transform yellowobj;
    public Transform pinkobj;
    private Material LeftMaterial;
    private Material RightMaterial;
    public Material PinkMaterial;
    public Material YellowMaterial;
    public Text tmMsg;
    public GameObject FadeEffect;
    /// <summary>
    /// Side of the last FireBullet call, which AddBullet reuses to fire the new bullet.
    /// </summary>
    bool lasttap;
    // Use this for initialization
    void Start()
    {
        // Left shots are pink and right shots yellow, matching the prompt text.
        LeftMaterial = PinkMaterial;
        RightMaterial = YellowMaterial;
        StartCoroutine(StartTutorial());
    }

    IEnumerator StartTutorial()
    {
        Yellowbtn.SetActive(false);
        pinkbtn.SetActive(false);
        tmMsg.text = string.Empty;
        MainMenu.IsStop = false;
        yield return new WaitForSeconds(2);
        Yellowbtn.SetActive(true);
        pinkbtn.SetActive(false);
        tmMsg.text = "Tap on right side to \n hit yellow stick";
        MainMenu.IsStop = true;
    }

    IEnumerator PinkTut()
    {
        yield return new WaitForSeconds(2);
        MainMenu.IsStop = true;
        Yellowbtn.SetActive(false);
        pinkbtn.SetActive(true);
        tmMsg.text = "Tap on left side to \n hit pink stick";
    }

    IEnumerator TutorialCom()
    {
        yield return new WaitForSeconds(2);
        iTween.FadeTo(FadeEffect, iTween.Hash("a", 1));
        tmMsg.text = "Starting New Game";
        yield return new WaitForSeconds(1.5f);
        PlayerPrefs.SetInt("Tutorial", 1);
        Application.LoadLevel("Game");
    }
    public void BtnYellow()
    {
        FireBullet(false);
        MainMenu.IsStop = false;
        tmMsg.text = string.Empty;
        Yellowbtn.SetActive(false);
        StartCoroutine(PinkTut());
    }
    public void Btnpink()
    {
        FireBullet(true);
        MainMenu.IsStop = false;
        tmMsg.text = string.Empty;
        pinkbtn.SetActive(false);
        StartCoroutine(TutorialCom());
    }

    /// <summary>
    /// Reuses the first inactive bullet. It places it at x = -1.5 for pink or 1.5 for yellow, at
    /// the height of pinkobj or yellowobj, with the matching material and tag. The tag is set
    /// before SetActive so that TutBullet.OnEnable turns on the right trail. If no bullet is
    /// inactive, AddBullet adds one and calls back here, so with an empty list the first tap
    /// creates a bullet and then fires it.
    /// </summary>
    private void FireBullet(bool IsLeft)
    {
        lasttap = IsLeft;
        for (int i = 0; i < BulletsList.Count; i++)
        {
            if (!BulletsList[i].activeInHierarchy)
            {
                if (IsLeft)
                {
                    BulletsList[i].transform.position = new Vector3(-1.5f,
                        pinkobj.position.y, 0);
                    BulletsList[i].GetComponent<Renderer>().material = LeftMaterial;
                    BulletsList[i].tag = "Pink";

                    BulletsList[i].SetActive(true);
                }
                else
                {
                    BulletsList[i].transform.position = new Vector3(1.5f,
                        yellowobj.position.y, 0);
                    BulletsList[i].GetComponent<Renderer>().material = RightMaterial;
                    BulletsList[i].tag = "Yellow";

                    BulletsList[i].SetActive(true);
                }
                return;
            }
        }
        AddBullet();
    }

    private void AddBullet()
    {
        // Adds one new bullet to the pool and tries again on the same side.
        BulletsList.Add(Instantiate(Bullets));
        FireBullet(lasttap);
    }
}
