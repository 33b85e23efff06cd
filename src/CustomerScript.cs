/*
 * Tweens the scale-0 bubble to full size in half a second and hands a tap on the customer to
 * scene.takeOrder.
 */
using UnityEngine;

public class CustomerScript : MonoBehaviour
{
    public Animator anim;
    public LobyScript scene;
    public GameObject buble;

    public void bubleBig()
    {
        LeanTween.scale(buble, new Vector3(1, 1), 0.5f).setEase(LeanTweenType.easeOutBack);
    }

    void OnMouseDown()
    {
        scene.takeOrder();
    }
}
