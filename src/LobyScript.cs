/*
 * Runs the lobby's customer cycle. On a fresh visit a customer walks in and greets; after an order
 * the customer shows up at the counter, reacts to the result, pays and walks off, and then a new
 * customer walks in. Start picks the branch and spawn X from Reg.takeOrder, and Update counts
 * waitTimer down to trigger showCustomer. afterEat re-arms waitTimer so the cycle repeats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LobyScript : MonoBehaviour 
{
    public CherryScript cherry;
    public GameObject charaContainer;
    public Animator cashier;

    CustomerScript customer;

    float waitTimer;

    /// <summary>
    /// Local X where the next customer spawns. -2 is where the walk-in tween ends and -12 is where
    /// a walk-in starts.
    /// </summary>
    int xPos;
    void Start()
    {
        if(Reg.takeOrder)
        {
            // After an order the customer appears almost at once, already standing at the counter.
            waitTimer = 0.01f;
            xPos = -2;
        }
        else
        {
            waitTimer = 1.0f;
            xPos = -12;
        }
    }

    void Update()
    {
        if (waitTimer > 0)
        {
            waitTimer -= Time.deltaTime;
            if (waitTimer <= 0)
            {
                // Clamping to zero stops the countdown, so showCustomer fires once each time
                // waitTimer is armed.
                waitTimer = 0;
                showCustomer();
            }
        }
    }

    void showCustomer()
    {
        customer = Instantiate(Resources.Load<CustomerScript>("Chara/Customer"));
        customer.gameObject.transform.SetParent(charaContainer.transform);
        customer.gameObject.transform.localPosition = new Vector3(xPos,-4);
        // The negative X scale mirrors the customer sprite.
        customer.gameObject.transform.localScale = new Vector3(-0.8f,0.8f);
        customer.scene = gameObject.GetComponent<LobyScript>();

        if(Reg.takeOrder)
        {
            if (Reg.isLike)
            {
                customer.anim.Play("Like");
            }
            else
            {
                customer.anim.Play("Dislike");
            }

            customer.GetComponent<Collider2D>().enabled = false;

            StartCoroutine(afterEat());
        }
        else
        {
            customer.anim.Play("Walk");

            LeanTween.moveLocalX(customer.gameObject, -2, 3.0f);

            // sayHai waits 3 s, the same as this walk, so the greeting plays as the customer
            // arrives.
            StartCoroutine(sayHai());
        }
    }

    IEnumerator afterEat()
    {
        yield return new WaitForSeconds(0.5f);

        if(Reg.isLike)
        {
            Soundmanager.instance.playDub("Yeay");
        }
        else
        {
            Soundmanager.instance.playDub("Bwek");
        }

        yield return new WaitForSeconds(1.5f);

        Soundmanager.instance.playSFX("sfx_cashier");

        cashier.Play("on");

        Soundmanager.instance.playDub("Bye");

        cherry.anim.Play("Bye");

        LeanTween.moveLocalX(customer.gameObject, 12, 3.0f);

        yield return new WaitForSeconds(1.0f);

        // Clearing the flag and setting a 2 s timer with X -12 makes Update spawn a fresh walk-in
        // customer.
        Reg.takeOrder = false;
        waitTimer = 2.0f;
        xPos = -12;
    }

    IEnumerator sayHai()
    {
        yield return new WaitForSeconds(3.0f);
        Soundmanager.instance.playDub("Hi");
        cherry.anim.Play("Bye");
        customer.anim.Play("Bye");

        yield return new WaitForSeconds(1.0f);
        customer.bubleBig();
    }

    public void takeOrder()
    {
        Reg.resetData();
        Reg.takeOrder = true;
        Reg.letsGo("Shoping");
    }
}
