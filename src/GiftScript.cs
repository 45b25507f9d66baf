/*
 * Runs a gift button with a three-hour cooldown, stored as a date string in player preferences.
 * Start records a first date if none exists, then dayCheck compares the current time with it. Once
 * a day or three hours have passed, the button shakes and can be claimed; until then, Update
 * refreshes a countdown every frame. Claiming grants the gift through the main menu and saves the
 * current time as the new start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GiftScript : MonoBehaviour {

    public Text gifttimer;

    bool IsTimer;
    System.TimeSpan difference;
    public ParticleSystem giftparticle;

    public ParticlePlayground.PlaygroundParticlesC giftpar;

    public GameObject GiftBGParticle;

    int notifiicon;

    private void Start()
    {
        if (!PlayerPrefs.HasKey("PlayDate"))
        {
            PlayerPrefs.SetString("PlayDate", System.DateTime.Now.ToString());
        }
        dayCheck();
    }


    private void ScheduleLocalNotification()
    {
    }

    IEnumerator GiftAnim()
    {
        iTween.ShakeRotation(gameObject, iTween.Hash("z", 15, "time", 2));
        yield return new WaitForSeconds(3);
        if(!IsTimer)
        StartCoroutine(GiftAnim());
    }

    void Update()
    {
        if(IsTimer)
        {
            dayCheck();
            // Counts down from 02:59:59; for example, 1 h 20 min 5 s elapsed shows 01:39:54.
            gifttimer.text=(2 - difference.Hours).ToString("D2") + ":" + (59 - difference.Minutes).ToString("d2") + ":" + (59 - difference.Seconds).ToString("d2");
        }
    }


    public void dayCheck()
    {
        string temp = PlayerPrefs.GetString("PlayDate");
        System.DateTime oldDate1 = System.Convert.ToDateTime(temp);
        System.DateTime currentDate1 = System.DateTime.Now;
        difference = currentDate1.Subtract(oldDate1);
            // Days is checked as well because Hours wraps at 24.
            if (difference.Days >= 1 || difference.Hours >= 3)
            {
            StartCoroutine(GiftAnim());
            IsTimer = false;
            gifttimer.gameObject.SetActive(false);
            GiftBGParticle.SetActive(true);
        }
        else
        {
            IsTimer = true;
            gifttimer.gameObject.SetActive(true);
            GiftBGParticle.SetActive(false);
        }
    }


    public void BtnReward()
    {
        if (IsTimer)
            return;
       giftpar.Emit(true);
        Camera.main.GetComponent<MainMenu>().GetGift();
        IsTimer = true;
        iTween.Stop(gameObject);
        // The shake loop also ends at its next check, since IsTimer is now true.
        StopCoroutine("GiftAnim");
        System.DateTime currentDate = System.DateTime.Now;
        string convertDate = System.Convert.ToString(currentDate);
        PlayerPrefs.SetString("PlayDate", convertDate);
        gifttimer.gameObject.SetActive(true);
        GiftBGParticle.SetActive(false);
        gameObject.transform.eulerAngles = Vector3.zero;
    }

}
