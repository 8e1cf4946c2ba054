/*
 * Serializable settings and live state reached through GameController. It holds the shop, level
 * and trunk data assets and the revive object, the current knife, trunk and boss with the boss
 * name and type, and per-kind knife counts, spawn limits and speeds. It also holds boss counters,
 * a cherry total starting at 1000, and a time scale from 0 to 1.
 */
using UnityEngine;

[System.Serializable]
public class _GameController
{
    [Header("Scripts")]
    public ShopManager shopManager;
    public LevelManager levelManager;
    public trunksManager TrunksManager;
    public GPS gps;

    [HideInInspector]
    public GameObject currentKnife, currentTrunk, currentBoss;
    [HideInInspector]
    public string BossName;
    /// <summary>
    /// A distinct type from _bossTrunk._bossType, although both list the same three names.
    /// </summary>
    public enum _bossType { Normal,Rare,Legendary}
    [HideInInspector]
    public _bossType BossType;
    [HideInInspector]
    public int nTrunkKnifes, bTrunkKnifes, rbTrunkKnifes, lbTrunkKnifes;
    [HideInInspector]
    public int nTrunkSpawns, bTrunkSpawns;
    [HideInInspector]
    public int BossCount, rBossCount, lBossCount;
    [HideInInspector]
    public float nTrunkSpeed, bTrunkSpeed;

    [Header("Total Cherries")]
    public int Cherries = 1000;

    [Range(0,1)]
    public float TimeScale;

    public bool IsTesting;
    [HideInInspector]
    public GameObject knife;
    [HideInInspector]
    public Trunk trunk;
}
