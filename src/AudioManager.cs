using UnityEngine;

/// <summary>
/// Plays and pauses the game's sounds by name, across scene loads
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance = null;

    public Sound[] sounds;

    void Awake()
    {
        // Only the first instance survives; later copies from reloaded scenes destroy themselves
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        foreach (Sound sound in sounds)
        {
            sound.source = gameObject.AddComponent<AudioSource>();
            sound.source.loop = sound.loop;
        }
    }

    /// <summary>
    /// Resume carries on from where the sound was paused, otherwise it starts from the beginning
    /// </summary>
    public void Play(string name, bool resume)
    {
        Sound sound = FindSound(name);
        if (sound == null)
        {
            return;
        }

        if (resume)
        {
            sound.source.UnPause();
        }
        else
        {
            sound.source.Play();
        }
    }

    public void Pause(string name, bool pause)
    {
        Sound sound = FindSound(name);
        if (sound == null)
        {
            return;
        }

        if (pause)
        {
            sound.source.Pause();
        }
        else
        {
            sound.source.UnPause();
        }
    }

    /// <summary>
    /// Logs an unknown name and returns null, so a missing sound does not stop the caller
    /// </summary>
    private Sound FindSound(string name)
    {
        Sound sound = System.Array.Find(sounds, s => s.name == name);
        if (sound == null)
        {
            Debug.LogError("Sound not found: " + name);
        }
        return sound;
    }
}
