using UnityEngine;

/// <summary>
/// The spare audio listener, kept across scene loads and switched on while no scene of its own
/// has one
/// </summary>
public class AudioListenerController : MonoBehaviour
{
    public static AudioListenerController Instance = null;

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
