/*
 * Opens and closes a settings panel and toggles global music and sound mute flags. The private
 * `show` flag decides whether showSetting slides the buttons out or back in. On each opening, the
 * icons are set from the mute flags in Reg. Each toggle method writes Reg first, then passes the
 * new value to Soundmanager.
 */
using Firebase;
using Firebase.Database;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class SettingScript : MonoBehaviour
{

    /// <summary>
    /// Flipped on every call to showSetting. It starts false, so the first call opens the panel.
    /// </summary>
    bool show;
    /// <summary>
    /// When true, showSetting leaves btnHome out of the opening slide, so only music and sound move
    /// out.
    /// </summary>
    public bool isMainmennu;



    public GameObject btnHome;
    public GameObject btnMusic;
    public GameObject btnSound;
    public Image musicIcon;
    public Image soundIcon;






    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void showSetting()
    {
        Soundmanager.instance.playSFX("sfx_button");
        if (!show)
        {
            show = true;


            // The icons are reloaded from Reg's flags on every opening, so they show the stored
            // state rather than whatever sprite they last held.
            if (Reg.musicMute)
            {
                musicIcon.sprite = Resources.Load<Sprite>("UI/musicOff");
            }
            else
            {
                musicIcon.sprite = Resources.Load<Sprite>("UI/musicOn");
            }

            if (Reg.soundMute)
            {
                soundIcon.sprite = Resources.Load<Sprite>("UI/soundOff");
            }
            else
            {
                soundIcon.sprite = Resources.Load<Sprite>("UI/soundOn");
            }




            if (isMainmennu)
            {
                // Buttons stack 160 units apart: music at -260, sound at -420 and, off the main
                // menu, home at -580.
                LeanTween.moveLocalY(btnMusic, -260f, 0.5f).setEase(LeanTweenType.easeOutBack);
                LeanTween.moveLocalY(btnSound, -420f, 0.5f).setEase(LeanTweenType.easeOutBack);
            }
            else
            {
                LeanTween.moveLocalY(btnMusic, -260f, 0.5f).setEase(LeanTweenType.easeOutBack);
                LeanTween.moveLocalY(btnSound, -420f, 0.5f).setEase(LeanTweenType.easeOutBack);
                LeanTween.moveLocalY(btnHome, -580f, 0.5f).setEase(LeanTweenType.easeOutBack);
            }
           
        }
        else
        {
            show = false;
            // Closing moves all three buttons back to -100, including btnHome even when it was
            // left in place.
            LeanTween.moveLocalY(btnHome, -100f, 0.5f).setEase(LeanTweenType.easeInBack);
            LeanTween.moveLocalY(btnMusic, -100f, 0.5f).setEase(LeanTweenType.easeInBack);
            LeanTween.moveLocalY(btnSound, -100f, 0.5f).setEase(LeanTweenType.easeInBack);
        }
    }



    public void setMusic()
    {
        // The flag is flipped before it is passed to MuteMusic, so Soundmanager receives the new
        // state.
        if (!Reg.musicMute)
        {
            Reg.musicMute = true;
            musicIcon.sprite = Resources.Load<Sprite>("UI/musicOff");
        }
        else
        {
            Reg.musicMute = false;
            musicIcon.sprite = Resources.Load<Sprite>("UI/musicOn");
        }
  
        Soundmanager.instance.playSFX("sfx_button");
        Soundmanager.instance.MuteMusic(Reg.musicMute);
    }

    public void setSound()
    {
        if (!Reg.soundMute)
        {
            Reg.soundMute = true;
            soundIcon.sprite = Resources.Load<Sprite>("UI/soundOff");
        }
        else
        {
            Reg.soundMute = false;
            soundIcon.sprite = Resources.Load<Sprite>("UI/soundOn");
        }

        Soundmanager.instance.playSFX("sfx_button");
        Soundmanager.instance.MuteSound(Reg.soundMute);
    }

    public void goHome()
    {
        // Looping effects are stopped before Reg.letsGo switches to "Mainmenu".
        Soundmanager.instance.stopSfXLoop();
        Reg.letsGo("Mainmenu");
    }
}
