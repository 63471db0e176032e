/*
 * Asset holding a list of bird pages, each with a name, an unlock key, a description, and sprites
 * for its locked and unlocked states.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "BirdPageDatabase", menuName = "BirdPageDatabase", order = 1)]
public class BirdPageDatabase : ScriptableObject
{
    public List<BirdPageDatabaseItem> Items = new List<BirdPageDatabaseItem>();
}

[System.Serializable]
public class BirdPageDatabaseItem
{
    public string Name;
    public string UnlockID;
    public string Description;
    public Sprite LockedSprite;
    public Sprite UnlockedSprite;
}
