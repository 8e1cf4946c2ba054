/*
 * A data asset for level tuning. Each level has a name, a stage range, knife lives for normal,
 * boss, rare and legendary trunks, spawn point limits and trunk speeds. Shared min and max values
 * for rare and legendary bosses sit in a separate object. The Range attributes bound inspector
 * input to 0–16 lives, 0–17 spawn points and 0–300 speed.
 */
using UnityEngine;
using System.Collections.Generic;
[CreateAssetMenu(fileName = "LevelManager", menuName = "KnifeHit/Utilities/LevelManager")]
public class LevelManager : ScriptableObject
{
    public List<_levels> Levels;
    public _bossSpawns bossSpawns;
}

[System.Serializable]
public class _levels
{
    [Header("Level Type")]
    public string level;

    [Header("Level Min and Max Stage")]
    public int minStage, maxStage;

    [Header("Normal and Boss Trunks Knife Lives")]
    [Range(0,16)]
    public int normalKnifes;
    [Range(0,16)]
    public int bossKnifes;

    [Header("Rare and Legendary Boss Trunks Knife Lives")]
    [Range(0,16)]
    public int rBossKnifes;
    [Range(0,16)]
    public int lBossKnifes;

    [Header("Normal and Boss Spawn Points Limit")]
    [Range(0,17)]
    public int nTrunkSpawns; 
    [Range(0,17)]
    public int bTrunkSpawns; 

    [Header("Normal and Boss Trunk Speeds")]
    [Range(0f,300)]
    public float nTrunkSpeed;
    [Range(0f,300)]
    public float bTrunkSpeed;

    public bool isUsing;

    /// <summary>
    /// isActive is hidden from the inspector, unlike isUsing above it.
    /// </summary>
    [HideInInspector]
    public bool isActive;
}

[System.Serializable]
public class _bossSpawns 
{
    [Header("Rare Boss Min and Max Randomization")]
    public int rBossMin;
    public int rBossMax;

    [Header("Legendary Boss Min Max Randomization")]
    public int lBossMin;
    public int lBossMax;
}
