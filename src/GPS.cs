/// <summary>
/// 谷歌登录相关（现已没用）
/// </summary>
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;




    public class GPS : MonoBehaviour
    {
    public Button buyads;
    public Button buyadsunlock;
    public string scoreLeaderboardID = "SCORE_LEADERBOARD_ID";
    public string stageLeaderboardID = "STAGE_LEADERBOARD_ID";
    public GameObject reviveGo;


    void Awake()
        {
            // Sign-in runs first; then each purchase flag stored as 1 disables its buy button.
            SignIn();
        if (PlayerPrefs.GetInt("UnlockedAds") == 1)
        {
            buyads.interactable = false;
        }
        if (PlayerPrefs.GetInt("UnlockedAdsAndAllKnives") == 1)
        {
            buyadsunlock.interactable = false;
        }
        }

        void SignIn()
        {
            if (Social.localUser.authenticated)
                return;

            // The result callback is empty, so sign-in success or failure has no effect here.
            Social.localUser.Authenticate((bool success) =>
            {
            });
        }
        public void Leaderboard()
        {
            // Does nothing when the user is not signed in.
            if (Social.localUser.authenticated)
                Social.ShowLeaderboardUI();
        }
        public void PostScore(int score)
        {
        }
        public void PostStage(int stage)
        {
        }
        public void BuyAds(int i)
        {
            // 0 stores the ads-only purchase and 1 the ads-and-knives one; other values are
            // ignored. The buttons are only disabled on the next Awake.
            if (i == 0)
            {
                PlayerPrefs.SetInt("UnlockedAds", 1);
            }
            else if (i == 1)
            {
                PlayerPrefs.SetInt("UnlockedAdsAndAllKnives", 1);
            }
        }

    public void ReviveShow()
    {
        reviveGo.SetActive(true);
    }
}
