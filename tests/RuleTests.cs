/*
 * Tests that drive the game through the GameTest helpers (Click, Frames, Throw, WaitFor, Output,
 * Tile) and then read state on Gc, Game and the UI menus to pin down the rules under gameplay:
 * lives, sub-level progress, boss odds, the reward countdown, knife collisions, restoring from
 * PlayerPrefs, settings toggles, audio warnings, ad callbacks, the event dictionary and the dead
 * zone. Most tests either press Play or set fields directly, then advance a few frames so the
 * game's per-frame code runs before anything is asserted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void RemoveLifeGreysAndRemovesTheLastLife()
    {
        Click("Play");
        // The third life is held before one is removed, so the assertions can check that the
        // removed entry was the last in the list, that its image took the used colour, and that
        // index 1 kept the remaining colour.
        m_Lives last = UI.GameplayMenu.spawnLives.lives[2];
        Gc.RemoveLife();
        Assert.Equal(2, UI.GameplayMenu.RemainingLives);
        Assert.Equal(2, Lives);
        Assert.DoesNotContain(last, UI.GameplayMenu.spawnLives.lives);
        Assert.Equal(UI.GameplayMenu.UsedLifeColor, last.Life.color);
        Assert.Equal(UI.GameplayMenu.RemaingLifeColor, UI.GameplayMenu.spawnLives.lives[1].Life.color);
    }

    [Fact]
    public void SubLevelsRunFromOneToTheBossAndEachTrunkRaisesTheStage()
    {
        Click("Play");
        SubLevels sub = UI.GameplayMenu.level.subLevels;
        var seen = new List<string>();
        for (int i = 0; i < 6; i++)
        {
            // Emptying the lives list and waiting two frames lets the game move past the current
            // trunk. The recorded pairs show sub-level and stage rising together: 2@2 up to the
            // boss at stage 5, then back to sub-level 1 at stage 6.
            UI.GameplayMenu.spawnLives.lives.Clear();
            Frames(2);
            string at = sub.OnBoss ? "boss" : sub.OnLevel_4 ? "4" : sub.OnLevel_3 ? "3" : sub.OnLevel_2 ? "2" : "1";
            seen.Add(at + "@" + UI.GameplayMenu.level.stage);
        }
        Assert.Equal(new[] { "2@2", "3@3", "4@4", "boss@5", "1@6", "2@7" }, seen);
        // After six advances the run sits on sub-level 2 again, so Level_2 must show the current
        // colour and Level_3 the locked one.
        Assert.Equal(UI.GameplayMenu.CurrentLevelColor, sub.Level_2.color);
        Assert.Equal(UI.GameplayMenu.LockedLevelColor, sub.Level_3.color);
    }

    [Fact]
    public void ANormalBossIsAlwaysTakenARareOrLegendaryOneOnlyAtItsCount()
    {
        // The rare boss is due at count 2 and the legendary one at count 3. At BossCount 1 a
        // normal boss passes and sets TotalLives to bTrunkKnifes. Rare and legendary fail until
        // BossCount equals their own count, and each then loads its own knife total.
        Game.rBossCount = 2;
        Game.lBossCount = 3;
        Game.BossCount = 1;
        Game.BossType = _GameController._bossType.Normal;
        Assert.True(Gc.CheckingTrunks());
        Assert.Equal(Game.bTrunkKnifes, UI.GameplayMenu.TotalLives);
        Game.BossType = _GameController._bossType.Rare;
        Assert.False(Gc.CheckingTrunks());
        Game.BossType = _GameController._bossType.Legendary;
        Assert.False(Gc.CheckingTrunks());
        Game.BossCount = 2;
        Game.BossType = _GameController._bossType.Rare;
        Assert.True(Gc.CheckingTrunks());
        Assert.Equal(Game.rbTrunkKnifes, UI.GameplayMenu.TotalLives);
        Game.BossCount = 3;
        Game.BossType = _GameController._bossType.Legendary;
        Assert.True(Gc.CheckingTrunks());
        Assert.Equal(Game.lbTrunkKnifes, UI.GameplayMenu.TotalLives);

        // spawnTrunk asked for a rare boss at a count that does not match is expected to fall back
        // to a normal boss and still create a trunk.
        Game.BossCount = 1;
        Game.BossType = _GameController._bossType.Rare;
        Gc.spawnTrunk(1);
        Assert.Equal(_GameController._bossType.Normal, Game.BossType);
        Assert.NotNull(Game.trunk);
    }

    [Fact]
    public void BossCountsStayWithinTheirRanges()
    {
        var rare = new HashSet<int>();
        var legendary = new HashSet<int>();
        // A hundred draws make it very likely that every value appears. The sets must equal 2 to 4
        // for rare and 3 to 5 for legendary exactly, so both an out-of-range value and a value
        // never drawn fail the test.
        for (int i = 0; i < 100; i++)
        {
            Gc.SettingBossesCounts();
            rare.Add(Game.rBossCount);
            legendary.Add(Game.lBossCount);
        }
        Assert.Equal(new[] { 2, 3, 4 }, rare.OrderBy(n => n));
        Assert.Equal(new[] { 3, 4, 5 }, legendary.OrderBy(n => n));
    }

    [Fact]
    public void TheCountdownReadsHoursMinutesSeconds()
    {
        // 3,725,900 ms is 3725.9 s, which is 1 h 2 min 5.9 s. The labels read 01:02:05, so the
        // seconds are truncated, and both the menu and the game-over text carry the same value
        // after one frame.
        Gc.rewardTimer.lastRewardOpen = (ulong)DateTime.Now.Ticks;
        Gc.rewardTimer.msToWait = 3725900;
        Frames(1);
        Assert.Equal("01:02:05", Gc.rewardTimer.menuText.text);
        Assert.Equal("01:02:05", Gc.rewardTimer.gameOverText.text);
    }

    [Fact]
    public void AKnifeReactsToWhatItMeetsByTagAndAStuckOneIgnoresKnives()
    {
        Click("Play");
        // The first throw leaves a knife stuck in place. A knife collider touching the stuck one
        // is ignored, and an untagged Wall changes nothing. The flying knife hitting the stuck one
        // ends play and opens the revive panel without leaving the Gameplay screen.
        GameObject stuck = Throw();
        WaitFor(() => Knife != null);
        Collider2D flying = Game.knife.GetComponent<Collider2D>();
        stuck.SendMessage("OnTriggerEnter2D", flying);
        Assert.True(Gc.isPlaying);
        Assert.False(Game.gps.reviveGo.activeSelf);
        var wall = new GameObject("Wall").AddComponent<BoxCollider2D>();
        Game.knife.SendMessage("OnTriggerEnter2D", wall);
        Frames(1);
        Assert.True(Gc.isPlaying && Game.knife != null);
        Game.knife.SendMessage("OnTriggerEnter2D", stuck.GetComponent<Collider2D>());
        Assert.False(Gc.isPlaying);
        Assert.True(Game.gps.reviveGo.activeSelf);
        Assert.Equal("Gameplay", Current);
    }

    [Fact]
    public void ShopTilesRestoreOwnedAndEquippedKnivesFromPlayerPrefs()
    {
        // Saving Knife3 under its own key marks it owned, and KnifeUsing marks it equipped. After
        // a restart the tile, ItemSelected, the spawned knife and Knifes[2] must all reflect both.
        PlayerPrefs.SetString("Knife3", "Knife3");
        PlayerPrefs.SetString("KnifeUsing", "Knife3");
        Gc.Restart();
        Frames(2);
        ShopPrefabConfig tile = Tile("Knife3");
        Assert.True(tile.isPurchased && tile.isUsing);
        Assert.Equal("Knife3", PlayerPrefs.GetString("ItemSelected"));
        Assert.Equal("Knife3", Game.knife.name);
        Assert.True(Game.shopManager.Knifes[2].isPurchased);
    }

    [Fact]
    public void APriceEqualToTheBalanceBuysAndLeavesNothing()
    {
        // Boundary case: the balance exactly equals Knife2's price of 100.
        Game.Cherries = 100;
        Click("Shop");
        Click("Knife2");
        Click("Buy");
        Assert.Equal(0, Game.Cherries);
        Assert.True(Game.shopManager.Knifes[1].isPurchased);
    }

    [Fact]
    public void TogglesStoreOnAsZeroAndWriteTheirDefault()
    {
        // A stored 0 means on. SFX defaults to 0 and shows the Sounds toggle on, while LeftHand
        // defaults to 1 and shows off; writing 0 turns it on after one frame.
        Assert.Equal(0, PlayerPrefs.GetInt("SFX", -1));
        Assert.Equal(1, PlayerPrefs.GetInt("LeftHand", -1));
        Assert.True(UI.SettingsMenu.Sounds.isOn);
        Assert.False(UI.SettingsMenu.LeftHand.isOn);
        PlayerPrefs.SetInt("LeftHand", 0);
        Frames(1);
        Assert.True(UI.SettingsMenu.LeftHand.isOn);
    }

    [Fact]
    public void AudioReadsItsSettingsAtStartAndWarnsOfAnUnknownSound()
    {
        // A stored 1 means muted and is read when the scene loads. AudioManager and Gc must both
        // log the same warning for an unknown name, double space included.
        PlayerPrefs.SetInt("SFX", 1);
        PlayerPrefs.SetInt("Music", 1);
        Host.Load(KnifeScene.Build);
        Frames(5);
        Assert.True(AudioManager.instance.SFXisMute);
        Assert.True(AudioManager.instance.MusicisMute);
        Assert.Contains("warning: Sound : Nope is  missing!", Output(() => AudioManager.instance.PlaySound("Nope")));
        Assert.Contains("warning: Sound : Nope is  missing!", Output(() => Gc.PlaySound("Nope")));
    }

    [Fact]
    public void AdAnswersReachTheirEventsByIdAndOutcome()
    {
        var got = new List<string>();
        foreach (AdControl.EventCode code in Enum.GetValues<AdControl.EventCode>())
        {
            // Clearing each code before registering keeps handlers left by other tests out of the
            // list.
            AdControl.Instance.eventDic.Clear(code);
            AdControl.Instance.eventDic.RegistEvent(code, ok => got.Add(code + " " + ok));
        }
        // Answers read "id,outcome", where 1 gives True and 0 gives False. Only four of the five
        // answers reach a handler, and they arrive in order.
        foreach (string answer in new[] { "1,1", "2,0", "3,1", "4,1", "5,1" })
        {
            AdControl.Instance.AndroidCallBack(answer);
        }
        Assert.Equal(new[] { "revive True", "freeJewel False", "freeJewelSkin True", "doubleAward True" }, got);
    }

    [Fact]
    public void EventDictionaryRegistersRemovesAndExecutes()
    {
        var calls = new List<int>();
        // Trace: Execute 1 runs a and then b (1, -1), and the null registration adds nothing.
        // After b is removed, 2 reaches only a. RegistEventSingle leaves b as the only handler, so
        // 3 gives -3, and ExecuteAndRemove then clears the key, so 4 adds nothing.
        Action<int> a = n => calls.Add(n), b = n => calls.Add(-n);
        var events = EventDictionary<string, int>.Create();
        events.RegistEvent("x", a);
        events.RegistEvent("x", b);
        events.RegistEvent("x", null);
        events.Execute("x", 1);
        events.RemoveEvent("x", b);
        events.Execute("x", 2);
        events.RegistEventSingle("x", b);
        events.ExecuteAndRemove("x", 3);
        events.Execute("x", 4);
        Assert.Equal(new[] { 1, -1, 2, -3 }, calls);

        // The parameterless dictionary adds one 9 and nothing after removal.
        Action nine = () => calls.Add(9);
        var plain = EventDictionary<string>.Create();
        plain.RegistEvent("y", nine);
        plain.Execute("y");
        plain.RemoveEvent("y", nine);
        plain.Execute("y");
        Assert.Equal(new[] { 1, -1, 2, -3, 9 }, calls);
    }

    [Fact]
    public void AnUnknownEquippedKnifeFallsBackToTheFirst()
    {
        // An unknown KnifeUsing name returns Knifes[0] without setting isUsing. A known name
        // returns that item marked both using and purchased.
        PlayerPrefs.SetString("KnifeUsing", "Nope");
        Game.shopManager.Knifes[0].isUsing = false;
        Assert.Same(Game.shopManager.Knifes[0], Gc.checkItem());
        Assert.False(Game.shopManager.Knifes[0].isUsing);
        PlayerPrefs.SetString("KnifeUsing", "Knife4");
        Assert.Same(Game.shopManager.Knifes[3], Gc.checkItem());
        Assert.True(Game.shopManager.Knifes[3].isUsing && Game.shopManager.Knifes[3].isPurchased);
    }

    [Fact]
    public void TheDeadZoneRemovesKnivesCherriesAndEmptiesOnly()
    {
        // Objects placed at x=100 are fed to the dead zone. After one frame only WoodenBox
        // survives, since destroyed Unity objects compare equal to null.
        GameObject zone = GameObject.Find("DeadZone");
        var things = new[] { "Player", "Cherry", "Empty", "WoodenBox" }.Select(tag =>
        {
            var go = new GameObject(tag) { tag = tag };
            go.transform.position = new Vector2(100, 0);
            zone.SendMessage("OnTriggerEnter2D", go.AddComponent<BoxCollider2D>());
            return go;
        }).ToArray();
        Frames(1);
        Assert.Equal(new[] { false, false, false, true }, things.Select(go => go != null));
    }
}
