/*
 * Animates the main menu in and handles its buttons. Awake places the title and three buttons at
 * starting Y values, and delayShow then moves them one after another with an overshoot ease. Two
 * pairs of tweens restart each other for as long as the menu exists: the title rocks between -15
 * and 15 degrees, and the play button pulses between scales 1.4 and 1.5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mainmenu : MonoBehaviour
{
    public GameObject title;
    public GameObject btnPlay;
    public GameObject btnMore;
    public GameObject btnCredit;

    public GameObject canvas;

    GameObject credit;

    void Awake()
    {
        // A zero duration makes these starting positions rather than animations.
        LeanTween.moveLocalY(title, 360, 0);
        LeanTween.moveLocalY(btnPlay, -250, 0);
        LeanTween.moveLocalY(btnMore, -125, 0);
        LeanTween.moveLocalY(btnCredit, -125, 0);

    }
    void Start()
    {
        StartCoroutine(delayShow());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    IEnumerator delayShow()
    {
        yield return new WaitForSeconds(0.5f);

        LeanTween.moveLocalY(title, -360, 0.5f).setEase(LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(0.5f);
        // goLeft starts the rocking; each completion callback starts the opposite rotation.
        goLeft();
        LeanTween.moveLocalY(btnPlay, 250, 0.5f).setEase(LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(0.3f);
        LeanTween.moveLocalY(btnMore, 125, 0.5f).setEase(LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(0.3f);
        // goSmall starts the play-button pulse, which alternates with goBig every half second.
        goSmall();
        LeanTween.moveLocalY(btnCredit, 125, 0.5f).setEase(LeanTweenType.easeOutBack);
    }

    public void playDown()
    {
        // Clearing the flag sends the lobby down its walk-in branch.
        Reg.takeOrder = false;
        Reg.letsGo("Loby");
    }

    public void moreDown()
    {
        Soundmanager.instance.playSFX("sfx_button");
    }

    public void creditDown()
    {
        Soundmanager.instance.playSFX("sfx_button");

        // Each press adds a new Credits instance under the canvas, and the field keeps only the
        // latest one.
        credit = Instantiate(Resources.Load<GameObject>("UI/Credits"));
        credit.transform.SetParent(canvas.transform);

        credit.transform.localScale = new Vector3(1,1);
        credit.transform.localPosition = new Vector3(0,0);
    }

    void goBig()
    {
        LeanTween.scale(btnPlay, new Vector3(1.5f,1.5f),0.5f).setOnComplete(goSmall);
    }
    void goSmall()
    {
        LeanTween.scale(btnPlay, new Vector3(1.4f, 1.4f), 0.5f).setOnComplete(goBig);
    }
    void goLeft()
    {
        LeanTween.rotateZ(title, -15, 1.0f).setOnComplete(goRight);
    }
    void goRight()
    {
        LeanTween.rotateZ(title, 15, 1.0f).setOnComplete(goLeft);
    }
}
