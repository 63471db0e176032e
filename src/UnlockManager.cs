using System;
using UnityEngine;

/// <summary>
/// Turns photos into unlocks: birds for the collection page and the unlock IDs that make rare
/// birds appear.
/// </summary>
public class UnlockManager : MonoBehaviour
{
    public static UnlockManager Instance = null;

    /// <summary>
    /// Raised once for each bird that a photo adds to the collection
    /// </summary>
    public Action BirdUnlocked;

    /// <summary>
    /// Raised for every photographable object seen in a photo
    /// </summary>
    public Action<PhotographableObject> ObjectPhotographed;

    [SerializeField]
    private PhotographableObject[] m_photographableObjects = default;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Hides the objects whose lock IDs are not all unlocked yet
    /// </summary>
    private void Start()
    {
        EvaluateObjects();
    }

    /// <summary>
    /// Unlocks what the camera sees, saves, and starts the end card once the last bird is in
    /// </summary>
    public void TakePhoto(Transform cameraTransform)
    {
        bool birdUnlocked = false;
        foreach (ObjectTag objectTag in CameraControl.Instance.GetVisibleObjects())
        {
            PhotographableObject po = objectTag.GetComponent<PhotographableObject>();
            if (po == null)
            {
                continue;
            }

            if (!string.IsNullOrEmpty(po.BirdPageID) && !GameSaveManager.Instance.BirdPageUnlocked(po.BirdPageID))
            {
                GameSaveManager.Instance.TryAddBirdID(po.BirdPageID);
                birdUnlocked = true;
                BirdUnlocked?.Invoke();
            }

            GameSaveManager.Instance.TryAddUnlockIDs(po.UnlockIDs);
            ObjectPhotographed?.Invoke(po);
        }

        GameSaveManager.Instance.Save();
        EvaluateObjects();

        // Only the photo that completes the collection shows the end card, not every photo after it.
        if (birdUnlocked && Array.TrueForAll(m_photographableObjects,
            po => string.IsNullOrEmpty(po.BirdPageID) || GameSaveManager.Instance.BirdPageUnlocked(po.BirdPageID)))
        {
            StartCoroutine(EndCardEffects.Instance.TransitionIn());
        }
    }

    private void EvaluateObjects()
    {
        for (int i = 0; i < m_photographableObjects.Length; i++)
        {
            m_photographableObjects[i].Evaluate(GameSaveManager.Instance.SaveData.UnlockIDs);
        }
    }
}
