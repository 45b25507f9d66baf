/*
 * Shows a combo label that rises one unit and fades out over two seconds, plays its sound if
 * effects are on, and destroys itself after two seconds.
 */
using UnityEngine;

public class ComboEffect : MonoBehaviour
{
    public TextMesh tmWord;
    public AudioSource effect;
    // Use this for initialization
    void Start()
    {
        if (SoundManager.Instance.isSfx)
            effect.Play();
        Destroy(gameObject,2);
    }

    public void ComboEffectStart(int num)
    {
        if (num == 1)
        {
            // The bonus shown is ten per combo level, so level 3 reads AWESOME with +30; levels 5
            // and above all share the last word.
            tmWord.text = "NICE\nCOMBO +" + (num * 10);
        }
        else if(num==2)
        {
            tmWord.text = "GOOD\nCOMBO +" + (num * 10);
        }
        else if (num == 3)
        {
            tmWord.text = "AWESOME\nCOMBO +" + (num * 10);
        }
        else if (num == 4)
        {
            tmWord.text = "EXCELLENT\nCOMBO +" + (num * 10);
        }
        else if (num >= 5)
        {
            tmWord.text = "TERIFFIC\nCOMBO +" + (num * 10);
        }

        iTween.MoveTo(tmWord.gameObject, iTween.Hash("y", tmWord.transform.position.y + 1, "time", 2, "easetype", iTween.EaseType.linear));
        iTween.FadeTo(tmWord.gameObject, iTween.Hash("a", 0, "time", 2));
    }

}
