using UnityEngine;

/// <summary>
/// One of the shop's ingredients; a tap hands it to the shop while the shop takes picks.
/// </summary>
public class FoodScript : MonoBehaviour
{
    public int id;
    public ShopScript shop;

    void OnMouseDown()
    {
        if (shop.startShop)
        {
            shop.takeFood(id, transform.localPosition.x, transform.localPosition.y);
        }
    }
}
