using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The options popup. Every change is stored in PlayerPrefs at once; quality and volumes also
/// take effect at once, FOV and pixelation when play resumes.
/// </summary>
public class OptionsMenuManager : MonoBehaviour
{
    [SerializeField]
    private Slider m_masterVolume = default;

    [SerializeField]
    private Slider m_musicVolume = default;

    [SerializeField]
    private Slider m_soundVolume = default;

    [SerializeField]
    private Slider m_quality = default;

    [SerializeField]
    private Slider m_fov = default;

    [SerializeField]
    private Toggle m_pixel = default;

    /// <summary>
    /// Shows the stored values before adding the listeners, so showing them writes nothing.
    /// The defaults are the ones the readers of these keys use.
    /// </summary>
    private void Start()
    {
        m_masterVolume.value = PlayerPrefs.GetFloat("MasterVolume", 1f);
        m_musicVolume.value = PlayerPrefs.GetFloat("MusicVolume", 1f);
        m_soundVolume.value = PlayerPrefs.GetFloat("SoundVolume", 1f);
        m_quality.value = PlayerPrefs.GetInt("Quality", 2);
        m_fov.value = PlayerPrefs.GetFloat("FOV", 55);
        m_pixel.isOn = PlayerPrefs.GetInt("Pixel", 1) == 1;

        m_masterVolume.onValueChanged.AddListener(value => SetAndApply("MasterVolume", value));
        m_musicVolume.onValueChanged.AddListener(value => SetAndApply("MusicVolume", value));
        m_soundVolume.onValueChanged.AddListener(value => SetAndApply("SoundVolume", value));
        m_quality.onValueChanged.AddListener(SetQuality);
        m_fov.onValueChanged.AddListener(value => PlayerPrefs.SetFloat("FOV", value));
        m_pixel.onValueChanged.AddListener(isOn => PlayerPrefs.SetInt("Pixel", isOn ? 1 : 0));
    }

    private void SetAndApply(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        GameSaveManager.Instance.LoadPlayerPrefs();
    }

    private void SetQuality(float value)
    {
        PlayerPrefs.SetInt("Quality", Mathf.RoundToInt(value));
        GameSaveManager.Instance.LoadPlayerPrefs();
    }

    /// <summary>
    /// Over the game, the pause menu gets its input back
    /// </summary>
    public void Close()
    {
        SceneManager.UnloadSceneAsync("Popup_Options");

        if (PauseMenuManager.Instance != null)
        {
            PauseMenuManager.Instance.LoadIn();
        }
    }
}
