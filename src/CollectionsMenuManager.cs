using UnityEngine;

/// <summary>
/// Collection Menu Manager is just for manging the open behaviour at start and if the cursor needs to become visiable again
/// </summary>
public class CollectionsMenuManager : MonoBehaviour
{
    [SerializeField]
    public GameObject BirdPopup;

    [SerializeField]
    public GameObject PhotoPopup;

    [SerializeField]
    public GameObject Lightenator;

    [SerializeField]
    public GameObject SharePreview;

    /// <summary>
    /// Disabe all major child property's at start
    /// </summary>
    public void Awake()
    {
        // Popups start hidden regardless of how they were left in the scene.
        BirdPopup.gameObject.SetActive(false);
        PhotoPopup.gameObject.SetActive(false);
        Lightenator.gameObject.SetActive(false);
        this.SharePreview.gameObject.SetActive(false);
    }

    /// <summary>
    /// Set the initial cursor settings
    /// </summary>
    public void Start()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }

    /// <summary>
    /// Go back to pause menu
    /// </summary>
    public void Exit()
    {
        // The collections scene is additive over the game, so the pause menu is brought back after
        // it unloads.
        AsyncLoadingManager.Instance.UnloadScene("Scene_Collections");

        if (PauseMenuManager.Instance != null)
        {
            PauseMenuManager.Instance.LoadIn();
        }
    }
}
