/*
 * Builds the ice cream's decorations over four pages shown in order: case, sparkle, fruit, jelly.
 * Start loads the case icons, cone and cream sprites from Reg's cone and colour, then opens the
 * first page. nextDown slides the current bar out, and its completion calls showBar, which
 * advances pageBar; the step after the jelly page goes to the lobby. Each setter records its
 * choice in Reg and shows the next button if it is hidden. Fruit and jelly are capped at five
 * each, and the fifth piece moves on by itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToppingScript : MonoBehaviour
{
    /// <summary>
    /// The current page, counted from 1. It starts at 0, so the first showBar opens page 1.
    /// </summary>
    int pageBar;

    public SpriteRenderer cone;
    public SpriteRenderer ice;
    public SpriteRenderer caseCone;

    public GameObject topping;
    public Animator sparkle;

    int countFruit;
    int countJelly;
    GameObject fruit;
    GameObject jelly;

    public GameObject barCase;
    public GameObject barFruit;
    public GameObject barJelly;
    public GameObject barSparkle;

    public NextButton btnNext;

    public Image[] caseIcon;

    void Start()
    {
        // Icon sprites use suffixes counted from 1, so caseIcon[0] gets Case{cone}_1.
        for(int i = 1; i <= caseIcon.Length; i++)
        {
            caseIcon[i-1].sprite = Resources.Load<Sprite>("IceCream/Case/Case" + Reg.curCone + "_" + i);
        }
        cone.sprite = Resources.Load<Sprite>("IceCream/Cone_" + Reg.curCone);
        ice.sprite = Resources.Load<Sprite>("IceCream/Cream_" + Reg.curColors);

        showBar();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void showBar()
    {
        pageBar++;
        Soundmanager.instance.playSFX("sfx_wuz");
        // The page order is case, sparkle, fruit, jelly, which differs from the order of the
        // fields. Case 5 leaves the scene.
        switch (pageBar)
        {
            case 1:
                barCase.GetComponent<ScrollBar>().showScroll();
                break;
            case 2:
                barSparkle.GetComponent<ScrollBar>().showScroll();
                break;
            case 3:
                barFruit.GetComponent<ScrollBar>().showScroll();
                break;
            case 4:
                barJelly.GetComponent<ScrollBar>().showScroll();
                break;
            case 5:
                Reg.letsGo("Loby");
                break;
        }
    }

    public void nextDown()
    {
        btnNext.hideButton();
        Soundmanager.instance.playSFX("sfx_button");
        // Only pages 1 to 4 have a bar to slide out, and each tween's completion calls showBar.
        switch (pageBar)
        {
            case 1:
                LeanTween.moveLocalX(barCase, -200, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(showBar);
                break;
            case 2:
                LeanTween.moveLocalX(barSparkle, -200, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(showBar);
                break;
            case 3:
                LeanTween.moveLocalX(barFruit, -200, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(showBar);
                break;
            case 4:
                LeanTween.moveLocalX(barJelly, -200, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(showBar);
                break;
        }
    }

    public void setCase(int id)
    {
        Reg.curCase = id;
        caseCone.sprite = Resources.Load<Sprite>("IceCream/Case/Case" + Reg.curCone + "_" + id);
        Soundmanager.instance.playSFX("sfx_button");

        if(!btnNext.showBtn)
        {
            btnNext.showButton();
        }
    }

    public void setFruit(int id)
    {
        if (countFruit < 5)
        {
            Soundmanager.instance.playSFX("sfx_button");
            // Random.Range with floats can return either end, so toppings land within x -1.3 to
            // 1.3 and y 0 to 2.5 of the topping parent.
            float xpos = Random.Range(-1.3f, 1.3f);
            float ypos = Random.Range(0.0f, 2.5f);
            fruit = Instantiate(Resources.Load<GameObject>("IceCream/Topping/Fruit"));
            fruit.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("IceCream/Topping/Fruit_" + id);
            fruit.transform.SetParent(topping.transform);

            fruit.transform.localScale = new Vector3(1.2f, 1.2f);
            fruit.transform.localPosition = new Vector3(xpos, ypos);

            // Row countFruit stores this piece's id, x and y, in the order the pieces were picked.
            Reg.fruitArr[countFruit, 0] = id;
            Reg.fruitArr[countFruit, 1] = xpos;
            Reg.fruitArr[countFruit, 2] = ypos;

            countFruit++;

            if (!btnNext.showBtn)
            {
                btnNext.showButton();
            }

            // On the fifth piece nextDown runs at once: it hides the button just shown and slides
            // the fruit bar out. Later taps are ignored by the cap.
            if(countFruit == 5)
            {
                nextDown();
            }
        }
    }

    public void setJelly(int id)
    {
        if (countJelly < 5)
        {
            Soundmanager.instance.playSFX("sfx_button");

            float xpos = Random.Range(-1.3f, 1.3f);
            float ypos = Random.Range(0.0f, 2.5f);
            jelly = Instantiate(Resources.Load<GameObject>("IceCream/Topping/Jelly"));
            jelly.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("IceCream/Topping/Jelly_" + id);
            jelly.transform.SetParent(topping.transform);

            jelly.transform.localScale = new Vector3(1.2f, 1.2f);
            jelly.transform.localPosition = new Vector3(xpos, ypos);

            // Same layout as fruitArr: one row per piece, holding id, x and y.
            Reg.jellyArr[countJelly, 0] = id;
            Reg.jellyArr[countJelly, 1] = xpos;
            Reg.jellyArr[countJelly, 2] = ypos;

            countJelly++;
            if (!btnNext.showBtn)
            {
                btnNext.showButton();
            }

            if (countJelly == 5)
            {
                nextDown();
            }
        }
    }

    /// <summary>
    /// Only one sparkle is kept; choosing again replaces Reg.curSparkle and plays the matching
    /// on_{id} animation.
    /// </summary>
    public void setSparkle(int id)
    {
        Soundmanager.instance.playSFX("sfx_button");

        Reg.curSparkle = id;
        // The sparkle object has to be active for its Animator to play the state.
        sparkle.gameObject.SetActive(true);
        sparkle.Play("on_" + id);

        if (!btnNext.showBtn)
        {
            btnNext.showButton();
        }
    }
}
