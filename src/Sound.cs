using UnityEngine;

/// <summary>
/// One named sound of the AudioManager; its source is added at run time
/// </summary>
[System.Serializable]
public class Sound
{
    public string name;

    public bool loop;

    public AudioSource source;
}
