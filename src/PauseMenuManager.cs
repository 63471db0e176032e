using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Manages in-game pausing menu events, behaviours, and states
/// </summary>
public class PauseMenuManager : MonoBehaviour
{
    /// <summary>
    /// True if the game is currently puased
    /// </summary>
    public static bool GameIsPaused = false;

    [SerializeField]
    public GameObject pauseMenu;   

    [SerializeField]
    public Animator popupAnimator;

    [SerializeField]
    public MonoBehaviour[] objectsToDisable;

    [SerializeField]
    public UnityStandardAssets.Characters.FirstPerson.FirstPersonController firstPersonController;

    /// <summary>
    /// Can be set to perform additional behaviour when paused
    /// ie. pause gameplay background music
    /// </summary>
    public Action PauseAction;

    /// <summary>
    /// Can also be set to perform additional behaviour when returning
    /// from the puase menu
    /// </summary>
    public Action ReturnAction;

    /// <summary>
    /// The instance of the pause menu
    /// </summary>
    public static PauseMenuManager Instance = null;

    #region Private fields

    /// <summary>
    /// Coroutine for disabling the pause menu object, used to allow time for the exit animation to play
    /// </summary>
    private IEnumerator disable;

    /// <summary>
    /// True if we are currently loading a scene
    /// </summary>
    private bool loading;

    private bool m_pausingAllowed = true;

    #endregion

    #region Unity Hooks

    /// <summary>
    /// Perform initial setup of the menu object
    /// </summary>
    private void Awake()
    {
        pauseMenu.SetActive(false);
        Instance = this;
        GameIsPaused = false;
        // Menu music is paused when gameplay starts and resumed only while the pause menu is open.
        AudioManager.instance.Pause("MenuMusic", true);
        // The spare listener stays off during play and is turned on only while other scenes are
        // loaded over this one.
        AudioListenerController.Instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Checks for the pause key and resumes or paused
    /// the game if pressed
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && m_pausingAllowed)
        {
            if (GameIsPaused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
    }

    /// <summary>
    /// Handle destruction of the instance
    /// </summary>
    private void OnDestroy()
    {
        Instance = null;
    }

    #endregion


    #region Menu Behaviour

    /// <summary>
    /// Activate the pause menu and shift the game time scale
    /// </summary>
    private void Pause()
    {
        pauseMenu.SetActive(true);
        Time.timeScale = 0f;
        GameIsPaused = true;

        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        AudioManager.instance.Play("MenuMusic", true);

        // Perform custom behaviours on pause
        if (PauseAction != null)
        {
            PauseAction();
        }
    }

    /// <summary>
    /// Trigger the closing animation and deactivate the game object
    /// </summary>
    public void Resume()
    {
        popupAnimator.SetTrigger("Exit"); // Play animations

        Time.timeScale = 1f;
        GameIsPaused = false;
        // Stops any pending hide from an earlier resume so it cannot hide a menu opened again.
        CheckCoroutine();

        // NOTE: this is a strange way to manage this, would suggest either using a more simple system here
        //       or using a more effective delay method for managing this, potentailly doTween for it
        disable = DisableGameObject();
        StartCoroutine(disable);

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;   
        AudioManager.instance.Pause("MenuMusic", true);

        if (ReturnAction != null)
        {
            ReturnAction();
        }

        firstPersonController.BlockLooking();
    }
    #endregion

    #region Buttons behaviours
    /// <summary>
    /// Load in the photo collection page
    /// </summary>
    public void LoadCollections()
    {
        // Ignores clicks while an options load is already in progress.
        if (loading) { return; }

        AsyncLoadingManager.Instance.LoadScene("Scene_Collections", false);

        LoadOut();
    }

    public void LoadOptions()
    {
        if (loading) { return; }

        // Load the page in
        StartCoroutine(LoadSceneAsync("Popup_Options", LoadOut));
    }

    public void ExitToMenu()
    {
        if (loading) { return; }

        AsyncLoadingManager.Instance.LoadScene("Scene_MainMenu", true);

        LoadOut();
    }

    /// <summary>
    /// Load an additive scene asynchronously and call an action when complete
    /// </summary>
    /// <param name="scene">Path to the scene we want to load</param>
    /// <param name="onComplete">On comnplete callback</param>
    /// <returns></returns>
    private IEnumerator LoadSceneAsync(string scene, Action onComplete)
    {
        loading = true;

        AsyncOperation operation = SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);

        yield return operation;

        if (onComplete != null)
        {
            onComplete();
        }

		// Cleared only after onComplete so LoadOut runs before another load is accepted.
		loading = false;
    }


    /// <summary>
    /// Checks if the deactivation coroutine is valid
    /// </summary>
    void CheckCoroutine()
    {
        if (disable != null)
        {
            StopCoroutine(disable);
            disable = null;
        }
    }
    #endregion

    #region Disable Objects
    /// <summary>
    /// Disables the pause menu game object after a short delay
    /// ensuring the close animtion has played in full.
    /// </summary>
    /// <returns>WaitForSeconds object</returns>
    IEnumerator DisableGameObject()
    {
        // WaitForSeconds uses scaled time; timeScale is set back to 1 just before, so the delay
        // runs.
        yield return new WaitForSeconds(0.2f);

        pauseMenu.SetActive(false);
        disable = null;
    }
    #endregion

    /// <summary>
    /// Disables some game objects and monobehaviours to prevent
    /// errors when interacting with other scenes
    /// </summary>
    private void LoadOut()
    {
        // Pausing is blocked while another scene is over the game, so Escape cannot pause
        // underneath it.
        m_pausingAllowed = false;
        foreach (MonoBehaviour objectToDisable in objectsToDisable)
        {
            objectToDisable.enabled = false;
        }

        AudioListenerController.Instance.gameObject.SetActive(true);
    }

    /// <summary>
    /// Enables some game objects and monobehaviours
    /// </summary>
    public void LoadIn()
    {
        m_pausingAllowed = true;
        foreach (MonoBehaviour objectToDisable in objectsToDisable)
        {
            objectToDisable.enabled = true;
        }

        AudioListenerController.Instance.gameObject.SetActive(false);
    }

}
