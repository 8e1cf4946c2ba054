/// <summary>
/// 旧广告系统，功能删除
/// </summary>
using UnityEngine;



public class AdsManager : MonoBehaviour {

    public static AdsManager instance = null;
    public string appKey;
    public string bundleID;
    public bool Test;
    public bool noads;
    [HideInInspector]
    public bool Continue;
    public void Awake()
    {
        //单例
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
        // The flag is read from PlayerPrefs on every Awake, so a purchase stored under this key
        // turns ads off in later sessions.
        if (PlayerPrefs.GetInt("UnlockedAdsAndAllKnives") == 1)
        {
            noads = true;
        }
    }
    void Update () {
        if (noads)
        {
        }
	}
    /// <summary>
    /// Sets the flag only in memory; nothing is saved to PlayerPrefs here.
    /// </summary>
    public void RemoveAds()
    {
        noads = true;
        print("No ads Purchased");
    }
    public void ShowBanner()
    {
    }
    public void HideBanner()
    {
    }
    public void showInterstitial()
    {
        if (!noads)
        {
        }
    }
    /// <summary>
    /// When cont is true the game resumes at once through GameController and the flag is cleared;
    /// when false only the flag is stored.
    /// </summary>
    public void showRewardVideo(bool cont)
    {
        Continue = cont;
        if (Continue)
        {
            GameController.instance.Continue();
            Continue = false;
        }
    }
    public void onRewardedVideoLoaded()
    {
        print("Video loaded");
    }
    public void onRewardedVideoFailedToLoad()
    {
        print("Video failed");
    }
    public void onRewardedVideoShown()
    {
        print("Video shown");
    }
    public void onRewardedVideoClosed(bool finished)
    {
        print("Video closed");

    }
    public void onRewardedVideoFinished(int amount, string name)
    {
        print("Reward: " + amount + " " + name);
        // Continue chooses the reward: resume the game, or otherwise add 20 cherries to the menu
        // total.
        if (Continue)
        {
            GameController.instance.Continue();
            Continue = false;
        }
        else if (!Continue)
        {
            GameController.instance.GameControllerMenu.Cherries += 20;
        }
    }
}
