/*
 * A data asset listing normal trunk prefabs, boss trunks that each carry a name, a rarity and a
 * prefab, and other spawnable objects. Its enum is a separate type from _GameController._bossType.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "trunksManager", menuName = "KnifeHit/Utilities/Trunk Manager")]
public class trunksManager : ScriptableObject
{
    public List<_GameObjects> normalTrunks;
    public List<_bossTrunk> bossTrunks;
    public List<_GameObjects> spawnObjects;
}

[System.Serializable]
public class _bossTrunk
{
    public string bossName;
    public enum _bossType {Normal, Rare, Legendary}
    public _bossType bossType;
    public GameObject Trunk;
}

[System.Serializable]
public class _GameObjects
{
    /// <summary>
    /// Each entry wraps one GameObject reference.
    /// </summary>
    public GameObject objects;
}
