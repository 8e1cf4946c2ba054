/*
 * Drives one knife cell in the shop. Initialise copies an Items entry and restores its state from
 * PlayerPrefs. BuyOrUse either opens the unlock panel or equips the knife. Update redraws the cell
 * and the shared preview every frame. Two PlayerPrefs strings link all cells: "KnifeUsing" holds
 * the name of the equipped knife and "ItemSelected" the highlighted one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPrefabConfig : MonoBehaviour
{
    [Header("Item Info")]
    public string ItemName;
	public int Price;
	public Sprite PurchasedThumbnail;
	public Sprite UnPurchased;
	public bool isPurchased;
	public bool isUsing;
	public Items item;

    [Header("Objects To Config")]
    public Image BG;
    [Header("Objects To Config")]
    public Image Selected;
    [Header("Objects To Config")]
    public Image Icon;

    [Header("Colors")]
    public Color ItemPurchasedColor;
    public Color ItemUnPurchasedColor;
    public Color ItemUnPurchasedBorderColor;
    public Color ItemPurchasedBorderColor;
    public Color ItemBorderDisabledColor;
    public Color ItemPurchasedIconColor;
    public Color ItemUnPurchasedIconColor;
    public Color PreviewKnifeColor;



    public void Initialise(Items itm)
	{
		item = itm;
		ItemName=itm.itemName;
		Price=itm.itemPrice;
		PurchasedThumbnail=itm.purchasedThumbnail;
		UnPurchased=itm.unpurchasedThumbnail;
		isPurchased=itm.isPurchased;
		isUsing=itm.isUsing;

		//restore purchase status
		if (PlayerPrefs.GetString(ItemName) == ItemName)
			isPurchased = true;

		//restore using status
		if (PlayerPrefs.GetString ("KnifeUsing") == ItemName) 
		{
			isUsing = true;
		 	PlayerPrefs.SetString ("ItemSelected", ItemName);
		}
	}


	public void BuyOrUse()
	{
		// The first branch does not change isPurchased, so at most one of the two branches runs
		// per call.
		if (!isPurchased) 
		{
			PlayerPrefs.SetString ("ItemSelected",ItemName);
			// Selecting a locked knife records it as highlighted and hands the item to the unlock
			// panel for pricing and purchase.
			GameController.instance.UIManagerMenu.ShopMenu.unlockNowItem.gameObject.SetActive (true);
			GameController.instance.UIManagerMenu.ShopMenu.unlockNowItem.Show (item);
			AudioManager.instance.PlaySound("ShopKnife-Select-Locked");

		}
		if (isPurchased) 
		{
			isUsing = true;
			// Overwriting KnifeUsing is what makes every other cell drop isUsing on its next
			// Update.
			PlayerPrefs.DeleteKey ("KnifeUsing");
			PlayerPrefs.DeleteKey ("ItemSelected");
			PlayerPrefs.SetString ("KnifeUsing",ItemName);
			PlayerPrefs.SetString ("ItemSelected",ItemName);
			GameController.instance.UIManagerMenu.ShopMenu.unlockNowItem.gameObject.SetActive (false);
			GameController.instance.RefreshKnife ();
			AudioManager.instance.PlaySound("ShopKnife-Select-Unlocked");

		}
	}

    void Update()
    {
        // A selected, purchased knife that is not in use gets neither branch, so its preview and
        // border are left unchanged.
        if (PlayerPrefs.GetString ("ItemSelected") == ItemName) 
		{
            if (isUsing) 
			{
                GameController.instance.UIManagerMenu.ShopMenu.KnifePreview.sprite = PurchasedThumbnail;
                GameController.instance.UIManagerMenu.ShopMenu.KnifePreview.color =  ItemPurchasedIconColor;

                Selected.color = ItemPurchasedBorderColor;
            } else if (!isPurchased) {
                GameController.instance.UIManagerMenu.ShopMenu.KnifePreview.sprite = UnPurchased;
                GameController.instance.UIManagerMenu.ShopMenu.KnifePreview.color =  PreviewKnifeColor;

                Selected.color = ItemUnPurchasedBorderColor;
            }
		} 
		else if (PlayerPrefs.GetString ("ItemSelected") != ItemName) 
		{
            Selected.color = ItemBorderDisabledColor;
		}

		if (isUsing) 
		{
			Icon.sprite = PurchasedThumbnail;
            BG.color = ItemPurchasedColor;

            // This runs on every frame while this cell's knife is in use.
            GameController.instance.setPrefab();

            GameController.instance.RefreshKnife ();

            Icon.color = ItemPurchasedIconColor;
		} 
		else if (isPurchased && !isUsing) 
		{
			Icon.sprite = PurchasedThumbnail;
            BG.color = ItemPurchasedColor;
            Icon.color = ItemPurchasedIconColor;
		} 
		else if (!isPurchased) 
		{
			Icon.sprite = UnPurchased;
            BG.color = ItemUnPurchasedColor;

            Icon.color = ItemUnPurchasedIconColor;
		}

		//CurrentKnife
		if (PlayerPrefs.GetString ("KnifeUsing") != ItemName)
			isUsing = false;
		else if (PlayerPrefs.GetString ("KnifeUsing") == ItemName)
			isUsing = true;

		SetshopManager ();
	}

	/// <summary>
	/// Pulls isPurchased from the ShopManager entry with the same name, so a purchase made through
	/// UnlockNowItem reaches this cell. It also pushes isUsing back to that entry.
	/// </summary>
	private void SetshopManager()
	{
		ShopManager sm = GameController.instance.GameControllerMenu.shopManager;
		foreach (var k in sm.Knifes) 
		{
			if (k.itemName == ItemName) 
			{
				isPurchased = k.isPurchased;
				k.isUsing = isUsing;
			}
		}
	}
}
