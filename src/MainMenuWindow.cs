/*
 * Offers a once-only free cherry reward on the main menu, paid out by a rewarded ad. Enabling the
 * window shows the banner ad, subscribes FreeCherry to the freeJewel ad result and sets the
 * button's visibility. The stored Key_SignIn flag decides whether the offer is still open.
 */
using UnityEngine;

public class MainMenuWindow : MonoBehaviour
{
    public GameObject freeCherryGo;

    private void OnEnable()
    {
        AdControl.Instance.ShowAd(AdLocation.mainWindowBanner);
        AdControl.Instance.eventDic.RegistEvent(AdControl.EventCode.freeJewel, FreeCherry);
        Refresh();
    }

    private void OnDisable()
    {
        // Unsubscribing here keeps ad results from reaching this window while it is inactive.
        AdControl.Instance.eventDic.RemoveEvent(AdControl.EventCode.freeJewel, FreeCherry);
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void Refresh()
    {
        // GetInt returns 0 for a missing key, so on a fresh install the button is shown until
        // FreeCherry stores 1.
        freeCherryGo.SetActive(PlayerPrefs.GetInt(GameController.Key_SignIn) == 0);
    }


    public void Btn_OnFreeCherryClick()
    {
        AdControl.Instance.ShowAd(AdLocation.freeJewel);
    }


    void FreeCherry(bool isSuccess)
    {
        // A failed or skipped ad grants nothing and leaves the offer open.
        if (!isSuccess)
        {
            return;
        }

        freeCherryGo.SetActive(false);
        PlayerPrefs.SetInt(GameController.Key_SignIn, 1);
        Refresh();
        GameController.instance.GameControllerMenu.Cherries += 20;
        TipControl.Instance.ShowCherryTipGo();
        Debug.LogError("加樱桃................");
    }
}
