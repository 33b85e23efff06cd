using UnityEngine;

/// <summary>
/// A topping bar waits off screen at x -200 and slides in to 0.
/// </summary>
public class ScrollBar : MonoBehaviour
{
    public void showScroll()
    {
        LeanTween.moveLocalX(gameObject, 0, 0.5f).setEase(LeanTweenType.easeOutBack);
    }
}
