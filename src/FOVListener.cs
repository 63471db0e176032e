using UnityEngine;

/// <summary>
/// A script to be attached to any camera in the scene
///  
///  allows us to update the field of view live in engine
/// </summary>
public class FOVListener : MonoBehaviour
{
    /// <summary>
    /// the camera we want to change the FOV for
    /// </summary>
    [SerializeField]
    private Camera m_camera;

    /// <summary>
    /// Automatically grabs the camera component on reset
    /// </summary>
    void Reset()
    {
        m_camera = GetComponent<Camera>();
    }

    /// <summary>
    /// Sets the initial value of the field of view and 
    /// </summary>
    private void Start()
    {
        UpdateFOV();

        // Re-reads the setting on each return from the pause menu, where the options can change
        // it.
        PauseMenuManager.Instance.ReturnAction += UpdateFOV;
    }

    /// <summary>
    /// Unsubscribe from the return action when destroyed
    /// </summary>
    private void OnDestroy()
    {
        // The pause manager may already be destroyed on scene teardown.
        if (PauseMenuManager.Instance != null)
        {
            PauseMenuManager.Instance.ReturnAction -= UpdateFOV;
        }
    }

    /// <summary>
    /// Grabs the FOV value and updates the camera settings
    /// </summary>
    void UpdateFOV()
    {
        // Defaults to 55 degrees when no setting is stored.
        m_camera.fieldOfView = PlayerPrefs.GetFloat("FOV", 55);
    }
}
