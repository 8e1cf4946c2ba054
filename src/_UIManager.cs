/*
 * Serializable groups of UI references and state for the menu, gameplay, shop, settings and
 * game-over screens, plus reward, sound and stage-progress data. Level and SubLevels hold
 * per-frame logic. Level.Update shows either the stage number or the boss name, spawns the
 * boss-fight UI once per boss, resets the markers on level-up, and lets SubLevels recolour its
 * five markers. None of these classes derives from MonoBehaviour, so Unity never calls their
 * Update methods itself.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

[System.Serializable]
public class _UIManager
{
    [Header("UI Configuration")]
    public _Menu MainMenu;
    public _GamePlay GameplayMenu;
    public _Shop ShopMenu;
    public _Settings SettingsMenu;
    public _GameOver GameOverMenu;
}

/// <summary>
/// Reward buttons and texts for the menu and game-over screens, with msToWait, the last opening
/// time as an unsigned long, and colours for the ready and waiting states.
/// </summary>
[System.Serializable]
public class _reward
{
    public Button menuReward;
    public Button gameOverReward;
    public Text    menuText, gameOverText;
    public float   msToWait;
    public ulong   lastRewardOpen;
    public Color   ReadyColor, MenuWaitColor, GameOverWaitColor;
}

[System.Serializable]
public class _Menu
{
    [Header("MainMenu UI")]
    public GameObject MainMenu;

    [Header("MainMenu Stage and Score Texts")]
    public Text mmStageText;
    public Text mmScoreText;

    [Header("Cherries Text")]
    public Text Cherries;
    [Header("Reward Prefab")]
    public GameObject rewardPrefab; 
    public GameObject rewardNotificationPrefab;
    [HideInInspector]
    public bool NotificationisShown;
    public GameObject rewardUIContainer;
    public Sprite rewardNotificationIcon;
    public Color rewardNotificationColor;

    [HideInInspector]
    public bool OnMenu;
}

[System.Serializable]
public class _GamePlay
{
    [Header("GamePlay UI")]
    public GameObject Gameplay;

    [Header("BossFight UI Prefab")]
    public GameObject UI;
    /// <summary>
    /// The prefab Level.Update hands to GameController.SpawnUI when a boss stage begins. The hidden
    /// bossFight field below differs only by case.
    /// </summary>
    public GameObject BossFight;
    [HideInInspector]
    public GameObject bossFight;
    
    [Header("Current Score Text")]
    public Text CurrentScore;

    /// <summary>
    /// currentScore rises by one for each knife stuck in a trunk. HighScore is the fallback Knife
    /// compares against when no Score key is saved.
    /// </summary>
    [HideInInspector]
    public int currentScore, HighScore;

    [Header("Sub Level Colors")]
    public Color CurrentLevelColor;
    public Color LockedLevelColor, BossLevelColor;

    [Header("Sub Levels Config")]
    public Level level;

    [Header("Knife Life Colors")]
    public Color RemaingLifeColor;
    public Color UsedLifeColor;

    /// <summary>
    /// Level.Update forces TotalLives to 3 while Testing is on.
    /// </summary>
    [HideInInspector]
    public int TotalLives, RemainingLives;

    [Header("Spawn Lives Config")]
    public SpawnLives spawnLives;

    [HideInInspector]
    public bool OnGameplay;
}

[System.Serializable]
public class _Shop
{
    [Header("Shop UI")]
    public GameObject Shop;

    [Header("Item Prefab and Items Container")]
    public GameObject ItemPrefab;
    public GameObject ItemsContainer;

    [Header("Unlock Now Button UI")]
    public UnlockNowItem unlockNowItem;

    [Header("Random Unlock Button")]
    public Button RandomUnlock;

    [HideInInspector]
    public int UnlockedKnifes;

    [Header("Total Unlocked Knifes")]
    public Text TotalUnlockedKnifes;

    [Header("Knife Preview Image UI")]
    public Image KnifePreview;

    [HideInInspector]
    public bool firstShopVisit;
}

[System.Serializable]
public class _Settings
{
    [Header("Settings UI")]
    public GameObject Settings;

    [Header("Settings Options")]
    public mToggle Sounds;
    public mToggle VFX;
    public mToggle LeftHand;

}

[System.Serializable]
public class _GameOver
{
    [Header("GameOver UI")]
    public GameObject GameOver;

    [Header("Total Scores and Total Stages Text")]
    public Text TotalScores;
    public Text TotalStages;

    /// <summary>
    /// Knife sets this to true when it reaches the death zone.
    /// </summary>
    [HideInInspector]
    public bool OnGameOver;
}

/// <summary>
/// One named sound with its clip, loop flag, volume from 0 to 1 and pitch from 0.1 to 1. The
/// audioSource is hidden from the inspector.
/// </summary>
[System.Serializable]
public class _sounds
{
    public string audioName;
    public AudioClip audioClip;
    public bool loop;
    [Range(0f, 1f)]
    public float volume;
    [Range(0.1f, 1f)]
    public float pitch;

    [HideInInspector]
    public AudioSource audioSource;
}

[System.Serializable]
public class Level
{
    public Text Stage;

    public SubLevels subLevels;

    public bool Testing;
    
    /// <summary>
    /// Starts at 1 and rises by one in Trunk.ClearTrunk each time a trunk breaks.
    /// </summary>
    [HideInInspector]
    public int stage = 1;

    /// <summary>
    /// Counts boss-fight UI spawns for the current boss. It is zeroed on every non-boss frame, so
    /// each new boss gets one spawn.
    /// </summary>
    int bossFightSpawned;

    public void Update()
    {
        if(!subLevels.OnBoss)
        {
            Stage.color = GameController.instance.UIManagerMenu.GameplayMenu.LockedLevelColor;
            // Reads the shared stage through GameController rather than through this object
            // directly, and puts a fixed label in front of it.
            Stage.text = "关卡进度 "+GameController.instance.UIManagerMenu.GameplayMenu.level.stage.ToString();
            bossFightSpawned = 0;
        }
        else  
            if(subLevels.OnBoss)
            {
                Stage.color = GameController.instance.UIManagerMenu.GameplayMenu.BossLevelColor;
                Stage.text = "挑战关卡: "+GameController.instance.GameControllerMenu.BossName;
                // Spawns the banner at most once while OnBoss stays true and hides the stage text;
                // BossFightConfig.BFEnd shows the text again.
                if(bossFightSpawned == 0)
                {
                    Stage.gameObject.SetActive(false);
                    GameController.instance.SpawnUI(GameController.instance.UIManagerMenu.GameplayMenu.BossFight);
                    bossFightSpawned++;
                }
            }

            // Despite the indentation, this and the call below run every frame in both branches. A
            // set LevelUp first resets the markers to level 1, and SubLevels.Update then recolours
            // them.
            if(subLevels.LevelUp)
            {
                subLevels.ResetLevel();
            }
            subLevels.Update();

        // These are set after subLevels.Update has run, so the forced marker flags show as colours
        // on the next call.
        if(Testing)
        {
            GameController.instance.UIManagerMenu.GameplayMenu.TotalLives = 3;
            subLevels.OnLevel_1 = subLevels.OnLevel_2 = subLevels.OnLevel_3 = subLevels.OnLevel_4 = true;
        }
    }
}

[System.Serializable]
public class SubLevels
{
    [Header("Levels")]
    public GameObject LevelContainer;
    public Image Level_1, Level_2,Level_3,Level_4,Boss;

    [HideInInspector]
    public bool OnLevel_1, OnLevel_2, OnLevel_3, OnLevel_4, OnBoss, LevelUp;

    /// <summary>
    /// Each of the four level markers takes the current colour when its flag is set and the locked
    /// colour otherwise. The boss marker also sets the container Animator's On bool, but only while
    /// the container is active in the hierarchy.
    /// </summary>
    public void Update()
    {
        if(OnLevel_1)
        {
            if(Level_1.color != GameController.instance.UIManagerMenu.GameplayMenu.CurrentLevelColor)
            {
                Level_1.color = GameController.instance.UIManagerMenu.GameplayMenu.CurrentLevelColor;
            }
        }
        else 
            if(!OnLevel_1)
            {
                Level_1.color = GameController.instance.UIManagerMenu.GameplayMenu.LockedLevelColor;
            }


        if(OnLevel_2)
        {
            if(Level_2.color != GameController.instance.UIManagerMenu.GameplayMenu.CurrentLevelColor)
            {
                Level_2.color = GameController.instance.UIManagerMenu.GameplayMenu.CurrentLevelColor;
            }
        }
        else 
            if(!OnLevel_2)
            {
                Level_2.color = GameController.instance.UIManagerMenu.GameplayMenu.LockedLevelColor;
            }

        if(OnLevel_3)
        {
            if(Level_3.color != GameController.instance.UIManagerMenu.GameplayMenu.CurrentLevelColor)
            {
                Level_3.color = GameController.instance.UIManagerMenu.GameplayMenu.CurrentLevelColor;
            }
        }
        else 
            if(!OnLevel_3)
            {
                Level_3.color = GameController.instance.UIManagerMenu.GameplayMenu.LockedLevelColor;
            }

            if(OnLevel_4)
            {
                if(Level_4.color != GameController.instance.UIManagerMenu.GameplayMenu.CurrentLevelColor)
                {
                    Level_4.color = GameController.instance.UIManagerMenu.GameplayMenu.CurrentLevelColor;
                }
            }
            else 
                if(!OnLevel_4)
                {
                    Level_4.color = GameController.instance.UIManagerMenu.GameplayMenu.LockedLevelColor;
                }

            // When OnBoss and LevelUp are both true, neither branch runs, so the boss marker and
            // Animator keep their last state.
            if(OnBoss && !LevelUp)
            {
                Boss.color = GameController.instance.UIManagerMenu.GameplayMenu.BossLevelColor;

                if(LevelContainer.gameObject.activeInHierarchy)
                {
                    LevelContainer.GetComponent<Animator>().SetBool("On", true);
                }
            }
            else 
                if(!OnBoss)
                {
                    Boss.color = GameController.instance.UIManagerMenu.GameplayMenu.LockedLevelColor;

                    if(LevelContainer.gameObject.activeInHierarchy)
                    {
                        LevelContainer.GetComponent<Animator>().SetBool("On", false);        
                    }
                }
    }

    /// <summary>
    /// Returns to the first sub-level with only OnLevel_1 set. Clearing LevelUp keeps Level.Update
    /// from resetting again on the next frame.
    /// </summary>
    public void ResetLevel()
    {
        OnLevel_1 = true;
        OnLevel_2 =OnLevel_3 = OnLevel_4 = OnBoss = LevelUp = false;
    }
}

[System.Serializable]
public class SpawnLives
{
    public GameObject LifePrefab, livesContainer;

    [HideInInspector]
    public List < m_Lives > lives = new List < m_Lives > ();
}

[System.Serializable]
public class m_Lives
{

    public Image Life;

    public bool isRemaining = true;

    /// <summary>
    /// Colours the life icon on every call from isRemaining, which starts true.
    /// </summary>
    public void Update()
    {
        if(isRemaining)
        {
            Life.color = GameController.instance.UIManagerMenu.GameplayMenu.RemaingLifeColor;
        }
        else 
            if(!isRemaining)
            {
                Life.color = GameController.instance.UIManagerMenu.GameplayMenu.UsedLifeColor;
            }
    }
}
