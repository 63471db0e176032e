using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// This class handles the logic for the main menu
// Useful for loading into secondary menus
// ie. sandbox, career etc
public class MainMenuManager : MonoBehaviour
{
    #region Serialized fields

    [Header("Canvases")]

    [SerializeField]
    public Canvas MainMenu;

    [SerializeField]
    public Canvas NewGameFlow;

    [Header("Input Fields")]

    [SerializeField]
    public InputField Username;

    [SerializeField]
    public InputField Bio;

    [SerializeField]
    public InputField Location;

    [SerializeField]
    public Image Icon;

    [SerializeField]
    private IconPicker iconPicker;
    #endregion

    #region Unity Hooks
    private void Start()
    {
        //Ensure the cursor is visible for the main menu
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        //Ensure the game is running at full speed
        if (Time.timeScale != 1f)
        {
            Time.timeScale = 1f;
        }

        MainMenu.gameObject.SetActive(true);
        NewGameFlow.gameObject.SetActive(false);

        AudioManager.instance.Play("MenuMusic", false);
    }
    #endregion

    #region Button Callbacks
    /// <summary>
    /// Is called when pressing the 'New game' button
    /// </summary>
    public void LoadNewGame()
    {
        // With a real save the profile form is skipped and play resumes directly.
        if (GameSaveManager.Instance.SaveExists)
        {
            AsyncLoadingManager.Instance.LoadScene("Scene_Main", true);
        }
        else
        {
            MainMenu.gameObject.SetActive(false);
            NewGameFlow.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Is called when pressing the 'photo collection' button
    /// </summary>
    public void LoadCollection()
    {
        AsyncLoadingManager.Instance.LoadScene("Scene_Collections", false);
    }

    /// <summary>
    /// Is called when pressing the 'settings' button
    /// </summary>
    public void LoadOptions()
    {
        SceneManager.LoadScene("Popup_Options", LoadSceneMode.Additive);
    }

    /// <summary>
    /// Is called when pressing the 'exit button'
    /// </summary>
    public void Exit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Is called when pressing the 'sign up' button
    /// </summary>
    public void SignUp()
    {
        // Set string values
        if (Username.text != string.Empty)
        {
            GameSaveManager.Instance.SaveData.Username = Username.text;
        }
        
        if (Bio.text != string.Empty)
        {
            GameSaveManager.Instance.SaveData.Bio = Bio.text;
        }
        
        if (Location.text != string.Empty)
        {
            GameSaveManager.Instance.SaveData.Location = Location.text;
        }

        // Set numeric values
        GameSaveManager.Instance.SaveData.Icon = iconPicker.Index;

        // This is a normal save, so it sets RealSave and later launches skip sign-up.
        GameSaveManager.Instance.Save();

        AsyncLoadingManager.Instance.LoadScene("Scene_Main", true);
    }
    #endregion
}
