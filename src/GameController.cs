/*
 * Runs a single scene-wide controller for a game where a knife prefab is thrown at trunk prefabs,
 * wiring gameplay, shop, rewards and menus together through two Inspector-assigned objects,
 * GameControllerMenu for runtime state and UIManagerMenu for panels. The active screen is a string
 * in PlayerPrefs under "CurrentUI", which UITransition compares with each panel's name every frame
 * to show or hide it, and which other methods read to decide where the knife goes. Awake builds
 * the starting state in a fixed order: purchases, level settings, lives, saved values, screen,
 * knife, boss counts, shop and reward timer. Update then calls AllUpdates each frame, which
 * persists cherries, advances the sub-level chain when the lives list empties and toggles screens
 * and objects. The timed reward keeps its start time as a tick string in PlayerPrefs, so the
 * countdown carries over between launches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// All panel, prefab and manager references come from the Inspector, and most methods dereference
/// them without null checks.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; Shop and the game-over posting in AllUpdates reach
    /// members through it.
    /// </summary>
    public static GameController instance;

    /// <summary>
    /// PlayerPrefs key that OnEnable resets to 0.
    /// </summary>
    public static string Key_SignIn = "Key_SignIn";

    /// <summary>
    /// Runtime game state: current knife and trunk objects, cherries, per-level knife counts,
    /// spawns and speeds, boss selection and counts.
    /// </summary>
    public _GameController GameControllerMenu;
    /// <summary>
    /// Groups of UI panels (main, gameplay, shop, settings, game over) whose GameObject names
    /// double as the "CurrentUI" values.
    /// </summary>
    public _UIManager UIManagerMenu;
    /// <summary>
    /// Reward timer data: last open time in ticks, wait in milliseconds, the two reward buttons,
    /// their texts and colors.
    /// </summary>
    public _reward rewardTimer;
    
    /// <summary>
    /// OnDie calls Invoke on this directly, so at least one handler must be subscribed first or a
    /// NullReferenceException is thrown.
    /// </summary>
    public Action OnDietime; 

    public bool isPlaying = true;

    private void OnEnable()
    {
        // Writes 0 under the sign-in key every time this component is enabled.
        PlayerPrefs.SetInt(Key_SignIn, 0);
    }

    private void Awake()
    {
        // The first instance claims the static slot; any other instance destroys its own
        // GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        // Purchase flags must be loaded from PlayerPrefs before setPrefab, which only picks a
        // knife that is both purchased and in use.
        settingknives();
        // setPrefab also sets TotalLives from the level range for the current stage, so it must
        // run before GenerateLifes.
        setPrefab();
        GenerateLifes(UIManagerMenu.GameplayMenu.TotalLives);
        // RemainingLives starts equal to the icon count so RemoveLife can use it as the index of
        // the last icon.
        UIManagerMenu.GameplayMenu.RemainingLives = UIManagerMenu.GameplayMenu.TotalLives;
        SettingPlayerPrefs();
        // Both UI keys are cleared and CurrentUI is then set to the main menu, so SpawnKnife below
        // places the knife at its menu display spot.
        PlayerPrefs.DeleteKey("LastUI");
        PlayerPrefs.DeleteKey("CurrentUI");
        UIManagerMenu.MainMenu.OnMenu = true;
        PlayerPrefs.SetString("CurrentUI", UIManagerMenu.MainMenu.MainMenu.name);
        SpawnKnife();
        SettingBossesCounts();
        // Builds one shop entry per knife; checkItem then marks the saved "KnifeUsing" knife as
        // used and purchased.
        CreateItem();
        checkItem();
        rewardAwake();
    }


    private void Start()
    {
        // Needs AdsManager.instance to exist by Start; Play, Back, MainMenu and Retry show the
        // banner again.
        AdsManager.instance.ShowBanner();
    }

    void rewardAwake()
    {
        // On first launch the current time is stored, so the first reward becomes ready msToWait
        // milliseconds after that launch.
        if (!PlayerPrefs.HasKey("LastRewardOpen"))
        {
            rewardTimer.lastRewardOpen = (ulong)(DateTime.Now.Ticks);
            PlayerPrefs.SetString("LastRewardOpen", rewardTimer.lastRewardOpen.ToString());
        }
        // PlayerPrefs has no ulong type, so the tick count round-trips through its decimal string.
        rewardTimer.lastRewardOpen = ulong.Parse(PlayerPrefs.GetString("LastRewardOpen"));
        // Caches the Text inside each reward button for the countdown and "READY" labels.
        rewardTimer.menuText = rewardTimer.menuReward.GetComponentInChildren<Text>();
        rewardTimer.gameOverText = rewardTimer.gameOverReward.GetComponentInChildren<Text>();
        // isRewardReady also paints the ready colors and text when it returns true; otherwise both
        // buttons are disabled, which is the state rewardUpdate uses to keep counting down.
        if (!isRewardReady())
        {
            rewardTimer.menuReward.interactable = rewardTimer.gameOverReward.interactable = false;
        }
    }

    public void UnlockAllKnives()
    {
        // Marks every knife purchased and writes its name under its own name as key, the marker
        // settingknives reads on the next load; UnlockedKnifes is not recounted here.
        foreach (Items k in GameControllerMenu.shopManager.Knifes)
        {
            k.isPurchased = true;
            PlayerPrefs.SetString(k.itemName, k.itemName);
        }
    }

    void rewardUpdate()
    {
        // Works only while both reward buttons are disabled; once they are enabled nothing happens
        // until RewardClick disables them again.
        if (!rewardTimer.menuReward.IsInteractable() && !rewardTimer.gameOverReward.IsInteractable())
        {
            if (isRewardReady())
            {
                rewardTimer.menuReward.interactable = rewardTimer.gameOverReward.interactable = true;
                // NotificationisShown keeps one "READY" card per reward cycle; RewardClick clears
                // it.
                if (!UIManagerMenu.MainMenu.NotificationisShown)
                {
                    GameObject card = Instantiate(UIManagerMenu.MainMenu.rewardNotificationPrefab);
                    card.transform.SetParent(UIManagerMenu.MainMenu.rewardUIContainer.transform, false);
                    card.GetComponent<Notification>().Initialise(UIManagerMenu.MainMenu.rewardNotificationIcon, "READY", "+100 cherries", UIManagerMenu.MainMenu.rewardNotificationColor);
                    UIManagerMenu.MainMenu.NotificationisShown = true;
                }
            }
            else
            {
                // Elapsed time since the last claim, converted from 100-nanosecond ticks to
                // milliseconds.
                ulong diff = ((ulong)DateTime.Now.Ticks - rewardTimer.lastRewardOpen);
                ulong m = diff / TimeSpan.TicksPerMillisecond;

                // Worked example: msToWait 3,600,000 and 1,000,000 ms elapsed gives 2600 seconds
                // left, formatted below as "00:43:20".
                float secondsLeft = (rewardTimer.msToWait - m) / 1000f;

                string r = "";
                // Hours are written first and subtracted, then minutes and seconds come from the
                // remainder; 3700 seconds becomes "01:01:40".
                r += ((int)secondsLeft / 3600).ToString("00") + ":";
                secondsLeft -= ((int)secondsLeft / 3600) * 3600;
                r += ((int)secondsLeft / 60).ToString("00") + ":";
                r += ((int)secondsLeft % 60).ToString("00");

                rewardTimer.menuText.text = rewardTimer.gameOverText.text = r;

                // The chained assignments give each label and its button image the same waiting
                // color.
                rewardTimer.menuText.color = 
                    rewardTimer.menuReward.gameObject.GetComponent<Image>().color
                = rewardTimer.MenuWaitColor;
                rewardTimer.gameOverText.color =
                    rewardTimer.gameOverReward.gameObject.GetComponent<Image>().color
                = rewardTimer.GameOverWaitColor;
            }
        }
    }

    bool isRewardReady()
    {
        // Same elapsed-time arithmetic as rewardUpdate, in milliseconds.
        ulong diff = ((ulong)DateTime.Now.Ticks - rewardTimer.lastRewardOpen);
        ulong m = diff / TimeSpan.TicksPerMillisecond;
        float secondsLeft = (rewardTimer.msToWait - m) / 1000f;

        // Ready once more than msToWait milliseconds have passed since lastRewardOpen; each true
        // result repaints both buttons and sets "READY".
        if (secondsLeft < 0)
        {
            rewardTimer.menuText.color = rewardTimer.gameOverText.color =
                rewardTimer.menuReward.gameObject.GetComponent<Image>().color =
                rewardTimer.gameOverReward.gameObject.GetComponent<Image>().color
                = rewardTimer.ReadyColor;
            rewardTimer.menuText.text = rewardTimer.gameOverText.text = "READY";
            return true;
        }
        return false;
    }

    public void RewardClick()
    {
        // The new cherry total is written to PlayerPrefs by AllUpdates on the next frame, not
        // here.
        GameControllerMenu.Cherries += 100;
        GameObject go = Instantiate(UIManagerMenu.MainMenu.rewardPrefab);
        go.transform.SetParent(UIManagerMenu.MainMenu.rewardUIContainer.transform, false);
        // Restarts the wait from now and persists it so the countdown survives a restart.
        rewardTimer.lastRewardOpen = (ulong)DateTime.Now.Ticks;
        PlayerPrefs.SetString("LastRewardOpen", rewardTimer.lastRewardOpen.ToString());
        // Disabling both buttons hands control back to rewardUpdate's countdown branch.
        rewardTimer.menuReward.interactable = rewardTimer.gameOverReward.interactable = false;
        UIManagerMenu.MainMenu.NotificationisShown = false;
    }

    public void SettingBossesCounts()
    {
        LevelManager lvl = GameControllerMenu.levelManager;
        // Each call rerolls both counts; Update calls this again whenever BossCount passes
        // lBossCount. If these bounds are ints, the max itself is never picked.
        GameControllerMenu.rBossCount = UnityEngine.Random.Range(lvl.bossSpawns.rBossMin, lvl.bossSpawns.rBossMax);
        GameControllerMenu.lBossCount = UnityEngine.Random.Range(lvl.bossSpawns.lBossMin, lvl.bossSpawns.lBossMax);
    }

    public void SettingPlayerPrefs()
    {
        // The stage label is only refreshed when a saved score exists.
        if (PlayerPrefs.HasKey("Score"))
        {
            // Falls back to the current in-memory HighScore as the default.
            UIManagerMenu.GameplayMenu.HighScore = PlayerPrefs.GetInt("Score", UIManagerMenu.GameplayMenu.HighScore);
            UIManagerMenu.MainMenu.mmStageText.text = "关卡进度 " + PlayerPrefs.GetInt("Stage", 1).ToString();
        }
        UIManagerMenu.MainMenu.mmScoreText.text = "最高分 " + UIManagerMenu.GameplayMenu.HighScore;
        // In testing mode cherries are neither loaded from nor saved to PlayerPrefs.
        if (!GameControllerMenu.IsTesting)
        {
            // Loads saved cherries if present, otherwise seeds the key with the current value.
            // Called every frame from AllUpdates after it has written Cherries, so this read
            // returns the in-memory value.
            if (PlayerPrefs.HasKey("Cherries"))
            {
                GameControllerMenu.Cherries = PlayerPrefs.GetInt("Cherries");
            }
            else if (!PlayerPrefs.HasKey("Cherries"))
            {
                PlayerPrefs.SetInt("Cherries", GameControllerMenu.Cherries);
            }
        }
    }

    public void setPrefab()
    {
        // If several knives are purchased and in use, the last one in the array wins.
        for (int i = 0; i < GameControllerMenu.shopManager.Knifes.Length; i++)
        {
            if (GameControllerMenu.shopManager.Knifes[i].isPurchased && GameControllerMenu.shopManager.Knifes[i].isUsing)
            {
                GameControllerMenu.currentKnife = GameControllerMenu.shopManager.Knifes[i].itemPrefab;
            }
        } 
        // Every level whose [minStage, maxStage] range contains the current stage copies its
        // settings in and is flagged in use; all others are flagged not in use. If no range
        // matches, the previous settings stay.
        for (int j = 0; j < GameControllerMenu.levelManager.Levels.Count; j++)
        {
            if (UIManagerMenu.GameplayMenu.level.stage >= GameControllerMenu.levelManager.Levels[j].minStage && UIManagerMenu.GameplayMenu.level.stage <= GameControllerMenu.levelManager.Levels[j].maxStage) {
                GameControllerMenu.nTrunkKnifes = GameControllerMenu.levelManager.Levels[j].normalKnifes;
                GameControllerMenu.bTrunkKnifes = GameControllerMenu.levelManager.Levels[j].bossKnifes;
                GameControllerMenu.rbTrunkKnifes = GameControllerMenu.levelManager.Levels[j].rBossKnifes;
                GameControllerMenu.lbTrunkKnifes = GameControllerMenu.levelManager.Levels[j].lBossKnifes;
                
                GameControllerMenu.nTrunkSpawns = GameControllerMenu.levelManager.Levels[j].nTrunkSpawns;
                GameControllerMenu.bTrunkSpawns = GameControllerMenu.levelManager.Levels[j].bTrunkSpawns;

                GameControllerMenu.nTrunkSpeed = GameControllerMenu.levelManager.Levels[j].nTrunkSpeed;
                GameControllerMenu.bTrunkSpeed = GameControllerMenu.levelManager.Levels[j].bTrunkSpeed;
                GameControllerMenu.levelManager.Levels[j].isUsing = true;
                // TotalLives is set to the range's normal knife count whatever the boss flag is.
                UIManagerMenu.GameplayMenu.TotalLives = GameControllerMenu.levelManager.Levels[j].normalKnifes;

                // Rerolls the trunk and boss each time a range matches, so every setPrefab call
                // picks new ones.
                SetBossTrunks();
            }
            else
            {
                GameControllerMenu.levelManager.Levels[j].isUsing = false;
            }
        }
    }

    public void SetBossTrunks()
    {
        GameControllerMenu.currentTrunk = null;
        GameControllerMenu.currentBoss = null;
        // Int Random.Range excludes the max, so the index is 0 to Count-1; an empty list would
        // make the indexing below throw.
        int rn = UnityEngine.Random.Range(0, GameControllerMenu.TrunksManager.normalTrunks.Count);
        GameControllerMenu.currentTrunk = GameControllerMenu.TrunksManager.normalTrunks[rn].objects;
        int rb = UnityEngine.Random.Range(0, GameControllerMenu.TrunksManager.bossTrunks.Count);
        GameControllerMenu.currentBoss = GameControllerMenu.TrunksManager.bossTrunks[rb].Trunk;
        GameControllerMenu.BossName = GameControllerMenu.TrunksManager.bossTrunks[rb].bossName;
        // Copies the picked trunk's boss type into the controller's enum of the same names; any
        // other value leaves BossType unchanged.
        if (GameControllerMenu.TrunksManager.bossTrunks[rb].bossType == _bossTrunk._bossType.Normal)
        {
            GameControllerMenu.BossType = _GameController._bossType.Normal;
        }
        else if (GameControllerMenu.TrunksManager.bossTrunks[rb].bossType == _bossTrunk._bossType.Rare)
        {
            GameControllerMenu.BossType = _GameController._bossType.Rare;
        }
        else if (GameControllerMenu.TrunksManager.bossTrunks[rb].bossType == _bossTrunk._bossType.Legendary)
        {
            GameControllerMenu.BossType = _GameController._bossType.Legendary;
        }
    }


    public void SpawnKnife()
    {
        // The previous knife is destroyed first so only one knife object exists at a time.
        if (GameControllerMenu.knife != null)
        {
            Destroy(GameControllerMenu.knife.gameObject);
        }

        // No knife is created while the game over screen is current.
        if (PlayerPrefs.GetString("CurrentUI") != UIManagerMenu.GameOverMenu.GameOver.name)
        {
            // checkItem returns the knife saved under "KnifeUsing", or Knifes[0] if none matches.
            // The object takes the prefab's name, which RefreshKnife compares with "KnifeUsing".
            GameControllerMenu.knife = Instantiate(checkItem().itemPrefab);
            GameControllerMenu.knife.name = checkItem().itemPrefab.name;

            // On the main menu or shop the knife sits at a fixed display spot with Shoot set; on
            // other screens it keeps the prefab's position.
            if (PlayerPrefs.GetString("CurrentUI") == UIManagerMenu.MainMenu.MainMenu.name
                || PlayerPrefs.GetString("CurrentUI") == UIManagerMenu.ShopMenu.Shop.name)
            {
                GameControllerMenu.knife.transform.position = new Vector2(0, -0.4f);
                GameControllerMenu.knife.GetComponent<Knife>().Shoot = true;
            }
        }
    }

    public void spawnTrunk(int spawns)
    {
        // A Rare or Legendary pick that does not match its boss count fails the check, so trunks
        // are rerolled and this recurses until a pick passes. A Normal boss always passes.
        if (!CheckingTrunks())
        {
            SetBossTrunks();
            spawnTrunk(1);
            return;
        }
        // Only a spawns value of 1 or less spawns anything; every caller here passes 1.
        if (spawns <= 1)
        {
            if (!UIManagerMenu.GameplayMenu.level.subLevels.OnBoss)
            {
                // Without a normal trunk prefab the method logs and spawns nothing.
                if (GameControllerMenu.currentTrunk == null)
                {
                    Debug.Log("Trunk not found!");
                    return;
                }
                GameObject gb = Instantiate(GameControllerMenu.currentTrunk);
                gb.name = "Trunk";
                GameControllerMenu.trunk = gb.GetComponent<Trunk>();
                GameControllerMenu.trunk.speed = GameControllerMenu.nTrunkSpeed;
                spawns++;
                // Overrides the TotalLives that CheckingTrunks set, so normal trunks use the
                // normal knife count.
                UIManagerMenu.GameplayMenu.TotalLives = GameControllerMenu.nTrunkKnifes;
                SpawningObjects(false);
            }
            else if (UIManagerMenu.GameplayMenu.level.subLevels.OnBoss)
            {
                // Boss path: uses the boss prefab, boss speed and boss knife count, and the object
                // keeps the prefab's name.
                GameObject gb = Instantiate(GameControllerMenu.currentBoss);
                GameControllerMenu.trunk = gb.GetComponent<Trunk>();
                GameControllerMenu.trunk.speed = GameControllerMenu.bTrunkSpeed;
                gb.name = GameControllerMenu.currentBoss.name;
                spawns++;
                UIManagerMenu.GameplayMenu.TotalLives = GameControllerMenu.bTrunkKnifes;
                SpawningObjects(true);
            }
        }
        else if (spawns > 1)
        {
            return;
        }
    }

    /// <summary>
    /// The first spawnLimit spawn points each get a random object. Every spawn point is
    /// destroyed afterwards, used or not. With 5 points and spawnLimit 2, two objects appear and
    /// all five points are destroyed.
    /// </summary>
    void SpawningObjects(bool boss)
    {
        int spawnPoints = 0;
        foreach (GameObject sp in GameControllerMenu.trunk.SpawnPoints)
        {
            // The limit is read for every point but is the same throughout one call.
            int spawnLimit = 0;
            if (boss)
            {
                spawnLimit = GameControllerMenu.bTrunkSpawns;
            }
            else
            {
                spawnLimit = GameControllerMenu.nTrunkSpawns;
            }

            if (spawnPoints < spawnLimit)
            {
                int r = UnityEngine.Random.Range(0, GameControllerMenu.TrunksManager.spawnObjects.Count);
                GameObject prefab = GameControllerMenu.TrunksManager.spawnObjects[r].objects;
                GameObject item = Instantiate(prefab);
                // Parents the item to the spawn point's parent so it stays on the trunk after the
                // point is destroyed; transform values are then copied from the point in world
                // space.
                item.transform.SetParent(sp.transform.parent, false);
                Rigidbody2D rb = item.GetComponent<Rigidbody2D>();
                // Every spawnable prefab needs a Rigidbody2D; kinematic keeps physics from pulling
                // the item off the trunk.
                rb.bodyType = RigidbodyType2D.Kinematic;

                item.transform.position = sp.transform.position;
                item.transform.rotation = sp.transform.rotation;
                item.transform.localScale = sp.transform.localScale;
                item.name = "Obj";

                Destroy(sp.gameObject);

                spawnPoints++;
            }

            else if (spawnPoints >= spawnLimit)
            {
                Destroy(sp.gameObject);
            }


        }
    }

    public void GenerateLifes(int livez)
    {
        // Appends one icon and one tracking entry per life, named Life_0, Life_1 and so on;
        // existing entries are not cleared, so callers empty the list first.
        for (int i = 0; i < livez; i++)
        {
            GameObject life = Instantiate(UIManagerMenu.GameplayMenu.spawnLives.LifePrefab);
            life.name = "Life_" + i;
            Image l = life.GetComponent<Image>();
            l.transform.SetParent(UIManagerMenu.GameplayMenu.spawnLives.livesContainer.transform, false);
            m_Lives imgs = new m_Lives();
            imgs.Life = l;
            imgs.isRemaining = true;
            UIManagerMenu.GameplayMenu.spawnLives.lives.Add(imgs);
        }
    }

    public void RemoveLife()
    {
        // Decrements first so the count becomes the index of the last entry: with 5 lives the
        // first call removes lives[4], and after five calls the list is empty, which AllUpdates
        // takes as the trunk being cleared. Calling with RemainingLives at 0 would index -1 and
        // throw.
        UIManagerMenu.GameplayMenu.RemainingLives = UIManagerMenu.GameplayMenu.RemainingLives - 1;
        UIManagerMenu.GameplayMenu.spawnLives.lives[UIManagerMenu.GameplayMenu.RemainingLives].isRemaining = false;
        UIManagerMenu.GameplayMenu.spawnLives.lives[UIManagerMenu.GameplayMenu.RemainingLives].Update();
        UIManagerMenu.GameplayMenu.spawnLives.lives.RemoveAt(UIManagerMenu.GameplayMenu.RemainingLives);
    }

    public void Play()
    {
        AdsManager.instance.ShowBanner();
        // Changing CurrentUI to gameplay is what makes UITransition show the gameplay panel and
        // AllUpdates activate the knife and trunk.
        PlayerPrefs.SetString("CurrentUI", UIManagerMenu.GameplayMenu.Gameplay.name);
        // Stops the menu display shot and sets the knife's position flag before the trunk appears.
        GameControllerMenu.knife.GetComponent<Knife>().Shoot = false;
        GameControllerMenu.knife.GetComponent<Knife>().setPosition = true;
        spawnTrunk(1);
        UIManagerMenu.MainMenu.OnMenu = false;
    }

    public IEnumerator TimeToSpawn()
    {
        // A 0.05-second delay before respawning the knife; callers must run this through
        // StartCoroutine.
        yield return new WaitForSeconds(.05f);
        SpawnKnife();
    }

    public void Back(bool isMenu)
    {
        AdsManager.instance.ShowBanner();
        // Returns to whichever screen flag is set, main menu first; isMenu forces the main menu.
        // With neither flag set and isMenu false, CurrentUI stays unchanged.
        if (UIManagerMenu.MainMenu.OnMenu)
        {
            PlayerPrefs.SetString("CurrentUI", UIManagerMenu.MainMenu.MainMenu.name);
        }
        else if (UIManagerMenu.GameOverMenu.OnGameOver)
        {
            PlayerPrefs.SetString("CurrentUI", UIManagerMenu.GameOverMenu.GameOver.name);
        }
        if (isMenu)
        {
            PlayerPrefs.SetString("CurrentUI", UIManagerMenu.MainMenu.MainMenu.name);
        }
    }

    public void MainMenu()
    {
        AdsManager.instance.ShowBanner();
        PlayerPrefs.SetString("CurrentUI", UIManagerMenu.MainMenu.MainMenu.name);
        UIManagerMenu.MainMenu.OnMenu = true;
        UIManagerMenu.GameOverMenu.OnGameOver = false;
    }

    public void Retry()
    {
        AdsManager.instance.ShowBanner();
        // Destroys the current knife and trunk and clears the references so no later check sees
        // stale objects.
        if (GameControllerMenu.trunk != null)
        {
            Destroy(GameControllerMenu.trunk.gameObject);
        }
        if (GameControllerMenu.knife != null)
        {
            Destroy(GameControllerMenu.knife.gameObject);
        }
        GameControllerMenu.trunk = null;
        GameControllerMenu.knife = null;
        // CurrentUI must be gameplay before SpawnKnife, or the knife would be placed at the menu
        // display spot.
        PlayerPrefs.SetString("CurrentUI", UIManagerMenu.GameplayMenu.Gameplay.name);
        UIManagerMenu.GameplayMenu.level.stage = 1;
        UIManagerMenu.GameplayMenu.currentScore = 0;
        UIManagerMenu.GameplayMenu.level.subLevels.ResetLevel();
        // Empties the life entries; UpdateLevel then destroys the old icons and builds a fresh
        // set.
        UIManagerMenu.GameplayMenu.spawnLives.lives.RemoveRange(0, UIManagerMenu.GameplayMenu.spawnLives.lives.Count);
        UpdateLevel();
        // Reapplies the stage-1 level range and rerolls the trunk and boss before the knife and
        // trunk are spawned.
        setPrefab();
        SpawnKnife();
        spawnTrunk(1);
        AdsManager.instance.showInterstitial();
        // Boss counts are rerolled for the new run.
        SettingBossesCounts();
    }

    public void Continue()
    {
        // Only the knife is replaced; the trunk, score, stage and lives carry on.
        if (GameControllerMenu.knife != null)
        {
            Destroy(GameControllerMenu.knife.gameObject);
        }
        GameControllerMenu.knife = null;
        PlayerPrefs.SetString("CurrentUI", UIManagerMenu.GameplayMenu.Gameplay.name);
        SpawnKnife();
    }

    public void Settings()
    {
        // Remembers the screen being left in "LastUI" before switching.
        PlayerPrefs.SetString("LastUI", PlayerPrefs.GetString("CurrentUI"));
        PlayerPrefs.SetString("CurrentUI", UIManagerMenu.SettingsMenu.Settings.name);
    }

    public void Shop()
    {
        PlayerPrefs.SetString("LastUI", PlayerPrefs.GetString("CurrentUI"));
        PlayerPrefs.SetString("CurrentUI", UIManagerMenu.ShopMenu.Shop.name);
        // CurrentUI is already the shop here, so the new knife is placed at the display spot.
        SpawnKnife();
        instance.RefreshUnlockKnifes();
        Items itemSelected = new Items();
        // The last knife flagged in use is recorded as the selection.
        foreach (Items knife in GameControllerMenu.shopManager.Knifes)
        {
            if (knife.isUsing)
            {
                itemSelected = knife;
            }
        }
        PlayerPrefs.SetString("ItemSelected", itemSelected.itemName);
        UIManagerMenu.ShopMenu.unlockNowItem.gameObject.SetActive(false);//关闭立即解锁功能按钮
    }

    public void CreateItem()
    {
        ShopManager shopmanager = GameControllerMenu.shopManager;
        foreach (Items item in shopmanager.Knifes)
        {
            // One shop entry per knife, named after the item and initialised from it.
            GameObject go = Instantiate(UIManagerMenu.ShopMenu.ItemPrefab);
            go.name = item.itemName;
            go.GetComponent<ShopPrefabConfig>().Initialise(item);
            go.transform.SetParent(UIManagerMenu.ShopMenu.ItemsContainer.transform, false);
           
        }
    }

    public Items checkItem()
    {
        // Returns the first knife whose name matches "KnifeUsing" and marks it in use and
        // purchased; other knives' flags are not touched.
        for (int i = 0; i < GameControllerMenu.shopManager.Knifes.Length; i++)
        {
            if (PlayerPrefs.GetString("KnifeUsing") == GameControllerMenu.shopManager.Knifes[i].itemName)
            {
                GameControllerMenu.shopManager.Knifes[i].isUsing = true;
                GameControllerMenu.shopManager.Knifes[i].isPurchased = true;
                return GameControllerMenu.shopManager.Knifes[i];
            }
        }
        // With no match Knifes[0] is returned without changing its flags; an empty array would
        // throw here.
        return GameControllerMenu.shopManager.Knifes[0];
    }

    public void settingknives()
    {
        for (int i = 0; i < GameControllerMenu.shopManager.Knifes.Length; i++)
        {
            string knifename = GameControllerMenu.shopManager.Knifes[i].itemName;
            // A knife counts as purchased when PlayerPrefs stores its own name under its name as
            // key, as RandomUnlock and UnlockAllKnives write it.
            if (knifename == PlayerPrefs.GetString(knifename))
            {
                GameControllerMenu.shopManager.Knifes[i].isPurchased = true;
            }
        }
    }

    public void Restart()
    {
        PlayerPrefs.SetString("LastUI", UIManagerMenu.MainMenu.MainMenu.name);
        // Reloads the active scene by build index, so every object in it, this controller
        // included, is rebuilt and Awake runs again.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void Facebook(string URL)
    {
        // Opens the URL passed in through Application.OpenURL.
        Application.OpenURL(URL);
    }

    public void RefreshUnlockKnifes()
    {
        // Recounts purchased knives from zero; AllUpdates shows this count and disables
        // RandomUnlock when it reaches the total.
        UIManagerMenu.ShopMenu.UnlockedKnifes = 0;
        foreach (Items knife in GameControllerMenu.shopManager.Knifes)
        {
            if (knife.isPurchased)
            {
                UIManagerMenu.ShopMenu.UnlockedKnifes++;
            }
        }
    }

    public void UITransition(GameObject uiobj)
    {
        // Each panel needs both an Animator and a UIanim component.
        Animator anim = uiobj.GetComponent<Animator>();
        UIanim uia = uiobj.GetComponent<UIanim>();
        // The panel named in CurrentUI is activated and its "On" parameter set to true.
        if (PlayerPrefs.GetString("CurrentUI") == uiobj.name)
        {
            uiobj.SetActive(true);
            // SetBool is only called while the animator's object is active in the hierarchy, since
            // a parent panel may be inactive.
            if (anim.gameObject.activeInHierarchy)
            {
                anim.SetBool("On", true);
            }
        }
        else if (PlayerPrefs.GetString("CurrentUI") != uiobj.name)
        {
            // Other panels play their exit animation and stay active until UIanim reports animEnd;
            // this runs every frame, so they are deactivated on a later frame.
            if (anim.gameObject.activeInHierarchy)
            {
                anim.SetBool("On", false);
            }
            if (!uia.animEnd)
            {
                return;
            }
            if (uia.animEnd)
            {
                uiobj.SetActive(false);
            }
        }
    }

    public void SpawnUI(GameObject obj)
    {
        // Only one boss-fight UI exists at a time; the reference must be cleared before another
        // can spawn.
        if (UIManagerMenu.GameplayMenu.bossFight != null)
        {
            return;
        }
        UIManagerMenu.GameplayMenu.bossFight = Instantiate(obj);
        UIManagerMenu.GameplayMenu.bossFight.transform.SetParent(UIManagerMenu.GameplayMenu.UI.transform, false);
        // For the boss-fight prefab, waits until a knife exists and then sets its Shoot flag.
        if (obj == UIManagerMenu.GameplayMenu.BossFight)
        {
            StartCoroutine(waitforKnife());
        }
    }

    IEnumerator waitforKnife()
    {
        yield return new WaitUntil(() => GameControllerMenu.knife != null);
        GameControllerMenu.knife.GetComponent<Knife>().Shoot = true;
    }

    public void RandomUnlock()
    {
        // Costs 100 cherries; with fewer nothing happens.
        if (GameControllerMenu.Cherries >= 100)
        {
            GameControllerMenu.Cherries -= 100;
            // Collects the knives not yet purchased; AllUpdates disables this button once all are
            // unlocked, since an empty list would make the indexing below throw.
            List<Items> knife = new List<Items>();
            foreach (Items k in GameControllerMenu.shopManager.Knifes)
            {
                if (!k.isPurchased)
                {
                    knife.Add(k);
                }
            }
            int random = UnityEngine.Random.Range(0, knife.Count);
            Items item = knife[random];

            foreach (Items k in GameControllerMenu.shopManager.Knifes)
            {
                // Matches by name and marks the knife purchased and in use, saving it as the
                // current knife, the shop selection and the purchase marker.
                if (item.itemName == k.itemName)
                {
                    k.isPurchased = true;
                    k.isUsing = true;
                    PlayerPrefs.SetString("KnifeUsing", k.itemName);
                    PlayerPrefs.SetString("ItemSelected", k.itemName);
                    PlayerPrefs.SetString(k.itemName, k.itemName);
                }
            }
            RefreshUnlockKnifes();
        }
    }

    private void Update()
    {
        // Escape or Space starts the exit flow: a quit ad is requested, and when
        // AndroidUtil.OnExit returns 0 the exit tip is shown; any other result is only logged.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
        {
            Debug.LogError("退出...........");
            AdControl.Instance.ShowAd(AdLocation.quit, null);
            if (AndroidUtil.Instance.OnExit() == 0)
            {
                TipControl.Instance.ShowExitTipGo();
            }
            else
            {
                Debug.LogError("走Android退出............");
            }
        }
        AllUpdates();

        // Time scale is copied from GameControllerMenu every frame, so pausing or slowing the game
        // is done by changing TimeScale there.
        Time.timeScale = GameControllerMenu.TimeScale;

         KeysUpdate();

         // Rerolls the boss counts once BossCount passes the legendary count.
         if (GameControllerMenu.BossCount > GameControllerMenu.lBossCount)
         {
             SettingBossesCounts();
         }
    }

    void KeysUpdate()
    {
        if (PlayerPrefs.GetString("CurrentUI") == UIManagerMenu.MainMenu.MainMenu.name)
        { 
        }
        else if (PlayerPrefs.GetString("CurrentUI") == UIManagerMenu.GameplayMenu.Gameplay.name || PlayerPrefs.GetString("CurrentUI") == UIManagerMenu.GameOverMenu.GameOver.name)
        {
        }
    }

    public void RefreshKnife()
    {
        // With no knife nothing happens; a knife whose name differs from "KnifeUsing" is
        // destroyed, and setPrefab and SpawnKnife build the new one.
        if (GameControllerMenu.knife != null)
        {
            if (PlayerPrefs.GetString("KnifeUsing") != GameControllerMenu.knife.name)
            {
                Destroy(GameControllerMenu.knife.gameObject);
                GameControllerMenu.knife = null;
                setPrefab();
                SpawnKnife();
            }
            else if (PlayerPrefs.GetString("KnifeUsing") == GameControllerMenu.knife.name)
            {
                return;
            }
        }
    }

    /// <summary>
    /// Runs once per frame from Update. Cherries are written to PlayerPrefs here before
    /// SettingPlayerPrefs reads them back, so an in-memory change survives that reload.
    /// </summary>
    void AllUpdates()
    {
        // Writes only when the value differs, so saving happens on the frame the value changes and
        // not on every frame.
        if (!GameControllerMenu.IsTesting && GameControllerMenu.Cherries != PlayerPrefs.GetInt("Cherries"))
        {
            PlayerPrefs.SetInt("Cherries", GameControllerMenu.Cherries);
        }
        rewardUpdate();
        UIManagerMenu.GameplayMenu.level.Update();
        UIManagerMenu.GameplayMenu.level.subLevels.Update();
        // Reloads score, stage text and cherries; the write above makes the cherry reload return
        // the in-memory value.
        SettingPlayerPrefs();

        UIManagerMenu.MainMenu.Cherries.text = GameControllerMenu.Cherries.ToString();
        UIManagerMenu.GameplayMenu.CurrentScore.text = UIManagerMenu.GameplayMenu.currentScore.ToString();

        UITransition(UIManagerMenu.MainMenu.MainMenu);
        UITransition(UIManagerMenu.ShopMenu.Shop);
        UITransition(UIManagerMenu.GameplayMenu.Gameplay);
        UITransition(UIManagerMenu.SettingsMenu.Settings);
        UITransition(UIManagerMenu.GameOverMenu.GameOver);

        SettingsUpdate();

        // Shows unlocked over total, for example "3/10".
        UIManagerMenu.ShopMenu.TotalUnlockedKnifes.text = UIManagerMenu.ShopMenu.UnlockedKnifes + "/" + GameControllerMenu.shopManager.Knifes.Length.ToString();

        // An empty lives list means the current trunk is cleared. One step is taken per frame
        // along Level_1, Level_2, Level_3, Level_4, boss, level-up, then reset with stage+1, and
        // each step rebuilds the lives through UpdateLevel.
        if (UIManagerMenu.GameplayMenu.spawnLives.lives.Count <= 0)
        {
            if (UIManagerMenu.GameplayMenu.level.subLevels.OnLevel_1 && !UIManagerMenu.GameplayMenu.level.subLevels.OnLevel_2)
            {
                UIManagerMenu.GameplayMenu.level.subLevels.OnBoss = false;
                UIManagerMenu.GameplayMenu.level.subLevels.OnLevel_2 = true;
                UpdateLevel();
            }
            else if (UIManagerMenu.GameplayMenu.level.subLevels.OnLevel_2 && !UIManagerMenu.GameplayMenu.level.subLevels.OnLevel_3)
            {
                UIManagerMenu.GameplayMenu.level.subLevels.OnBoss = false;
                UIManagerMenu.GameplayMenu.level.subLevels.OnLevel_3 = true;
                UpdateLevel();
            }
            else if (UIManagerMenu.GameplayMenu.level.subLevels.OnLevel_3 && !UIManagerMenu.GameplayMenu.level.subLevels.OnLevel_4)
            {
                UIManagerMenu.GameplayMenu.level.subLevels.OnLevel_4 = true;
                UpdateLevel();
            }
            else if (UIManagerMenu.GameplayMenu.level.subLevels.OnLevel_4 && !UIManagerMenu.GameplayMenu.level.subLevels.OnBoss)
            {
                UIManagerMenu.GameplayMenu.level.subLevels.OnBoss = true;
                UpdateLevel();
            }
            else if (UIManagerMenu.GameplayMenu.level.subLevels.OnBoss && !UIManagerMenu.GameplayMenu.level.subLevels.LevelUp)
            {
                UIManagerMenu.GameplayMenu.level.subLevels.LevelUp = true;
                UIManagerMenu.GameplayMenu.level.subLevels.OnBoss = false;
                UpdateLevel();
            }
            else if (UIManagerMenu.GameplayMenu.level.subLevels.LevelUp)
            {
                UIManagerMenu.GameplayMenu.level.subLevels.ResetLevel();
                UIManagerMenu.GameplayMenu.level.stage++;
                UpdateLevel();
            }
            // Resets the trunk's spawns counter after a step.
            if (GameControllerMenu.trunk != null)
            {
                GameControllerMenu.trunk.spawns = 0;
            }
        }
        if (UIManagerMenu.ShopMenu.UnlockedKnifes >= GameControllerMenu.shopManager.Knifes.Length)
        {
            UIManagerMenu.ShopMenu.RandomUnlock.interactable = false;
        }
        else if (UIManagerMenu.ShopMenu.UnlockedKnifes < GameControllerMenu.shopManager.Knifes.Length)
        {
            UIManagerMenu.ShopMenu.RandomUnlock.interactable = true;
        }

        // Runs on every frame the game-over flag is set, refreshing the labels and posting the
        // high score and saved stage each time.
        if (UIManagerMenu.GameOverMenu.OnGameOver)
        {
            UIManagerMenu.GameOverMenu.TotalScores.text = UIManagerMenu.GameplayMenu.currentScore.ToString();
            UIManagerMenu.GameOverMenu.TotalStages.text = "关卡进度 " + UIManagerMenu.GameplayMenu.level.stage.ToString();

            //失败后发送消息给游戏中心
            GameControllerMenu.gps.PostScore(instance.UIManagerMenu.GameplayMenu.HighScore);
            GameControllerMenu.gps.PostStage(PlayerPrefs.GetInt("Stage", 1));
        }


        // The knife and trunk are shown on the main menu and gameplay screens and hidden on shop,
        // game over and settings; any other CurrentUI value leaves them as they are.
        if (GameControllerMenu.knife != null || GameControllerMenu.trunk != null)
        {
            if (PlayerPrefs.GetString("CurrentUI") == UIManagerMenu.MainMenu.MainMenu.name || PlayerPrefs.GetString("CurrentUI") == UIManagerMenu.GameplayMenu.Gameplay.name)
            {
                if(GameControllerMenu.knife != null) {
                    GameControllerMenu.knife.SetActive(true);
                }
                if(GameControllerMenu.trunk != null) {
                    GameControllerMenu.trunk.gameObject.SetActive(true);
                }
            }
            else if (PlayerPrefs.GetString("CurrentUI") == UIManagerMenu.ShopMenu.Shop.name
                || PlayerPrefs.GetString("CurrentUI") == UIManagerMenu.GameOverMenu.GameOver.name
                || PlayerPrefs.GetString("CurrentUI") == UIManagerMenu.SettingsMenu.Settings.name)
            {
                if(GameControllerMenu.knife != null) {
                    GameControllerMenu.knife.SetActive(false);
                }
                if(GameControllerMenu.trunk != null) {
                    GameControllerMenu.trunk.gameObject.SetActive(false);
                }
            }
        }
    }

    public void SettingsUpdate()
    {
        UIManagerMenu.SettingsMenu.Sounds.Update();
        UIManagerMenu.SettingsMenu.VFX.Update();
        UIManagerMenu.SettingsMenu.LeftHand.Update();
        // The lives container moves to x = 142.95 for left-handed play and -142.95 otherwise,
        // keeping its y.
        if (UIManagerMenu.SettingsMenu.LeftHand.isOn)
        {
            UIManagerMenu.GameplayMenu.spawnLives.livesContainer.transform.localPosition = new Vector2(142.95f, UIManagerMenu.GameplayMenu.spawnLives.livesContainer.transform.localPosition.y);

        }
        else if (!UIManagerMenu.SettingsMenu.LeftHand.isOn)
        {
            UIManagerMenu.GameplayMenu.spawnLives.livesContainer.transform.localPosition = new Vector2(-142.95f, UIManagerMenu.GameplayMenu.spawnLives.livesContainer.transform.localPosition.y);
        }
    }

    public bool CheckingTrunks()
    {
        // A Normal boss always passes; Rare and Legendary pass only when BossCount equals their
        // rolled count. For example, with rBossCount 3 and BossCount 2 a Rare pick returns false
        // and spawnTrunk rerolls. Each passing case also sets TotalLives.
        if (GameControllerMenu.BossType == _GameController._bossType.Normal)
        {
            UIManagerMenu.GameplayMenu.TotalLives = GameControllerMenu.bTrunkKnifes;
            return true;
        }
        else if (GameControllerMenu.BossType == _GameController._bossType.Rare && GameControllerMenu.BossCount == GameControllerMenu.rBossCount)
        {
            UIManagerMenu.GameplayMenu.TotalLives = GameControllerMenu.rbTrunkKnifes;
            return true;
        }
        else if (GameControllerMenu.BossType == _GameController._bossType.Legendary && GameControllerMenu.BossCount == GameControllerMenu.lBossCount)
        {
            UIManagerMenu.GameplayMenu.TotalLives = GameControllerMenu.lbTrunkKnifes;
            return true;
        }
        return false;
    }

    public void UpdateLevel()
    {
        // Old life icons are destroyed; Unity removes them at the end of the frame.
        foreach (Transform t in UIManagerMenu.GameplayMenu.spawnLives.livesContainer.transform)
        {
            Destroy(t.gameObject);
        }
        // Boss stages use the boss knife count, others the normal count.
        if (UIManagerMenu.GameplayMenu.level.subLevels.OnBoss)
        {
            UIManagerMenu.GameplayMenu.TotalLives = GameControllerMenu.bTrunkKnifes;
        }
        else if (!UIManagerMenu.GameplayMenu.level.subLevels.OnBoss)
        {
            UIManagerMenu.GameplayMenu.TotalLives = GameControllerMenu.nTrunkKnifes;
        }
        // Keeps RemainingLives equal to the new icon count so RemoveLife indexes the last icon.
        UIManagerMenu.GameplayMenu.RemainingLives = UIManagerMenu.GameplayMenu.TotalLives;
        GenerateLifes(UIManagerMenu.GameplayMenu.TotalLives);
        // setPrefab reapplies the level range and rerolls the trunk and boss for the next spawn.
        setPrefab();
        if (GameControllerMenu.trunk != null)
        {
            GameControllerMenu.trunk.ClearTrunk();
        }
    }

    public void PlaySound(string soundName)
    {
        // Finds the AudioManager on every call; one must exist in the scene, or reading its SFX
        // throws.
        AudioManager Am = FindObjectOfType<AudioManager>();
        // Matches sounds by audioName; an unknown name only logs a warning.
        _sounds s = Array.Find(Am.SFX, sound => sound.audioName == soundName);
        if (s == null)
        {
            Debug.LogWarning("Sound : " + soundName + " is  missing!");
            return;
        }
        s.audioSource.Play();
    }

    public void AudioSetting()
    {
        AudioManager Am = FindObjectOfType<AudioManager>();
        // Hands sound-effect settings to the AudioManager.
        Am.AudioSetting();
    }

    public void MusicSetting()
    {
        AudioManager Am = FindObjectOfType<AudioManager>();
        // Hands music settings to the AudioManager.
        Am.MusicSettings();
    }

    public void OnDie()
    {
        OnDietime.Invoke();
    }

    public void ReviveWindowShow()
    {
    }
}
