/*
 * Runs the shopping step. Cherry walks in, and then five foods are picked one at a time; each one
 * flies from where it was picked into the next basket slot while Cherry reacts. takeFood and
 * dropFood share Reg.foodCount as the slot index, and only dropFood advances it, when the flying
 * tween completes. After the fifth drop, setColor writes the cream colour and the like result into
 * Reg, Cherry walks off and the next button appears. startShop is false while Cherry walks in,
 * while a food is flying, and after the fifth food.
 */
using UnityEngine;

public class ShopScript : MonoBehaviour
{
    public bool startShop;
    public CherryScript cherry;
    public Animator cherryEyes;

    public GameObject flyingFood;

    public SpriteRenderer[] foodArr;

    public NextButton btnNext;

    // Start is called before the first frame update
    void Start()
    {
        cherry.anim.Play("Walk");
        LeanTween.moveLocalX(cherry.gameObject, -6, 3.0f).setOnComplete(startIt);
    }

    void startIt()
    {
        cherry.anim.Play("Idle");
        startShop = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void takeFood(int idFood, float xpos, float ypos)
    {
        startShop = false;

        flyingFood.SetActive(true);
        LeanTween.moveLocal(flyingFood, new Vector3(xpos, ypos), 0);

        // The slot at Reg.foodCount, before it is advanced, is shrunk to zero here and grown back
        // in dropFood. The ingredient is recorded at the same index.
        LeanTween.scale(foodArr[Reg.foodCount].gameObject, new Vector3(0, 0), 0);
        flyingFood.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Foods/Food_" + idFood);
        foodArr[Reg.foodCount].sprite = Resources.Load<Sprite>("Foods/Food_" + idFood);
        Reg.ingredients[Reg.foodCount] = idFood;

        expCherry(idFood);

        Soundmanager.instance.playSFX("sfx_cartoon1");
        LeanTween.moveLocal(flyingFood, new Vector3(-3, -3), 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(dropFood);
    }

    void dropFood()
    {
        startShop = true;
        flyingFood.SetActive(false);
        LeanTween.scale(foodArr[Reg.foodCount].gameObject, new Vector3(0.7f,0.7f), 0.5f);

        Soundmanager.instance.playSFX("sfx_cartoon2");

        Reg.foodCount++;
        // At this point all five ingredient entries, 0 to 4, are filled for setColor to read.
        if (Reg.foodCount >= 5)
        {
            startShop = false;
            cherry.anim.Play("Walk");
            setColor();
            LeanTween.moveLocalX(cherry.gameObject, 12, 7);

            btnNext.showButton();
        }
    }

    void expCherry(int idExp)
    {
        // These are the same five ids that setColor counts toward a dislike.
        if(idExp == 3 || idExp == 4 || idExp == 7 || idExp == 11 || idExp == 13)
        {
            cherry.anim.Play("Angry");
            cherryEyes.Play("Angry");
            Soundmanager.instance.playDub("Bwek");
        }
        else
        {
            cherry.anim.Play("Happy");
            Soundmanager.instance.playDub("Yeay");
        }
    }

    public void nextDown()
    {
        Reg.letsGo("Kitchen");
    }

    void setColor()
    {
        int[] arrCount = { 0, 0, 0, 0, 0 };

        int checkDislike = 0;

        // Ids fall into groups of three: 1-3 give colour 1, 4-6 colour 2, and so on up to 13-15
        // for colour 5. An id outside 1-15 counts in no group.
        for (int i = 0; i < 5; i++)
        {
            if (Reg.ingredients[i] >= 1 && Reg.ingredients[i] <= 3)
            {
                arrCount[0]++;
            }
            if (Reg.ingredients[i] >= 4 && Reg.ingredients[i] <= 6)
            {
                arrCount[1]++;
            }
            if (Reg.ingredients[i] >= 7 && Reg.ingredients[i] <= 9)
            {
                arrCount[2]++;
            }
            if (Reg.ingredients[i] >= 10 && Reg.ingredients[i] <= 12)
            {
                arrCount[3]++;
            }
            if (Reg.ingredients[i] >= 13 && Reg.ingredients[i] <= 15)
            {
                arrCount[4]++;
            }

            if(Reg.ingredients[i] == 3 || Reg.ingredients[i] == 4 || Reg.ingredients[i] == 7 || Reg.ingredients[i] == 11 || Reg.ingredients[i] == 13)
            {
                checkDislike++;
            }
        }

        // The highest count. Ties go to the later group because the loop
        // keeps overwriting; for example counts {2,2,1,0,0} give colour 2.
        int maxColor = Mathf.Max(arrCount[0], arrCount[1], arrCount[2], arrCount[3], arrCount[4]);

        for (int i = 0; i < 5; i++)
        {
            if(maxColor == arrCount[i])
            {
                Reg.curColors = i + 1;
            }
        }

        // Example: ingredients {1,2,4,7,11} give counts {2,1,1,1,0}, so curColors is 1. Ids 4, 7
        // and 11 make three dislikes, so isLike is false.
        if(checkDislike >= 3)
        {
            Reg.isLike = false;
        }
        else
        {
            Reg.isLike = true;
        }
    }
}
