/*
 * Turns the pixelation effect on or off from the saved Pixel preference, at start and each time
 * the pause menu returns.
 */
using Assets.Pixelation.Scripts;
using UnityEngine;

public class PixelListener : MonoBehaviour
{
    [SerializeField]
    private Pixelation m_pixelation = default;

    private void Reset()
    {
        m_pixelation = GetComponent<Pixelation>();
    }

    private void Start()
    {
        UpdatePixel();
        PauseMenuManager.Instance.ReturnAction += UpdatePixel;
    }

    private void OnDestroy()
    {
        if (PauseMenuManager.Instance != null)
        {
            PauseMenuManager.Instance.ReturnAction -= UpdatePixel;
        }
    }

    private void UpdatePixel()
    {
        // A missing preference reads as 1, so the effect is on by default.
        m_pixelation.enabled = PlayerPrefs.GetInt("Pixel", 1) == 1;
    }
}
