using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The jobs of the main menu: rewards, the visit, settings, leaving, sign-in, the background and
/// the old ad hooks.
/// </summary>
public class MenuTests : GameTest
{
    static _reward Reward => Gc.rewardTimer;

    /// <summary>
    /// As if the wait had begun that many seconds earlier.
    /// </summary>
    static void Rewind(int seconds)
    {
        // TicksPerSecond is ten million, so Rewind(31) takes 310,000,000 ticks off the stored
        // start; the cast makes the amount unsigned to match lastRewardOpen.
        Reward.lastRewardOpen -= (ulong)(seconds * TimeSpan.TicksPerSecond);
    }

    [Fact]
    public void TheTimedRewardCountsDownThenPaysAHundred()
    {
        // At the start the countdown shows 20 to 39 seconds left, so moving the start back 31
        // seconds makes the next frame show READY on both the menu and game-over texts.
        Assert.Matches("^00:00:[23][0-9]$", Reward.menuText.text);
        Assert.Equal(Reward.MenuWaitColor, Reward.menuText.color);
        Rewind(31);
        Frames(1);
        Assert.Equal("READY", Reward.menuText.text);
        Assert.Equal("READY", Reward.gameOverText.text);
        Assert.True(Reward.menuReward.interactable && Reward.gameOverReward.interactable);
        // Reaching READY puts exactly one notification card under the reward container.
        Notification card = Assert.Single(Object.FindObjectsOfType<Notification>());
        Assert.Equal("READY", card.title.text);
        Assert.Equal(UI.MainMenu.rewardNotificationColor, card.thumbnailbg.color);
        Assert.Same(UI.MainMenu.rewardUIContainer.transform, card.transform.parent);
        // 160 frames are 3.2 s of game time, by which the card is expected to be gone.
        Frames(160);
        Assert.Empty(Object.FindObjectsOfType<Notification>());

        // The click pays 100 on top of the starting 120, giving 220, and saves the new start as
        // the LastRewardOpen string, so the countdown starts again.
        Click("Reward");
        Assert.Equal(220, Game.Cherries);
        Assert.Equal("+100", UI.MainMenu.rewardUIContainer.GetComponentInChildren<Text>().text);
        Assert.False(Reward.menuReward.interactable);
        Assert.Equal(Reward.lastRewardOpen.ToString(), PlayerPrefs.GetString("LastRewardOpen"));
        Frames(1);
        Assert.Matches("^00:00:[23][0-9]$", Reward.menuText.text);
        // A second full wait makes a fresh card, so a card appears for each ready reward, not just
        // the first.
        Rewind(31);
        Frames(1);
        Assert.Single(Object.FindObjectsOfType<Notification>());
    }

    [Fact]
    public void AVisitOpensTheAddressAndPaysFiftyOnce()
    {
        // The first visit opens the address, pays 50 (120 + 50 = 170), records Visit as 1 and
        // hides the coin badge; the second visit still opens the address but pays nothing.
        Assert.Contains("open URL: https://example.com/visit", Output(() => Click("Visit")));
        Assert.Equal(170, Game.Cherries);
        Assert.Equal(1, PlayerPrefs.GetInt("Visit"));
        Assert.Equal("+50", UI.MainMenu.rewardUIContainer.GetComponentInChildren<Text>().text);
        Assert.False(GameObject.Find("Visit").GetComponent<Visit2Earn>().Coins.activeSelf);
        Assert.Contains("open URL", Output(() => Click("Visit")));
        Assert.Equal(170, Game.Cherries);
    }

    [Fact]
    public void SettingsMuteSoundAndMusicAndMoveTheLives()
    {
        Click("Settings");
        Frames(5);
        Assert.Equal("Settings", Current);
        AudioManager audio = AudioManager.instance;
        // A pref of 1 marks sound or music as muted, and the sound icon turns to its closed
        // sprite.
        Click("Sound");
        Assert.Equal(1, PlayerPrefs.GetInt("SFX"));
        Assert.True(audio.SFXisMute);
        Assert.All(audio.SFX, s => Assert.True(s.audioSource.mute));
        SFXSetting icon = Object.FindObjectOfType<SFXSetting>();
        Assert.Equal(icon._closeSprite, icon.GetComponent<Image>().sprite);
        Click("Music");
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.True(audio.Music.audioSource.mute);
        Click("LeftHand");
        // Choosing the left hand moves the lives container to x = 142.95.
        Assert.Equal(142.95f, UI.GameplayMenu.spawnLives.livesContainer.transform.localPosition.x);
        Click("Back");
        Frames(5);
        Assert.Equal("MainMenu", Current);
        // Back on the main menu, with sound muted, playing a sound prints nothing.
        Assert.Empty(Output(() => AudioManager.instance.PlaySound("KnifeThrow")));
    }

    [Fact]
    public void EscapeAsksToQuit()
    {
        string printed = Output(() =>
        {
            // Escape prints the AdLocation7 trace and opens the exit tip; No closes it without a
            // quit, and only Yes asks to quit.
            Host.Press(KeyCode.Escape);
            Frames(1);
        });
        Assert.Contains("AdLocation7", printed);
        GameObject tip = TipControl.Instance._exitTipGo;
        Assert.True(tip.activeSelf);
        Click("No");
        Assert.False(tip.activeSelf);
        Assert.False(Host.QuitRequested);
        Host.Press(KeyCode.Escape);
        Frames(1);
        Click("Yes");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void SignInIsRefusedAndSavedPurchasesTurnTheBuyButtonsOff()
    {
        Assert.Empty(Output(() => Click("Leaderboard")));
        Assert.True(Game.gps.buyads.interactable);
        PlayerPrefs.SetInt("UnlockedAds", 1);
        PlayerPrefs.SetInt("UnlockedAdsAndAllKnives", 1);
        // A restart with both purchases saved turns both buy buttons off; the two frames let the
        // restart take effect.
        Gc.Restart();
        Frames(2);
        Assert.False(Game.gps.buyads.interactable);
        Assert.False(Game.gps.buyadsunlock.interactable);
    }

    [Fact]
    public void TheBackgroundFitsTheCameraHeight()
    {
        Assert.Equal(new Vector3(1.25f, 1.25f, 0), GameObject.Find("Background").transform.localScale);
    }

    [Fact]
    public void TheOldAdHooksContinueOrPayTwenty()
    {
        Click("Play");
        GameObject knife = Game.knife;
        AdsManager.instance.Continue = true;
        // The continue hook with Continue set replaces the waiting knife and clears the flag; the
        // cherries hook pays its amount, 120 + 20 = 140.
        AdsManager.instance.onRewardedVideoFinished(1, "continue");
        Frames(1);
        Assert.True(knife == null && Game.knife != null);
        Assert.False(AdsManager.instance.Continue);
        AdsManager.instance.onRewardedVideoFinished(20, "cherries");
        Assert.Equal(140, Game.Cherries);
    }
}
