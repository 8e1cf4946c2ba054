using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Xunit;

/// <summary>
/// The jobs of play: from the main menu to the trunks, the boss, the revive window and game over.
/// </summary>
public class PlayTests : GameTest
{
    [Fact]
    public void StartShowsTheMainMenuWithAWaitingKnife()
    {
        Assert.Equal("MainMenu", Current);
        Assert.True(UI.MainMenu.MainMenu.activeSelf);
        Assert.False(UI.GameplayMenu.Gameplay.activeSelf);
        Assert.False(UI.GameOverMenu.GameOver.activeSelf);
        // A fresh prefs file starts with 120 cherries and a best score of 0.
        Assert.Equal("120", UI.MainMenu.Cherries.text);
        Assert.Equal("最高分 0", UI.MainMenu.mmScoreText.text);
        // The knife waits at (0, -0.4) with Shoot set, and the timed reward can't be claimed yet.
        Assert.Equal(new Vector2(0, -0.4f), (Vector2)Game.knife.transform.position);
        Assert.True(Knife.Shoot);
        Assert.Equal(new[] { "Knife1", "Knife2", "Knife3", "Knife4" }, UI.ShopMenu.ItemsContainer.transform.Cast<Transform>().Select(t => t.name));
        Assert.False(Gc.rewardTimer.menuReward.interactable);
        Assert.Matches("^00:00:[23][0-9]$", Gc.rewardTimer.menuText.text);
    }

    [Fact]
    public void PlayBringsATrunkWithItsObjectsAndTheLives()
    {
        Click("Play");
        Frames(5);
        Assert.Equal("Gameplay", Current);
        Assert.True(UI.GameplayMenu.Gameplay.activeSelf);
        Assert.False(UI.MainMenu.MainMenu.activeSelf);
        Assert.Equal("Trunk", Game.trunk.name);
        // The trunk carries two spawned objects and none of its SpawnPoint markers; the three
        // lives show both in the counted list and as icons in the container.
        Assert.Equal(2, OnTrunk().Count(t => t.name == "Obj"));
        Assert.DoesNotContain(OnTrunk(), t => t.name == "SpawnPoint");
        Assert.Equal(3, Lives);
        Assert.Equal(3, UI.GameplayMenu.spawnLives.livesContainer.transform.childCount);
        Assert.Equal("关卡进度 1", UI.GameplayMenu.level.Stage.text);
    }

    [Fact]
    public void AThrownKnifeSticksAndTurnsWithTheTrunk()
    {
        Click("Play");
        // With no target, Throw waits until no stuck knife is within 30 degrees of the bottom, so
        // this knife sticks in wood; it lands within one unit of the centre height, scores 1 and
        // spends one of three lives.
        GameObject knife = Throw();
        Assert.InRange(knife.transform.position.y, -1, 1);
        Assert.Same(Game.trunk.SwordsContainer.transform, knife.transform.parent);
        Assert.Equal(1, UI.GameplayMenu.currentScore);
        Assert.Equal(2, Lives);
        Vector3 stuck = knife.transform.position;
        // Ten frames later it has moved with zero velocity, so it turns only because it is
        // parented to the trunk's SwordsContainer.
        Frames(10);
        Assert.NotEqual(stuck, knife.transform.position);
        Assert.Equal(Vector2.zero, knife.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(new[] { knife }, Game.trunk.swords);
        WaitFor(() => Game.knife != null);
        Assert.NotSame(knife, Game.knife);

        // Frames of half the game time turn the trunk half as far: its speed is per second.
        float before = Game.trunk.rb2D.rotation;
        Frames(1);
        float turn = Game.trunk.rb2D.rotation - before;
        // A time scale of 0.5 makes each frame 0.01 s instead of 0.02 s. The frame right after the
        // change is not measured, so each measured frame runs at one scale. A turn of 4 degrees a
        // frame, for instance, must become 2, checked to three decimals.
        Game.TimeScale = 0.5f;
        Frames(1);
        before = Game.trunk.rb2D.rotation;
        Frames(1);
        Assert.Equal(turn / 2, Game.trunk.rb2D.rotation - before, 3);
    }

    [Fact]
    public void TheLastLifeBreaksTheTrunkAndBringsTheNextSubLevel()
    {
        Click("Play");
        Trunk first = Game.trunk;
        // Three throws use up the three lives, so the trunk breaks and frees every stuck knife: no
        // parent, a dynamic body, a sideways speed of 44 to 51 and no Knife component left.
        GameObject[] knives = { Throw(), Throw(), Throw() };
        WaitFor(() => first == null);
        Assert.All(knives, k => Assert.Null(k.transform.parent));
        Assert.All(knives, k => Assert.Equal(RigidbodyType2D.Dynamic, k.GetComponent<Rigidbody2D>().bodyType));
        Assert.All(knives, k => Assert.InRange(System.Math.Abs(k.GetComponent<Rigidbody2D>().velocity.x), 44, 51));
        Assert.All(knives, k => Assert.Null(k.GetComponent<Knife>()));
        Assert.NotNull(Game.trunk);
        // The next sub-level starts at stage 2, saved as Stage, with three lives again; the freed
        // knives are later destroyed while play stays in Gameplay.
        Assert.True(UI.GameplayMenu.level.subLevels.OnLevel_2);
        Assert.Equal(2, UI.GameplayMenu.level.stage);
        Assert.Equal(2, PlayerPrefs.GetInt("Stage"));
        Assert.Equal(3, Lives);
        WaitFor(() => knives.All(k => k == null));
        Assert.Equal("Gameplay", Current);
    }

    [Fact]
    public void AfterFourTrunksComesTheBossWithItsBanner()
    {
        Click("Play");
        // At three throws a trunk, twelve throws clear four trunks and bring the boss.
        for (int i = 0; i < 12; i++)
        {
            Throw();
        }
        Assert.True(UI.GameplayMenu.level.subLevels.OnBoss);
        // The banner comes up before the boss knife is ready; Ebony is the boss trunk's name, and
        // LEGENDARY is the title for the boss type it starts with.
        WaitFor(() => UI.GameplayMenu.bossFight != null && Knife != null);
        Assert.Equal("Ebony", Game.trunk.name);
        BossFightConfig banner = UI.GameplayMenu.bossFight.GetComponent<BossFightConfig>();
        Assert.Equal("LEGENDARY", banner.title.GetComponentInChildren<Text>().text);
        Assert.Equal(banner.Legendary, banner.title.color);
        Assert.False(UI.GameplayMenu.level.Stage.gameObject.activeSelf);
        // A tap while the banner is up does not launch the knife.
        Host.PressMouse(0);
        Frames(10);
        Assert.Equal(Vector2.zero, Knife.player2d.velocity);
        // Setting BossType repaints the banner on the next frame: Rare shows RARE, and Normal
        // hides the title.
        Game.BossType = _GameController._bossType.Rare;
        Frames(1);
        Assert.Equal("RARE", banner.title.GetComponentInChildren<Text>().text);
        Game.BossType = _GameController._bossType.Normal;
        Frames(1);
        Assert.False(banner.title.gameObject.activeSelf);

        // Once the banner is gone, the stage label comes back; four throws break the boss, and
        // stage 6 follows, back on a plain Trunk at sub-level one.
        WaitFor(() => UI.GameplayMenu.bossFight == null);
        Assert.True(UI.GameplayMenu.level.Stage.gameObject.activeSelf);
        for (int i = 0; i < 4; i++)
        {
            Throw();
        }
        Frames(2);
        Assert.Equal(6, UI.GameplayMenu.level.stage);
        Assert.Equal("Trunk", Game.trunk.name);
        Assert.True(UI.GameplayMenu.level.subLevels.OnLevel_1);
        Assert.False(UI.GameplayMenu.level.subLevels.OnLevel_2 || UI.GameplayMenu.level.subLevels.OnBoss);
    }

    [Fact]
    public void AKnifeKnocksACherryOffAndTheDeadZoneRemovesIt()
    {
        Click("Play");
        // Find picks the thing tagged Cherry, and Throw times the tap so that the cherry is within
        // 3 degrees of the bottom when the knife arrives.
        Transform cherry = Find("Cherry");
        Throw(cherry);
        // The hit frees the cherry as a dynamic body and adds one cherry (121) and one point; the
        // saved count is checked after the dead zone has removed it.
        Assert.Null(cherry.parent);
        Assert.Equal(RigidbodyType2D.Dynamic, cherry.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(121, Game.Cherries);
        Assert.Equal(1, UI.GameplayMenu.currentScore);
        WaitFor(() => cherry == null);
        Assert.Equal(121, PlayerPrefs.GetInt("Cherries"));
    }

    /// <summary>
    /// Throws a knife into the trunk, then the next one into it.
    /// </summary>
    static void HitAKnife()
    {
        // GiveUp calls this after play may already have begun, so Play is clicked only from the
        // main menu.
        if (Current == "MainMenu")
        {
            Click("Play");
        }
        // The inner throw sticks a knife clear of the others; the outer one aims the next knife at
        // it.
        Throw(Throw().transform);
    }

    [Fact]
    public void AKnifeOnAKnifeOpensTheReviveWindowAndStopsThrowing()
    {
        HitAKnife();
        GameObject revive = Game.gps.reviveGo;
        Assert.True(revive.activeSelf);
        // The window stops play; after 50 frames (1 s) the countdown ring's fill is between 0.5
        // and 0.8, and a tap launches nothing.
        Assert.False(Gc.isPlaying);
        Image ring = revive.GetComponent<ReviveWindow>()._reviveImage;
        Frames(50);
        Assert.InRange(ring.fillAmount, 0.5f, 0.8f);
        Host.PressMouse(0);
        Frames(10);
        Assert.Equal(Vector2.zero, Knife.player2d.velocity);
    }

    [Fact]
    public void TheReviveAdClosesTheWindowOnlyWhenWatched()
    {
        HitAKnife();
        // The Revive button prints the AdLocation5 trace. An ad result sent with 0 as its second
        // value keeps the window open; with 1 it closes the window and resumes play, after which a
        // throw scores again.
        Assert.Contains("AdLocation5", Output(() => Click("Revive")));
        Player.Run("send AdControl AndroidCallBack 1,0");
        Assert.True(Game.gps.reviveGo.activeSelf);
        Player.Run("send AdControl AndroidCallBack 1,1");
        Assert.False(Game.gps.reviveGo.activeSelf);
        Assert.True(Gc.isPlaying);
        int score = UI.GameplayMenu.currentScore;
        Throw();
        Assert.Equal(score + 1, UI.GameplayMenu.currentScore);
    }

    /// <summary>
    /// Gives up in the revive window: every knife falls, and the first in the dead zone ends the
    /// game.
    /// </summary>
    static void GiveUp()
    {
        HitAKnife();
        // The knives are gathered before the click, because once they fall they are removed; the
        // click must turn each one dynamic.
        Rigidbody2D[] knives = Object.FindObjectsOfType<Knife>().Select(k => k.player2d).ToArray();
        Click("Result");
        Assert.All(knives, k => Assert.Equal(RigidbodyType2D.Dynamic, k.bodyType));
        // Waits for the first knife to reach the dead zone and bring up the GameOver screen, then
        // runs five more frames.
        WaitFor(() => Current == "GameOver");
        Frames(5);
    }

    [Fact]
    public void GivingUpDropsTheKnivesAndSavesABestScore()
    {
        GiveUp();
        Assert.True(UI.GameOverMenu.GameOver.activeSelf);
        // With empty prefs, the run's score becomes the saved best; the game-over screen shows
        // that score and stage 1, and the trunk is hidden.
        Assert.Equal(UI.GameplayMenu.currentScore.ToString(), UI.GameOverMenu.TotalScores.text);
        Assert.Equal("关卡进度 1", UI.GameOverMenu.TotalStages.text);
        Assert.Equal(UI.GameplayMenu.currentScore, PlayerPrefs.GetInt("Score"));
        Assert.False(Game.trunk.gameObject.activeSelf);

        Click("Retry");
        // After Retry, a best of 50 is set by hand; this short run doesn't reach it, so Score
        // stays 50.
        PlayerPrefs.SetInt("Score", 50);
        Frames(5);
        Throw(Throw().transform);
        Click("Result");
        WaitFor(() => Current == "GameOver");
        Assert.Equal(50, PlayerPrefs.GetInt("Score"));
    }

    [Fact]
    public void RetryStartsAgainAtStageOne()
    {
        Click("Play");
        // Three throws break the first trunk, so game over comes at stage 2; GiveUp skips Play
        // because play is already on.
        Throw();
        Throw();
        Throw();
        GiveUp();
        Assert.Equal(2, UI.GameplayMenu.level.stage);
        Trunk old = Game.trunk;
        // Retry, given 25 frames (0.5 s), starts again at stage 1 with score 0, a new trunk and
        // knife and three lives; the first throw then scores 1.
        Click("Retry");
        Frames(25);
        Assert.Equal("Gameplay", Current);
        Assert.Equal(1, UI.GameplayMenu.level.stage);
        Assert.Equal(0, UI.GameplayMenu.currentScore);
        Assert.True(old == null && Game.trunk != null && Knife != null);
        Assert.Equal(3, Lives);
        Throw();
        Assert.Equal(1, UI.GameplayMenu.currentScore);
    }

    [Fact]
    public void HomeLoadsTheSceneAgainWithTheSavedBest()
    {
        GiveUp();
        GameController before = Gc;
        int best = PlayerPrefs.GetInt("Score");
        // Home reloads the scene, so the old controller is destroyed and compares equal to null;
        // after 25 frames the rebuilt main menu shows the saved best, stage 1 and the knife back
        // at (0, -0.4).
        Click("Home");
        Frames(25);
        Assert.True(before == null);
        Assert.Equal("MainMenu", Current);
        Assert.Equal("最高分 " + best, UI.MainMenu.mmScoreText.text);
        Assert.Equal("关卡进度 1", UI.MainMenu.mmStageText.text);
        Assert.Equal(new Vector2(0, -0.4f), (Vector2)Game.knife.transform.position);
    }
}
