/*
 * Grants 20 cherries for a rewarded ad watched from the shop. The callback listens on
 * freeJewelSkin only while the window is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopWindow : MonoBehaviour
{
    private void OnEnable()
    {
         AdControl.Instance.eventDic.RegistEvent(AdControl.EventCode.freeJewelSkin, FreeCherryCB);
    }

    private void OnDisable()
    {
        AdControl.Instance.eventDic.RemoveEvent(AdControl.EventCode.freeJewelSkin, FreeCherryCB);
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void Btn_OnFreeCherryClick()
    {
        // The ad is requested at the freeJewelShop location, but the result arrives on the
        // freeJewelSkin event registered above.
        AdControl.Instance.ShowAd(AdLocation.freeJewelShop);
    }

    void FreeCherryCB(bool isSuccess)
    {
        // Only a successful ad pays out. Unlike the main menu offer, no flag is stored, so the
        // reward can repeat.
        if (!isSuccess)
        {
            return;
        }
        GameController.instance.GameControllerMenu.Cherries += 20;

        TipControl.Instance.ShowCherryTipGo();
    }
}
