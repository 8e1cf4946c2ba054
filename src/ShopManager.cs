/*
 * A data asset holding the knife shop catalogue. Each item has a name, a price, a thumbnail for
 * each purchase state, a prefab, and purchased and in-use flags.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopManager", menuName = "KnifeHit/Utilities/shopManager")]
public class ShopManager : ScriptableObject
{
    public Items[] Knifes;
}

[System.Serializable]
public class Items
{
    public string itemName;
    public int itemPrice;
    public Sprite purchasedThumbnail, unpurchasedThumbnail;
    public GameObject itemPrefab;
    
    public bool isPurchased;
    public bool isUsing;
}
