/*
 * Switches the Twitter overlay canvas between its PIN window, its error window and an input
 * blocker; each method sets the canvas and the windows it needs.
 */
using UnityEngine;

public class TwitterOverlayManager : MonoBehaviour
{
    [SerializeField]
    private Canvas m_canvas = default;

    [SerializeField]
    private GameObject m_codeWindow = default;

    [SerializeField]
    private GameObject m_errorWindow = default;

    [SerializeField]
    private GameObject m_inputBlocker = default;

    public void Init()
    {
        m_canvas.enabled = false;
        m_codeWindow.SetActive(false);
        m_errorWindow.SetActive(false);
    }

    public void ShowCode()
    {
        m_canvas.enabled = true;
        m_codeWindow.SetActive(true);
        m_inputBlocker.SetActive(true);
    }

    public void ShowErrorGeneric()
    {
        m_canvas.enabled = true;
        m_errorWindow.SetActive(true);
        m_inputBlocker.SetActive(true);
    }

    /// <summary>
    /// Close and Init leave the input blocker's active flag as it was and only turn the canvas off.
    /// </summary>
    public void Close()
    {
        m_canvas.enabled = false;
        m_codeWindow.SetActive(false);
        m_errorWindow.SetActive(false);
    }

    public void BlockInput()
    {
        m_canvas.enabled = true;
        m_inputBlocker.SetActive(true);
        // Both windows are hidden so only the blocker shows during an upload.
        m_codeWindow.SetActive(false);
        m_errorWindow.SetActive(false);
    }
}
