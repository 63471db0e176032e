using UnityEngine;

/// <summary>
/// The profile icons the player may choose from, each optionally locked behind an unlock ID
/// </summary>
public class IconDatabase : MonoBehaviour
{
    [System.Serializable]
    public struct IconData
    {
        public Sprite Icon;

        /// <summary>
        /// Empty for an icon that is always available
        /// </summary>
        public string lockId;
    }

    public static IconDatabase Instance = null;

    public IconData[] Icons;

    void Awake()
    {
        // Only the first instance survives; later copies from reloaded scenes destroy themselves
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
