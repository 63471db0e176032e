/*
 * Sets the start label to NEW GAME or CONTINUE depending on whether a save exists, and refreshes
 * it through GameSaveManager's delete callback. OnDestroy unsubscribes only if the manager
 * instance still exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuText : MonoBehaviour
{
    [SerializeField]
    public Text StartPrompt;

    void Start()
    {
        UpdateLabel();
        GameSaveManager.Instance.OnDeleteCallback += UpdateLabel;
    }

    void OnDestroy()
    {
        if (GameSaveManager.Instance != null)
        {
            GameSaveManager.Instance.OnDeleteCallback -= UpdateLabel;
        }
    }

    void UpdateLabel()
    {
        if (!GameSaveManager.Instance.SaveExists)
        {
            StartPrompt.text = "NEW GAME";
        }
        else
        {
            StartPrompt.text = "CONTINUE";
        }
    }
}
