/*
 * Runs the unlock panel for one locked knife. Show must be called first to load the item and its
 * price. Buy charges cherries, marks the knife purchased and in use, and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockNowItem : MonoBehaviour
{
	public Text ItemPrice;

	private string  ItemName;
	public int Price;
    public Items item;
	public void Show(Items itm)
	{ 
		Price = itm.itemPrice;
		ItemPrice.text = Price.ToString ();
        item = itm;
		// ItemName is set only here, and SetshopManager uses it to match the ShopManager entry.
		ItemName = itm.itemName;
	}

	public void Buy()
	{
		// With 100 cherries and a price of 80, the balance becomes 20. With a price of 120 nothing
		// happens and the panel stays open.
		if (Price <= GameController.instance.GameControllerMenu.Cherries) 
		{
			GameController.instance.GameControllerMenu.Cherries -= Price;
			//purchase
			item.isPurchased = true;
            item.isUsing = true;
			// Purchases persist as a key equal to the item name. ShopPrefabConfig.Initialise reads
			// this key back.
			PlayerPrefs.SetString (item.itemName,item.itemName);
            GameController.instance.RefreshUnlockKnifes();
            GameController.instance.RefreshKnife();
			SetshopManager ();
		}
	}

	private void SetshopManager()
	{
		ShopManager sm = GameController.instance.GameControllerMenu.shopManager;

		foreach (var k in sm.Knifes) 
		{
			if (k.itemName == ItemName) 
			{
				k.isPurchased = item.isPurchased;
                k.isUsing = item.isUsing;
				//set knife using
				PlayerPrefs.SetString ("KnifeUsing", ItemName);
			}
		}
		gameObject.SetActive (false);
	}
}
