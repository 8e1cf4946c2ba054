/*
 * Tests that walk the shop and free-cherry flows through clicks and console commands, checking
 * tile visuals, the unlocked count, cherry balances and PlayerPrefs. The balances imply a starting
 * 120 cherries: buying at 100 leaves 20, a price of 250 is refused, and each paid ad adds 20. Ad
 * replies go through "send AdControl AndroidCallBack id,outcome"; id 2 pays from the main menu and
 * id 3 from the shop.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of the shop and of the free cherries.
/// </summary>
public class ShopTests : GameTest
{
    /// <summary>
    /// The panel is read on every access, so visibility checks see its current state.
    /// </summary>
    static GameObject UnlockPanel => UI.ShopMenu.unlockNowItem.gameObject;

    [Fact]
    public void TheShopShowsOwnedAndLockedKnivesThePreviewAndTheCount()
    {
        Click("Shop");
        Frames(5);
        Assert.Equal("Shop", Current);
        Assert.True(UI.ShopMenu.Shop.activeSelf);
        Assert.False(Game.knife.activeSelf);
        // Knife1 is owned at the start and Knife2 is locked, which gives the "1/4" count.
        ShopPrefabConfig owned = Tile("Knife1"), locked = Tile("Knife2");
        Assert.Equal(owned.PurchasedThumbnail, owned.Icon.sprite);
        Assert.Equal(owned.ItemPurchasedColor, owned.BG.color);
        Assert.Equal(locked.UnPurchased, locked.Icon.sprite);
        Assert.Equal(locked.ItemUnPurchasedColor, locked.BG.color);
        Assert.Equal("1/4", UI.ShopMenu.TotalUnlockedKnifes.text);
        // Selecting a locked knife previews its locked sprite and colour and borders its tile,
        // while the owned tile's border turns disabled.
        Click("Knife2");
        Frames(1);
        Assert.Equal(locked.UnPurchased, UI.ShopMenu.KnifePreview.sprite);
        Assert.Equal(locked.PreviewKnifeColor, UI.ShopMenu.KnifePreview.color);
        Assert.Equal(locked.ItemUnPurchasedBorderColor, locked.Selected.color);
        Assert.Equal(owned.ItemBorderDisabledColor, owned.Selected.color);
    }

    [Fact]
    public void BuyingTakesThePriceOnlyWhenThereAreCherriesEnough()
    {
        Click("Shop");
        Click("Knife2");
        Assert.True(UnlockPanel.activeSelf);
        Assert.Equal("100", UI.ShopMenu.unlockNowItem.ItemPrice.text);
        Click("Buy");
        Frames(5);
        Assert.Equal(20, Game.Cherries);
        Assert.True(Tile("Knife2").isPurchased && Tile("Knife2").isUsing);
        Assert.Equal("Knife2", PlayerPrefs.GetString("Knife2"));
        Assert.Equal("Knife2", Game.knife.name);
        Assert.False(UnlockPanel.activeSelf);
        Assert.Equal("2/4", UI.ShopMenu.TotalUnlockedKnifes.text);

        // 250 exceeds the remaining 20, so the balance stays the same and the panel stays open
        // until Close.
        Click("Knife3");
        Assert.Equal("250", UI.ShopMenu.unlockNowItem.ItemPrice.text);
        Click("Buy");
        Frames(5);
        Assert.Equal(20, Game.Cherries);
        Assert.False(Tile("Knife3").isPurchased);
        Assert.True(UnlockPanel.activeSelf);
        Click("Close");
        Assert.False(UnlockPanel.activeSelf);
    }

    [Fact]
    public void AnOwnedKnifeIsEquipped()
    {
        Click("Shop");
        Click("Knife2");
        Click("Buy");
        Frames(5);
        // Clicking an owned knife equips it at no cost. After Back and 25 frames the knife is
        // expected to sit at (0, -0.4).
        Click("Knife1");
        Frames(5);
        Assert.Equal("Knife1", PlayerPrefs.GetString("KnifeUsing"));
        Assert.Equal("Knife1", Game.knife.name);
        Assert.True(Tile("Knife1").isUsing);
        Assert.False(Tile("Knife2").isUsing);
        Assert.Equal(Tile("Knife1").PurchasedThumbnail, UI.ShopMenu.KnifePreview.sprite);
        Assert.Equal(20, Game.Cherries);
        Click("Back");
        Frames(25);
        Assert.Equal(new Vector2(0, -0.4f), (Vector2)Game.knife.transform.position);
    }

    [Fact]
    public void RandomUnlockOwnsALockedKnifeForAHundredCherries()
    {
        Click("Shop");
        // 120 cherries buy one random knife, leaving 20, so the second attempt changes nothing.
        // Knife1 is index 0, so owned[1] is the new one. With 300 cherries, two more unlocks own
        // all four and disable the button.
        Click("RandomUnlock");
        Frames(5);
        Assert.Equal(20, Game.Cherries);
        Items[] owned = Game.shopManager.Knifes.Where(k => k.isPurchased).ToArray();
        Assert.Equal(2, owned.Length);
        Assert.Equal(owned[1].itemName, PlayerPrefs.GetString("KnifeUsing"));
        Assert.Equal(owned[1].itemName, Game.knife.name);
        Click("RandomUnlock");
        Frames(5);
        Assert.Equal(2, Game.shopManager.Knifes.Count(k => k.isPurchased));

        Game.Cherries = 300;
        Click("RandomUnlock");
        Click("RandomUnlock");
        Frames(5);
        Assert.All(Game.shopManager.Knifes, k => Assert.True(k.isPurchased));
        Assert.False(UI.ShopMenu.RandomUnlock.interactable);
        Assert.Equal("4/4", UI.ShopMenu.TotalUnlockedKnifes.text);
    }

    [Fact]
    public void TheMenuGivesFreeCherriesOnceForAWatchedAd()
    {
        GameObject offer = UI.MainMenu.MainMenu.GetComponent<MainMenuWindow>().freeCherryGo;
        // The click logs AdLocation3. Outcome 0 pays nothing; outcome 1 adds 20, hides the offer,
        // sets the sign-in key and shows the tip until OK.
        Assert.Contains("AdLocation3", Output(() => Click("FreeCherry")));
        Player.Run("send AdControl AndroidCallBack 2,0");
        Assert.Equal(120, Game.Cherries);
        Player.Run("send AdControl AndroidCallBack 2,1");
        Assert.Equal(140, Game.Cherries);
        Assert.False(offer.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt(GameController.Key_SignIn));
        GameObject tip = TipControl.Instance._cherryTipGo;
        Assert.True(tip.activeSelf);
        Click("OK");
        Assert.False(tip.activeSelf);
    }

    [Fact]
    public void TheShopGivesFreeCherriesForEachWatchedAd()
    {
        Click("Shop");
        Assert.Contains("AdLocation4", Output(() => Click("FreeCherry")));
        // In the shop each id 3 reply adds 20, so two replies reach 160, while an id 2 reply
        // leaves the balance unchanged.
        Player.Run("send AdControl AndroidCallBack 3,1");
        Player.Run("send AdControl AndroidCallBack 3,1");
        Assert.Equal(160, Game.Cherries);
        Assert.True(TipControl.Instance._cherryTipGo.activeSelf);
        Player.Run("send AdControl AndroidCallBack 2,1");
        Assert.Equal(160, Game.Cherries);
    }
}
