using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Allows the user to mark objects as photographable and sets
/// up some basic link between lock IDs
/// </summary>
public class PhotographableObject : MonoBehaviour
{
    /// <summary>
    /// The ID string that should be added to the list of unlocked IDs
    /// when this object is photographed - this can remain empty for non-birds
    /// </summary>
    [Tooltip("The ID for this object on the bird page, for non birds, leave this empty")]
    public string BirdPageID;

    /// <summary>
    /// An optional string array for dialogue or UI tags that will be added
    /// when this object is photographed.
    /// Custom behaviour will be required for initiating the unlock actions
    /// </summary>
    [Tooltip("The ID's added to the Unlock list when this item is photographed")]
    public string[] UnlockIDs;

    /// <summary>
    /// An option array of string IDs that must be added to the unlocked list 
    /// in order for this object to appear.
    /// </summary>
    [Tooltip("The ID's required to unlock this item")]
    public string[] LockIDs;

    /// <summary>
    /// Evaluates enabling object with tagged ID's as per the list of unlocked tags set 
    /// </summary>
    /// <param name="unlockTags">Tag's that have been persisted to user profile</param>
    /// <returns>Retruns True if is Unlocked  </returns>
    public bool Evaluate(List<string> unlockTags)
    {
        // If we have no lock IDs, turn on early
        if (LockIDs == null)
        {
            gameObject.SetActive(true);
            return true;
        }

        // If we have no items in our lock list, turn on
        if (LockIDs.Length < 1)
        {
            gameObject.SetActive(true);
            return true;
        }

        // If our custom user tags don't match the lock requirements, hide this object
        for (int i = 0; i < LockIDs.Length; i++)
        {
            if (!unlockTags.Contains(LockIDs[i]))
            {
                gameObject.SetActive(false);
                return false;
            }
        }

        gameObject.SetActive(true);
        return true;
    }
}
