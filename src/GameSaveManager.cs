using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Holds all of the data that will be saved
/// </summary>
[System.Serializable]
public class SaveData
{
    public List<string> BirdIDs = new List<string>();

    public List<string> UnlockIDs = new List<string>();

    public bool HasTransformData;

    public Vector3 Position = Vector3.zero;

    public Vector3 Rotation = Vector3.zero;

    //Profile
    public string Username = "Birdlover14";
    public string Bio = "I love birds!";
    public string Location = "Tokyo, Japan";
    public int Icon;
    public int PostCount;
    public int FollowerCount;
    public int FollowingCount;

    // Num tutorial steps completed. When this reaches a certain point the tutorial is considered complete
    public int TutorialStepsComplete = 0;

    // True if the 'Bird unlocked' popup has been displayed in the tutorial
    public bool TutorialBirdUnlockedShown = false;

    //True if the rare bird popup has been displayed
    public bool RareBirdShown;

    //The app and dn files
    public byte[] at;
    public byte[] ats;
    public byte[] dn;

    /// <summary>
    /// With tutorial complete, this should now be false on load
    /// Set this to true only when we want to save the game
    /// </summary>
    public bool RealSave;
}

/// <summary>
/// Handles save and loading
/// </summary>
public class GameSaveManager : MonoBehaviour
{
    public static GameSaveManager Instance = null;

    private string m_filepath;

    public AudioMixer audioMixer;

    /// <summary>
    /// Can be set by popups to call custom behaviour when deletion is performed
    /// </summary>
    public System.Action OnDeleteCallback;

    /// <summary>
    /// The local data for the current save that is to be written to disk
    /// and populated by loaded data when the game starts up
    /// </summary>
    [SerializeField]
    public SaveData SaveData = new SaveData();

    /// <summary>
    /// Returns true if a save exists
    /// </summary>
    public bool SaveExists { get; private set; }

    void Awake()
    {
        // Only be overwritten by a new load
        SaveExists = false;

        // Only the first instance survives; later copies from reloaded scenes destroy themselves
        // before loading.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        m_filepath = Path.Combine(Application.persistentDataPath, "toripon_save.txt");

        TryLoad();
    }

    void Start()
    {
        LoadPlayerPrefs();
    }

    /// <summary>
    /// Always ensure the singleton instance is destoryed before creating a new
    /// (overkill? maybe)
    /// </summary>
    void OnDestroy()
    {
        if (Instance == this)
        {
            // Save before we destroy
            Save(true);
            Instance = null;
        }
    }

    /// <summary>
    /// Write save data to the output file
    /// By default, standard saves will SET the RealSave flag to true
    /// When finalSave is enabled, the save will not change the RealSave flag
    /// </summary>
    public void Save(bool finalSave = false)
    {
        // If this is a real/normal save operation, set the save real data flag to true
        if (!finalSave && !SaveData.RealSave)
        {
            this.SaveData.RealSave = true;
        }

        Debug.Log(string.Format("Save file path = {0}", m_filepath));
        // Don't save if we have no filepath
        if (string.IsNullOrEmpty(m_filepath))
        {
            return;
        }

        string data = JsonUtility.ToJson(this.SaveData);
        File.WriteAllText(m_filepath, data);

        SaveExists = true;
    }

    /// <summary>
    /// Tries to load from the game's output directory
    /// Uses the save exists flag to determine how to populate the save data
    /// if no save exists, the default save data will be created
    /// if a save does exist, the save data will be loaded from the output file
    /// </summary>
    private void TryLoad()
    {
        SaveExists = File.Exists(m_filepath);

        if (SaveExists)
        {
            string data = File.ReadAllText(m_filepath);
            this.SaveData = JsonUtility.FromJson<SaveData>(data);

            // A file written only by the final save still reports no save, so the new game flow
            // runs again.
            SaveExists = this.SaveData.RealSave; 
        }
    }

    public bool BirdPageUnlocked(string id)
    {
        return this.SaveData.BirdIDs.Contains(id);
    }

    /// <summary>
    /// Add to the list of unlocked page IDs, we don't care about duplicates
    /// </summary>
    /// <param name="id">ID of the bird to add to our list</param>
    public void TryAddBirdID(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            return;
        }

        if (this.SaveData.BirdIDs.Contains(id))
        {
            return;
        }

        this.SaveData.BirdIDs.Add(id);
        Save();
    }

    /// <summary>
    /// Attempts to add the set of new unlock IDs to our global flag list
    /// </summary>
    /// <param name="unlockIds">IDs for unlocked stickers, dialogue etc</param>
    public void TryAddUnlockIDs(string[] unlockIds)
    {
        // Adds to memory only; nothing is written until the next Save.
        if (unlockIds == null)
        {
            return;
        }

        for (int i = 0; i < unlockIds.Length; i++)
        {
            if (!this.SaveData.UnlockIDs.Contains(unlockIds[i]))
            {
                this.SaveData.UnlockIDs.Add(unlockIds[i]);
            }
        }
    }

    /// <summary>
    /// Delete the current save data, making sure to check if a save file exists
    /// before resetting local data and deleting the file
    /// </summary>
    public void DeleteSave()
    {
        // Delete the file if it exists
        SaveExists = File.Exists(m_filepath);

        if (SaveExists)
        {
            File.Delete(m_filepath);
        }

        // Reset runtime data
        this.SaveData = new SaveData();

        // DeleteImages clears the loaded photos too, so the gallery matches the wiped save.
        SaveExists = false;
        PhotoLoadingManager.Instance.DeleteImages();

        // Execute callback
        if (OnDeleteCallback != null)
        {
            OnDeleteCallback.Invoke();
        }
    }

    /// <summary>
    /// Load in the quality, sound and resolution settings associated with the inbyout menu
    /// </summary>
    public void LoadPlayerPrefs()
    {
        //QUALITY
        //0 Very low, 1 Low, 2 Normal, 3 High
        int quality = PlayerPrefs.GetInt("Quality", 2);
        QualitySettings.SetQualityLevel(quality);

        //AUDIO
        if (audioMixer != null)
        {
            float masterf = PlayerPrefs.GetFloat("MasterVolume", 1f);
            float musicf = PlayerPrefs.GetFloat("MusicVolume", 1f);
            float soundf = PlayerPrefs.GetFloat("SoundVolume", 1f);
            
            // Stored values are linear 0 to 1; Log times 20 turns them into decibels, e.g. 0.5
            // gives about -13.9. A value of 0 gives negative infinity.
            audioMixer.SetFloat("MusicVolume", Mathf.Log(musicf) * 20);
            audioMixer.SetFloat("SoundVolume", Mathf.Log(soundf) * 20); 
            audioMixer.SetFloat("MasterVolume", Mathf.Log(masterf) * 20);
        }
    }
}
