using UnityEngine;

/// <summary>
/// In-game UI keys: E opens and closes the camera, Q opens and closes the Branch feed.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance = null;

    /// <summary>
    /// The overlay shown while looking through the camera
    /// </summary>
    [SerializeField]
    private Canvas m_cameraUI = default;

    /// <summary>
    /// Holds the canvas of the Branch feed
    /// </summary>
    [SerializeField]
    private ScreenshotViewer m_screenshotViewer = default;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Play starts with both the camera UI and the feed hidden
    /// </summary>
    private void Start()
    {
        m_screenshotViewer.screenshotViewer.enabled = false;
        SetCameraUIEnabled(false);
    }

    /// <summary>
    /// Key up, not down, so these match what the tutorial steps wait for
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.E))
        {
            CameraControl.Instance.SwitchCameras();
        }

        if (Input.GetKeyUp(KeyCode.Q))
        {
            m_screenshotViewer.screenshotViewer.enabled = !m_screenshotViewer.screenshotViewer.enabled;
        }
    }

    public void SetCameraUIEnabled(bool enabled)
    {
        m_cameraUI.enabled = enabled;
    }
}
