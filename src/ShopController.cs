using UnityEngine;

/// <summary>
/// Keeps the shop's current item, chosen by its index.
/// </summary>
public class ShopController : MonoBehaviour
{
    public int currentItemIndex;

    public void ItemByIndex(int index)
    {
        currentItemIndex = index;
    }
}
