/*
 * Shows or hides its object by scaling it to 1 or 0, recording which in showBtn; at scale 0 the
 * host refuses taps on it.
 */
using UnityEngine;

public class NextButton : MonoBehaviour
{
    public bool showBtn;

    public void showButton()
    {
        showBtn = true;
        LeanTween.scale(gameObject, new Vector3(1, 1), 0.5f).setEase(LeanTweenType.easeOutBack);
    }

    public void hideButton()
    {
        showBtn = false;
        LeanTween.scale(gameObject, new Vector3(0, 0), 0.3f).setEase(LeanTweenType.easeInBack);
    }
}
