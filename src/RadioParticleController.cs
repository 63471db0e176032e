/*
 * Stops the emission of the listed particle systems while music or master volume is nearly silent,
 * and checks again whenever the pause menu returns.
 */
using UnityEngine;

public class RadioParticleController : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem[] particleSystems = default;

    private void Start()
    {
        CheckState();
        PauseMenuManager.Instance.ReturnAction += CheckState;
    }

    private void OnDestroy()
    {
        if (PauseMenuManager.Instance != null)
        {
            PauseMenuManager.Instance.ReturnAction -= CheckState;
        }
    }

    private void CheckState()
    {
        float musicVolume = PlayerPrefs.GetFloat("MusicVolume", 1.0f);
        float masterVolume = PlayerPrefs.GetFloat("MasterVolume", 1.0f);
        for (int i = 0; i < particleSystems.Length; i++)
        {
            var emission = particleSystems[i].emission;
            // Both volumes must exceed 0.1: with master at 1.0 and music at 0.05, emission turns
            // off.
            emission.enabled = musicVolume > 0.1f && masterVolume > 0.1f;
        }

    }
}
